#!/usr/bin/env bash
# Starts the page UID02213A on 127.0.0.1: builds it into web/bin, makes the SQLite database in
# web/App_Data when it does not exist yet, runs fastcgi-mono-server4 behind nginx, and prints the
# page's address. PORT sets nginx's port (8080 when unset). Running it again restarts both.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${PORT:-8080}"
WEB="$PWD/web"
RUN="$WEB/run"

dotnet build src/UID02213A.csproj -o "$WEB/bin" -nologo -v quiet
mkdir -p "$WEB/App_Data" "$RUN"
if [ ! -f "$WEB/App_Data/UID02213A.db" ]; then
	cat stubs/framework.sql src/UID02213A.sql | sqlite3 "$WEB/App_Data/UID02213A.db"
fi

for PID_FILE in "$RUN/fastcgi.pid" "$RUN/nginx.pid"; do
	if [ -f "$PID_FILE" ]; then
		kill "$(cat "$PID_FILE")" 2>/dev/null || true
		rm -f "$PID_FILE"
	fi
done
sleep 1
rm -f "$RUN/fastcgi.sock"

cat > "$RUN/nginx.conf" <<CONF
user $(id -un);
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
	access_log off;
	client_body_temp_path $RUN/body;
	fastcgi_temp_path $RUN/fastcgi;
	server {
		listen 127.0.0.1:$PORT;
		root $WEB;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass unix:$RUN/fastcgi.sock;
		}
	}
}
CONF

nohup fastcgi-mono-server4 /applications=/:"$WEB" /socket=unix:"$RUN/fastcgi.sock" > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -p "$RUN" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf"
echo "http://127.0.0.1:$PORT/UID02213A.ashx?ZZLiveBlock=DEMO"
