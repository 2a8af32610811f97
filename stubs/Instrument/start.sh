# Sourced by stubs/start.sh: starts the instrument stand-in (Modbus TCP on 127.0.0.1:5020).
(echo >/dev/tcp/127.0.0.1/5020) 2>/dev/null && echo "port 5020 is already in use: the stand-in listening there answers instead (see $STANDIN_DIR/instrument.log)" >&2
/usr/bin/python3 "$(dirname "${BASH_SOURCE[0]}")/instrument.py" 5020 >"$STANDIN_DIR/instrument.log" 2>&1 &
STANDIN_PIDS="$STANDIN_PIDS $!"
for _i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/5020) 2>/dev/null && break; sleep 0.1; done
