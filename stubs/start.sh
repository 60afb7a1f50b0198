#!/usr/bin/env bash
# Starts the updater on the stand-in device, passing its arguments on; lays out the device image
# when it is missing and builds the updater when it is not built.
here=$(cd "$(dirname "$0")/.." && pwd)
exe=$here/bin/Debug/net48/App.Updater.exe
[ -d /FlashDisk/GTC ] || bash "$here/stubs/device-image.sh"
[ -f "$exe" ] || dotnet build "$here/App.Updater.csproj" > /dev/null
MONO_IOMAP=all exec mono "$exe" "$@"
