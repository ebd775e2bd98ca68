#!/usr/bin/env bash
# Builds everything and runs every test: under Xvfb where no display is set, with the modem-line
# stand-in preloaded so that Mono's SerialPort opens the board stand-ins' pseudo terminals.
set -euo pipefail
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -o stubs/modemlines/libmodemlines.so stubs/modemlines/modemlines.c -ldl
dotnet build UltraHybrid.slnx
export LD_PRELOAD="$PWD/stubs/modemlines/libmodemlines.so"
if [ -z "${DISPLAY:-}" ]; then
    xvfb-run -a dotnet test UltraHybrid.slnx --no-build
else
    dotnet test UltraHybrid.slnx --no-build
fi
