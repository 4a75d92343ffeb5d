#!/usr/bin/env bash
# Builds every project of MelneTra.sln and runs the tests under Mono.
# Prints the closing line "N passed, N failed" and fails when a test fails.
set -uo pipefail
cd "$(dirname "$0")"

dotnet build MelneTra.sln -nologo -v q || exit 1

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out=$(mktemp)
MONO_IOMAP=all timeout 900 xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow 2>&1 | tee "$out"
summary=$(grep -E "Total: [0-9]+" "$out" | tail -1)
rm -f "$out"
total=$(sed -nE 's/.*Total: ([0-9]+).*/\1/p' <<<"$summary")
errors=$(sed -nE 's/.*Errors: ([0-9]+).*/\1/p' <<<"$summary")
failed=$(sed -nE 's/.*Failed: ([0-9]+).*/\1/p' <<<"$summary")
skipped=$(sed -nE 's/.*Skipped: ([0-9]+).*/\1/p' <<<"$summary")
if [ -z "$total" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
