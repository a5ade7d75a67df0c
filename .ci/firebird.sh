#!/usr/bin/env bash
# Firebird 3 server for the local database jobs (Braledor.Api RemoteDB), on a Debian 12 machine run as root
# without systemd: installs firebird3.0-server if missing, sets the SYSDBA password, starts the
# server on 127.0.0.1:3050 in the background and waits until it takes connections. Re-runnable.
#   BRALEDOR_DB_PASSWORD  the SYSDBA password (masterkey), as RemoteDbApi reads it (user BRALEDOR_DB_USER, SYSDBA)
#   BRALEDOR_DB_DIR       a folder the server (user firebird) may create database files in (/tmp/braledor-db)
set -euo pipefail
PASSWORD="${BRALEDOR_DB_PASSWORD:-masterkey}"
DB_DIR="${BRALEDOR_DB_DIR:-/tmp/braledor-db}"
CONF=/etc/firebird/3.0/firebird.conf
SEC_DB=/var/lib/firebird/3.0/system/security3.fdb
RUN_DIR=/run/firebird3.0

if [ ! -x /usr/sbin/fbguard ]; then
    echo "firebird: installing firebird3.0-server"
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -q
    # the package tries to start the server itself; without an init system that may fail: it is started below
    apt-get install -y -q firebird3.0-server firebird3.0-utils || echo "firebird: the package's own set-up reported an error, going on"
    if pidof fbguard >/dev/null; then /etc/init.d/firebird3.0 stop; fi  # started with the package's own password
fi
[ -x /usr/sbin/fbguard ] || { echo "firebird: firebird3.0-server is not installed" >&2; exit 1; }

# listen on 127.0.0.1 only (port 3050, the default); databases may lie in any folder
if ! grep -q '^RemoteBindAddress = 127.0.0.1$' "$CONF"; then
    sed -i '/^RemoteBindAddress/d' "$CONF"
    echo 'RemoteBindAddress = 127.0.0.1' >> "$CONF"
    echo "firebird: set RemoteBindAddress = 127.0.0.1 in $CONF"
fi
mkdir -p "$DB_DIR" && chmod 1777 "$DB_DIR"
echo "firebird: database folder $DB_DIR (world-writable, the server runs as user firebird)"

svc() { fbsvcmgr 127.0.0.1/3050:service_mgr -user SYSDBA -password "$PASSWORD" info_server_version 2>&1; }

if pidof fbguard >/dev/null; then
    echo "firebird: server already running"
else
    # the password is set in the security database directly (embedded), while the server is down
    printf "create or alter user SYSDBA password '%s';\n" "${PASSWORD//\'/\'\'}" \
        | runuser -u firebird -- isql-fb -q -user SYSDBA "$SEC_DB"
    echo "firebird: SYSDBA password set"
    mkdir -p "$RUN_DIR" && chown firebird:firebird "$RUN_DIR" && chmod 0770 "$RUN_DIR"
    runuser -u firebird -- /usr/sbin/fbguard -daemon -forever -pidfile "$RUN_DIR/firebird.pid"
    echo "firebird: server started (fbguard -daemon as user firebird)"
fi

for _ in $(seq 1 60); do
    out=$(svc) || true
    if [[ "$out" == *"Server version"* ]]; then
        echo "firebird: accepting connections on 127.0.0.1:3050 ($(echo "$out" | head -n1))"
        exit 0
    fi
    [[ "$out" == *"password"* ]] && break
    sleep 0.5
done
echo "firebird: no SYSDBA/BRALEDOR_DB_PASSWORD connection on 127.0.0.1:3050: $out" >&2
echo "firebird: (a server started with another password: stop fbguard and firebird, then run this again)" >&2
exit 1
