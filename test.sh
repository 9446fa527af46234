#!/usr/bin/env bash
# Installs mariadb-server from Debian's packages when it is missing, starts it, creates the
# database and its user, then builds and runs the tests.
set -eu
cd "$(dirname "$0")"
if ! dpkg -s mariadb-server >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS allelor;
  CREATE USER IF NOT EXISTS allelor@localhost IDENTIFIED BY 'allelor';
  GRANT ALL ON \`allelor%\`.* TO allelor@localhost;"
dotnet test tests
