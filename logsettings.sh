#!/usr/bin/env bash
# Starts LogSettings under Mono, e.g. ./logsettings.sh /uiculture ja-JP (arguments go to the program).
# Builds it when needed, writes the .NET Framework 4.8 release value into Mono's registry (the host's
# registry stand-in, kept under /etc/mono/registry), runs it in the working folder that holds the
# Windows-named folders and the stand-in share (LOGSETTINGS_WORK, default ./work), and under Xvfb
# when there is no display.
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/003_LogSettings/bin/Debug/net48/LogSettings.exe"
[ -f "$exe" ] || dotnet build "$here/003_LogSettings/LogSettings.csproj" -v q || exit 1
sudo=""
[ "$(id -u)" -ne 0 ] && sudo=sudo
$sudo csharp -e 'using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full")) key.SetValue("Release", 528040);' || exit 1
work="${LOGSETTINGS_WORK:-$here/work}"
"$here/stubs/mpr/make-share.sh" "$work" && cd "$work" || exit 1
run=(mono "$exe" "$@")
if [ -z "${DISPLAY:-}" ]; then
    run=(xvfb-run -a "${run[@]}")
fi
exec "${run[@]}"
