#!/usr/bin/env bash
# ./build.sh test   installs what is missing, builds the solution (content included) and runs the tests under Xvfb
# ./build.sh start  installs what is missing, builds and starts the game (under Xvfb where there is no display)
set -euo pipefail
cd "$(dirname "$0")"
packages="libsdl2-2.0-0 libopenal1 libopenal-dev libfreeimage-dev ffmpeg fontconfig fonts-dejavu-core fonts-dejavu-extra xvfb openbox xdg-utils"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
export DOTNET_CLI_TELEMETRY_OPTOUT=1
# OpenAL Soft fails to open without a sound card unless it is given its null output.
[ -e /dev/snd ] || export ALSOFT_DRIVERS=null
# The tests always run under their own Xvfb, whose screen size they rely on.
if [ "${1:-test}" = test ] || [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:97
    # A window manager, as on a desktop: full screen needs one.
    pgrep -f "Xvfb :97" >/dev/null || { Xvfb :97 -screen 0 1280x720x24 >/dev/null 2>&1 & sleep 2; openbox >/dev/null 2>&1 & }
fi
case "${1:-test}" in
    test) dotnet test TunnelLords.slnx ;;
    start) dotnet run --project TunnelLords/TunnelLords.csproj ;;
    *) echo "usage: $0 test|start" >&2; exit 2 ;;
esac
