#!/usr/bin/env bash
# Runs the USB printer's stand-in in the foreground for the device name given, answering from
# stubs/UsbPrinter/device.txt (or the device file given second), e.g. stubs/UsbPrinter/run.sh "Office MFP"
here="$(cd "$(dirname "$0")" && pwd)"
exe="$here/bin/Debug/net48/UsbPrinter.exe"
[ -f "$exe" ] || dotnet build "$here/UsbPrinter.csproj" -v q || exit 1
exec mono "$exe" "$@"
