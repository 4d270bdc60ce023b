#!/usr/bin/env bash
# The shop's commands:  bash run.sh test | start | stop
#   test:  installs what is missing, starts MariaDB with schema and seed, builds, runs the tests
#   start: the same up to the build, then the site on http://localhost:61510/
#   stop:  stops the site that start started
set -eu
ROOT=$(cd "$(dirname "$0")" && pwd)
WEB="$ROOT/PreBuildGalvevex"
RUN=/tmp/galvevex
export MONO_IOMAP=all

install() {
  local need=""
  for p in mono-complete mariadb-server nginx-light mono-fastcgi-server4; do
    dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
  done
  if [ -n "$need" ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
  fi
}

database() {
  printf '[mysqld]\nold_mode = UTF8_IS_UTF8MB3,NO_NULL_COLLATION_IDS\n' > /etc/mysql/mariadb.conf.d/90-galvevex.cnf
  service mariadb restart >/dev/null
  mysql -e "CREATE DATABASE IF NOT EXISTS galvevex DEFAULT CHARSET utf8mb4;
    CREATE USER IF NOT EXISTS 'galvevex'@'localhost' IDENTIFIED BY 'galvevex';
    CREATE USER IF NOT EXISTS 'galvevex'@'127.0.0.1' IDENTIFIED BY 'galvevex';
    GRANT ALL ON galvevex.* TO 'galvevex'@'localhost'; GRANT ALL ON galvevex.* TO 'galvevex'@'127.0.0.1';"
  mysql galvevex < "$ROOT/DAL/Database/galvevex.sql"
}

build() {
  dotnet build "$ROOT/tests/Tests.csproj" -nologo -v q
  dotnet build "$ROOT/PreBuildGalvevex/PreBuildGalvevex.csproj" -nologo -v q
}

case "${1:-}" in
  test)
    install; database; build
    mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
      "$ROOT/tests/bin/Debug/net48/Tests.dll" -xml /tmp/galvevex-tests.xml -noshadow || true
    python3 - <<'PY'
import xml.etree.ElementTree as E
a = E.parse('/tmp/galvevex-tests.xml').getroot().find('assembly')
print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors'))))
raise SystemExit(0 if a.get('failed') == '0' and a.get('errors') == '0' and a.get('total') != '0' else 1)
PY
    ;;
  start)
    install; database; build
    bash "$ROOT/run.sh" stop
    mkdir -p "$RUN"
    sed "s#WEB_ROOT#$WEB#; s#/tmp/galvevex-nginx#$RUN#g" "$ROOT/nginx.conf" > "$RUN/nginx.conf"
    cd "$WEB"; nohup fastcgi-mono-server4 /applications=/:"$WEB" /socket=tcp:127.0.0.1:9000 < /dev/null > "$RUN/fastcgi.log" 2>&1 & echo $! > "$RUN/fastcgi.pid"
    nginx -c "$RUN/nginx.conf"
    echo "the site: http://localhost:61510/"
    ;;
  stop)
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
    ;;
  *) echo "usage: bash run.sh test|start|stop"; exit 2 ;;
esac
