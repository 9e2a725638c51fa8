#!/usr/bin/env bash
# Starts the site at http://127.0.0.1:8080/ in the foreground: creates the membership database
# when it is missing, then runs fastcgi-mono-server4 behind nginx. Ctrl-C stops both.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
command -v mono >/dev/null || ./install.sh
[ -f site/bin/BrineTec.dll ] || ./build.sh
[ -f site/App_Data/aspnetdb.sqlite ] || sqlite3 site/App_Data/aspnetdb.sqlite < site/App_Data/aspnetdb.sql
mkdir -p run/temp site/App_Data/Mail
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$ROOT/site" /socket=tcp:127.0.0.1:9000 /logfile="$ROOT/run/fastcgi.log" &
FASTCGI=$!
trap 'kill $FASTCGI 2>/dev/null' EXIT
nginx -p "$ROOT/run/" -c "$ROOT/conf/nginx.conf"
