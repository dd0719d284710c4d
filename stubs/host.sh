#!/usr/bin/env bash
# Prepares this machine's stand-ins for the host's parts before a program starts, in the working
# folder given ($1): the registry values (stubs/host-registry.cs, with sudo when not root), the
# mpr.dll stand-in's share \\127.0.0.1\logs (user logsender, password sendlogs), the WMI stand-in's
# wmi.xml and the service-manager stand-in's services.conf, each unless it is there.
stubs="$(cd "$(dirname "$0")" && pwd)"
sudo=""
[ "$(id -u)" -ne 0 ] && sudo=sudo
$sudo csharp "$stubs/host-registry.cs" || exit 1
share='\\127.0.0.1\logs'
mkdir -p "$1/$share" || exit 1
[ -f "$1/$share.account" ] || printf 'logsender\nsendlogs\n' > "$1/$share.account"
[ -f "$1/wmi.xml" ] || cp "$stubs/System.Management/wmi.xml" "$1/"
[ -f "$1/services.conf" ] || sed "s|= \./|= $(dirname "$stubs")/|" "$stubs/System.ServiceProcess/services.conf" > "$1/services.conf"
