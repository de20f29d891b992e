#!/usr/bin/env bash
# Starts the shop stand-in (stubs/ShopServer) on https://localhost:9002 in the background:
# makes a self-signed certificate for localhost unless one exists, trusts it (system and Mono),
# (re)starts the server with fresh in-memory carts, keeping the issued tokens in
# sessions.json in the state folder, and waits until it answers.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
state="${GARRATIX_SHOP_DIR:-$HOME/.garratix-shop}"
mkdir -p "$state"

if [ ! -f "$state/localhost.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1,IP:::1" \
    -keyout "$state/localhost.key" -out "$state/localhost.crt" 2>/dev/null
fi
if ! cmp -s "$state/localhost.crt" /usr/local/share/ca-certificates/garratix-shop.crt; then
  cp "$state/localhost.crt" /usr/local/share/ca-certificates/garratix-shop.crt
  update-ca-certificates >/dev/null 2>&1
fi

if [ -f "$state/server.pid" ]; then
  kill "$(cat "$state/server.pid")" 2>/dev/null || true
  sleep 1
fi
dotnet build "$here/ShopServer.csproj" -o "$state/bin" -nologo -v q >/dev/null
Kestrel__Certificates__Default__Path="$state/localhost.crt" \
Kestrel__Certificates__Default__KeyPath="$state/localhost.key" \
GARRATIX_SHOP_SESSIONS="$state/sessions.json" \
  nohup dotnet "$state/bin/ShopServer.dll" > "$state/server.log" 2>&1 &
echo $! > "$state/server.pid"

for i in $(seq 1 60); do
  if curl -s -o /dev/null --cacert "$state/localhost.crt" https://localhost:9002/authorizationserver/oauth/token -d grant_type=password; then
    echo "Shop stand-in runs on https://localhost:9002"
    exit 0
  fi
  sleep 1
done
echo "Shop stand-in did not start, see $state/server.log" >&2
exit 1
