#!/usr/bin/env bash
# Runs the counter example in LogSettings' working folder (LOGSETTINGS_WORK, default ./work) after
# preparing the host's stand-ins (stubs/host.sh) and starting the network printer's (stubs/snmpd), e.g.
#   examples/counters.sh 127.0.0.1 "Office MFP" "SR-M154 PCL6" status
here="$(cd "$(dirname "$0")/.." && pwd)"
exe="$here/examples/CounterExample/bin/Debug/net48/CounterExample.exe"
[ -f "$exe" ] || dotnet build "$here/examples/CounterExample/CounterExample.csproj" -v q || exit 1
work="${LOGSETTINGS_WORK:-$here/work}"
"$here/stubs/host.sh" "$work" && "$here/stubs/snmpd/start.sh" && cd "$work" || exit 1
exec mono "$exe" "$@"
