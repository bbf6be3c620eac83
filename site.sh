#!/usr/bin/env bash
# ./site.sh test   installs what the build needs, builds the site and runs the tests.
# ./site.sh start  installs, builds and serves the site at http://127.0.0.1:$PORT/ (PORT=8080 unless
#                  set) through nginx and fastcgi-mono-server4 (on FASTCGI_PORT, 9000 unless set),
#                  until stopped.
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)

packages="mono-complete mono-fastcgi-server4 nginx libgdiplus"
if ! dpkg -s $packages >/dev/null 2>&1; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

case "${1:-}" in
  test)
    dotnet test tests/ProjectXEDWeb.Tests
    ;;
  start)
    dotnet build src/ProjectXEDWeb.csproj
    port=${PORT:-8080}
    fastcgi_port=${FASTCGI_PORT:-9000}
    run="$root/run"
    mkdir -p "$run/tmp"
    cat > "$run/nginx.conf" <<CONF
daemon off;
worker_processes 1;
pid $run/nginx.pid;
error_log stderr;
events {}
http {
  access_log off;
  client_body_temp_path $run/tmp/body;
  fastcgi_temp_path $run/tmp/fastcgi;
  proxy_temp_path $run/tmp/proxy;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  server {
    listen 127.0.0.1:$port;
    root $root/src;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fastcgi_port;
    }
  }
}
CONF
    fastcgi-mono-server4 --applications=/:"$root/src" --socket=tcp:127.0.0.1:$fastcgi_port --printlog --loglevels=Standard &
    trap 'kill $! 2>/dev/null' EXIT
    echo "Serving http://127.0.0.1:$port/"
    nginx -c "$run/nginx.conf"
    ;;
  *)
    echo "usage: ./site.sh test | ./site.sh start" >&2
    exit 2
    ;;
esac
