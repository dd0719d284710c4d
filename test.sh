#!/usr/bin/env bash
# Builds every project of the solution and runs all tests (under Xvfb where there is no display),
# with the network printer's stand-in (stubs/snmpd) running.
# Prints "N passed, N failed" from the runner's summary and exits with the runner's exit code.
cd "$(dirname "$0")"
stubs/snmpd/start.sh || exit 1
run=(dotnet test LogSettings.sln)
if [ -z "${DISPLAY:-}" ] && command -v xvfb-run >/dev/null; then
    run=(xvfb-run -a "${run[@]}")
fi
log=$(mktemp)
"${run[@]}" 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
passed=$(grep -oE 'Passed: +[0-9]+' "$log" | awk '{ n += $2 } END { print n + 0 }')
failed=$(grep -oE 'Failed: +[0-9]+' "$log" | awk '{ n += $2 } END { print n + 0 }')
rm -f "$log"
echo "$passed passed, $failed failed"
exit "$rc"
