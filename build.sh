#!/usr/bin/env bash
# Builds the libraries, the site (into site/bin), the PriveRia example and the tests.
set -e
cd "$(dirname "$0")"
command -v mono >/dev/null || ./install.sh
dotnet build BrineTec.csproj -nologo -v q
dotnet build PriveRia/example/PortalExample.csproj -nologo -v q
if [ -d tests ]; then
    dotnet build tests/BrineTec.Tests.csproj -nologo -v q
    # The xunit runner runs beside the tests with their configuration as its own (test.sh: -noappdomain).
    cp ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/{xunit.console.exe,*.dll} tests/bin/
    cp tests/bin/BrineTec.Tests.dll.config tests/bin/xunit.console.exe.config
fi
