#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono; ends with a line "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
dotnet build VaultExplorer.sln -c Debug -nologo -v q
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/VaultExplorer.Common.Tests/bin/Debug/net48
export MONO_IOMAP=all
mkdir -p tests/TestResults
set +e
xvfb-run -a mono "$runner" "$out/VaultExplorer.Common.Tests.dll" -noappdomain -nocolor -xml tests/TestResults/results.xml
rc=$?
set -e
attr() { grep -o "$1=\"[0-9]*\"" tests/TestResults/results.xml | head -1 | grep -o '[0-9]*' || echo 0; }
echo "$(attr passed) passed, $(( $(attr failed) + $(attr errors) )) failed, $(attr skipped) skipped"
[ "$rc" -eq 0 ] && [ "$(attr total)" -gt 0 ]
