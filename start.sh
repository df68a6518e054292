#!/usr/bin/env bash
# Builds the program when needed and starts it under Mono (see README.md).
set -euo pipefail
here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
exe="$here/bin/Debug/net48/PrileTro.exe"
if [ ! -f "$exe" ] || [ -n "$(find "$here/src" "$here/stubs" "$here/PrileTro.csproj" -newer "$exe" -print -quit)" ]; then
  dotnet build "$here/PrileTro.csproj" -nologo -v q >&2
fi
cd /
export MONO_IOMAP=all
if [ -z "${DISPLAY:-}" ]; then
  exec xvfb-run -a mono "$exe" "$@"
fi
exec mono "$exe" "$@"
