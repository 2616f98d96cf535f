#!/usr/bin/env bash
# Builds the whole solution, starts the SQL Server stand-in and runs the tests under Mono.
# Ends with the line "N passed, N failed"; exits non-zero when a test fails or nothing ran.
set -u
cd "$(dirname "$0")/.."
if ! dotnet build ZenraVik.slnx -nologo -v q; then echo "0 passed, 1 failed"; exit 1; fi
bash stubs/SqlServer/start.sh || echo "aviso: el sustituto de SQL Server no arrancó"
export XDG_DATA_HOME=${XDG_DATA_HOME:-$(mktemp -d)}   # la configuración de usuario de las pruebas, aparte
paquetes=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
resultado=tests/bin/resultados.xml
rm -f "$resultado"
MONO_IOMAP=all timeout 1800 xvfb-run -a mono "$paquetes/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
  tests/bin/Debug/net48/ZenraVik.Tests.dll -parallel none -noshadow -xml "$resultado"
pasados=$(grep -o '<assembly [^>]*' "$resultado" 2>/dev/null | grep -o ' passed="[0-9]*"' | grep -o '[0-9]*')
fallados=$(grep -o '<assembly [^>]*' "$resultado" 2>/dev/null | grep -o ' failed="[0-9]*"' | grep -o '[0-9]*')
errores=$(grep -o '<assembly [^>]*' "$resultado" 2>/dev/null | grep -o ' errors="[0-9]*"' | grep -o '[0-9]*')
pasados=${pasados:-0}; fallados=$(( ${fallados:-1} + ${errores:-0} ))
echo "$pasados passed, $fallados failed"
[ "$fallados" -eq 0 ] && [ "$pasados" -gt 0 ]
