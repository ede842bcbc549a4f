#!/bin/bash
# Stand-in of the server's web front end: lays out a site folder with the settings page under
# _layouts/ and the assemblies in bin/, and serves it with fastcgi-mono-server4 behind nginx on
# 127.0.0.1:$PORT (default 8080) until it is stopped.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/../.." && pwd)
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9009}
SITE_DIR=${SITE_DIR:-/tmp/lorlevo-site}

dotnet build "$root/Lorlevo.MOSS2007.Features" -o "$SITE_DIR/bin"
mkdir -p "$SITE_DIR/_layouts"
cp "$root/Lorlevo.MOSS2007.Features/LAYOUTS/ScanConfig.aspx" "$here/settings.aspx" "$SITE_DIR/_layouts/"
cat > "$SITE_DIR.nginx.conf" <<CONF
daemon off; pid $SITE_DIR.nginx.pid; error_log $SITE_DIR.nginx-error.log;
events {}
http { access_log off;
  server { listen 127.0.0.1:$PORT; root $SITE_DIR;
    location / { include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT; } } }
CONF
fastcgi-mono-server4 /applications=/:"$SITE_DIR" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
trap 'kill $! 2>/dev/null' EXIT
echo "Settings page: http://127.0.0.1:$PORT/_layouts/ScanConfig.aspx"
nginx -c "$SITE_DIR.nginx.conf"
