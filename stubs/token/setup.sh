#!/usr/bin/env bash
# Token stand-in: prepares a SoftHSM2 token behind the driver shim in DIR (default
# stubs/token/state), kept between starts, and prints its serial.
#   DIR/softhsm2.conf   SoftHSM's settings (export SOFTHSM2_CONF=DIR/softhsm2.conf)
#   DIR/tokens/         the token
#   DIR/drivers/        the shim, under the V4 driver's file name
# Label NORLELIO, SO PIN 12345678, user PIN 123456.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dir=$(mkdir -p "${1:-$here/state}" && cd "${1:-$here/state}" && pwd)
mkdir -p "$dir/tokens" "$dir/drivers"
gcc -shared -fPIC -O2 -I/usr/include/p11-kit-1 -o "$dir/drivers/fptca_v4.dll" "$here/shim.c" -ldl
printf 'directories.tokendir = %s/tokens\nobjectstore.backend = file\nlog.level = ERROR\n' "$dir" > "$dir/softhsm2.conf"
export SOFTHSM2_CONF="$dir/softhsm2.conf"
if ! softhsm2-util --show-slots | grep -q 'Label: *NORLELIO'; then
  softhsm2-util --init-token --free --label NORLELIO --so-pin 12345678 --pin 123456 >/dev/null
fi
softhsm2-util --show-slots | awk '/Serial number:/ {s=$3} /Label: *NORLELIO/ {print s; exit}'
