#!/usr/bin/env bash
# Starts ZenroZa against the stand-ins: the cloud and the two devices of stubs/Servers/seed.json,
# and MariaDB with the sample database. The stand-ins stop when the program closes.
set -e
source "$(dirname "$0")/setup.sh"
dotnet build stubs/Servers -nologo -v q
dotnet build src -nologo -v q
mono stubs/Servers/bin/Debug/net48/ZenroZa.Stubs.exe &
trap "kill $!" EXIT
export ZENROZA_ENDPOINT=http://127.0.0.1:18080
export ZENROZA_ENDPOINT_V2=http://127.0.0.1:18080
export ZENROZA_STORAGE_URL=http://127.0.0.1:18080
export ZENROZA_UPDATE_URL=http://127.0.0.1:18080/update/latest.json
mono src/bin/Debug/net48/ZenroZa.exe
