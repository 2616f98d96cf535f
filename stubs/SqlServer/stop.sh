#!/bin/bash
# Sustituto de Microsoft SQL Server: detiene el servidor TDS y el PostgreSQL privado de start.sh.
BASE=${ZENRAVIK_SQL_DIR:-/var/tmp/zenravik-sqlserver}
PGBIN=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)
if [ -f "$BASE/tds.pid" ]; then kill "$(cat "$BASE/tds.pid")" 2>/dev/null; rm -f "$BASE/tds.pid"; fi
if [ -f "$BASE/pg/postmaster.pid" ]; then
  cd "$BASE"
  if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$PGBIN/pg_ctl" -D "$BASE/pg" -m fast -w stop; else "$PGBIN/pg_ctl" -D "$BASE/pg" -m fast -w stop; fi
fi
exit 0
