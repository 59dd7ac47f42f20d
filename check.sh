#!/usr/bin/env bash
# Builds the solution one caller at a time (builds share obj/ folders) and prints the errors.
# Usage: ./check.sh [project-or-solution] [grep-filter]
cd "$(dirname "$0")"
target=${1:-IS.DaldeNia.slnx}
exec 9>/tmp/daldenia-build.lock
flock 9
dotnet build "$target" -nologo -clp:NoSummary -v:q 2>&1 | grep -E "error|Error" | sed 's#^/work/main/##' | sort -u | grep -E "${2:-.}" | head -300
echo "build exit: ${PIPESTATUS[0]}"
