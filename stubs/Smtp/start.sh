# Sourced by stubs/start.sh: starts the SMTP server stand-in on 127.0.0.1:2525, writing each mail
export STANDIN_DIR
# to $STANDIN_DIR/mail (needs Debian's python3-aiosmtpd).
(echo >/dev/tcp/127.0.0.1/2525) 2>/dev/null && echo "port 2525 is already in use: the stand-in listening there answers instead (see $STANDIN_DIR/smtp.log)" >&2
/usr/bin/python3 "$(dirname "${BASH_SOURCE[0]}")/smtpserver.py" "$STANDIN_DIR/mail" 2525 >"$STANDIN_DIR/smtp.log" 2>&1 &
STANDIN_PIDS="$STANDIN_PIDS $!"
for _i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/2525) 2>/dev/null && break; sleep 0.1; done
