#!/usr/bin/env bash
# Builds everything and runs every test.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build UltraHybrid.slnx
dotnet test UltraHybrid.slnx --no-build
