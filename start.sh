#!/bin/bash
# Installs what a new machine lacks, starts PostgreSQL, builds the site and serves it
# on http://127.0.0.1:8080 (fastcgi-mono-server4 behind nginx) until stopped.
set -e
cd "$(dirname "$0")"
packages="mono-devel mono-fastcgi-server4 nginx-light libmono-system-web-mvc3.0-cil libmono-system-web-razor2.0-cil
  libmono-system-web-webpages2.0-cil libmono-system-web-webpages-razor2.0-cil libmono-microsoft-web-infrastructure1.0-cil
  libmono-system-web-http4.0-cil libmono-system-web-http-webhost4.0-cil"
dpkg -s $packages > /dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $packages; }

service postgresql start
sql() { su postgres -c "psql -tAc \"$1\""; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'melte'")" = 1 ] || sql "CREATE ROLE melte LOGIN PASSWORD 'melte'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'melte'")" = 1 ] || sql "CREATE DATABASE melte OWNER melte"
PGPASSWORD=melte psql -q -h 127.0.0.1 -U melte -d melte -f src/App_Data/schema.sql

dotnet build src
mkdir -p src/Files
scratch=$(mktemp -d)
trap 'kill $(jobs -p) 2> /dev/null; rm -rf "$scratch"' EXIT
trap exit TERM INT
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$scratch" -c "$PWD/nginx.conf" &
wait
