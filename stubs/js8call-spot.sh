#!/usr/bin/env bash
# Stand-in for JS8Call, the host program, which is not rebuilt here: it sends one UDP API message
# of a heard station, as JS8Call does, to GetDataClient on this machine.
# Usage: stubs/js8call-spot.sh PORT CALL GRID
if [ $# -ne 3 ]
then
    echo "usage: $0 PORT CALL GRID" >&2
    exit 2
fi
printf '{"params":{"CALL":"%s","GRID":"%s"},"type":"RX.SPOT","value":""}' "$2" "$3" > "/dev/udp/127.0.0.1/$1"
