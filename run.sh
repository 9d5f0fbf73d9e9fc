#!/usr/bin/env bash
# Starts the server stand-in on 127.0.0.1 and the app on the phone stand-in.
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-5080}
dotnet build stubs/Phone/Phone.csproj -v q -nologo >/dev/null
dotnet build stubs/Backend/Backend.csproj -v q -nologo >/dev/null
dotnet run --project stubs/Backend --no-build -- --urls "http://127.0.0.1:$port" >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 50); do curl -s -o /dev/null "http://127.0.0.1:$port/" && break; sleep 0.2; done
dotnet run --project stubs/Phone --no-build -- --api "http://127.0.0.1:$port/api/" "$@"
