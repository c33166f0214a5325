#!/usr/bin/env bash
# Starts the web servers' stand-in on 127.0.0.1 and the player beside it, which reaches the
# hosts that the code names through it (HTTP_PROXY). Arguments go to the player:
# [TEST|HUAWEI|OPPO|VIVO] [PlayerPrefs file]. Commands come from standard input.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/stubs/WebServer/WebServer.csproj" -v q -nologo > /dev/null
dotnet build "$here/player/Player.csproj" -v q -nologo > /dev/null
port=${PORT:-8808}
dotnet "$here/stubs/WebServer/bin/Debug/net10.0/WebServer.dll" "$here/stubs/WebServer/content" "$port" > /dev/null &
server=$!
trap 'kill $server' EXIT
until (: < "/dev/tcp/127.0.0.1/$port") 2> /dev/null; do sleep 0.1; done
HTTP_PROXY=http://127.0.0.1:$port dotnet "$here/player/bin/Debug/net10.0/Player.dll" "$@"
