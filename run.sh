#!/usr/bin/env bash
# ./run.sh test   builds the service and runs the tests against MariaDB
# ./run.sh start  builds the service and serves it at http://127.0.0.1:8080/DataDownload.svc
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

# MariaDB in SQL Server's place: start it if it isn't running, then load the schema.
mysqladmin ping --silent 2>/dev/null || service mariadb start
mysql < db/schema.sql
mkdir -p /tmp/WMDownloadService

case "${1:-}" in
  test)
    dotnet test tests/WMDownloadService.Tests.csproj
    ;;
  start)
    dotnet build src/WMDownloadService.csproj
    nginx -p "$PWD/" -c deploy/nginx.conf &
    trap 'kill $!' EXIT
    fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9010
    ;;
  *)
    echo "usage: $0 test|start" >&2
    exit 2
    ;;
esac
