#!/usr/bin/env bash
# Starts the program here: builds it, prepares the token stand-in, starts the provider
# stand-in, points the built program's settings at both, starts Xvfb and a tray when no
# DISPLAY is set, and runs the program with mono. PORT (default 8765) is the provider's port.
set -euo pipefail
cd "$(dirname "$0")/.."
root=$PWD
port=${PORT:-8765}
need=""
for p in mono-complete softhsm2 libp11-kit-dev gcc openssl python3 xvfb trayer; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need
fi
dotnet build src/fisca_cerid.csproj -nologo -v q -clp:ErrorsOnly

serial=$(bash stubs/token/setup.sh)
export SOFTHSM2_CONF=$root/stubs/token/state/softhsm2.conf
echo "token stand-in: serial $serial"

pids=""
trap 'kill $pids 2>/dev/null || true' EXIT
python3 stubs/server/server.py serve --port "$port" &
pids="$pids $!"

exe=src/bin/Debug/net48/fisca_cerid.exe
sed -i -e "s|key=\"ServerAddress\" value=\"[^\"]*\"|key=\"ServerAddress\" value=\"http://127.0.0.1:$port/\"|" \
       -e "s|key=\"TokenDriverFolder\" value=\"[^\"]*\"|key=\"TokenDriverFolder\" value=\"$root/stubs/token/state/drivers/\"|" "$exe.config"

if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:7
  Xvfb "$DISPLAY" -screen 0 1366x900x24 >/dev/null 2>&1 &
  pids="$pids $!"
  sleep 1
  trayer --align right --edge top --widthtype request >/dev/null 2>&1 &
  pids="$pids $!"
fi
mono "$exe"
