#!/usr/bin/env bash
# bash scripts/site.sh start   installs what is missing, builds, starts MariaDB, the host and the site
# bash scripts/site.sh test    the same, runs the tests, stops what it started; non-zero when a test fails
# bash scripts/site.sh stop    stops the site, the host and the database
set -euo pipefail
cd "$(dirname "$0")/.."
ROOT=$PWD
RUN=$ROOT/.data/run
DB_SOCKET=$RUN/db.sock
export MONO_IOMAP=all

install() {
    local missing=""
    for package in mono-devel mono-fastcgi-server4 nginx-light mariadb-server fonts-dejavu-core python3-pytest python3-requests; do
        dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
    done
    if [ -n "$missing" ]; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
    fi
}

start_database() {
    mkdir -p "$RUN"
    [ -d "$ROOT/.data/db/mysql" ] || mariadb-install-db --datadir="$ROOT/.data/db" --user=root --skip-test-db >/dev/null
    mariadbd --datadir="$ROOT/.data/db" --user=root --socket="$DB_SOCKET" --port=3306 --bind-address=127.0.0.1 \
        --skip-name-resolve --sql-mode=MSSQL,NO_BACKSLASH_ESCAPES --lower-case-table-names=1 \
        --pid-file="$RUN/db.pid" --log-error="$RUN/db.log" &
    for _ in $(seq 60); do mariadb -uroot -S "$DB_SOCKET" -e 'select 1' >/dev/null 2>&1 && break; sleep 1; done
    mariadb -uroot -S "$DB_SOCKET" -e 'use Enterprise' 2>/dev/null || mariadb -uroot -S "$DB_SOCKET" < db/schema.sql
}

start_host() {
    mkdir -p src/Documents /tmp/enterprise-import
    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    sed "s|@ROOT@|$ROOT|g; s|@RUN@|$RUN|g" scripts/nginx.conf > "$RUN/nginx.conf"
    nginx -c "$RUN/nginx.conf" -p "$RUN"
    for _ in $(seq 120); do
        [ "$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/SignIn.axd)" = 200 ] && return 0
        sleep 1
    done
    echo "the site did not answer; see $RUN/fastcgi.log" >&2
    return 1
}

stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -c "$RUN/nginx.conf" -p "$RUN" -s quit 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    [ -S "$DB_SOCKET" ] && mariadb-admin -uroot -S "$DB_SOCKET" shutdown 2>/dev/null || true
    rm -f "$RUN/fastcgi.pid"
}

start() {
    install
    dotnet build src/Enterprise.csproj -v q -nologo
    stop
    start_database
    start_host
    echo "The site is at http://127.0.0.1:8080/ (sign in at http://127.0.0.1:8080/SignIn.axd as admin or user)"
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test)
        start
        status=0
        /usr/bin/python3 -m pytest -q tests || status=$?
        stop
        exit $status ;;
    *) echo "usage: bash scripts/site.sh start|test|stop" >&2; exit 2 ;;
esac
