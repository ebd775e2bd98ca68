#!/usr/bin/env bash
# Starts UltraHybridUtility under Mono with a host and a game board stand-in (stubs/BoardStandIn)
# and the modem-line stand-in preloaded; builds first if needed, runs under Xvfb where no display
# is set, and stops the stand-ins when the program exits. The boards keep their memory in
# $ULTRAHYBRID_BOARDS (default ~/.ultrahybrid-boards); HOST_OPTIONS and GAME_OPTIONS pass options
# to the stand-ins (see stubs/BoardStandIn/Program.cs).
set -euo pipefail
cd "$(dirname "$0")"
app=UltraHybridUtility/bin/Debug/net48/UltraHybridUtility.exe
board=stubs/BoardStandIn/bin/Debug/net48/BoardStandIn.exe
modemlines=stubs/modemlines/libmodemlines.so
if [ ! -f "$app" ] || [ ! -f "$board" ] || [ ! -f "$modemlines" ]; then
    gcc -shared -fPIC -O2 -o "$modemlines" stubs/modemlines/modemlines.c -ldl
    dotnet build UltraHybrid.slnx
fi

boards=${ULTRAHYBRID_BOARDS:-$HOME/.ultrahybrid-boards}
mkdir -p "$boards"
rm -f "$boards/host.log" "$boards/game.log"
# shellcheck disable=SC2086
mono "$board" host --memory "$boards/host" --ignore-stdin ${HOST_OPTIONS:-} > "$boards/host.log" &
host=$!
# shellcheck disable=SC2086
mono "$board" game --memory "$boards/game" --ignore-stdin ${GAME_OPTIONS:-} > "$boards/game.log" &
game=$!
trap 'kill $host $game 2> /dev/null; wait $host $game 2> /dev/null || true' EXIT
for log in "$boards/host.log" "$boards/game.log"; do
    while [ ! -s "$log" ]; do sleep 0.2; done
    echo "board stand-in on $(head -n 1 "$log"), log in $log"
done

run=(env LD_PRELOAD="$PWD/$modemlines" mono "$app")
if [ -z "${DISPLAY:-}" ]; then
    run=(xvfb-run -a "${run[@]}")
fi
"${run[@]}"
