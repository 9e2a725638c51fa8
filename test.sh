#!/usr/bin/env bash
# Builds, starts the site and what it needs, runs the tests over HTTP, then stops what it started.
cd "$(dirname "$0")"
./build.sh || exit 1
setsid ./start.sh > run-test.log 2>&1 &
SITE=$!
trap 'kill -- -$SITE 2>/dev/null; wait $SITE 2>/dev/null' EXIT
for i in $(seq 1 60); do
    curl -s -o /dev/null -m 120 http://127.0.0.1:8080/Default.aspx && break
    sleep 1
done
# In the runner's own domain: Mono at times hangs unloading a test domain after the last test.
timeout 1800 mono tests/bin/xunit.console.exe tests/bin/BrineTec.Tests.dll -parallel none -noappdomain "$@"
