# Sourced by stubs/start.sh: starts the AlnotiaDataService SOAP stand-in on 127.0.0.1:63879.
(echo >/dev/tcp/127.0.0.1/63879) 2>/dev/null && echo "port 63879 is already in use: the stand-in listening there answers instead (see $STANDIN_DIR/dataservice.log)" >&2
/usr/bin/python3 "$(dirname "${BASH_SOURCE[0]}")/dataservice.py" 63879 >"$STANDIN_DIR/dataservice.log" 2>&1 &
STANDIN_PIDS="$STANDIN_PIDS $!"
for _i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/63879) 2>/dev/null && break; sleep 0.1; done
