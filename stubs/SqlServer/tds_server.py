#!/usr/bin/env python3
"""SQL Server stand-in: a small TDS 7.4 server (MS-TDS) for Mono's System.Data.SqlClient.

It answers PRELOGIN (no encryption), LOGIN7 (any user), SQL batches, RPC sp_executesql with typed
parameters, transaction manager requests and attention, and runs the SQL on SQLite (libsqlite3
through ctypes, for the column metadata) after translating the T-SQL forms the program sends
(translate.py). Column types in results come from the SQL Server types declared in the schema
(kept as the SQLite declared types). Statements it can't run are logged to <dir>/sqlserver.log.

usage: tds_server.py PORT DATABASE_FILE [SCHEMA_SQL]
"""
import ctypes, datetime, os, re, socket, struct, sys, threading, time, traceback, uuid
from ctypes import c_void_p, c_char_p, c_int, c_int64, c_double, POINTER, byref

sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import translate

VERSION = ("Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64) \n\tSep 24 2019 13:48:23 \n\t"
           "Copyright (C) 2019 Microsoft Corporation\n\tExpress Edition (64-bit) on Linux (SQLite stand-in)\n")
LOG = None
TRACE = bool(os.environ.get("SQLSERVER_TRACE"))
LOG_LOCK = threading.Lock()


def log(msg):
    with LOG_LOCK:
        LOG.write(datetime.datetime.now().strftime("%Y-%m-%d %H:%M:%S ") + msg.rstrip() + "\n")
        LOG.flush()


# ------------------------------------------------------------------------------------ SQLite
lib = ctypes.CDLL("libsqlite3.so.0")
SQLITE_ROW, SQLITE_DONE = 100, 101
for name, res, args in [
        ("sqlite3_open_v2", c_int, [c_char_p, POINTER(c_void_p), c_int, c_char_p]),
        ("sqlite3_close_v2", c_int, [c_void_p]),
        ("sqlite3_errmsg", c_char_p, [c_void_p]),
        ("sqlite3_busy_timeout", c_int, [c_void_p, c_int]),
        ("sqlite3_prepare_v2", c_int, [c_void_p, c_void_p, c_int, POINTER(c_void_p), POINTER(c_void_p)]),
        ("sqlite3_finalize", c_int, [c_void_p]),
        ("sqlite3_step", c_int, [c_void_p]),
        ("sqlite3_bind_parameter_count", c_int, [c_void_p]),
        ("sqlite3_bind_parameter_name", c_char_p, [c_void_p, c_int]),
        ("sqlite3_bind_null", c_int, [c_void_p, c_int]),
        ("sqlite3_bind_int64", c_int, [c_void_p, c_int, c_int64]),
        ("sqlite3_bind_double", c_int, [c_void_p, c_int, c_double]),
        ("sqlite3_bind_text", c_int, [c_void_p, c_int, c_char_p, c_int, c_void_p]),
        ("sqlite3_bind_blob", c_int, [c_void_p, c_int, c_char_p, c_int, c_void_p]),
        ("sqlite3_column_count", c_int, [c_void_p]),
        ("sqlite3_column_name", c_char_p, [c_void_p, c_int]),
        ("sqlite3_column_decltype", c_char_p, [c_void_p, c_int]),
        ("sqlite3_column_table_name", c_char_p, [c_void_p, c_int]),
        ("sqlite3_column_origin_name", c_char_p, [c_void_p, c_int]),
        ("sqlite3_column_database_name", c_char_p, [c_void_p, c_int]),
        ("sqlite3_column_type", c_int, [c_void_p, c_int]),
        ("sqlite3_column_int64", c_int64, [c_void_p, c_int]),
        ("sqlite3_column_double", c_double, [c_void_p, c_int]),
        ("sqlite3_column_text", c_void_p, [c_void_p, c_int]),
        ("sqlite3_column_blob", c_void_p, [c_void_p, c_int]),
        ("sqlite3_column_bytes", c_int, [c_void_p, c_int]),
        ("sqlite3_stmt_readonly", c_int, [c_void_p]),
        ("sqlite3_changes", c_int, [c_void_p]),
        ("sqlite3_last_insert_rowid", c_int64, [c_void_p]),
        ("sqlite3_get_autocommit", c_int, [c_void_p]),
        ("sqlite3_create_function_v2", c_int, [c_void_p, c_char_p, c_int, c_int, c_void_p, c_void_p, c_void_p, c_void_p, c_void_p]),
        ("sqlite3_value_type", c_int, [c_void_p]),
        ("sqlite3_value_int64", c_int64, [c_void_p]),
        ("sqlite3_value_double", c_double, [c_void_p]),
        ("sqlite3_value_text", c_void_p, [c_void_p]),
        ("sqlite3_value_bytes", c_int, [c_void_p]),
        ("sqlite3_result_null", None, [c_void_p]),
        ("sqlite3_result_int64", None, [c_void_p, c_int64]),
        ("sqlite3_result_double", None, [c_void_p, c_double]),
        ("sqlite3_result_text", None, [c_void_p, c_char_p, c_int, c_void_p]),
        ("sqlite3_result_error", None, [c_void_p, c_char_p, c_int]),
        ("sqlite3_backup_init", c_void_p, [c_void_p, c_char_p, c_void_p, c_char_p]),
        ("sqlite3_backup_step", c_int, [c_void_p, c_int]),
        ("sqlite3_backup_finish", c_int, [c_void_p])]:
    f = getattr(lib, name)
    f.restype, f.argtypes = res, args
TRANSIENT = c_void_p(-1)


class SqlError(Exception):
    def __init__(self, msg, number=50000):
        Exception.__init__(self, msg)
        self.number = number


def to_text(v):
    return v.decode("utf-8", "replace") if v is not None else None


def value_of(argv, i):
    a = argv[i]
    t = lib.sqlite3_value_type(a)
    if t == 1:
        return lib.sqlite3_value_int64(a)
    if t == 2:
        return lib.sqlite3_value_double(a)
    if t == 5:
        return None
    p = lib.sqlite3_value_text(a)
    return ctypes.string_at(p, lib.sqlite3_value_bytes(a)).decode("utf-8", "replace")


def set_result(ctx, v):
    if v is None:
        lib.sqlite3_result_null(ctx)
    elif isinstance(v, bool) or isinstance(v, int):
        lib.sqlite3_result_int64(ctx, int(v))
    elif isinstance(v, float):
        lib.sqlite3_result_double(ctx, v)
    else:
        b = str(v).encode("utf-8")
        lib.sqlite3_result_text(ctx, b, len(b), TRANSIENT)


FUNC = ctypes.CFUNCTYPE(None, c_void_p, c_int, POINTER(c_void_p))
_keep = []


def add_function(db, name, nargs, fn):
    def cb(ctx, argc, argv):
        try:
            set_result(ctx, fn(*[value_of(argv, i) for i in range(argc)]))
        except Exception as e:
            m = str(e).encode()
            lib.sqlite3_result_error(ctx, m, len(m))
    c = FUNC(cb)
    _keep.append(c)
    lib.sqlite3_create_function_v2(db, name.encode(), nargs, 1, None, ctypes.cast(c, c_void_p), None, None, None)


class Database:
    """One SQLite connection (one per client connection) with the T-SQL helper functions."""

    def __init__(self, path):
        self.db = c_void_p()
        if lib.sqlite3_open_v2(path.encode(), byref(self.db), 6, None) != 0:
            raise SqlError("cannot open " + path)
        lib.sqlite3_busy_timeout(self.db, 3000)
        for name, n, fn in translate.FUNCTIONS:
            add_function(self.db, name, n, fn)
        self.attached = {}
        self.run("ATTACH DATABASE ':memory:' AS sys")

    def close(self):
        lib.sqlite3_close_v2(self.db)

    def errmsg(self):
        return to_text(lib.sqlite3_errmsg(self.db))

    def run(self, sql, params=None, want_rows=True):
        """Runs every statement of sql; returns a list of (columns, rows, rowcount)."""
        out = []
        buf = ctypes.create_string_buffer(sql.encode("utf-8"))
        base = ctypes.addressof(buf)
        pos = base
        end = base + len(buf.value)
        while pos < end:
            stmt, tail = c_void_p(), c_void_p()
            rc = lib.sqlite3_prepare_v2(self.db, c_void_p(pos), -1, byref(stmt), byref(tail))
            if rc != 0:
                raise SqlError(self.errmsg())
            pos = tail.value or end
            if not stmt.value:
                continue
            try:
                out.append(self._step(stmt, params or {}, want_rows))
            finally:
                lib.sqlite3_finalize(stmt)
        return out

    def _step(self, stmt, params, want_rows):
        for i in range(1, lib.sqlite3_bind_parameter_count(stmt) + 1):
            pname = to_text(lib.sqlite3_bind_parameter_name(stmt, i))
            key = pname.lower() if pname else None
            if key not in params:
                raise SqlError("Must declare the scalar variable \"%s\"." % pname, 137)
            bind(stmt, i, params[key])
        ncol = lib.sqlite3_column_count(stmt)
        cols = []
        for i in range(ncol):
            cols.append(dict(name=to_text(lib.sqlite3_column_name(stmt, i)),
                             decl=to_text(lib.sqlite3_column_decltype(stmt, i)),
                             table=to_text(lib.sqlite3_column_table_name(stmt, i)),
                             origin=to_text(lib.sqlite3_column_origin_name(stmt, i)),
                             dbname=to_text(lib.sqlite3_column_database_name(stmt, i))))
        rows = []
        readonly = lib.sqlite3_stmt_readonly(stmt)
        while True:
            rc = lib.sqlite3_step(stmt)
            if rc == SQLITE_ROW:
                if want_rows:
                    rows.append([column_value(stmt, i) for i in range(ncol)])
            elif rc == SQLITE_DONE:
                break
            else:
                raise SqlError(self.errmsg())
        count = None if (ncol or readonly) else lib.sqlite3_changes(self.db)
        return (cols if ncol else None), rows, count


def bind(stmt, i, v):
    if v is None:
        lib.sqlite3_bind_null(stmt, i)
    elif isinstance(v, bool):
        lib.sqlite3_bind_int64(stmt, i, int(v))
    elif isinstance(v, int):
        lib.sqlite3_bind_int64(stmt, i, v)
    elif isinstance(v, float):
        lib.sqlite3_bind_double(stmt, i, v)
    elif isinstance(v, (bytes, bytearray)):
        lib.sqlite3_bind_blob(stmt, i, bytes(v), len(v), TRANSIENT)
    else:
        if isinstance(v, datetime.datetime):
            v = translate.fmt_dt(v)
        b = str(v).encode("utf-8")
        lib.sqlite3_bind_text(stmt, i, b, len(b), TRANSIENT)


def column_value(stmt, i):
    t = lib.sqlite3_column_type(stmt, i)
    if t == 1:
        return lib.sqlite3_column_int64(stmt, i)
    if t == 2:
        return lib.sqlite3_column_double(stmt, i)
    if t == 5:
        return None
    n = lib.sqlite3_column_bytes(stmt, i)
    if t == 4:
        return ctypes.string_at(lib.sqlite3_column_blob(stmt, i), n)
    return ctypes.string_at(lib.sqlite3_column_text(stmt, i), n).decode("utf-8", "replace")


def copy_database(src_path, dst_db, schema="main"):
    """Replaces the data of dst_db (a Database) with the SQLite file src_path (RESTORE)."""
    src = Database(src_path)
    try:
        b = lib.sqlite3_backup_init(dst_db.db, schema.encode(), src.db, b"main")
        if not b:
            raise SqlError(dst_db.errmsg())
        lib.sqlite3_backup_step(b, -1)
        if lib.sqlite3_backup_finish(b) != 0:
            raise SqlError(dst_db.errmsg())
    finally:
        src.close()


# ------------------------------------------------------------------------------------ TDS
TOK_COLMETADATA, TOK_ROW, TOK_DONE, TOK_DONEPROC, TOK_DONEINPROC = 0x81, 0xD1, 0xFD, 0xFE, 0xFF
TOK_ERROR, TOK_INFO, TOK_ENVCHANGE, TOK_LOGINACK, TOK_RETURNSTATUS = 0xAA, 0xAB, 0xE3, 0xAD, 0x79
TOK_TABNAME, TOK_COLINFO = 0xA4, 0xA5
DONE_MORE, DONE_ERROR, DONE_COUNT, DONE_ATTN = 0x1, 0x2, 0x10, 0x20
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
EPOCH = datetime.datetime(1900, 1, 1)


def us_varchar(s):
    b = s.encode("utf-16-le")
    return struct.pack("<H", len(b) // 2) + b


def b_varchar(s):
    b = s.encode("utf-16-le")
    return struct.pack("<B", len(b) // 2) + b


def envchange(kind, new, old):
    body = bytes([kind]) + new + old
    return bytes([TOK_ENVCHANGE]) + struct.pack("<H", len(body)) + body


def done(status=0, count=None, token=TOK_DONE, curcmd=0xC1):
    if count is not None:
        status |= DONE_COUNT
    return bytes([token]) + struct.pack("<HHQ", status, curcmd, count or 0)


def error_token(msg, number=50000, klass=16, state=1, token=TOK_ERROR):
    body = struct.pack("<iBB", number, state, klass) + us_varchar(msg[:4000]) + b_varchar("ALNOTIA") + b_varchar("") + struct.pack("<i", 1)
    return bytes([token]) + struct.pack("<H", len(body)) + body


# result column kinds: (tds type, max length / size)
GUID, INT1, INT2, INT4, INT8, BIT, FLT4, FLT8, DATETIME, NVARCHAR, VARBINARY = range(11)


def kind_of_decl(decl):
    d = (decl or "").lower()
    base = re.sub(r"\(.*", "", d).strip()
    if base == "uniqueidentifier":
        return GUID
    if base == "tinyint":
        return INT1
    if base == "smallint":
        return INT2
    if base == "int":
        return INT4
    if base in ("bigint", "integer"):
        return INT8
    if base == "bit":
        return BIT
    if base == "real":
        return FLT4
    if base in ("float", "decimal", "numeric", "money", "double"):
        return FLT8
    if base in ("datetime", "smalldatetime", "date", "datetime2"):
        return DATETIME
    if base in ("varbinary", "binary", "image", "blob"):
        return VARBINARY
    if base:
        return NVARCHAR
    return None


GUID_RE = re.compile(r"^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}$")
DT_RE = re.compile(r"^\d{4}-\d\d-\d\d[ T]\d\d:\d\d:\d\d(\.\d+)?$")


def kind_of_values(values):
    vals = [v for v in values if v is not None]
    if not vals:
        return NVARCHAR
    if all(isinstance(v, int) for v in vals):
        return INT4 if all(-2 ** 31 <= v < 2 ** 31 for v in vals) else INT8
    if all(isinstance(v, (int, float)) for v in vals):
        return FLT8
    if all(isinstance(v, bytes) for v in vals):
        return VARBINARY
    if all(isinstance(v, str) and GUID_RE.match(v) for v in vals):
        return GUID
    if all(isinstance(v, str) and DT_RE.match(v) for v in vals):
        return DATETIME
    return NVARCHAR


def type_info(kind, long_):
    if kind == GUID:
        return bytes([0x24, 16])
    if kind in (INT1, INT2, INT4, INT8):
        return bytes([0x26, {INT1: 1, INT2: 2, INT4: 4, INT8: 8}[kind]])
    if kind == BIT:
        return bytes([0x68, 1])
    if kind == FLT4:
        return bytes([0x6D, 4])
    if kind == FLT8:
        return bytes([0x6D, 8])
    if kind == DATETIME:
        return bytes([0x6F, 8])
    if kind == NVARCHAR:
        return bytes([0xE7]) + struct.pack("<H", 0xFFFF if long_ else 8000) + COLLATION
    return bytes([0xA5]) + struct.pack("<H", 0xFFFF if long_ else 8000)


def plp(b):
    if b is None:
        return struct.pack("<Q", 0xFFFFFFFFFFFFFFFF)
    out = struct.pack("<Q", len(b))
    if b:
        out += struct.pack("<I", len(b)) + b
    return out + struct.pack("<I", 0)


def parse_dt(v):
    if isinstance(v, (int, float)):
        return EPOCH + datetime.timedelta(days=v)
    return translate.parse_dt(v)


def encode_value(kind, long_, v):
    try:
        if kind == GUID:
            if v is None:
                return b"\x00"
            return b"\x10" + uuid.UUID(str(v)).bytes_le
        if kind in (INT1, INT2, INT4, INT8):
            if v is None or v == "":
                return b"\x00"
            n = int(float(v)) if not isinstance(v, int) else v
            size = {INT1: 1, INT2: 2, INT4: 4, INT8: 8}[kind]
            return bytes([size]) + n.to_bytes(size, "little", signed=(kind != INT1))
        if kind == BIT:
            if v is None or v == "":
                return b"\x00"
            if isinstance(v, str):
                v = 1 if v.strip().lower() in ("1", "true", "s", "-1") else 0
            return b"\x01" + (b"\x01" if v else b"\x00")
        if kind in (FLT4, FLT8):
            if v is None or v == "":
                return b"\x00"
            return b"\x04" + struct.pack("<f", float(v)) if kind == FLT4 else b"\x08" + struct.pack("<d", float(v))
        if kind == DATETIME:
            if v is None or v == "":
                return b"\x00"
            d = parse_dt(v)
            delta = d - EPOCH
            ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
            days = delta.days
            if ticks >= 300 * 86400:
                days, ticks = days + 1, 0
            return b"\x08" + struct.pack("<iI", days, ticks)
        if kind == NVARCHAR:
            if v is None:
                return plp(None) if long_ else b"\xff\xff"
            if isinstance(v, float) and v == int(v):
                v = int(v)
            b = (v.decode("latin-1") if isinstance(v, bytes) else str(v)).encode("utf-16-le")
            return plp(b) if long_ else struct.pack("<H", len(b)) + b
        if v is None:
            return plp(None) if long_ else b"\xff\xff"
        b = v if isinstance(v, bytes) else str(v).encode("utf-8")
        return plp(b) if long_ else struct.pack("<H", len(b)) + b
    except (ValueError, TypeError, OverflowError) as e:
        log("value %r not convertible to column kind %d: %s" % (v, kind, e))
        return encode_value(kind, long_, None)


def result_tokens(cols, rows, hints, browse, db):
    kinds = []
    for i, c in enumerate(cols):
        k = kind_of_decl(c["decl"])
        if k is None:
            k = hints.get((c["name"] or "").lower()) or hints.get(i) or kind_of_values([r[i] for r in rows])
        long_ = False
        if k in (NVARCHAR, VARBINARY):
            d = (c["decl"] or "").lower()
            long_ = "max" in d or d.startswith(("text", "ntext", "image", "blob")) or any(
                r[i] is not None and len(r[i] if isinstance(r[i], bytes) else str(r[i])) > 4000 for r in rows)
        kinds.append((k, long_))
    tables, keys = [], []
    if browse:
        for c in cols:
            if c["table"] and c["table"] not in tables:
                tables.append(c["table"])
        notnull = set()
        for t in tables:
            info = db.run("PRAGMA table_info(\"%s\")" % t)[0][1]
            keys.append(set(r[1].lower() for r in info if r[5]))
            notnull.update((t, r[1].lower()) for r in info if r[3] or r[5])
    out = bytearray([TOK_COLMETADATA]) + struct.pack("<H", len(cols))
    for c, (k, long_) in zip(cols, kinds):
        flags = (0 if browse and (c["table"], (c["origin"] or "").lower()) in notnull else 0x01) | (0x08 if c["table"] else 0)
        out += struct.pack("<IH", 0, flags) + type_info(k, long_) + b_varchar(c["name"] or "")
    if browse:
        tn = bytearray()
        for t in tables:
            tn += b"\x02" + us_varchar("dbo") + us_varchar(t)
        out += bytes([TOK_TABNAME]) + struct.pack("<H", len(tn)) + tn
        ci = bytearray()
        for i, c in enumerate(cols):
            if c["table"]:
                t = tables.index(c["table"])
                status = 0x08 if (c["origin"] or "").lower() in keys[t] else 0
                extra = b""
                if c["origin"] and c["origin"] != c["name"]:
                    status |= 0x20
                    extra = b_varchar(c["origin"])
                ci += bytes([i + 1, t + 1, status]) + extra
            else:
                ci += bytes([i + 1, 0, 0x04])
        out += bytes([TOK_COLINFO]) + struct.pack("<H", len(ci)) + ci
    for r in rows:
        out.append(TOK_ROW)
        for (k, long_), v in zip(kinds, r):
            out += encode_value(k, long_, v)
    return bytes(out)


# ---------------------------------------------------------------------------- request parsing
class Reader:
    def __init__(self, data, pos=0):
        self.d, self.p = data, pos

    def take(self, n):
        b = self.d[self.p:self.p + n]
        self.p += n
        return b

    def u8(self):
        return self.take(1)[0]

    def u16(self):
        return struct.unpack("<H", self.take(2))[0]

    def u32(self):
        return struct.unpack("<I", self.take(4))[0]

    def u64(self):
        return struct.unpack("<Q", self.take(8))[0]

    def bvarchar(self):
        n = self.u8()
        return self.take(2 * n).decode("utf-16-le")

    def plp(self):
        total = self.u64()
        if total == 0xFFFFFFFFFFFFFFFF:
            return None
        out = b""
        while True:
            n = self.u32()
            if n == 0:
                return out
            out += self.take(n)


def decode_text(b, wide, collation):
    if b is None:
        return None
    return b.decode("utf-16-le") if wide else b.decode("cp1252", "replace")


def read_param_value(r):
    """Reads TYPE_INFO and the value of one RPC parameter; returns (python value, sql type)."""
    t = r.u8()
    if t in (0x26, 0x68, 0x6D, 0x6E, 0x6F, 0x24):  # INTN BITN FLTN MONEYN DATETIMN GUID
        size = r.u8()
        n = r.u8()
        if n == 0:
            return None, t
        b = r.take(n)
        if t == 0x26:
            return int.from_bytes(b, "little", signed=(n != 1)), t
        if t == 0x68:
            return int(b[0] != 0), t
        if t == 0x6D:
            return struct.unpack("<f" if n == 4 else "<d", b)[0], t
        if t == 0x24:
            return str(uuid.UUID(bytes_le=b)), t
        if t == 0x6E:
            if n == 4:
                return struct.unpack("<i", b)[0] / 10000.0, t
            hi, lo = struct.unpack("<iI", b)
            return ((hi << 32) | lo) / 10000.0, t
        if n == 4:
            days, mins = struct.unpack("<HH", b)
            return translate.fmt_dt(EPOCH + datetime.timedelta(days=days, minutes=mins)), t
        days, ticks = struct.unpack("<iI", b)
        return translate.fmt_dt(EPOCH + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))), t
    if t in (0x30, 0x34, 0x38, 0x7F, 0x32, 0x3E, 0x3B, 0x3D, 0x7A, 0x3C, 0x3A):  # fixed-length types
        size = {0x30: 1, 0x34: 2, 0x38: 4, 0x7F: 8, 0x32: 1, 0x3E: 8, 0x3B: 4, 0x3D: 8, 0x7A: 4, 0x3C: 8, 0x3A: 4}[t]
        b = r.take(size)
        if t in (0x30, 0x34, 0x38, 0x7F):
            return int.from_bytes(b, "little", signed=(t != 0x30)), t
        if t == 0x32:
            return int(b[0] != 0), t
        if t in (0x3E, 0x3B):
            return struct.unpack("<d" if t == 0x3E else "<f", b)[0], t
        if t == 0x3D:
            days, ticks = struct.unpack("<iI", b)
            return translate.fmt_dt(EPOCH + datetime.timedelta(days=days, milliseconds=round(ticks * 10 / 3))), t
        return None, t
    if t in (0x6A, 0x6C):  # DECIMALN NUMERICN
        size, prec, scale = r.u8(), r.u8(), r.u8()
        n = r.u8()
        if n == 0:
            return None, t
        b = r.take(n)
        v = int.from_bytes(b[1:], "little") / (10 ** scale)
        return (v if b[0] else -v), t
    if t in (0xA7, 0xAF, 0xE7, 0xEF):  # BIGVARCHAR BIGCHAR NVARCHAR NCHAR
        maxlen = r.u16()
        coll = r.take(5)
        wide = t in (0xE7, 0xEF)
        if maxlen == 0xFFFF:
            return decode_text(r.plp(), wide, coll), t
        n = r.u16()
        return (None if n == 0xFFFF else decode_text(r.take(n), wide, coll)), t
    if t in (0xA5, 0xAD):  # BIGVARBINARY BIGBINARY
        maxlen = r.u16()
        if maxlen == 0xFFFF:
            return r.plp(), t
        n = r.u16()
        return (None if n == 0xFFFF else r.take(n)), t
    if t in (0x23, 0x63, 0x22):  # TEXT NTEXT IMAGE
        r.u32()
        if t != 0x22:
            coll = r.take(5)
        n = r.u32()
        if n == 0xFFFFFFFF:
            return None, t
        b = r.take(n)
        return (b if t == 0x22 else decode_text(b, t == 0x63, None)), t
    if t in (0x28, 0x29, 0x2A, 0x2B):  # DATE TIME DATETIME2 DATETIMEOFFSET
        scale = r.u8() if t != 0x28 else 0
        n = r.u8()
        if n == 0:
            return None, t
        b = r.take(n)
        if t == 0x28:
            return translate.fmt_dt(datetime.datetime(1, 1, 1) + datetime.timedelta(days=int.from_bytes(b, "little"))), t
        tlen = n - (3 if t in (0x2A, 0x29) and t != 0x29 else 0) - (5 if t == 0x2B else 0)
        if t == 0x29:
            tlen = n
        ticks = int.from_bytes(b[:tlen], "little")
        tm = datetime.timedelta(microseconds=ticks * 10 ** 6 // 10 ** scale)
        if t == 0x29:
            return str((datetime.datetime(1900, 1, 1) + tm).time()), t
        days = int.from_bytes(b[tlen:tlen + 3], "little")
        return translate.fmt_dt(datetime.datetime(1, 1, 1) + datetime.timedelta(days=days) + tm), t
    raise SqlError("parameter type 0x%02x not supported by the stand-in" % t)


# ------------------------------------------------------------------------------------ session
class Session:
    def __init__(self, server, sock):
        self.server, self.sock = server, sock
        self.packet_size = 4096
        self.db = None
        self.database = "ALNOTIA"
        self.tran = 0
        self.batch_tran = False
        self.browse = False
        self.fmtonly = False
        self.lock = threading.Lock()
        self.idle_since = time.time()
        server.sessions.add(self)

    # packets
    def recv_exact(self, n):
        b = bytearray()
        while len(b) < n:
            c = self.sock.recv(n - len(b))
            if not c:
                raise EOFError
            b += c
        return bytes(b)

    def read_message(self):
        data, kind, status = bytearray(), None, 0
        while True:
            hdr = self.recv_exact(8)
            kind, status, length = hdr[0], hdr[1], struct.unpack(">H", hdr[2:4])[0]
            data += self.recv_exact(length - 8)
            if status & 0x01:
                return kind, hdr[1], bytes(data)

    def send(self, payload, kind=0x04):
        size = self.packet_size - 8
        pid = 1
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b""]
        for i, c in enumerate(chunks):
            last = i == len(chunks) - 1
            self.sock.sendall(struct.pack(">BBHHBB", kind, 1 if last else 0, len(c) + 8, 0, pid % 256, 0) + c)
            pid += 1

    def serve(self):
        try:
            while True:
                kind, status, data = self.read_message()
                if TRACE:
                    log("packet 0x%02x status %d, %d bytes" % (kind, status, len(data)))
                with self.lock:
                    self.dispatch(kind, status, data)
                    self.idle_since = time.time()
        except (EOFError, ConnectionError, OSError):
            pass
        finally:
            self.server.sessions.discard(self)
            with self.lock:
                self.close()

    def dispatch(self, kind, status, data):
        if status & 0x08 or status & 0x10:  # RESETCONNECTION
            self.reset()
        if kind == 0x12:
            self.prelogin()
        elif kind == 0x10:
            self.login(data)
        elif kind == 0x01:
            self.sql_batch(data)
        elif kind == 0x03:
            self.rpc(data)
        elif kind == 0x0E:
            self.transaction_request(data)
        elif kind == 0x06:
            self.send(done(DONE_ATTN))
        else:
            log("unknown packet type 0x%02x" % kind)
            self.send(error_token("unsupported request") + done(DONE_ERROR))

    def close(self):
        if self.db:
            if self.tran:
                try:
                    self.db.run("ROLLBACK")
                except SqlError:
                    pass
            self.db.close()
        self.sock.close()

    def reset(self):
        if self.tran and self.db:
            try:
                self.db.run("ROLLBACK")
            except SqlError:
                pass
            self.tran = 0
        self.browse = self.fmtonly = False

    def prelogin(self):
        opts = [(0x00, struct.pack(">IH", 0x0F000000 | 2000, 0)), (0x01, b"\x02"), (0x02, b"\x00"),
                (0x03, b""), (0x04, b"\x00")]
        off = 5 * len(opts) + 1
        head, body = bytearray(), bytearray()
        for tok, val in opts:
            head += struct.pack(">BHH", tok, off + len(body), len(val))
            body += val
        self.send(bytes(head) + b"\xff" + bytes(body))

    def login(self, data):
        r = Reader(data)
        r.u32()
        tdsver = r.u32()
        self.packet_size = max(512, min(32767, struct.unpack("<I", data[8:12])[0] or 4096))
        ib, cch = struct.unpack("<HH", data[68:72])
        dbname = data[ib:ib + 2 * cch].decode("utf-16-le") or "ALNOTIA"
        self.database = dbname
        known = dbname.upper() in ("ALNOTIA", "MASTER", "TEMPDB", "MODEL", "MSDB") or \
            any(n.lower() == dbname.lower() for n in self.server.attached)
        if not known:
            self.send(error_token('Cannot open database "%s" requested by the login. The login failed.' % dbname, 4060, 11)
                      + done(DONE_ERROR))
            return
        self.db = self.server.open_db(dbname)
        out = bytearray()
        out += envchange(1, b_varchar(dbname), b_varchar("master"))
        out += envchange(7, bytes([5]) + COLLATION, b"\x00")
        out += envchange(2, b_varchar("us_english"), b_varchar(""))
        out += envchange(4, b_varchar(str(self.packet_size)), b_varchar("4096"))
        prog = b_varchar("Microsoft SQL Server")
        body = bytes([1]) + struct.pack(">I", 0x74000004) + prog + bytes([15, 0, 0x07, 0xD0])
        out += bytes([TOK_LOGINACK]) + struct.pack("<H", len(body)) + body
        out += done()
        self.send(bytes(out))

    def skip_headers(self, data):
        total = struct.unpack("<I", data[:4])[0]
        return total if 4 <= total <= len(data) else 0

    def sql_batch(self, data):
        sql = data[self.skip_headers(data):].decode("utf-16-le")
        self.send(self.execute(sql, {}, {}, TOK_DONE))

    def rpc(self, data):
        r = Reader(data, self.skip_headers(data))
        out = bytearray()
        while r.p < len(r.d):
            n = r.u16()
            if n == 0xFFFF:
                proc = {10: "sp_executesql", 12: "sp_prepexec"}.get(r.u16(), "proc")
            else:
                proc = r.take(2 * n).decode("utf-16-le")
            r.u16()  # option flags
            params, types, positional = {}, {}, []
            while r.p < len(r.d) and r.d[r.p] not in (0x80, 0xFF, 0xFE):
                name = r.bvarchar()
                r.u8()  # status flags
                v, t = read_param_value(r)
                positional.append(v)
                if name:
                    params[name.lower()] = v
                    types[name.lower()] = t
            if proc.lower().endswith("sp_executesql"):
                sql = positional[0] or ""
                named = {k: v for k, v in params.items() if k not in ("@stmt", "@params")}
                ntypes = {k: v for k, v in types.items() if k not in ("@stmt", "@params")}
                if not params.get("@stmt") and positional:
                    # positional form: stmt, params declaration, values in declaration order
                    decl = re.findall(r"(@\w+)", positional[1] or "") if len(positional) > 1 else []
                    named.update({k.lower(): v for k, v in zip(decl, positional[2:])})
                body = self.execute(sql, named, ntypes, TOK_DONEINPROC)
            else:
                args = ", ".join(translate.sql_literal(v) for v in positional)
                body = self.execute("EXEC %s %s" % (proc, args), {}, {}, TOK_DONEINPROC)
            out += body + bytes([TOK_RETURNSTATUS]) + struct.pack("<i", 0)
            out += done(DONE_ERROR if self.had_error else 0, None, TOK_DONEPROC)
            if r.p < len(r.d) and r.d[r.p] in (0x80, 0xFF):
                r.u8()
            else:
                break
        self.send(bytes(out))

    def transaction_request(self, data):
        r = Reader(data, self.skip_headers(data))
        req = r.u16()
        out = bytearray()
        try:
            if req == 5:  # begin
                self.begin()
                out += envchange(8, bytes([8]) + struct.pack("<Q", self.tran), b"\x00")
            elif req in (7, 8):  # commit / rollback
                old = self.tran
                if self.tran:
                    self.db.run("COMMIT" if req == 7 else "ROLLBACK")
                    self.tran = 0
                out += envchange(9 if req == 7 else 10, b"\x00", bytes([8]) + struct.pack("<Q", old))
            out += done()
        except SqlError as e:
            log("transaction request %d: %s" % (req, e))
            out += error_token(str(e)) + done(DONE_ERROR)
        self.send(bytes(out))

    def begin(self, in_batch=False):
        if not self.tran:
            self.run_waiting("BEGIN IMMEDIATE")
            self.tran = self.server.next_tran()
            self.batch_tran = in_batch

    # execution
    def execute(self, sql, params, ptypes, done_token):
        out = bytearray()
        self.had_error = False
        try:
            self.server.attach_all(self.db)
            stmts = translate.split_batch(sql)
        except Exception as e:
            log("cannot split: %s\n    %s" % (e, sql))
            stmts = [sql]
        results = []
        self.skip_next, self.skip_else, self.vars, block = False, False, {}, 0
        for stmt in stmts:
            if self.skip_next or block:
                # the statement or BEGIN ... END block after a false IF
                head = stmt.split(None, 1)[0].upper() if stmt.strip() else ""
                block += (head == "BEGIN" and not re.match(r"(?i)^BEGIN\s+TRAN", stmt)) - (head == "END" and block > 0)
                self.skip_next = False
                continue
            try:
                results.append(self.execute_one(stmt, params, ptypes))
            except SqlError as e:
                log("FAILED: %s\n    T-SQL: %s" % (e, stmt.strip()))
                results.append(error_token(str(e), e.number))
                results.append(None)
                self.had_error = True
                break
            except Exception as e:
                log("FAILED (internal): %s\n    T-SQL: %s\n%s" % (e, stmt.strip(), traceback.format_exc()))
                results.append(error_token("stand-in: " + str(e)))
                results.append(None)
                self.had_error = True
                break
        # every part ends with a DONE; all but the last carry DONE_MORE
        parts = []
        for res in results:
            if isinstance(res, bytes):
                parts.append((res, None, True))
            elif res is None:
                parts.append((b"", None, "error"))
            else:
                for tokens, count in res:
                    parts.append((tokens, count, False))
        if not parts:
            parts.append((b"", None, False))
        pending = b""
        for i, (tokens, count, kind) in enumerate(parts):
            if kind is True:
                pending += tokens
                continue
            status = DONE_ERROR if kind == "error" else 0
            if i < len(parts) - 1:
                status |= DONE_MORE
            out += pending + tokens + done(status, count, done_token, 0xC1 if tokens else 0xC3)
            pending = b""
        if pending:
            out += pending + done(DONE_ERROR, None, done_token)
        if not self.tran and not lib.sqlite3_get_autocommit(self.db.db):
            self.db.run("COMMIT")  # never leave SQLite's write lock behind outside a transaction
        if self.had_error and self.tran and self.batch_tran:
            # a transaction begun by the failed batch would hold SQLite's one write lock
            self.db.run("ROLLBACK")
            self.tran = 0
        return bytes(out)

    def run_waiting(self, sql, params=None, want_rows=True):
        """Database.run that, while SQLite's one write lock is held by another connection's
        transaction left idle (SQL Server would lock only rows), rolls that transaction back."""
        for attempt in range(5):
            try:
                return self.db.run(sql, params, want_rows)
            except SqlError as e:
                if "locked" not in str(e) or attempt == 4:
                    raise
                self.server.release_idle(self)

    def execute_one(self, stmt, params, ptypes):
        """Returns a list of (tokens, rowcount) for one T-SQL statement."""
        if TRACE:
            log("T-SQL: " + stmt.strip())
        special = translate.special(stmt, self, params)
        if special is not None:
            return special
        sql, hints = translate.translate(stmt, ptypes)
        if sql is None:
            return [(b"", None)]
        res = self.run_waiting(sql, params, not self.fmtonly)
        out = []
        for cols, rows, count in res:
            if cols is not None:
                out.append((result_tokens(cols, rows, hints_kinds(hints), self.browse, self.db), None if self.fmtonly else len(rows)))
            elif count is not None:
                out.append((b"", count))
        return out or [(b"", None)]

    def rows_result(self, names, kinds, rows):
        cols = [dict(name=n, decl=k, table=None, origin=None, dbname=None) for n, k in zip(names, kinds)]
        return [(result_tokens(cols, rows, {}, False, self.db), len(rows))]


def hints_kinds(hints):
    return {k: kind_of_decl(v) for k, v in hints.items()}


class Server:
    def __init__(self, path):
        self.path = path
        self.lock = threading.Lock()
        self.tran_seq = 0
        self.attached = {}   # database name -> SQLite file
        self.sessions = set()
        self.attach_gen = 0

    def release_idle(self, requester):
        for s in list(self.sessions):
            if s is not requester and s.tran and time.time() - s.idle_since > 5 and s.lock.acquire(blocking=False):
                try:
                    s.db.run("ROLLBACK")
                    s.tran = 0
                    log("rolled back a transaction left idle for %d s by another connection: it held the database's write lock"
                        % (time.time() - s.idle_since))
                except SqlError:
                    pass
                finally:
                    s.lock.release()

    def next_tran(self):
        with self.lock:
            self.tran_seq += 1
            return self.tran_seq

    def open_db(self, name="ALNOTIA"):
        """A new SQLite connection on the file of database name (ALNOTIA or an attached one)."""
        with self.lock:
            path = next((p for n, p in self.attached.items() if n.lower() == name.lower()), self.path)
        db = Database(path)
        # WAL for ALNOTIA's file; the other databases keep no -wal/-shm files beside them
        db.run("PRAGMA journal_mode=%s" % ("WAL" if path == self.path else "DELETE"))
        return db

    def attach_all(self, db):
        with self.lock:
            wanted = dict(self.attached)
        for name, path in wanted.items():
            if db.attached.get(name) != path:
                if name in db.attached:
                    db.run('DETACH DATABASE "%s"' % name)
                db.run("ATTACH DATABASE '%s' AS \"%s\"" % (path.replace("'", "''"), name))
                db.run('PRAGMA "%s".journal_mode=DELETE' % name)
                db.attached[name] = path
        for name in list(db.attached):
            if name not in wanted:
                db.run('DETACH DATABASE "%s"' % name)
                del db.attached[name]


def main():
    global LOG
    port, path = int(sys.argv[1]), os.path.abspath(sys.argv[2])
    LOG = open(os.path.join(os.path.dirname(path), "sqlserver.log"), "a")
    if not os.path.exists(path) and len(sys.argv) > 3:
        db = Database(path)
        db.run("PRAGMA journal_mode=WAL")
        for stmt in translate.split_batch(open(sys.argv[3], encoding="utf-8").read()):
            sql, _ = translate.translate(stmt, {})
            if sql:
                db.run(sql)
        db.close()
    server = Server(path)
    db = server.open_db()
    for t in db.run("SELECT name FROM sqlite_master WHERE type='table'")[0][1]:
        for c in db.run('PRAGMA table_info("%s")' % t[0])[0][1]:
            if re.sub(r"\(.*", "", (c[2] or "").lower()) in translate.TEXT_TYPES:
                translate.TEXT_COLS.add(c[1].upper())
    db.close()
    translate.SERVER = server
    translate.SqlError, translate.Database, translate.copy_database = SqlError, Database, copy_database
    translate.VERSION = VERSION
    srv = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    srv.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    srv.bind(("127.0.0.1", port))
    srv.listen(64)
    log("listening on 127.0.0.1:%d, database %s" % (port, path))
    while True:
        c, _ = srv.accept()
        c.setsockopt(socket.IPPROTO_TCP, socket.TCP_NODELAY, 1)
        threading.Thread(target=Session(server, c).serve, daemon=True).start()


if __name__ == "__main__":
    main()
