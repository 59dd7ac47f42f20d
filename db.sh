#!/usr/bin/env bash
# Starts PostgreSQL and creates the program's database "daldenia" from src/Database/*.sql when it is missing.
set -euo pipefail
cd "$(dirname "$0")"
as_pg() { if [ "$(id -u)" -eq 0 ]; then su postgres -c "$1"; else sudo -u postgres sh -c "$1"; fi; }
if ! pg_isready -q -h localhost; then
  if [ "$(id -u)" -eq 0 ]; then pg_ctlcluster 15 main start; else sudo pg_ctlcluster 15 main start; fi
fi
for i in $(seq 30); do pg_isready -q -h localhost && break; sleep 1; done
as_pg "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname='daldenia'\"" | grep -q 1 \
  || as_pg "psql -qc \"CREATE ROLE daldenia LOGIN PASSWORD 'daldenia' CREATEDB\""
if ! as_pg "psql -tAc \"SELECT 1 FROM pg_database WHERE datname='daldenia'\"" | grep -q 1; then
  as_pg "createdb -O daldenia daldenia"
  for f in src/Database/*.sql; do
    PGPASSWORD=daldenia psql -h localhost -U daldenia -d daldenia -v ON_ERROR_STOP=1 -q -f "$f" \
      || { as_pg "dropdb daldenia"; exit 1; }
  done
fi
