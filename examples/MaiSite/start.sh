#!/usr/bin/env bash
# Serves the example MAI site (part 003 as the CMS starts it) on 127.0.0.1:PORT (default 8080): nginx in front of
# Debian's mono-fastcgi-server4 on PORT+1.
set -e
cd "$(dirname "$0")"
site=$PWD
port=${1:-8080}
fcgi=$((port + 1))
if ! command -v fastcgi-mono-server4 > /dev/null || ! command -v nginx > /dev/null; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete mono-fastcgi-server4 nginx
fi
# The provider's assemblies and texts in bin/, its settings control under Views/Admin/, as the module deploys them.
module=../../003_MarketingAutomationIntegrationMS
dotnet build $module/EPiServer.MarketingAutomationIntegration.MSDynamics.csproj -o bin
mkdir -p Views/Admin
cp $module/src/EPiServer.MarketingAutomationIntegration.MSDynamics/Views/Admin/Settings.ascx Views/Admin/
run=$(mktemp -d)
sed "s#@PORT@#$port#; s#@FCGI@#$fcgi#; s#@ROOT@#$site#; s#@RUN@#$run#g" nginx.conf.template > $run/nginx.conf
fastcgi-mono-server4 /applications=/:$site /socket=tcp:127.0.0.1:$fcgi &
trap "kill $! 2>/dev/null" EXIT
echo "Serving http://127.0.0.1:$port/"
nginx -c $run/nginx.conf -g "daemon off;"
