#!/usr/bin/env bash
# Starts the game's server stand-in on loopback, then the example against it, then stops the server.
set -euo pipefail
cd "$(dirname "$0")/.."
PORT="${PORT:-5599}"
dotnet build -v q stubs/GameServer/GameServer.csproj >/dev/null
dotnet build -v q example/Example.csproj >/dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$PORT" &
SERVER=$!
trap 'kill $SERVER' EXIT
for i in $(seq 100); do (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break; sleep 0.1; done
QUAVILIX_SERVER="http://127.0.0.1:$PORT" dotnet example/bin/Debug/net10.0/Example.dll
