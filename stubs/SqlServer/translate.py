"""SQL Server stand-in: translation of the T-SQL the program sends into SQLite SQL, the T-SQL
functions it needs (registered on every SQLite connection) and the statements handled by the
stand-in itself (transactions, SET, databases, backup/restore, catalog views)."""
import datetime, os, re, uuid

SERVER = None
VERSION = ""
SqlError = Database = copy_database = None  # set by tds_server

# ------------------------------------------------------------------------------ date helpers


def fmt_dt(d):
    return d.strftime("%Y-%m-%d %H:%M:%S.") + "%03d" % (d.microsecond // 1000)


def parse_dt(v):
    if isinstance(v, datetime.datetime):
        return v
    if isinstance(v, (int, float)):
        return datetime.datetime(1900, 1, 1) + datetime.timedelta(days=v)
    s = str(v).strip().replace("T", " ")
    m = re.match(r"^(\d{4})[-./](\d{1,2})[-./](\d{1,2})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.,](\d+))?)?)?$", s)
    if m:
        y, mo, d, h, mi, se, fr = m.groups()
        us = int((fr or "0")[:6].ljust(6, "0"))
        return datetime.datetime(int(y), int(mo), int(d), int(h or 0), int(mi or 0), int(se or 0), us)
    m = re.match(r"^(\d{1,2})[-./](\d{1,2})[-./](\d{4})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2}))?)?$", s)
    if m:
        d, mo, y, h, mi, se = m.groups()
        return datetime.datetime(int(y), int(mo), int(d), int(h or 0), int(mi or 0), int(se or 0))
    m = re.match(r"^(\d{4})(\d\d)(\d\d)$", s)
    if m:
        return datetime.datetime(int(m.group(1)), int(m.group(2)), int(m.group(3)))
    raise ValueError("Conversion failed when converting date and/or time from character string: " + s)


PARTS = {"year": "year", "yy": "year", "yyyy": "year", "month": "month", "mm": "month", "m": "month",
         "day": "day", "dd": "day", "d": "day", "dy": "day", "dayofyear": "dayofyear", "y": "dayofyear",
         "hour": "hour", "hh": "hour", "minute": "minute", "mi": "minute", "n": "minute",
         "second": "second", "ss": "second", "s": "second", "millisecond": "ms", "ms": "ms",
         "week": "week", "wk": "week", "ww": "week", "weekday": "weekday", "dw": "weekday",
         "quarter": "quarter", "qq": "quarter", "q": "quarter"}


def dateadd(part, n, d):
    if d is None or n is None:
        return None
    d, n, p = parse_dt(d), int(n), PARTS[part.lower()]
    if p in ("year", "month", "quarter"):
        months = d.month - 1 + n * {"year": 12, "month": 1, "quarter": 3}[p]
        y, m = d.year + months // 12, months % 12 + 1
        import calendar
        return fmt_dt(d.replace(year=y, month=m, day=min(d.day, calendar.monthrange(y, m)[1])))
    delta = {"day": datetime.timedelta(days=n), "dayofyear": datetime.timedelta(days=n), "weekday": datetime.timedelta(days=n),
             "week": datetime.timedelta(weeks=n), "hour": datetime.timedelta(hours=n), "minute": datetime.timedelta(minutes=n),
             "second": datetime.timedelta(seconds=n), "ms": datetime.timedelta(milliseconds=n)}[p]
    return fmt_dt(d + delta)


def datediff(part, a, b):
    if a is None or b is None:
        return None
    a, b, p = parse_dt(a), parse_dt(b), PARTS[part.lower()]
    if p == "year":
        return b.year - a.year
    if p == "month":
        return (b.year - a.year) * 12 + b.month - a.month
    if p in ("day", "dayofyear", "weekday"):
        return (b.date() - a.date()).days
    if p == "week":
        return ((b.date() - a.date()).days + (a.weekday() + 1) % 7) // 7
    secs = {"hour": 3600, "minute": 60, "second": 1, "ms": 0.001}[p]
    base = {"hour": lambda x: x.replace(minute=0, second=0, microsecond=0), "minute": lambda x: x.replace(second=0, microsecond=0),
            "second": lambda x: x.replace(microsecond=0), "ms": lambda x: x}[p]
    return int((base(b) - base(a)).total_seconds() // secs)


def datepart(part, d):
    if d is None:
        return None
    d, p = parse_dt(d), PARTS[part.lower()]
    return {"year": d.year, "month": d.month, "day": d.day, "hour": d.hour, "minute": d.minute, "second": d.second,
            "ms": d.microsecond // 1000, "dayofyear": d.timetuple().tm_yday, "weekday": (d.weekday() + 1) % 7 + 1,
            "week": int(d.strftime("%U")) + 1, "quarter": (d.month - 1) // 3 + 1}[p]


def tsql_convert(typ, v, style=None):
    """CONVERT(type, value[, style]) for the styles the code uses."""
    t = typ.lower()
    if v is None:
        return None
    if "date" in t:
        return fmt_dt(parse_dt(v))
    if "char" in t or "text" in t:
        if isinstance(v, str) and style is not None and re.match(r"^\d{4}-\d\d-\d\d", v):
            d = parse_dt(v)
            fmt = {102: "%Y.%m.%d", 103: "%d/%m/%Y", 104: "%d.%m.%Y", 105: "%d-%m-%Y", 108: "%H:%M:%S", 112: "%Y%m%d",
                   120: "%Y-%m-%d %H:%M:%S", 121: None, 101: "%m/%d/%Y", 111: "%Y/%m/%d", 23: "%Y-%m-%d"}.get(int(style))
            return fmt_dt(d) if fmt is None else d.strftime(fmt)
        return tsql_str(v)
    if t in ("int", "smallint", "bigint", "tinyint"):
        return int(float(v))
    if t in ("float", "real") or t.startswith(("decimal", "numeric")):
        return float(v)
    if t == "bit":
        return tsql_bit(v)
    return v


def tsql_str(v):
    if v is None:
        return None
    if isinstance(v, float) and v == int(v) and abs(v) < 1e15:
        return str(int(v))
    return str(v)


def tsql_bit(v):
    if v is None:
        return None
    if isinstance(v, str):
        s = v.strip().lower()
        if s in ("true", "false"):
            return 1 if s == "true" else 0
        v = float(s)
    return 1 if v else 0


def charindex(sub, s, start=1):
    if sub is None or s is None:
        return None
    return str(s).lower().find(str(sub).lower(), max(int(start or 1), 1) - 1) + 1


def xor(a, b):
    return None if a is None or b is None else int(a) ^ int(b)


FUNCTIONS = [
    ("getdate", 0, lambda: fmt_dt(datetime.datetime.now())),
    ("getutcdate", 0, lambda: fmt_dt(datetime.datetime.utcnow())),
    ("newid", 0, lambda: str(uuid.uuid4())),
    ("dateadd", 3, dateadd), ("datediff", 3, datediff), ("datepart", 2, datepart),
    ("year", 1, lambda d: None if d is None else parse_dt(d).year),
    ("month", 1, lambda d: None if d is None else parse_dt(d).month),
    ("day", 1, lambda d: None if d is None else parse_dt(d).day),
    ("hour", 1, lambda d: None if d is None else parse_dt(d).hour),
    ("minute", 1, lambda d: None if d is None else parse_dt(d).minute),
    ("tsql_convert", 2, tsql_convert), ("tsql_convert", 3, tsql_convert),
    ("tsql_datetime", 1, lambda v: None if v is None else fmt_dt(parse_dt(v))),
    ("tsql_str", 1, tsql_str),
    ("tsql_dtadd", 2, lambda a, b: None if a is None or b is None else fmt_dt(parse_dt(a) + (parse_dt(b) - datetime.datetime(1900, 1, 1)))), ("tsql_bit", 1, tsql_bit),
    ("charindex", 2, charindex), ("charindex", 3, charindex), ("tsql_xor", 2, xor),
    ("left", 2, lambda s, n: None if s is None else str(s)[:int(n)]),
    ("right", 2, lambda s, n: None if s is None else (str(s)[-int(n):] if int(n) > 0 else "")),
    ("space", 1, lambda n: " " * int(n)),
    ("replicate", 2, lambda s, n: None if s is None else str(s) * int(n)),
]

# ------------------------------------------------------------------------------ tokens
TOKEN_RE = re.compile(r"""
    (?P<ws>\s+) | (?P<comment>--[^\n]*|/\*.*?\*/) |
    (?P<str>[Nn]?'(?:[^']|'')*') | (?P<br>\[[^\]]*\]) | (?P<dq>"(?:[^"]|"")*") |
    (?P<num>\d+(?:\.\d*)?(?:[eE][-+]?\d+)?|\.\d+) | (?P<var>@@?[^\W]\w*|@) |
    (?P<word>[^\W\d][\w$#]*|\#\w+) |
    (?P<op><>|!=|>=|<=|\|\||!<|!>|[-+*/%=<>(),.;{}^&|~:])
""", re.S | re.X)


class Tok:
    __slots__ = ("k", "t")

    def __init__(self, k, t):
        self.k, self.t = k, t

    @property
    def u(self):
        return self.t.upper()

    def __repr__(self):
        return self.t


def tokenize(s):
    out, pos = [], 0
    while pos < len(s):
        m = TOKEN_RE.match(s, pos)
        if not m:
            out.append(Tok("op", s[pos]))
            pos += 1
            continue
        k = m.lastgroup
        if k != "comment":
            out.append(Tok(k, m.group()))
        pos = m.end()
    return out


def join(toks):
    out = []
    for t in toks:
        if out and t.k != "ws" and out[-1].k != "ws" and need_space(out[-1], t):
            out.append(Tok("ws", " "))
        out.append(t)
    return "".join(t.t for t in out)


def need_space(a, b):
    wordish = ("word", "num", "var", "br", "dq", "str")
    return a.k in wordish and b.k in wordish


def sig(toks):
    return [t for t in toks if t.k != "ws"]


def match_paren(toks, i):
    depth = 0
    for j in range(i, len(toks)):
        if toks[j].t == "(":
            depth += 1
        elif toks[j].t == ")":
            depth -= 1
            if depth == 0:
                return j
    return len(toks) - 1


def split_top(toks, sep=","):
    parts, cur, depth = [], [], 0
    for t in toks:
        if t.t == "(":
            depth += 1
        elif t.t == ")":
            depth -= 1
        if depth == 0 and t.t == sep:
            parts.append(cur)
            cur = []
        else:
            cur.append(t)
    parts.append(cur)
    return parts


STMT_START = {"INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "USE", "EXEC", "EXECUTE", "DBCC",
              "BACKUP", "RESTORE", "DECLARE", "SET", "TRUNCATE", "COMMIT", "ROLLBACK"}


def split_batch(sql):
    """Splits a T-SQL batch into statements (';', GO lines, or a new statement keyword)."""
    toks = tokenize(sql)
    sigs = [k for k, t in enumerate(toks) if t.k != "ws"]
    stmts, cur, depth, prev, first, cases = [], [], 0, None, None, 0
    for n, k in enumerate(sigs):
        t = toks[k]
        ws = toks[sigs[n - 1] + 1:k] if n else []
        nxt = toks[sigs[n + 1]].u if n + 1 < len(sigs) else ""
        if t.t == "(":
            depth += 1
        elif t.t == ")":
            depth -= 1
        new = False
        if depth == 0 and t.t == ";":
            stmts.append(cur)
            cur, prev, first = [], None, None
            continue
        if depth == 0 and t.k == "word" and prev is not None:
            u = t.u
            if u == "GO":
                stmts.append(cur)
                cur, prev, first = [], None, None
                continue
            if u in STMT_START and not (prev.u in ("ON", "FOR", "OF", "AFTER", "INSTEAD") and u in ("DELETE", "UPDATE", "INSERT")) \
                    and prev.t not in (",", "("):
                new = True
                if u == "SET" and first in ("UPDATE", "ALTER", "RESTORE", "BACKUP"):
                    new = False
                if u == "UPDATE" and first == "SET":
                    new = False
                if first == "ALTER" and u in ("ALTER", "DROP") and nxt not in ("TABLE", "INDEX", "DATABASE", "VIEW", "PROCEDURE"):
                    new = False
            if u == "SELECT" and first == "INSERT" and prev.t == ")" and any(x.u == "VALUES" for x in cur if x.k == "word"):
                new = True
            if u == "SELECT" and first in ("SET", "DECLARE", "USE", "COMMIT", "ROLLBACK", "BEGIN", "ALTER", "CREATE", "DROP"):
                new = True
            if u in ("BEGIN", "IF") and first not in ("CREATE",) or u == "ELSE" and not cases:
                new = True
            if u == "CASE":
                cases += 1
            elif u == "END" and cases:
                cases -= 1
            elif u == "END":
                new = True  # the END of a BEGIN ... END block: a statement of its own
        if prev is not None and prev.u == "END" and first == "END" and not cases:
            new = True
        if new:
            stmts.append(cur)
            cur, first = [], None
        if first is None:
            first = t.u
        prev = t
        cur.extend((ws if cur else []) + [t])
    stmts.append(cur)
    return [join(s).strip() for s in stmts if s]


# ------------------------------------------------------------------------------ translation
HINT_WORDS = {"NOLOCK", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "READPAST", "TABLOCK", "TABLOCKX", "XLOCK", "PAGLOCK",
              "READUNCOMMITTED", "READCOMMITTED", "REPEATABLEREAD", "SERIALIZABLE", "NOWAIT", "INDEX", ","}
TEXT_COLS = set()
TYPE_MAP = {"bit": "bit", "int": "int", "smallint": "smallint", "bigint": "bigint", "tinyint": "tinyint",
            "datetime": "datetime", "smalldatetime": "datetime", "date": "datetime", "uniqueidentifier": "uniqueidentifier",
            "float": "float", "real": "real"}


def strip_hints(toks):
    out, i = [], 0
    while i < len(toks):
        t = toks[i]
        s = i + 1
        while s < len(toks) and toks[s].k == "ws":
            s += 1
        if t.u == "WITH" and t.k == "word" and s < len(toks) and toks[s].t == "(":
            e = match_paren(toks, s)
            inner = sig(toks[s + 1:e])
            if inner and all(x.u in HINT_WORDS or x.k in ("num",) or x.t in ("(", ")", "=") or x.k == "word" and x.u in HINT_WORDS for x in inner) \
                    and inner[0].u in HINT_WORDS:
                i = e + 1
                continue
        if t.t == "(" and out and sig(out) and sig(out)[-1].k in ("word", "br") and sig(out)[-1].u not in ("IN", "VALUES", "EXISTS", "AS", "ON", "AND", "OR", "WHERE", "NOT"):
            e = match_paren(toks, i)
            inner = sig(toks[i + 1:e])
            if len(inner) == 1 and inner[0].u == "NOLOCK":
                i = e + 1
                continue
        out.append(t)
        i += 1
    return out


def names(toks, ptypes):
    """dbo., three-part names, the current database, N'', {fn }, @@ variables."""
    out = []
    skip_brace = 0
    i = 0
    while i < len(toks):
        t = toks[i]
        if t.k == "str" and t.t[0] in "Nn":
            t = Tok("str", t.t[1:])
        if t.t == "{":
            j = i + 1
            while j < len(toks) and toks[j].k == "ws":
                j += 1
            if j < len(toks) and toks[j].u in ("FN", "D", "TS", "T"):
                skip_brace += 1
                i = j + 1
                continue
        if t.t == "}" and skip_brace:
            skip_brace -= 1
            i += 1
            continue
        if t.k in ("word", "br") and t.t.strip("[]").upper() == "DBO" and i + 1 < len(toks) and toks[i + 1].t == ".":
            i += 2
            continue
        if t.t == "." and out and out[-1].t == "." :
            i += 1
            continue
        if t.k in ("word", "br") and t.t.strip("[]").upper() in ("ALNOTIA", "MASTER") and i + 2 < len(toks) and toks[i + 1].t == "." \
                and not (out and out[-1].t == "."):
            i += 2
            while i < len(toks) and toks[i].t == ".":
                i += 1
            continue
        if t.k == "var" and t.t.startswith("@@"):
            v = t.u
            if v == "@@VERSION":
                t = Tok("str", "'" + VERSION.replace("'", "''") + "'")
            elif v == "@@IDENTITY":
                t = Tok("word", "last_insert_rowid()")
            elif v == "@@ROWCOUNT":
                t = Tok("word", "changes()")
            elif v in ("@@TRANCOUNT", "@@ERROR"):
                t = Tok("num", "0")
            elif v == "@@SERVERNAME":
                t = Tok("str", "'ALNOTIA'")
            elif v == "@@SPID":
                t = Tok("num", "51")
        if t.k == "word" and t.u == "SCOPE_IDENTITY":
            out.append(Tok("word", "last_insert_rowid"))
            i += 1
            continue
        out.append(t)
        i += 1
    return out


RENAME = {"ISNULL": "IFNULL", "LEN": "LENGTH", "SUBSTRING": "SUBSTR", "GETDATE": "getdate", "NEWID": "newid",
          "GETUTCDATE": "getutcdate"}


def functions(toks):
    """Function renames, DATEADD/DATEDIFF/DATEPART parts, CONVERT and CAST (innermost first)."""
    toks = list(toks)
    i = len(toks) - 1
    while i >= 0:
        t = toks[i]
        if t.k == "word":
            j = i + 1
            while j < len(toks) and toks[j].k == "ws":
                j += 1
            if j < len(toks) and toks[j].t == "(":
                u = t.u
                if u in RENAME:
                    toks[i] = Tok("word", RENAME[u])
                elif u in ("DATEADD", "DATEDIFF", "DATEPART", "DATENAME"):
                    k = j + 1
                    while toks[k].k == "ws":
                        k += 1
                    if toks[k].k == "word":
                        toks[k] = Tok("str", "'" + toks[k].t.lower() + "'")
                    if u == "DATENAME":
                        toks[i] = Tok("word", "datepart")
                elif u in ("OBJECT_ID", "OBJECT_NAME"):
                    e = match_paren(toks, j)
                    look = "id FROM sys.sysobjects WHERE name" if u == "OBJECT_ID" else "name FROM sys.sysobjects WHERE id"
                    toks[i:e + 1] = tokenize("(SELECT %s = " % look) + toks[j + 1:e] + [Tok("op", ")")]
                elif u == "CONVERT":
                    e = match_paren(toks, j)
                    args = split_top(toks[j + 1:e])
                    typ = join(sig(args[0]))
                    rest = [Tok("op", ",")] + [x for a in args[1:] for x in a + [Tok("op", ",")]][:-1]
                    toks[i:e + 1] = [Tok("word", "tsql_convert"), Tok("op", "("), Tok("str", "'" + typ + "'")] + rest + [Tok("op", ")")]
                elif u == "CAST":
                    e = match_paren(toks, j)
                    inner = toks[j + 1:e]
                    depth, k_as = 0, None
                    for k, x in enumerate(inner):
                        depth += x.t == "("
                        depth -= x.t == ")"
                        if depth == 0 and x.k == "word" and x.u == "AS":
                            k_as = k
                    if k_as is not None:
                        expr, typ = inner[:k_as], sig(inner[k_as + 1:])
                        base = typ[0].t.strip("[]").lower() if typ else ""
                        if base == "bit":
                            new = [Tok("word", "tsql_bit"), Tok("op", "(")] + expr + [Tok("op", ")")]
                        elif base in ("datetime", "smalldatetime", "date"):
                            new = [Tok("word", "tsql_datetime"), Tok("op", "(")] + expr + [Tok("op", ")")]
                        elif "char" in base or "text" in base:
                            new = [Tok("word", "tsql_str"), Tok("op", "(")] + expr + [Tok("op", ")")]
                        elif base == "uniqueidentifier":
                            new = [Tok("op", "(")] + expr + [Tok("op", ")")]
                        elif base in ("int", "smallint", "bigint", "tinyint"):
                            new = [Tok("word", "CAST"), Tok("op", "(")] + expr + [Tok("word", " AS INTEGER"), Tok("op", ")")]
                        else:
                            new = [Tok("word", "CAST"), Tok("op", "(")] + expr + [Tok("word", " AS REAL"), Tok("op", ")")]
                        toks[i:e + 1] = new
        i -= 1
    return toks


def operand_kind(toks, i, direction, ptypes):
    """'str' when the operand next to an operator at toks[i] is a string, else None."""
    j = i + direction
    while 0 <= j < len(toks) and toks[j].k == "ws":
        j += direction
    if not 0 <= j < len(toks):
        return None
    t = toks[j]
    if t.k == "str":
        return "str"
    if t.k == "var":
        return "str" if ptypes.get(t.t.lower()) in (0xA7, 0xAF, 0xE7, 0xEF, 0x23, 0x63) else None
    if t.k in ("word", "br", "dq") and direction == -1:
        return "str" if t.t.strip('[]"').upper() in TEXT_COLS else None
    if t.k in ("word", "br", "dq") and direction == 1:
        k = j
        while k + 2 < len(toks) and toks[k + 1].t == ".":
            k += 2
        if k + 1 < len(toks) and toks[k + 1].t == "(" or t.u in ("CASE",):
            return "str" if t.u in ("TSQL_STR", "LEFT", "RIGHT", "SUBSTR", "UPPER", "LOWER", "LTRIM", "RTRIM", "REPLACE") else None
        return "str" if toks[k].t.strip('[]"').upper() in TEXT_COLS else None
    if t.t == ")" and direction == -1:
        depth = 0
        for k in range(j, -1, -1):
            depth += toks[k].t == ")"
            depth -= toks[k].t == "("
            if depth == 0:
                f = k - 1
                while f >= 0 and toks[f].k == "ws":
                    f -= 1
                return "str" if f >= 0 and toks[f].u in ("TSQL_STR", "LEFT", "RIGHT", "SUBSTR", "UPPER", "LOWER", "LTRIM", "RTRIM", "REPLACE") else None
    if t.k == "word" and t.u == "END" and direction == -1:
        return None
    return None


def date_sums(toks):
    """DATEADD(...) + DATEADD(...) (a datetime plus an offset from 1900-01-01) -> tsql_dtadd(a, b)."""
    s = sig(toks)
    for k, t in enumerate(s):
        if t.t == "+" and k > 0 and s[k - 1].t == ")" and k + 1 < len(s) and s[k + 1].u == "DATEADD":
            depth, start = 0, None
            for m in range(k - 1, -1, -1):
                depth += s[m].t == ")"
                depth -= s[m].t == "("
                if depth == 0:
                    start = m - 1
                    break
            if start is not None and s[start].u == "DATEADD":
                end = match_paren(s, k + 2)
                return date_sums(s[:start] + [Tok("word", "tsql_dtadd"), Tok("op", "(")] + s[start:k] + [Tok("op", ",")]
                                 + s[k + 1:end + 1] + [Tok("op", ")")] + s[end + 1:])
    return toks


def operators(toks, ptypes):
    out = date_sums(list(toks))
    for i, t in enumerate(out):
        if t.t == "+" and (operand_kind(out, i, -1, ptypes) == "str" or operand_kind(out, i, 1, ptypes) == "str"):
            out[i] = Tok("op", "||")
    # a ^ b with single-token operands
    i = 0
    while i < len(out):
        if out[i].t == "^":
            a = i - 1
            while out[a].k == "ws":
                a -= 1
            b = i + 1
            while out[b].k == "ws":
                b += 1
            out[a:b + 1] = [Tok("word", "tsql_xor"), Tok("op", "("), out[a], Tok("op", ","), out[b], Tok("op", ")")]
            i = a
        i += 1
    return out


def top_to_limit(toks):
    """SELECT TOP n / TOP (n) -> LIMIT n at the end of that SELECT."""
    toks = list(toks)
    i = 0
    while i < len(toks):
        if toks[i].k == "word" and toks[i].u == "TOP":
            j = i + 1
            while toks[j].k == "ws":
                j += 1
            if toks[j].t == "(":
                e = match_paren(toks, j)
                n = toks[j + 1:e]
            else:
                e, n = j, [toks[j]]
            k = e + 1
            while k < len(toks) and toks[k].k == "ws":
                k += 1
            if k < len(toks) and toks[k].u == "PERCENT":
                e = k
                n = [Tok("num", "-1")]
            # the end of this select: a ')' closing its depth, a UNION at its depth, or the end
            depth, end = 0, len(toks)
            for m in range(e + 1, len(toks)):
                if toks[m].t == "(":
                    depth += 1
                elif toks[m].t == ")":
                    if depth == 0:
                        end = m
                        break
                    depth -= 1
                elif depth == 0 and toks[m].k == "word" and toks[m].u in ("UNION", "EXCEPT", "INTERSECT"):
                    end = m
                    break
            toks[end:end] = [Tok("word", " LIMIT "), Tok("op", "(")] + n + [Tok("op", ")"), Tok("ws", " ")]
            del toks[i:e + 1]
            continue
        i += 1
    return toks


def order_by_names(toks):
    """ORDER BY name of a SELECT: SQL Server takes the select-list column of that name before the
    tables' columns (SQLite only an alias, and reports a name two joined tables have as ambiguous),
    so a bare name that one qualified select-list column ends in becomes that column."""
    depth, sel, frm, order = 0, None, None, None
    for i, t in enumerate(toks):
        if t.t == "(":
            depth += 1
        elif t.t == ")":
            depth -= 1
        elif depth == 0 and t.k == "word":
            if t.u == "SELECT" and sel is None:
                sel = i
            elif t.u == "FROM" and sel is not None and frm is None:
                frm = i
            elif t.u in ("UNION", "EXCEPT", "INTERSECT"):
                return toks
            elif t.u == "ORDER":
                order = i
    if sel is None or frm is None or order is None:
        return toks
    columns = {}
    for item in split_top(toks[sel + 1:frm]):
        s = sig(item)
        if len(s) >= 3 and s[-2].t == "." and s[-1].k in ("word", "br", "dq"):
            name = s[-1].t.strip('[]"').upper()
            columns[name] = None if name in columns else s
    toks = list(toks)
    for i in range(order + 1, len(toks)):
        t = toks[i]
        if t.k == "word" and t.u in ("LIMIT", "FOR", "OPTION"):
            break
        if t.k in ("word", "br", "dq") and columns.get(t.t.strip('[]"').upper()):
            before = sig(toks[order + 1:i])
            after = sig(toks[i + 1:])
            if (before and before[-1].t == ".") or (after and after[0].t in (".", "(")):
                continue
            toks[i] = Tok("word", join(columns[t.t.strip('[]"').upper()]))
    return toks


def dml_joins(toks):
    """DELETE TOP (n) FROM t ..., DELETE t FROM t JOIN ..., UPDATE t SET ... FROM t JOIN ... ."""
    s = sig(toks)
    if not s or s[0].u not in ("DELETE", "UPDATE"):
        return toks
    text = join(toks)
    if s[0].u == "DELETE":
        if len(s) > 1 and s[1].u not in ("FROM", "TOP") and (len(s) < 3 or s[2].u in ("WHERE",)):
            toks = [s[0], Tok("word", "FROM")] + s[1:]
            text = join(toks)
        m = re.match(r"(?is)^\s*DELETE\s+TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s+FROM\s+([\w\[\].\"]+)(.*)$", text)
        if m:
            n, t, rest = m.groups()
            return tokenize("DELETE FROM %s WHERE rowid IN (SELECT rowid FROM %s %s LIMIT %s)" % (t, t, rest, n))
        m = re.match(r"(?is)^\s*DELETE\s+([\w\[\].\"]+)\s+FROM\s+(.*)$", text)
        if m:
            target, rest = m.groups()
            table, alias = from_target(rest, target)
            return tokenize("DELETE FROM %s WHERE rowid IN (SELECT %s.rowid FROM %s)" % (table, alias, rest))
        return toks
    # UPDATE target SET ... FROM ...
    depth, set_i, from_i = 0, None, None
    for k, t in enumerate(toks):
        depth += t.t == "("
        depth -= t.t == ")"
        if depth == 0 and t.k == "word" and t.u == "SET" and set_i is None:
            set_i = k
        if depth == 0 and t.k == "word" and t.u == "FROM" and set_i is not None and from_i is None:
            from_i = k
    target = join(sig(toks[1:set_i])) if set_i else ""
    sets = toks[set_i + 1:from_i] if set_i else []
    # qualified SET columns: SET T.col = ... -> SET col = ...
    parts = split_top(sets)
    new_sets = []
    for p in parts:
        ps = sig(p)
        eq = next((k for k, x in enumerate(ps) if x.t == "="), None)
        if eq and eq >= 3 and ps[eq - 2].t == ".":
            ps = ps[eq - 1:]
        new_sets.append(join(ps))
    if from_i is None:
        return tokenize("UPDATE %s SET %s" % (target, ", ".join(new_sets))) if set_i else toks
    rest = join(toks[from_i + 1:])
    table, alias = from_target(rest, target)
    m = re.search(r"(?is)\bWHERE\b", rest)
    return tokenize("UPDATE %s SET %s WHERE rowid IN (SELECT %s.rowid FROM %s)" % (table, ", ".join(new_sets), alias, rest))


JOIN_WORDS = {"ON", "INNER", "LEFT", "RIGHT", "OUTER", "JOIN", "WHERE", "FROM", "AND", "OR", "CROSS", "FULL"}


def from_target(from_text, target):
    """The real table and the alias of the UPDATE/DELETE target within a FROM clause."""
    tname = target.strip("[]").split(".")[-1]
    s = [t for t in sig(tokenize(from_text))]
    for k, t in enumerate(s):
        nxt = s[k + 1].t if k + 1 < len(s) else ""
        if t.t.strip("[]").lower() == tname.lower() and nxt != "." and (k == 0 or s[k - 1].u in ("JOIN", "FROM", ",")):
            return tname, tname
        if t.t.strip("[]").lower() == tname.lower() and nxt != "." and k > 0:
            real = s[k - 2] if s[k - 1].u == "AS" else s[k - 1]
            if real.u not in JOIN_WORDS:
                return real.t, t.t
    return tname, tname


def nested_joins(toks):
    """JOIN a JOIN b ON c1 ON c2 (SQL Server) -> JOIN (a JOIN b ON c1) ON c2."""
    s = sig(toks)
    changed = True
    while changed:
        changed = False
        for k, t in enumerate(s):
            if t.u != "JOIN" or k + 2 >= len(s):
                continue
            e = k + 2
            if s[e].u == "AS":
                e += 2
            elif s[e].k in ("word", "br") and s[e].u not in JOIN_WORDS:
                e += 1
            if e < len(s) and s[e].u in ("INNER", "LEFT", "RIGHT", "JOIN", "CROSS", "FULL"):
                # find the ON of the inner join, then the next ON at depth 0: the outer one
                depth, ons = 0, []
                for m in range(e, len(s)):
                    depth += s[m].t == "("
                    depth -= s[m].t == ")"
                    if depth < 0 or depth == 0 and s[m].u in ("WHERE", "GROUP", "ORDER"):
                        break
                    if depth == 0 and s[m].u == "ON":
                        ons.append(m)
                    if depth == 0 and s[m].u == "JOIN" and len(ons) >= 1 and m > e + 1:
                        break
                if len(ons) >= 2:
                    s = s[:k + 1] + [Tok("op", "(")] + s[k + 1:ons[1]] + [Tok("op", ")")] + s[ons[1]:]
                    changed = True
                    break
    return s


def select_hints(toks):
    """Types of CAST(... AS bit/datetime/...) select items, by alias and by position."""
    s = toks
    hints = {}
    i = next((k for k, t in enumerate(s) if t.k == "word" and t.u == "SELECT"), None)
    if i is None:
        return hints
    depth, end = 0, len(s)
    for k in range(i + 1, len(s)):
        depth += s[k].t == "("
        depth -= s[k].t == ")"
        if depth == 0 and s[k].k == "word" and s[k].u in ("FROM", "INTO", "WHERE", "UNION", "ORDER", "GROUP"):
            end = k
            break
    star = False
    for pos, item in enumerate(split_top(s[i + 1:end])):
        it = sig(item)
        while it and it[0].u in ("DISTINCT", "ALL"):
            it = it[1:]
        if any(x.t == "*" for x in it[-1:]):
            star = True
        m = re.match(r"(?is)^\s*CAST\s*\(.*\bAS\s+\[?(\w+)\]?\s*(\([^)]*\))?\s*\)\s*(?:AS\s+)?([\w\[\]]+)?\s*$", join(it))
        if m:
            typ = TYPE_MAP.get(m.group(1).lower(), "varchar" if "char" in m.group(1).lower() else None)
            if typ:
                if m.group(3):
                    hints[m.group(3).strip("[]").lower()] = typ
                if not star:
                    hints[pos] = typ
    return hints


# ------------------------------------------------------------------------------ DDL
TEXT_TYPES = ("char", "varchar", "nchar", "nvarchar", "text", "ntext", "uniqueidentifier")


def column_def(toks):
    """One T-SQL column definition -> SQLite (types kept, text columns NOCASE, IDENTITY)."""
    s = sig(toks)
    name, rest = s[0], s[1:]
    typ = []
    k = 0
    if rest and rest[0].k in ("word", "br"):
        typ.append(Tok("word", rest[0].t.strip("[]")))
        k = 1
        if k < len(rest) and rest[k].t == "(":
            e = k
            while rest[e].t != ")":
                e += 1
            args = join(rest[k:e + 1])
            if "max" not in args.lower():
                typ.append(Tok("word", args.replace(" ", "")))
            k = e + 1
    base = typ[0].t.lower() if typ else ""
    tail = rest[k:]
    out = [name] + typ
    identity = False
    i = 0
    while i < len(tail):
        t = tail[i]
        if t.u == "IDENTITY":
            identity = True
            if i + 1 < len(tail) and tail[i + 1].t == "(":
                i = match_paren(tail, i + 1)
        elif t.u == "COLLATE":
            i += 1
        elif t.u in ("CLUSTERED", "NONCLUSTERED", "ROWGUIDCOL", "SPARSE"):
            pass
        else:
            out.append(t)
        i += 1
    if identity:
        return [name, Tok("word", "INTEGER PRIMARY KEY AUTOINCREMENT")], name.t.strip("[]")
    if base in TEXT_TYPES:
        out.append(Tok("word", "COLLATE NOCASE"))
    return out, None


def create_table(toks):
    s = sig(toks)
    p = next(k for k, t in enumerate(s) if t.t == "(")
    e = match_paren(s, p)
    items, ident = [], None
    for item in split_top(s[p + 1:e]):
        it = sig(item)
        if not it:
            continue
        if it[0].u in ("CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK", "INDEX"):
            items.append(("c", [x for x in it if x.u not in ("CLUSTERED", "NONCLUSTERED")]))
        else:
            d, idc = column_def(it)
            ident = ident or idc
            items.append(("d", d))
    out = []
    for kind, d in items:
        if kind == "c" and ident and any(x.u == "PRIMARY" for x in d):
            cols = [x.t.strip("[]").lower() for x in d if x.k in ("word", "br") and x.u not in ("CONSTRAINT", "PRIMARY", "KEY", "ASC", "DESC")]
            if ident.lower() in cols:
                continue
        if kind == "c":
            d = strip_with(d)
        out.append(join(d))
    return "%s (%s)" % (join(s[:p]), ", ".join(out))


def strip_with(toks):
    out, i = [], 0
    while i < len(toks):
        if toks[i].u == "WITH" and i + 1 < len(toks) and toks[i + 1].t == "(":
            i = match_paren(toks, i + 1) + 1
            continue
        if toks[i].u == "ON" and i + 1 < len(toks) and toks[i + 1].t.strip("[]").upper() in ("PRIMARY",):
            i += 2
            continue
        if toks[i].u in ("CLUSTERED", "NONCLUSTERED"):
            i += 1
            continue
        out.append(toks[i])
        i += 1
    return out


def ddl(toks):
    """CREATE TABLE / ALTER TABLE / CREATE INDEX; None when the statement is to be skipped."""
    s = sig(toks)
    u = [t.u for t in s]
    if u[:2] == ["CREATE", "TABLE"]:
        sql = create_table(toks)
        TEXT_COLS.update(c for c in re.findall(r"[\(,]\s*\[?(\w+)\]?\s+\w+[^,]*COLLATE NOCASE", sql))
        return sql
    if u[0] == "CREATE" and "INDEX" in u[:4]:
        s = strip_with(s)
        return join(s)
    if u[:2] == ["ALTER", "TABLE"]:
        table = s[2]
        if len(u) > 4 and u[3] == "ADD" and u[4] not in ("CONSTRAINT", "PRIMARY", "FOREIGN", "UNIQUE", "CHECK", "DEFAULT"):
            stmts = []
            for item in split_top(s[4:]):
                d, _ = column_def(item)
                d = drop_not_null_without_default(d)
                stmts.append("ALTER TABLE %s ADD COLUMN %s" % (table.t, join(d)))
            return ";\n".join(stmts)
        return None  # ALTER COLUMN, constraints, CHECK: accepted, nothing to do on SQLite
    return join(s)


def drop_not_null_without_default(d):
    if any(x.u == "DEFAULT" for x in d):
        return d
    out = []
    for x in d:
        if x.u == "NULL" and out and out[-1].u == "NOT":
            out.pop()
            continue
        out.append(x)
    return out


def translate(stmt, ptypes):
    """T-SQL statement -> (SQLite SQL or None to skip, result type hints)."""
    toks = tokenize(stmt)
    s = sig(toks)
    if not s:
        return None, {}
    toks = names(toks, ptypes)
    toks = strip_hints(toks)
    s = sig(toks)
    if s[0].u in ("CREATE", "ALTER") and len(s) > 1 and s[1].u in ("TABLE", "INDEX", "UNIQUE", "CLUSTERED", "NONCLUSTERED"):
        toks = functions(toks)
        r = ddl(toks)
        return r, {}
    if s[0].u == "DROP" and len(s) > 2 and s[1].u == "INDEX":
        # DROP INDEX t.ix / DROP INDEX ix ON t
        name = s[2].t if len(s) < 4 or s[3].t != "." else s[4].t
        return "DROP INDEX IF EXISTS %s" % name, {}
    hints = select_hints(toks)
    toks = functions(toks)
    toks = top_to_limit(toks)
    toks = order_by_names(toks)
    toks = dml_joins(toks)
    if any(t.u == "JOIN" for t in toks):
        toks = nested_joins(toks)
    toks = operators(toks, ptypes)
    return join(toks), hints


def sql_literal(v):
    if v is None:
        return "NULL"
    if isinstance(v, (int, float)):
        return repr(v)
    if isinstance(v, bytes):
        return "X'%s'" % v.hex()
    return "'" + str(v).replace("'", "''") + "'"


# ------------------------------------------------------------------------------ special statements


def strings(stmt, params=None):
    """The string literals and @parameter values of a statement, in order (named-argument names skipped)."""
    toks = sig(tokenize(stmt))
    out = []
    for k, t in enumerate(toks):
        if t.k == "str":
            out.append(t.t[1:-1].replace("''", "'") if t.t[0] == "'" else t.t[2:-1].replace("''", "'"))
        elif t.k == "var" and not t.t.startswith("@@") and not (k + 1 < len(toks) and toks[k + 1].t == "="):
            out.append(str((params or {}).get(t.t.lower(), "")))
    return out


def host_path(p):
    return p.replace("\\", "/")


def special(stmt, sess, params=None):
    """Statements the stand-in runs itself; None for the ones to translate."""
    s = sig(tokenize(stmt))
    u = [t.u for t in s]
    if not u:
        return [(b"", None)]
    db = sess.db
    if u[0] == "SET":
        if len(u) >= 3 and u[1] in ("FMTONLY", "NO_BROWSETABLE"):
            on = u[2] == "ON"
            if u[1] == "FMTONLY":
                sess.fmtonly = on
            else:
                sess.browse = on
            return [(b"", None)]
        if len(u) > 1 and s[1].k == "var":
            return None
        if u[1:3] == ["TRANSACTION", "ISOLATION"] or len(u) >= 2:
            return [(b"", None)]
    if u[0] == "BEGIN" and len(u) >= 2 and u[1] in ("TRAN", "TRANSACTION"):
        sess.begin(True)
        return [(b"", None)]
    if u in (["BEGIN"], ["END"]):
        return [(b"", None)]  # statement block markers
    if u[0] in ("COMMIT", "ROLLBACK"):
        if sess.tran:
            db.run("COMMIT" if u[0] == "COMMIT" else "ROLLBACK")
            sess.tran = 0
        return [(b"", None)]
    if u[0] == "USE":
        sess.database = s[1].t.strip("[]")
        return [(b"", None)]
    if u[0] in ("DBCC", "KILL", "CHECKPOINT") or u[:2] == ["ALTER", "DATABASE"]:
        return [(b"", None)]
    if u[:2] == ["ALTER", "INDEX"]:
        on = u.index("ON") if "ON" in u else None
        if on:
            table = s[on + 1].t if not (on + 2 < len(s) and s[on + 2].t == ".") else s[on + 3].t
            db.run("REINDEX %s" % table.strip("[]") if table.strip("[]").upper() != "DBO" else "REINDEX")
        return [(b"", None)]
    if u[0] in ("EXEC", "EXECUTE") and len(s) > 2 and s[1].t == "(" and s[2].k in ("str", "var"):
        # EXEC('...'), or EXEC of a string expression: a NULL one (a NULL variable in it) runs nothing
        e = match_paren(s, 1)
        text = strings(stmt)[0] if e == 3 else select_rows("SELECT " + join(s[2:e]), sess, params)[0][0]
        out = []
        for part in split_batch(text or ""):
            out += sess.execute_one(part, params, {})
        return out
    if u[0] in ("EXEC", "EXECUTE") and len(u) > 1 or u[0].startswith("SP_"):
        names_ = [t.t.strip("[]").lower() for t in s[(1 if u[0] in ("EXEC", "EXECUTE") else 0):] if t.k in ("word", "br")]
        proc = next((n for n in names_ if n.startswith("sp_")), names_[0] if names_ else "")
        args = strings(stmt, params)
        if proc == "sp_rename":
            old, new = args[0], args[1]
            if "." in old:
                table, col = old.rsplit(".", 1)
                db.run('ALTER TABLE "%s" RENAME COLUMN "%s" TO "%s"' % (table.strip("[]"), col.strip("[]"), new))
            else:
                db.run('ALTER TABLE "%s" RENAME TO "%s"' % (old.strip("[]"), new))
            return [(b"", None)]
        if proc == "sp_attach_db":
            attach(args[0], args[1], create=False)
            return [(b"", None)]
        if proc == "sp_detach_db":
            detach(args[0])
            return [(b"", None)]
        if proc in ("sp_executesql",):
            return None
        raise SqlError("Could not find stored procedure '%s'." % proc, 2812)
    if u[:2] == ["CREATE", "DATABASE"]:
        name = s[2].t.strip("[]")
        files = [host_path(x.replace("''", "'")) for x in re.findall(r"(?i)FILENAME\s*=\s*N?'((?:[^']|'')*)'", stmt)] + \
            [host_path(str((params or {}).get(x.lower(), ""))) for x in re.findall(r"(?i)FILENAME\s*=\s*(@\w+)", stmt)]
        path = files[0] if files else os.path.join(os.path.dirname(SERVER.path), name + ".mdf")
        attach(name, path, create="ATTACH" not in u)
        return [(b"", None)]
    if u[:2] == ["DROP", "DATABASE"]:
        name = s[2].t.strip("[]")
        path = detach(name)
        if path and os.path.exists(path):
            os.remove(path)
        return [(b"", None)]
    if u[:2] == ["BACKUP", "DATABASE"] or u[:2] == ["BACKUP", "LOG"]:
        if u[1] == "LOG":
            return [(b"", None)]
        path = host_path(strings(stmt, params)[0])
        src = Database(database_file(s[2].t.strip("[]")))
        try:
            if os.path.exists(path):
                os.remove(path)
            src.run("VACUUM INTO '%s'" % path.replace("'", "''"))
        finally:
            src.close()
        copy = Database(path)
        copy.run("PRAGMA journal_mode=DELETE")
        copy.close()
        return [(b"", None)]
    if u[:2] == ["RESTORE", "DATABASE"]:
        path = host_path(strings(stmt, params)[0])
        if not os.path.exists(path):
            raise SqlError("Cannot open backup device '%s'. Operating system error 2." % path, 3201)
        dst = Database(database_file(s[2].t.strip("[]")))
        try:
            copy_database(path, dst)
        finally:
            dst.close()
        return [(b"", None)]
    if u[0] == "IF" and len(u) > 2 and u[1] in ("EXISTS", "NOT"):
        # IF [NOT] EXISTS (query): the next statement (or BEGIN ... END block) runs only if true
        toks = sig(tokenize(stmt))
        k = 2 if u[1] == "NOT" else 1
        e = match_paren(toks, k + 1)
        sql, _ = translate(join(toks[k + 2:e]), {})
        found = bool(sess.run_waiting(sql, params)[0][1])
        sess.skip_next = found == (u[1] == "NOT")
        sess.skip_else = not sess.skip_next
        return [(b"", None)]
    if u[0] == "IF":
        # IF condition (e.g. OBJECT_ID('name') IS NOT NULL): likewise, and the statement after ELSE only if false
        found = bool(select_rows("SELECT 1 WHERE " + stmt.strip()[2:], sess, params))
        sess.skip_next, sess.skip_else = not found, found
        return [(b"", None)]
    if u == ["ELSE"]:
        sess.skip_next = sess.skip_else
        return [(b"", None)]
    if u[0] == "DECLARE":
        # local variables of the batch, NULL until set
        sess.vars.update((t.t.lower(), None) for k, t in enumerate(s) if t.k == "var" and s[k - 1].u in ("DECLARE", ","))
        return [(b"", None)]
    if u[0] == "SELECT" and len(s) > 3 and s[1].k == "var" and s[2].t == "=" and s[1].t.lower() in sess.vars:
        # SELECT @v = expression [FROM ...]: the variable takes the last row's value, none keeps it
        rows = select_rows("SELECT " + join(s[3:]), sess, params)
        if rows:
            sess.vars[s[1].t.lower()] = rows[-1][0]
        return [(b"", None)]
    if u[0] == "PRINT":
        return [(b"", None)]
    cat = catalog(stmt, u, sess)
    return cat


def select_rows(sql, sess, params):
    """The rows of a SELECT the stand-in evaluates itself, with the batch's variables."""
    catalog(sql, [t.u for t in sig(tokenize(sql))], sess)
    sql, _ = translate(sql, {})
    return sess.run_waiting(sql, dict(params or {}, **sess.vars))[0][1]


def database_file(name):
    """The SQLite file of database name: ALNOTIA's, an attached one's, or a new one beside ALNOTIA's."""
    if name.upper() in ("ALNOTIA", "MASTER"):
        return SERVER.path
    with SERVER.lock:
        for k, p in SERVER.attached.items():
            if k.lower() == name.lower():
                return p
    return os.path.join(os.path.dirname(SERVER.path), name + ".mdf")


def attach(name, path, create):
    if create and not os.path.isdir(os.path.dirname(os.path.abspath(path))):
        path = os.path.join(os.path.dirname(SERVER.path), os.path.basename(path.replace("\\", "/")))
    if not create and not os.path.exists(path):
        raise SqlError("Unable to open the physical file \"%s\". Operating system error 2." % path, 5120)
    with SERVER.lock:
        SERVER.attached[name] = os.path.abspath(path)


def detach(name):
    with SERVER.lock:
        for k in list(SERVER.attached):
            if k.lower() == name.lower():
                return SERVER.attached.pop(k)
    return None


# ------------------------------------------------------------------------------ catalog views
CATALOG = ("SYSOBJECTS", "SYSCOLUMNS", "SYSTYPES", "SYSCOMMENTS", "SYSINDEXES", "SYSINDEXKEYS", "SYSDATABASES",
           "SYSPROCESSES", "SYS", "OBJECT_ID", "OBJECT_NAME")


def catalog(stmt, u, sess):
    """Builds the SQL Server catalog views the statement names as TEMP tables from SQLite's catalog."""
    if not any(x in CATALOG for x in u):
        return None
    build_catalog(sess.db)
    return None


TYPE_IDS = {"bit": 104, "tinyint": 48, "smallint": 52, "int": 56, "bigint": 127, "real": 59, "float": 62,
            "datetime": 61, "smalldatetime": 58, "char": 175, "varchar": 167, "nchar": 239, "nvarchar": 231,
            "text": 35, "ntext": 99, "uniqueidentifier": 36, "varbinary": 165, "binary": 173, "image": 34,
            "decimal": 106, "numeric": 108, "money": 60, "date": 40, "integer": 127}
TYPE_LEN = {"bit": 1, "tinyint": 1, "smallint": 2, "int": 4, "bigint": 8, "real": 4, "float": 8, "datetime": 8,
            "smalldatetime": 4, "uniqueidentifier": 16, "text": 16, "ntext": 16, "image": 16, "money": 8, "date": 3,
            "integer": 8}


CATALOG_DDL = """
CREATE TABLE IF NOT EXISTS sys.sysobjects (name varchar(128) COLLATE NOCASE, id int, xtype char(2) COLLATE NOCASE, parent_obj int, crdate datetime, type char(2) COLLATE NOCASE, uid smallint);
CREATE TABLE IF NOT EXISTS sys.syscolumns (id int, name varchar(128) COLLATE NOCASE, colid smallint, xtype tinyint, length smallint, prec smallint, scale int, isnullable int, colstat smallint, cdefault int, collation varchar(128), xusertype smallint, status tinyint, type tinyint, usertype smallint, iscomputed int);
CREATE TABLE IF NOT EXISTS sys.systypes (name varchar(128) COLLATE NOCASE, xtype tinyint, xusertype smallint, length smallint, prec smallint, scale tinyint, type tinyint, usertype smallint, status tinyint);
CREATE TABLE IF NOT EXISTS sys.types (name varchar(128) COLLATE NOCASE, system_type_id tinyint, user_type_id int, max_length smallint, precision tinyint, scale tinyint, is_nullable bit, is_user_defined bit);
CREATE TABLE IF NOT EXISTS sys.syscomments (id int, number smallint, colid smallint, text varchar(4000));
CREATE TABLE IF NOT EXISTS sys.sysindexes (id int, name varchar(128) COLLATE NOCASE, indid smallint, status int, keycnt smallint, groupid smallint, rows int);
CREATE TABLE IF NOT EXISTS sys.sysindexkeys (id int, indid smallint, colid smallint, keyno smallint);
CREATE TABLE IF NOT EXISTS sys.indexes (object_id int, name varchar(128) COLLATE NOCASE, index_id int, type tinyint, type_desc varchar(60), is_unique bit, ignore_dup_key bit, is_primary_key bit, is_unique_constraint bit, is_disabled bit, data_space_id int);
CREATE TABLE IF NOT EXISTS sys.index_columns (object_id int, index_id int, index_column_id int, column_id int, key_ordinal tinyint, is_descending_key bit, is_included_column bit);
CREATE TABLE IF NOT EXISTS sys.objects (name varchar(128) COLLATE NOCASE, object_id int, type char(2) COLLATE NOCASE, type_desc varchar(60), parent_object_id int, schema_id int, create_date datetime);
CREATE TABLE IF NOT EXISTS sys.tables (name varchar(128) COLLATE NOCASE, object_id int, type char(2), type_desc varchar(60), schema_id int, create_date datetime);
CREATE TABLE IF NOT EXISTS sys.columns (object_id int, name varchar(128) COLLATE NOCASE, column_id int, system_type_id tinyint, user_type_id int, max_length smallint, precision tinyint, scale tinyint, is_nullable bit, is_identity bit, default_object_id int);
CREATE TABLE IF NOT EXISTS sys.sysdatabases (name varchar(128) COLLATE NOCASE, dbid smallint, filename varchar(260));
CREATE TABLE IF NOT EXISTS sys.databases (name varchar(128) COLLATE NOCASE, database_id int);
CREATE TABLE IF NOT EXISTS sys.sysprocesses (spid smallint, dbid smallint);
"""


def build_catalog(db):
    # sys.database_files: the SQLite file of ALNOTIA as its data file, size in 8 KB pages, read anew each time
    db.run("CREATE TABLE IF NOT EXISTS sys.database_files (file_id int, type tinyint, type_desc varchar(60), name varchar(128) COLLATE NOCASE, physical_name varchar(260), size int)")
    db.run("DELETE FROM sys.database_files")
    if SERVER:
        db.run("INSERT INTO sys.database_files VALUES (1, 0, 'ROWS', 'ALNOTIA', @p, @s)",
               {"@p": SERVER.path, "@s": (os.path.getsize(SERVER.path) + 8191) // 8192})
    stamp = (db.run("PRAGMA main.schema_version")[0][1][0][0], tuple(sorted(SERVER.attached.items())) if SERVER else ())
    if getattr(db, "catalog_stamp", None) == stamp:
        return
    db.catalog_stamp = stamp
    db.run(CATALOG_DDL)
    for t in ("sysobjects", "syscolumns", "systypes", "types", "syscomments", "sysindexes", "sysindexkeys", "indexes",
              "index_columns", "objects", "tables", "columns", "sysdatabases", "databases"):
        db.run("DELETE FROM sys.%s" % t)
    ins = lambda table, row: db.run("INSERT INTO sys.%s VALUES (%s)" % (table, ", ".join("@p%d" % i for i in range(len(row)))),
                                    {"@p%d" % i: v for i, v in enumerate(row)})
    tables = [r[0] for r in db.run("SELECT name FROM main.sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%' ORDER BY name")[0][1]]
    for n, t in enumerate(tables):
        oid = 1000 + n
        ins("sysobjects", (t, oid, "U", 0, "2020-01-01 00:00:00.000", "U", 1))
        ins("objects", (t, oid, "U", "USER_TABLE", 0, 1, "2020-01-01 00:00:00.000"))
        ins("tables", (t, oid, "U", "USER_TABLE", 1, "2020-01-01 00:00:00.000"))
        info = db.run('PRAGMA main.table_info("%s")' % t)[0][1]
        sqldef = db.run("SELECT sql FROM main.sqlite_master WHERE name=@t", {"@t": t})[0][1][0][0] or ""
        pk = []
        for cid, name, decl, notnull, dflt, pkpos in info:
            m = re.match(r"^\s*(\w+)\s*(?:\((\d+)(?:\s*,\s*(\d+))?\))?", decl or "varchar")
            base = m.group(1).lower()
            ident = base == "integer" and pkpos and "AUTOINCREMENT" in sqldef.upper()
            if base == "integer":
                base = "bigint"
            length = TYPE_LEN.get(base, int(m.group(2)) if m.group(2) else -1)
            if base in ("nvarchar", "nchar") and length > 0:
                length *= 2
            xtype = TYPE_IDS.get(base, 167)
            nullable = 0 if notnull or pkpos else 1
            cdef = 0
            if dflt is not None:
                cdef = 100000 + oid * 100 + cid
                ins("sysobjects", ("DF_%s_%s" % (t, name), cdef, "D", oid, "2020-01-01 00:00:00.000", "D", 1))
                ins("syscomments", (cdef, 1, 1, dflt if dflt.startswith("(") else "(" + dflt + ")"))
            coll = "SQL_Latin1_General_CP1_CI_AS" if base in TEXT_TYPES and base != "uniqueidentifier" else None
            ins("syscolumns", (oid, name, cid + 1, xtype, length, int(m.group(2) or 0), int(m.group(3) or 0), nullable,
                               1 if ident else 0, cdef, coll, xtype, 0x80 if ident else (8 if nullable else 0), xtype, xtype, 0))
            ins("columns", (oid, name, cid + 1, xtype, xtype, length, int(m.group(2) or 0), int(m.group(3) or 0), nullable, 1 if ident else 0, cdef))
            if pkpos:
                pk.append((pkpos, name, cid + 1))
        indexes = []
        if pk:
            pkname = (re.search(r"(?i)CONSTRAINT\s+\[?(\w+)\]?\s+PRIMARY\s+KEY", sqldef) or re.search(r"(\w+)", "PK_" + t)).group(1)
            indexes.append((pkname, True, True, [c for _, _, c in sorted(pk)]))
        for ix in db.run('PRAGMA main.index_list("%s")' % t)[0][1]:
            if ix[3] == "c":
                cols = [c[1] + 1 for c in db.run('PRAGMA main.index_info("%s")' % ix[1])[0][1]]
                indexes.append((ix[1], bool(ix[2]), False, cols))
        for k, (name, unique, primary, cols) in enumerate(indexes):
            indid = 1 if primary else k + 2
            ins("sysindexes", (oid, name, indid, (2 if unique else 0) | (2048 if primary else 0), len(cols), 1, 0))
            ins("indexes", (oid, name, indid, 1 if primary else 2, "CLUSTERED" if primary else "NONCLUSTERED", 1 if unique else 0, 0,
                            1 if primary else 0, 0, 0, 1))
            if primary:
                ins("sysobjects", (name, 200000 + oid, "PK", oid, "2020-01-01 00:00:00.000", "K", 1))
            for pos, colid in enumerate(cols):
                ins("sysindexkeys", (oid, indid, colid, pos + 1))
                ins("index_columns", (oid, indid, pos + 1, colid, pos + 1, 0, 0))
    for name, xt in TYPE_IDS.items():
        if name != "integer":
            ins("systypes", (name, xt, xt, TYPE_LEN.get(name, 8000), TYPE_LEN.get(name, 8000), 0, xt, xt, 0))
            ins("types", (name, xt, xt, TYPE_LEN.get(name, 8000), 0, 0, 1, 0))
    ins("sysdatabases", ("master", 1, ""))
    ins("databases", ("master", 1))
    ins("sysdatabases", ("ALNOTIA", 5, SERVER.path if SERVER else ""))
    ins("databases", ("ALNOTIA", 5))
    for k, (name, path) in enumerate(sorted(SERVER.attached.items()) if SERVER else []):
        ins("sysdatabases", (name, 6 + k, path))
        ins("databases", (name, 6 + k))
