# Sourced by tests/run.sh and the README's start commands: starts every stand-in service under
# stubs/ that has a start.sh of its own (each adds its process ids to STANDIN_PIDS), and defines
# stop_standins to end them all.
STANDIN_PIDS="${STANDIN_PIDS:-}"
STANDIN_DIR="${STANDIN_DIR:-$(mktemp -d /tmp/standins.XXXXXX)}"
for s in "$(dirname "${BASH_SOURCE[0]}")"/*/start.sh; do
  [ -f "$s" ] && source "$s"
done
stop_standins() {
  [ -n "$STANDIN_PIDS" ] && kill $STANDIN_PIDS 2>/dev/null
  wait $STANDIN_PIDS 2>/dev/null
  STANDIN_PIDS=""
}
