#!/usr/bin/env bash
# Starts LogSettings under Mono, e.g. ./logsettings.sh /uiculture ja-JP (arguments go to the program).
# Builds it when needed, prepares the host's stand-ins (stubs/host.sh: registry values, share, WMI
# data), runs it in the working folder that holds them and the Windows-named folders
# (LOGSETTINGS_WORK, default ./work), and under Xvfb when there is no display.
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/LogSettings/bin/Debug/net48/LogSettings.exe"
[ -f "$exe" ] || dotnet build "$here/LogSettings/LogSettings.csproj" -v q || exit 1
work="${LOGSETTINGS_WORK:-$here/work}"
"$here/stubs/host.sh" "$work" && cd "$work" || exit 1
run=(mono "$exe" "$@")
if [ -z "${DISPLAY:-}" ]; then
    run=(xvfb-run -a "${run[@]}")
fi
exec "${run[@]}"
