#!/bin/bash
# Installs (if missing) and starts MariaDB, then loads db/schema.sql. Runs as root; safe to run again.
set -e
cd "$(dirname "$0")"
if [ ! -x /usr/sbin/mariadbd ] && [ ! -x /usr/sbin/mysqld ]; then
	export DEBIAN_FRONTEND=noninteractive
	if ! (apt-get update -qq && apt-get install -y -qq mariadb-server) >/tmp/mariadb-install.log 2>&1; then
		cat /tmp/mariadb-install.log >&2
		exit 1
	fi
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
	service mariadb start >/dev/null
fi
for i in $(seq 1 60); do
	mariadb-admin ping >/dev/null 2>&1 && break
	sleep 1
done
mariadb < schema.sql
