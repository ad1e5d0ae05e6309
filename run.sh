#!/usr/bin/env bash
# Starts the game server stand-in on a loopback port with stubs/GameServer/world.json,
# runs the Host (the first scene) against it, then stops the server.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-5089}"
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >/dev/null
dotnet build Host/Host.csproj -v q -nologo >/dev/null
dotnet run --no-build --project stubs/GameServer -- "$PORT" stubs/GameServer/world.json &
SERVER=$!
trap 'kill $SERVER 2>/dev/null || true' EXIT
for _ in $(seq 1 100); do
    (echo > "/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && break
    sleep 0.1
done
dotnet run --no-build --project Host -- "http://127.0.0.1:$PORT/api/"
