#!/usr/bin/env bash
# Installs what the build, the site and the tests need (python3 and dotnet come with the machine).
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-devel mono-fastcgi-server4 libmono-sqlite4.0-cil nginx-light sqlite3
