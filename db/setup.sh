#!/usr/bin/env bash
# Prepares this machine for the project: installs Mono and MariaDB where they are missing,
# starts MariaDB, and makes a fresh database (name: first argument, default belbetra) owned by
# the user belbetra/belbetra, loaded from db/schema.sql.
set -euo pipefail
cd "$(dirname "$0")/.."
db="${1:-belbetra}"
sudo=""
[ "$(id -u)" = 0 ] || sudo=sudo
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v mysqld >/dev/null || [ -x /usr/sbin/mysqld ] || need="$need mariadb-server"
if [ -n "$need" ]; then
  $sudo apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $sudo apt-get install -y -qq $need >/dev/null
fi
if ! $sudo mysqladmin ping >/dev/null 2>&1; then
  $sudo service mariadb start >/dev/null 2>&1 || ($sudo mysqld_safe >/dev/null 2>&1 &)
  for _ in $(seq 30); do $sudo mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi
$sudo mysql -e "DROP DATABASE IF EXISTS \`$db\`; CREATE DATABASE \`$db\` DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'belbetra'@'localhost' IDENTIFIED BY 'belbetra';
CREATE USER IF NOT EXISTS 'belbetra'@'127.0.0.1' IDENTIFIED BY 'belbetra';
GRANT ALL ON \`$db\`.* TO 'belbetra'@'localhost';
GRANT ALL ON \`$db\`.* TO 'belbetra'@'127.0.0.1';"
$sudo mysql "$db" < db/schema.sql
