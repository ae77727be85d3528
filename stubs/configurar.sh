#!/usr/bin/env bash
# Stand-in setup (not part of the program): installs what the stand-in connection server
# and the tests need, starts PostgreSQL with a role that logs in over TCP, and points the
# code's server names at this machine. Run as root.
set -e
pacotes="mono-complete xvfb xauth postgresql"
if ! dpkg -s $pacotes >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $pacotes
fi
service postgresql start
for i in $(seq 30); do su postgres -c "pg_isready -q" && break; sleep 1; done
su postgres -c "psql -q -c \"ALTER ROLE postgres PASSWORD 'postgres'\""
grep -q "servidor1.example" /etc/hosts || echo "127.0.0.1 servidor1.example servidor3.example" >> /etc/hosts
grep -q "servidor2.example" /etc/hosts || echo "127.0.0.2 servidor2.example servidor4.example" >> /etc/hosts
