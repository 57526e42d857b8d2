#!/usr/bin/env bash
# Builds every project of QCUI.slnx and runs all tests under Mono, the windows under Xvfb.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build QCUI.slnx -nologo -v quiet || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/*/bin/*.Tests/Debug/*.Tests.dll -parallel none -noshadow 2>&1 | tee /tmp/qcui-tests.log
status=${PIPESTATUS[0]}
grep -oE 'Total: +[0-9]+, Errors: +[0-9]+, Failed: +[0-9]+' /tmp/qcui-tests.log |
    awk -F'[^0-9]+' '{ t += $2; e += $3; f += $4 } END { printf "%d passed, %d failed\n", t - e - f, e + f }'
exit $status
