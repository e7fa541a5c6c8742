#!/usr/bin/env bash
# Installs and starts what the tests need, then builds and runs them.
set -e
source "$(dirname "$0")/setup.sh"
dotnet test tests/ZenroZa.Tests --blame-hang-timeout 5m
