#!/usr/bin/env bash
# Starts the LogService under Mono's service host (mono-service) in the foreground: builds it when
# needed and runs it in LogSettings' working folder (LOGSETTINGS_WORK, default ./work), which holds
# the data file, the logs to send and the host's stand-ins (stubs/host.sh). Ctrl+C stops it.
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/LogService/bin/Debug/net48/LogService.exe"
[ -f "$exe" ] || dotnet build "$here/LogService/LogService.csproj" -v q || exit 1
work="${LOGSETTINGS_WORK:-$here/work}"
"$here/stubs/host.sh" "$work" && cd "$work" || exit 1
exec mono-service --no-daemon -d:"$work" -l:"$work/LogService.lock" "$exe"
