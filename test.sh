#!/usr/bin/env bash
# Builds Quiz.sln and runs the xunit tests under Mono on a virtual display.
# Installs the Debian packages it needs when they are missing (as root).
set -u
cd "$(dirname "$0")"

need=()
for p in mono-complete libgdiplus xvfb xauth; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}" || {
    echo "0 passed, 1 failed"; exit 1; }
fi

if ! dotnet build Quiz.sln -c Release -nologo -v q; then
  echo "build failed"
  echo "0 passed, 1 failed"
  exit 1
fi

runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48*/xunit.console.exe 2>/dev/null | head -1)
[ -n "$runner" ] || runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net4*/xunit.console.exe | tail -1)
# The runner is started from bin/, beside the programs: Application.StartupPath (where Quiz Show
# reads its skin, data and plug-in sounds) is the folder of the started executable.
cp -f "$(dirname "$runner")"/xunit.console.exe "$(dirname "$runner")"/xunit.console.exe.config "$(dirname "$runner")"/xunit.runner.*.dll bin/
runner=bin/xunit.console.exe
results=bin/TestResults.xml
rm -f "$results"
export MONO_IOMAP=all
# The tests run in the runner's own application domain (-appdomains denied): unloading a second domain
# with WinForms controls in it times out under Mono.
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/Quiz.Tests.dll -noshadow -appdomains denied -parallel none -xml "$results" "$@"
rc=$?

if [ -f "$results" ]; then
  passed=$(grep -o 'passed="[0-9]*"' "$results" | head -1 | tr -dc 0-9)
  failed=$(grep -o 'failed="[0-9]*"' "$results" | head -1 | tr -dc 0-9)
  errors=$(grep -o 'errors="[0-9]*"' "$results" | head -1 | tr -dc 0-9)
  failed=$(( ${failed:-0} + ${errors:-0} ))
else
  passed=0; failed=1
fi
# The results file is written once every test has run. Mono may still crash after that, while it
# finalizes WinForms controls on a display that is gone; the results file then decides.
if [ "$rc" -ne 0 ] && [ -f "$results" ] && [ "$failed" -eq 0 ] && [ "${passed:-0}" -gt 0 ]; then
  echo "(the test runner exited with $rc after writing its results)"
  rc=0
fi
echo "${passed:-0} passed, ${failed} failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ]
