#!/usr/bin/env bash
# Runs the LogUtils example in LogSettings' working folder (LOGSETTINGS_WORK, default ./work) after
# preparing the host's stand-ins (stubs/host.sh), e.g.
#   examples/joblog.sh 12 3 xml 50 "Office Printer PCL6;Office Printer PS"
here="$(cd "$(dirname "$0")/.." && pwd)"
exe="$here/examples/JobLogExample/bin/Debug/net48/JobLogExample.exe"
[ -f "$exe" ] || dotnet build "$here/examples/JobLogExample/JobLogExample.csproj" -v q || exit 1
work="${LOGSETTINGS_WORK:-$here/work}"
"$here/stubs/host.sh" "$work" && cd "$work" && mkdir -p 'C:\Logs\LogService\' || exit 1
exec mono "$exe" "$@"
