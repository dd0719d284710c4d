#!/usr/bin/env bash
# Starts the network printer's stand-in unless it runs: Debian's snmpd with stubs/snmpd/printer.conf,
# in the background on udp:127.0.0.1:161 (as root, with sudo otherwise). Another snmpd holding the
# port is stopped first. Stop the stand-in with: sudo pkill -x snmpd
conf="$(cd "$(dirname "$0")" && pwd)/printer.conf"
pgrep -f "snmpd .*$conf" >/dev/null && exit 0
sudo=""
[ "$(id -u)" -ne 0 ] && sudo=sudo
$sudo pkill -x snmpd
$sudo env MIBS="" snmpd -C -c "$conf" -Lf /dev/null udp:127.0.0.1:161 || exit 1
sleep 1
