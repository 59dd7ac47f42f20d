#!/usr/bin/env bash
# Starts the program under Mono: PostgreSQL and its database (db.sh), the build, then the main window.
set -euo pipefail
cd "$(dirname "$0")"
./db.sh
# the Word and Excel stand-ins build the program first and then lie beside it
dotnet build stubs/Excel/Excel.csproj -nologo -v:q
dotnet build stubs/Word/Word.csproj -nologo -v:q
export MONO_IOMAP=all
exec mono src/bin/Debug/net48/IS.DaldeNia.Payment.exe "$@"
