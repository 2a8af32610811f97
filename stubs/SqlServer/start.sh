# SQL Server stand-in (sourced by stubs/start.sh): the TDS server on 127.0.0.1:1433 over a fresh
# SQLite file under $STANDIN_DIR, created from DBLibraryDati/Database/ALNOTIA.sql. Statements
# it can't run are logged to $STANDIN_DIR/sqlserver.log (SQLSERVER_TRACE=1 logs every statement).
_sqlsrv_dir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
python3 "$_sqlsrv_dir/tds_server.py" "${SQLSERVER_PORT:-1433}" "$STANDIN_DIR/ALNOTIA.sqlite" \
  "$_sqlsrv_dir/../../DBLibraryDati/Database/ALNOTIA.sql" >>"$STANDIN_DIR/sqlserver.out" 2>&1 &
STANDIN_PIDS="$STANDIN_PIDS $!"
for _i in $(seq 1 100); do
  kill -0 $! 2>/dev/null || { echo "SQL Server stand-in did not start (port ${SQLSERVER_PORT:-1433} in use?): see $STANDIN_DIR/sqlserver.out" >&2; break; }
  (exec 3<>/dev/tcp/127.0.0.1/"${SQLSERVER_PORT:-1433}") 2>/dev/null && break
  sleep 0.1
done
