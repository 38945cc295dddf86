#!/usr/bin/env bash
# Starts the program on this machine: the stub backend server, then the host that plays the phone.
# Commands are read from standard input, so `bash run.sh < session.txt` replays a session.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Server/Server.csproj -v q -nologo >/dev/null
dotnet build stubs/Host/Host.csproj -v q -nologo >/dev/null
dotnet stubs/Server/bin/Debug/net10.0/Calvovo.StubServer.dll --urls http://localhost:5001 >/tmp/calvovo-server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 1 100); do
  (exec 3<>/dev/tcp/127.0.0.1/5001) 2>/dev/null && break
  sleep 0.2
done
dotnet stubs/Host/bin/Debug/net10.0/Calvovo.Host.dll
