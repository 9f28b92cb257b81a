#!/bin/sh
# Builds the serial-line shim from stubs/ and runs the tests under a virtual display.
set -e
cd "$(dirname "$0")"
mkdir -p build
gcc -shared -fPIC -o build/libptyioctl.so stubs/ptyioctl.c -ldl
xvfb-run -a env LD_PRELOAD="$PWD/build/libptyioctl.so" dotnet test tests "$@"
