#!/bin/bash
# Startet die Ersatz-Datenbanken für die Tests: Debians MariaDB auf 127.0.0.1:3306 mit
# lower_case_table_names=1, die Datenbanken afs, internet und export (Benutzer dms, Passwort dms)
# frisch mit den Schemas aus stubs/db, und meldet Debians odbc-mariadb unter den Treibernamen an,
# die die Verbindungszeichenfolgen in Garlevex/src (AFS.GetTabellenEinstellungen.cs, AFS.GetWerte.cs,
# AFS.GetPreiseWerbetext.cs) nennen.
# Läuft der Server schon richtig, kostet ein weiterer Aufruf nur das Neuanlegen der Datenbanken.
set -euo pipefail
cd "$(dirname "$0")/.."

# Die Einstellungen liegen vor der Installation bereit, damit schon das erste Anlegen des
# Datenverzeichnisses (durch das Paket) lower_case_table_names=1 sieht.
KONF=/etc/mysql/mariadb.conf.d/90-dms.cnf
INHALT="# Angelegt von .ci/datenbank.sh: MariaDB für die Ersatz-Datenbanken der Tests
[mysqld]
lower_case_table_names = 1
bind-address = 127.0.0.1
port = 3306"
mkdir -p "$(dirname "$KONF")"
[ "$(cat "$KONF" 2>/dev/null)" = "$INHALT" ] || printf '%s\n' "$INHALT" > "$KONF"

PAKETE="mariadb-server mariadb-client unixodbc odbc-mariadb"
fehlt=""
for p in $PAKETE; do dpkg -s "$p" >/dev/null 2>&1 || fehlt="$fehlt $p"; done
if [ -n "$fehlt" ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update
    apt-get install -y --no-install-recommends $fehlt
fi

laeuft() { mariadb-admin ping --silent >/dev/null 2>&1; }

# Ein Server, der ohne die Einstellung gestartet wurde (etwa vom Paket), wird neu gestartet.
# MariaDB übernimmt lower_case_table_names=1 auch für ein Datenverzeichnis, das ohne die
# Einstellung angelegt wurde, solange darin keine Tabelle mit Großbuchstaben liegt; die drei
# Datenbanken werden unten ohnehin neu angelegt.
if laeuft && [ "$(mariadb -N -e 'SELECT @@lower_case_table_names')" != 1 ]; then
    mariadb-admin shutdown
    for i in $(seq 60); do laeuft || break; sleep 0.5; done
fi

if ! laeuft; then
    # Ohne systemd (Container): mysqld_safe im Hintergrund starten und warten, bis er antwortet.
    if [ ! -d /var/lib/mysql/mysql ]; then
        ausgabe=$(mariadb-install-db --user=mysql --skip-test-db 2>&1) || { echo "$ausgabe" >&2; exit 1; }
    fi
    install -d -o mysql -g mysql /run/mysqld
    setsid mysqld_safe >/dev/null 2>&1 < /dev/null &
    for i in $(seq 120); do laeuft && break; sleep 0.5; done
    laeuft || { echo "MariaDB antwortet nicht" >&2; exit 1; }
fi
[ "$(mariadb -N -e 'SELECT @@lower_case_table_names')" = 1 ] \
    || { echo "MariaDB läuft nicht mit lower_case_table_names=1" >&2; exit 1; }

# Datenbanken und Benutzer; root meldet sich bei Debian über den Unix-Socket an. Die
# Export-Datenbank ist ein Spiegel der AFS-Datenbank und bekommt darum dasselbe Schema.
mariadb <<'SQL'
DROP DATABASE IF EXISTS afs;
DROP DATABASE IF EXISTS internet;
DROP DATABASE IF EXISTS `export`;
CREATE DATABASE afs CHARACTER SET utf8mb4;
CREATE DATABASE internet CHARACTER SET utf8mb4;
CREATE DATABASE `export` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'dms'@'localhost' IDENTIFIED BY 'dms';
CREATE USER IF NOT EXISTS 'dms'@'127.0.0.1' IDENTIFIED BY 'dms';
GRANT ALL ON afs.* TO 'dms'@'localhost', 'dms'@'127.0.0.1';
GRANT ALL ON internet.* TO 'dms'@'localhost', 'dms'@'127.0.0.1';
GRANT ALL ON `export`.* TO 'dms'@'localhost', 'dms'@'127.0.0.1';
SQL
mariadb afs < stubs/db/afs.sql
mariadb export < stubs/db/afs.sql
mariadb internet < stubs/db/internet.sql

# Debians Treiber unter jedem Namen, den der Code für MySQL (Type=1) einsetzt: die Vorgabe
# "80 32Bit" und jeder unbekannte Connector-Wert ergeben den 3.51-Treiber.
TREIBER=$(dpkg -L odbc-mariadb | grep '/libmaodbc\.so$' | head -n 1)
for NAME in "MySQL ODBC 3.51 Driver" "MySQL ODBC 8.0 UNICODE Driver" "MySQL ODBC 8.0 ANSI Driver" \
            "MySQL ODBC 8.1 UNICODE Driver" "MySQL ODBC 8.1 ANSI Driver"; do
    odbcinst -q -d -n "$NAME" >/dev/null 2>&1 && continue
    printf '[%s]\nDescription=MariaDB Connector/ODBC\nDriver=%s\nThreading=0\n' "$NAME" "$TREIBER" \
        | odbcinst -i -d -r >/dev/null
done
