#!/bin/bash
# Sustituto de Microsoft SQL Server: arranca PostgreSQL (clúster privado), carga de nuevo el esquema
# y los datos de muestra y deja en segundo plano el servidor TDS en 127.0.0.1,$PUERTO.
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
BASE=${ZENRAVIK_SQL_DIR:-/var/tmp/zenravik-sqlserver}
PUERTO=${ZENRAVIK_SQL_PUERTO:-14330}
PUERTO_PG=54329
PGBIN=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)
[ -x "$PGBIN/initdb" ] || { echo "Falta PostgreSQL: apt-get install postgresql" >&2; exit 1; }
mkdir -p "$BASE"
como_pg() { if [ "$(id -u)" = 0 ]; then (cd "$BASE" && runuser -u postgres -- "$@"); else "$@"; fi; }

bash "$DIR/stop.sh" >/dev/null 2>&1 || true
if [ ! -f "$BASE/pg/PG_VERSION" ]; then
  rm -rf "$BASE/pg"; mkdir -p "$BASE/pg"
  [ "$(id -u)" = 0 ] && chown postgres "$BASE" "$BASE/pg"
  como_pg "$PGBIN/initdb" -D "$BASE/pg" -U postgres -E UTF8 --locale=C.UTF-8 --auth-local=trust --auth-host=scram-sha-256 >"$BASE/initdb.log"
fi
como_pg "$PGBIN/pg_ctl" -D "$BASE/pg" -l "$BASE/pg.log" -w -o "-p $PUERTO_PG -k $BASE/pg -c listen_addresses=127.0.0.1" start >/dev/null
PSQL="$PGBIN/psql -X -q -v ON_ERROR_STOP=1 -h $BASE/pg -p $PUERTO_PG"
$PSQL -U postgres -d postgres <<SQL
SET client_min_messages = warning;
DROP DATABASE IF EXISTS "ZenraVik" WITH (FORCE);
DO \$\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'zenravik') THEN CREATE ROLE zenravik LOGIN; END IF; END \$\$;
ALTER ROLE zenravik PASSWORD 'zenravik';
CREATE DATABASE "ZenraVik" OWNER zenravik;
SQL
(cd "$DIR/muestras" && $PSQL -U zenravik -d ZenraVik -f "$DIR/esquema.sql" && $PSQL -U zenravik -d ZenraVik -v muestras="$DIR/muestras" -f "$DIR/datos.sql")

dotnet build "$DIR/SqlServer.csproj" -nologo -v q -o "$BASE/bin" >"$BASE/build.log" 2>&1 || { cat "$BASE/build.log" >&2; exit 1; }
nohup dotnet "$BASE/bin/SqlServer.dll" "$PUERTO" "Host=127.0.0.1;Port=$PUERTO_PG" >"$BASE/tds.log" 2>&1 &
echo $! >"$BASE/tds.pid"
for i in $(seq 1 100); do
  if (exec 3<>"/dev/tcp/127.0.0.1/$PUERTO") 2>/dev/null; then
    echo "SQL Server (sustituto) listo: Data Source=127.0.0.1,$PUERTO;Initial Catalog=ZenraVik;User ID=zenravik;Password=zenravik"
    exit 0
  fi
  sleep 0.2
done
echo "El servidor TDS no ha arrancado; ver $BASE/tds.log" >&2; exit 1
