#!/bin/bash
# Starts Welririx Work Management on this machine:
#   ./start.sh        build, start PostgreSQL (.run/pgdata), fastcgi-mono-server4 and nginx, print the start URL
#   ./start.sh db     start only PostgreSQL and create the empty database (used by the tests)
#   ./start.sh stop   stop what this script started, by pid file
# Ports: PORT (web, default 8080), PGPORT (database, default 55432), FCGIPORT (mono, default 9031).
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/.run
PORT=${PORT:-8080}
PGPORT=${PGPORT:-55432}
export PGPORT
FCGIPORT=${FCGIPORT:-9031}
PGBIN=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)
export MONO_IOMAP=all
mkdir -p "$RUN"

as_postgres() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }

stop_pid() {
	local f=$RUN/$1.pid
	if [ -f "$f" ]; then
		local pid; pid=$(cat "$f")
		kill "$pid" 2>/dev/null || true
		for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
		rm -f "$f"
	fi
}

start_db() {
	local data=$RUN/pgdata
	if [ ! -f "$data/PG_VERSION" ]; then
		mkdir -p "$data"
		[ "$(id -u)" = 0 ] && chown postgres "$data" "$RUN"
		as_postgres "$PGBIN/initdb" -D "$data" -U postgres --auth=trust -E UTF8 >"$RUN/initdb.log"
	fi
	if ! as_postgres "$PGBIN/pg_ctl" -D "$data" status >/dev/null 2>&1; then
		as_postgres "$PGBIN/pg_ctl" -D "$data" -l "$RUN/postgres.log" -w \
			-o "-c listen_addresses=127.0.0.1 -p $PGPORT -k /tmp" start >/dev/null
	fi
	if ! psql -h 127.0.0.1 -p "$PGPORT" -U postgres -tAc "select 1 from pg_database where datname='welririx'" | grep -q 1; then
		psql -h 127.0.0.1 -p "$PGPORT" -U postgres -qc "create database welririx" 
	fi
}

case "${1:-start}" in
stop)
	stop_pid nginx
	stop_pid fastcgi
	[ -f "$RUN/pgdata/postmaster.pid" ] && as_postgres "$PGBIN/pg_ctl" -D "$RUN/pgdata" -m fast stop >/dev/null || true
	echo "stopped"
	;;
db)
	start_db
	echo "database: Host=127.0.0.1;Port=$PGPORT;Username=postgres;Database=welririx"
	;;
start)
	dotnet build "$ROOT/src/Welririx.WorkManagement.csproj" -nologo -v q -clp:ErrorsOnly
	start_db
	stop_pid fastcgi
	nohup fastcgi-mono-server4 /applications=/:"$ROOT/src/" /socket=tcp:127.0.0.1:$FCGIPORT \
		/logfile="$RUN/fastcgi.log" /loglevels=Standard >"$RUN/fastcgi.out" 2>&1 &
	echo $! >"$RUN/fastcgi.pid"
	mkdir -p "$RUN/nginx"
	cat >"$RUN/nginx.conf" <<NGINX
pid $RUN/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 64; }
http {
	access_log $RUN/nginx/access.log;
	client_body_temp_path $RUN/nginx/body;
	fastcgi_temp_path $RUN/nginx/fastcgi;
	proxy_temp_path $RUN/nginx/proxy;
	uwsgi_temp_path $RUN/nginx/uwsgi;
	scgi_temp_path $RUN/nginx/scgi;
	server {
		listen 127.0.0.1:$PORT;
		root $ROOT/src;
		location = / { return 302 /Default.aspx; }
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_pass 127.0.0.1:$FCGIPORT;
		}
	}
}
NGINX
	stop_pid nginx
	nginx -c "$RUN/nginx.conf"
	echo "Welririx Work Management: http://127.0.0.1:$PORT/Default.aspx"
	;;
*)
	echo "usage: $0 [start|db|stop]" >&2; exit 2
	;;
esac
