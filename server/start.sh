#!/usr/bin/env bash
# Starts PostgreSQL (5433), the location stand-in (1338) and Parse (1337). Idempotent.
set -eu
DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
PGDATA="${GAME_PGDATA:-/tmp/game-pgdata}"
PG=/usr/lib/postgresql/15/bin
as_pg() { runuser -u postgres -- "$@"; }

[ -d "$DIR/node_modules" ] || (cd "$DIR" && npm ci)

[ -f "$PGDATA/PG_VERSION" ] || as_pg "$PG/initdb" -D "$PGDATA" -A trust -U postgres >/dev/null
if ! pg_isready -q -h 127.0.0.1 -p 5433; then
  as_pg "$PG/pg_ctl" -D "$PGDATA" -l /tmp/game-pg.log -w start -o "-h 127.0.0.1 -p 5433 -k /tmp"
fi
psql -h 127.0.0.1 -p 5433 -U postgres -tAc "SELECT 1 FROM pg_database WHERE datname='parse'" | grep -q 1 \
  || createdb -h 127.0.0.1 -p 5433 -U postgres parse

up() { curl -sf -o /dev/null "$1"; }
run() { setsid nohup node "$1" >"$2" 2>&1 </dev/null & }
up http://127.0.0.1:1338/json || run "$DIR/../stubs/location/index.js" /tmp/game-location.log
up http://127.0.0.1:1337/parse/health || run "$DIR/index.js" /tmp/game-parse.log

for _ in $(seq 60); do
  if up http://127.0.0.1:1337/parse/health && curl -sf http://127.0.0.1:1337/parse/classes/Settings \
    -H 'X-Parse-Application-Id: game-app-id' -H 'X-Parse-Master-Key: game-master-key' | grep -q objectId; then
    exit 0
  fi
  sleep 1
done
echo "Parse server did not become ready" >&2
tail -n 30 /tmp/game-parse.log /tmp/game-location.log /tmp/game-pg.log >&2
exit 1
