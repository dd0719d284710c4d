#!/usr/bin/env bash
# Makes the mpr.dll stand-in's share \\127.0.0.1\logs in the working folder given ($1) unless it is
# there: the folder, and its account file with the user name logsender and the password sendlogs.
share='\\127.0.0.1\logs'
mkdir -p "$1/$share" || exit 1
[ -f "$1/$share.account" ] || printf 'logsender\nsendlogs\n' > "$1/$share.account"
