#!/usr/bin/env bash
# Builds the solution, starts the stand-ins the tests need, runs the xunit tests under Mono and
# prints the closing line "N passed, N failed"; the Windows Forms tests get an X display from
# xvfb-run. Usage: bash tests/run.sh [xunit.console options]
set -uo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build AlnoTia.slnx -c Debug -nologo -v q || exit 1
[ -f stubs/start.sh ] && { source stubs/start.sh; trap stop_standins EXIT; }
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
out=$(mktemp)
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" tests/bin/Debug/AlnoTia.Tests.dll -noappdomain -parallel none "$@" | tee "$out"
line=$(grep -E 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$out" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line"); errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line"); skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
[ -n "$line" ] || { echo "0 passed, 1 failed"; exit 1; }
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$((failed + errors))" -eq 0 ] && [ "$total" -gt 0 ]
