#!/usr/bin/env bash
# Sourced by test.sh and start.sh: installs what ZenroZa needs on a new Debian machine (Mono, Xvfb with
# openbox, xdotool, ImageMagick, MariaDB), starts MariaDB with the sample database (stubs/sample-db.sql)
# and, when no DISPLAY is set, an Xvfb display :99.
set -e
cd "$(dirname "${BASH_SOURCE[0]}")/.."

missing=""
for tool in mono:mono-complete Xvfb:xvfb openbox:openbox xdotool:xdotool import:imagemagick mariadb:mariadb-server; do
  command -v "${tool%%:*}" >/dev/null || missing="$missing ${tool#*:}"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi

if ! mariadb -uroot -e "SELECT 1" >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --user=mysql >/dev/null 2>&1 &)
  for _ in $(seq 30); do mariadb -uroot -e "SELECT 1" >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb -uroot < stubs/sample-db.sql

if [ -z "$DISPLAY" ]; then
  export DISPLAY=:99
  xdotool getdisplaygeometry >/dev/null 2>&1 || { (Xvfb :99 -screen 0 1280x800x24 >/dev/null 2>&1 &); sleep 2; }
fi
pgrep -x openbox >/dev/null || { (openbox >/dev/null 2>&1 &); sleep 1; }
