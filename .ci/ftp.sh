#!/bin/bash
# Startet den FTP-Server für FtpUploader (Artikeldokumente und Bilder, [FTP] Server/Username/Passwort):
# Debians vsftpd nur auf 127.0.0.1:2121, passiv ebenfalls auf 127.0.0.1 (Ports 40000-40100),
# lokaler Benutzer dmsftp mit Passwort dmsftp, eingesperrt in seinen Ordner /srv/dms-ftp.
# Läuft der Server schon, kehrt ein weiterer Aufruf sofort zurück.
set -euo pipefail

PORT=2121
ORDNER=/srv/dms-ftp
KONF=/etc/vsftpd-dms.conf

laeuft() { (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; }
laeuft && exit 0

if ! dpkg -s vsftpd >/dev/null 2>&1; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update
    apt-get install -y --no-install-recommends vsftpd
fi

# Der Benutzer hat keine Anmelde-Shell; darum ein eigener PAM-Dienst ohne pam_shells.
id dmsftp >/dev/null 2>&1 || useradd --home-dir "$ORDNER" --no-create-home --shell /usr/sbin/nologin dmsftp
echo 'dmsftp:dmsftp' | chpasswd
install -d -o dmsftp -g dmsftp "$ORDNER"
install -d /var/run/vsftpd/empty
printf '@include common-auth\n@include common-account\n@include common-session\n' > /etc/pam.d/vsftpd-dms

cat > "$KONF" <<EOF
# Angelegt von .ci/ftp.sh
listen=YES
listen_ipv6=NO
listen_address=127.0.0.1
listen_port=$PORT
background=YES
anonymous_enable=NO
local_enable=YES
write_enable=YES
local_umask=022
chroot_local_user=YES
allow_writeable_chroot=YES
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=40000
pasv_max_port=40100
pam_service_name=vsftpd-dms
secure_chroot_dir=/var/run/vsftpd/empty
seccomp_sandbox=NO
isolate=NO
isolate_network=NO
userlist_enable=NO
EOF

vsftpd "$KONF"
for i in $(seq 40); do laeuft && exit 0; sleep 0.25; done
echo "vsftpd antwortet nicht auf 127.0.0.1:$PORT" >&2
exit 1
