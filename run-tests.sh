#!/usr/bin/env bash
# Builds the library, the example and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build example/NorlaRexExample.csproj -c Release -nologo -v q
dotnet build tests/NorlaRex.Tests.csproj -c Release -nologo -v q
log=$(mktemp)
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
set +e
mono "$runner" tests/bin/Release/net48/NorlaRex.Tests.dll | tee "$log"
status=${PIPESTATUS[0]}
set -e
summary=$(grep -E 'Total: [0-9]+' "$log" | tail -1)
if [ -z "$summary" ]; then
    echo "the test runner printed no summary (exit $status)"
    exit 1
fi
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
echo "$((total - failed)) passed, $((failed + errors)) failed"
exit "$status"
