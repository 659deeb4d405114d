#!/bin/sh
# Stand-in serial port for the vibration device. Run in the working directory of the code under test:
#   device.sh start [beta2|beta1]  makes a socat pty pair, links one end as /dev/ttyUSB<n> (first free n
#     from 9; SerialPort.GetPortNames lists it) and as ./\\.\/dev/ttyUSB<n> (the code opens @"\\.\" + name),
#     and runs Vibeman.exe on the other end, appending each received line to ./vibeman.log.
#   device.sh stop  ends both and removes the links, the \\.\ folder and the pty (the log stays).
# The process that opens the port needs LD_PRELOAD=<this folder>/bin/pty_ioctl.so and MONO_IOMAP=all.
D=$(cd "$(dirname "$0")" && pwd)
case "$1" in
start)
  [ -f "$D/bin/Vibeman.exe" ] && [ -f "$D/bin/pty_ioctl.so" ] || dotnet build "$D/Vibeman.csproj" -v q >/dev/null
  n=9; while [ -e /dev/ttyUSB$n ]; do n=$((n+1)); done
  socat pty,raw,echo=0,link=/dev/ttyUSB$n pty,raw,echo=0,link="$PWD/vibeman.pty" </dev/null >/dev/null 2>&1 &
  echo $! > vibeman.pid
  while [ ! -e vibeman.pty ] || [ ! -e /dev/ttyUSB$n ]; do sleep 0.1; done
  mkdir -p '\\.\/dev' && ln -s /dev/ttyUSB$n '\\.\/dev/'
  mono "$D/bin/Vibeman.exe" "$PWD/vibeman.pty" "${2:-beta2}" "$PWD/vibeman.log" </dev/null >/dev/null 2>&1 &
  echo $! >> vibeman.pid ;;
stop)
  kill $(cat vibeman.pid)
  for l in '\\.\/dev/'*; do rm -f "/dev/${l##*/}"; done
  rm -rf '\\.\' vibeman.pid vibeman.pty ;;
esac
