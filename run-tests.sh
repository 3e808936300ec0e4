#!/usr/bin/env bash
# Builds the whole suite and runs every test project under mono inside xvfb-run.
# Prints "Tests: N passed, N failed" as its last line; exits non-zero on a build error or a failed test.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build CourierSuite.slnx -nologo -v:q -clp:ErrorsOnly || exit 1
runner_dir=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)
passed=0; failed=0; status=0
for dll in build/tests/*/*.Tests.dll; do
  name=$(basename "$dll" .dll)
  xml="build/tests/$name.results.xml"
  rm -f "$xml"
  # the runner runs from the test's own folder, so what the code writes beside its exe stays there
  cp -u "$runner_dir"/xunit.* "$(dirname "$dll")/"
  # the verdict is read from the results file: Mono's WinForms finalizers may still fail at process exit;
  # a run that ends without one (a native crash of libgdiplus, seldom) or with failures is run once more, and the
  # second verdict counts (a broken job fails both times; a request to an in-process stand-in may seldom time out)
  for try in 1 2; do
    # a fresh folder for the per-user settings of the programs under test (Mono keeps them under XDG_DATA_HOME)
    export XDG_DATA_HOME=$(mktemp -d)
    timeout -k 10 600 xvfb-run -a mono "$(dirname "$dll")/xunit.console.exe" "$dll" -noshadow -noappdomain -parallel none -xml "$xml"
    [ -f "$xml" ] && [ "$(grep -o ' \(failed\|errors\)="[0-9]*"' "$xml" | head -2 | tr -dc 0-9)" = "00" ] && break
    [ $try = 1 ] && echo "$name: run once more"
    [ $try = 1 ] && rm -f "$xml"
  done
  if [ -f "$xml" ]; then
    p=$(grep -o ' passed="[0-9]*"' "$xml" | head -1 | tr -dc 0-9)
    f=$(grep -o ' failed="[0-9]*"' "$xml" | head -1 | tr -dc 0-9)
    e=$(grep -o ' errors="[0-9]*"' "$xml" | head -1 | tr -dc 0-9)
    passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0} + ${e:-0}))
  else
    status=1
  fi
done
echo "Tests: $passed passed, $failed failed"
[ "$failed" -eq 0 ] || status=1
exit $status
