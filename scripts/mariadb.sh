#!/usr/bin/env bash
# Installs Debian's mariadb-server when it is missing, starts it when it isn't running,
# creates the database and user of the default QUARANO_DB setting and loads the schema.
# Running it again does no harm.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! command -v mariadbd >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS geonames CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'geonames'@'localhost' IDENTIFIED BY 'geonames';
GRANT ALL PRIVILEGES ON geonames.* TO 'geonames'@'localhost';
SQL
mariadb geonames < src/QuaraNo.Cms-Addon-Geonames/geonames.sql
