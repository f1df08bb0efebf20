#!/usr/bin/env bash
# Starts the example host (examples/ExampleHost) on the stand-in database: builds it, makes the
# database from src/ProtoLib.sql when it is absent, and runs it on the display, or under Xvfb when
# there is none.
# usage: examples/start.sh [database file] [prototype folder] [true: group substitutions only]
set -e
cd "$(dirname "$0")/.."
db=${1:-demo/proto.db}
protos=${2:-demo/protos}
dotnet build examples/ExampleHost -nologo -v q
mkdir -p "$(dirname "$db")" "$protos"
[ -f "$db" ] || sqlite3 "$db" < src/ProtoLib.sql
run=(mono examples/ExampleHost/bin/Debug/net48/ExampleHost.exe "$db" "$protos" "${3:-false}")
if [ -n "$DISPLAY" ]; then "${run[@]}"; else xvfb-run -a "${run[@]}"; fi
