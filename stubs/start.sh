#!/usr/bin/env bash
# Spuštění programu mimo Windows: sestaví jej, obchod (jeho feedy) zastoupí soubory ze stubs/feeds
# na 127.0.0.1 a otevře hlavní okno pod Mono (bez displeje pod xvfb-run).
set -e
cd "$(dirname "$0")/.."
dotnet build src/CalsaZa.csproj -nologo -v q
out=src/bin/Debug/net48

python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/feeds >/dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1

sed -i -E -e 's#(key="NovinkyFeedUrl" value=")[^"]*#\1http://127.0.0.1:8765/novinky.xml#' \
    -e 's#(key="ProduktyFeedUrl" value=")[^"]*#\1http://127.0.0.1:8765/produkty.xml#' "$out/CalsaZa.exe.config"

cd "$out"
if [ -n "$DISPLAY" ]; then
    mono CalsaZa.exe
else
    xvfb-run -a -s "-screen 0 1280x800x24" mono CalsaZa.exe
fi
