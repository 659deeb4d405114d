#!/usr/bin/env bash
# Builds everything and runs the tests under Mono (the README's test command).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Vibeman -nologo -v q
dotnet build tests -nologo -v q
MONO_IOMAP=all LD_PRELOAD="$PWD/stubs/Vibeman/bin/pty_ioctl.so" dotnet test tests --no-build -nologo
