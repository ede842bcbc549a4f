#!/bin/bash
# Stand-in of the server's installation: runs `ScanInstaller.exe install|uninstall` against a copy of
# this folder (admin tool, layouts with one init.js per language), made in $WSS_DIR (default
# /tmp/lorlevo-wss) the first time and reused after, and registered as the server's location.
set -uo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
WSS_DIR=${WSS_DIR:-/tmp/lorlevo-wss}

dotnet build "$root/ScanInstaller" -nologo -v q || exit 1
if [ ! -d "$WSS_DIR" ]; then
  mkdir -p "$WSS_DIR" && cp -r "$here/bin" "$here/template" "$WSS_DIR/"
fi
key="$WSS_DIR/registry/LocalMachine/software/microsoft/shared tools/web server extensions/12.0"
mkdir -p "$key"
printf '<values>\n<value name="Location"\ntype="string">%s</value>\n</values>\n' "$WSS_DIR" > "$key/values.xml"

cd "$root/ScanInstaller/bin/Debug/net48" && mkdir -p c:
MONO_REGISTRY_PATH="$WSS_DIR/registry" MONO_IOMAP=all mono ScanInstaller.exe "$@"
status=$?
echo "--- log: $PWD/c:/LorlevoScanInstaller.log"
cat c:/LorlevoScanInstaller.log
echo "--- solution store: $WSS_DIR/solutions"
grep -H . "$WSS_DIR"/solutions/*.state 2>/dev/null
exit $status
