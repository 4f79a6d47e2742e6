#!/usr/bin/env bash
# Starts the program: builds it, starts the SQL Server stand-in on 127.0.0.1:14330 (data in ./data)
# when nothing listens there yet, then runs the main window (under Xvfb when there is no display).
set -e
cd "$(dirname "$0")"
dotnet build src/RalteRex.csproj -v q -nologo
dotnet build stubs/SqlServer/SqlServerStandIn.csproj -v q -nologo
export MONO_IOMAP=all
if ! (echo > /dev/tcp/127.0.0.1/14330) 2>/dev/null; then
    mkdir -p data
    mono stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe 14330 data > data/standin.log 2>&1 &
    until grep -q listening data/standin.log; do sleep 0.2; done
fi
if [ -n "${DISPLAY:-}" ]; then
    exec mono src/bin/Debug/net48/RalteRex.exe "$@"
else
    exec xvfb-run -a -s "-screen 0 1280x800x24" mono src/bin/Debug/net48/RalteRex.exe "$@"
fi
