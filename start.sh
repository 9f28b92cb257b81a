#!/bin/sh
# Builds the program and the serial-line shim, starts the controller stand-in from stubs/ and
# opens the program on the stand-in's line. The stand-in's log is build/controller.log.
set -e
cd "$(dirname "$0")"
mkdir -p build
gcc -shared -fPIC -o build/libptyioctl.so stubs/ptyioctl.c -ldl
dotnet build src -nologo -v q -o build/app
rm -f build/controller.log
python3 -u stubs/controller.py > build/controller.log &
controller=$!
trap 'kill $controller' EXIT
while [ ! -s build/controller.log ]; do sleep 0.1; done
LD_PRELOAD="$PWD/build/libptyioctl.so" mono build/app/LorriLix.exe "$(head -n 1 build/controller.log)"
