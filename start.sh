#!/usr/bin/env bash
# Starts the site at http://127.0.0.1:8080/ in the foreground: the SQL Server stand-in
# (stubs/sqlserver.py on 127.0.0.1:14330, which creates the application database from
# site/App_Data/BrineTec.sql), the membership database when it is missing, then
# fastcgi-mono-server4 behind nginx. Ctrl-C stops them all.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
command -v mono >/dev/null || ./install.sh
[ -f site/bin/BrineTec.dll ] || ./build.sh
[ -f site/App_Data/aspnetdb.sqlite ] || sqlite3 site/App_Data/aspnetdb.sqlite < site/App_Data/aspnetdb.sql
mkdir -p run/temp site/App_Data/Mail
python3 stubs/sqlserver.py --data site/App_Data/db --schema site/App_Data/BrineTec.sql &
SQLSERVER=$!
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$ROOT/site" /socket=tcp:127.0.0.1:9000 /logfile="$ROOT/run/fastcgi.log" &
FASTCGI=$!
trap 'kill $FASTCGI $SQLSERVER 2>/dev/null' EXIT
nginx -p "$ROOT/run/" -c "$ROOT/conf/nginx.conf"
