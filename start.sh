#!/usr/bin/env bash
# Starts SyvoZa on this machine: builds if needed, creates the SQLite database when it is missing,
# starts the accounting service stand-in (stubs/ServiceDordalix), fastcgi-mono-server4 and nginx on
# 127.0.0.1, and serves until stopped (Ctrl+C); stopping it stops all it started.
# Settings: PORT (web, default 8080), FASTCGI_PORT (default 9001). The stand-in's port is the one of
# the client endpoint address in SyvoZa/Web.config.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
web=$root/SyvoZa
run=$root/.run
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9001}
export MONO_IOMAP=all

dotnet build "$root/SyvoZa.sln" -nologo -v q
mkdir -p "$web/App_Data" "$run/nginx"
if [ ! -f "$web/App_Data/QuataNo.sqlite" ]; then
  sqlite3 "$web/App_Data/QuataNo.sqlite" < "$root/SyvoZa.DataAccess/Database/QuataNo.sql"
  echo "Database created: $web/App_Data/QuataNo.sqlite"
fi

pids=()
stop() { trap - EXIT INT TERM; kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; }
trap stop EXIT INT TERM

dordalix_port=$(grep -o 'address="http://127.0.0.1:[0-9]*' "$web/Web.config" | grep -o '[0-9]*$')
mono "$root/stubs/ServiceDordalix/bin/Debug/net48/ServiceDordalix.exe" "$dordalix_port" > "$run/dordalix.log" 2>&1 &
pids+=($!)

LD_LIBRARY_PATH=$web/bin fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:"$FASTCGI_PORT" > "$run/fastcgi.log" 2>&1 &
pids+=($!)

cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 64; }
http {
  access_log $run/nginx-access.log;
  client_body_temp_path $run/nginx/body;
  fastcgi_temp_path $run/nginx/fastcgi;
  proxy_temp_path $run/nginx/proxy;
  uwsgi_temp_path $run/nginx/uwsgi;
  scgi_temp_path $run/nginx/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $web;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
nginx -c "$run/nginx.conf" &
pids+=($!)

echo "SyvoZa: http://127.0.0.1:$PORT/  (accounting stand-in on 127.0.0.1:$dordalix_port; Ctrl+C stops)"
wait -n "${pids[@]:1}"  # the web server; the stand-in may be stopped on its own
