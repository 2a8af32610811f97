# Sourced by stubs/start.sh: starts the FTP update server stand-in on 127.0.0.1:2121, serving
# $STANDIN_DIR/ftp (needs Debian's python3-pyftpdlib).
(echo >/dev/tcp/127.0.0.1/2121) 2>/dev/null && echo "port 2121 is already in use: the stand-in listening there answers instead (see $STANDIN_DIR/ftp.log)" >&2
/usr/bin/python3 "$(dirname "${BASH_SOURCE[0]}")/ftpserver.py" "$STANDIN_DIR/ftp" 2121 >"$STANDIN_DIR/ftp.log" 2>&1 &
STANDIN_PIDS="$STANDIN_PIDS $!"
for _i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/2121) 2>/dev/null && break; sleep 0.1; done
