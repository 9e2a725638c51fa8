#!/usr/bin/env python3
"""Stand-in for SQL Server: speaks enough TDS 7.4 for Mono's SqlClient on 127.0.0.1:14330 and
runs the statements on SQLite, one file per database (Initial Catalog) in the folder it is given.
A database that does not exist yet is created from the T-SQL schema file it is given.

It translates only the T-SQL the site and its schema use: [bracketed] names, SELECT TOP n,
string concatenation with +, GETDATE(), SET statements (dropped), IDENTITY columns, and
CREATE PROCEDURE ... AS ... with GO between batches. Stored procedures are kept in the table
_procedures and run statement by statement with their parameters.

    python3 stubs/sqlserver.py --data DIR --schema FILE [--port 14330]
"""
import argparse
import datetime
import os
import re
import socketserver
import sqlite3
import struct
import threading

COLLATION = b"\x09\x04\xd0\x00\x34"
EPOCH = datetime.datetime(1900, 1, 1)
ARGS = None
CREATE_LOCK = threading.Lock()

sqlite3.register_converter("BIT", lambda b: bool(int(b)))
sqlite3.register_converter("DATETIME", lambda b: datetime.datetime.fromisoformat(b.decode()))
sqlite3.register_adapter(bool, int)
sqlite3.register_adapter(datetime.datetime, lambda d: d.isoformat(" "))


class TdsError(Exception):
    pass


# ---------------------------------------------------------------- T-SQL to SQLite

def split_outside_quotes(text, sep):
    parts, buf, quote = [], [], None
    for ch in text:
        if quote:
            quote = None if ch == quote else quote
        elif ch in "'\"":
            quote = ch
        elif ch == sep:
            parts.append("".join(buf))
            buf = []
            continue
        buf.append(ch)
    parts.append("".join(buf))
    return [p.strip() for p in parts if p.strip()]


def translate(stmt):
    """One T-SQL statement as SQLite SQL; None for a statement SQLite has no use for."""
    stmt = re.sub(r"--[^\n]*", "", stmt).strip()
    if not stmt or re.match(r"(?i)SET\s", stmt):
        return None
    stmt = re.sub(r"\[([^\]]+)\]", r'"\1"', stmt)
    stmt = re.sub(r"(?i)GETDATE\(\)", "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')", stmt)
    stmt = re.sub(r"(?i)SCOPE_IDENTITY\(\)|@@IDENTITY", "last_insert_rowid()", stmt)
    stmt = re.sub(r"(?i)\bISNULL\(", "IFNULL(", stmt)
    stmt = re.sub(r"(?i)\bINT\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT NULL)?\s+PRIMARY KEY",
                  "INTEGER PRIMARY KEY AUTOINCREMENT", stmt)
    stmt = re.sub(r"(?i)\(\s*MAX\s*\)", "", stmt)
    stmt = re.sub(r"('(?:[^']|'')*')\s*\+", r"\1 ||", stmt)
    stmt = re.sub(r"\+\s*('(?:[^']|'')*')", r"|| \1", stmt)
    stmt = re.sub(r"@(\w+)", lambda m: "@" + m.group(1).lower(), stmt)
    top = re.match(r"(?is)(SELECT\s+)TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s+(.*)", stmt)
    if top:
        stmt = top.group(1) + top.group(3) + " LIMIT " + top.group(2)
    return stmt


def batches(script):
    return [b for b in re.split(r"(?im)^\s*GO\s*$", script) if b.strip()]


class Database:
    def __init__(self, name):
        path = os.path.join(ARGS.data, re.sub(r"[^\w.-]", "_", name or "master") + ".sqlite")
        with CREATE_LOCK:
            fresh = not os.path.exists(path)
            self.conn = sqlite3.connect(path, timeout=30, isolation_level=None,
                                        detect_types=sqlite3.PARSE_DECLTYPES, check_same_thread=False)
            self.conn.execute("CREATE TABLE IF NOT EXISTS _procedures (name TEXT PRIMARY KEY, params TEXT, body TEXT)")
            if fresh and ARGS.schema:
                with open(ARGS.schema, encoding="utf-8-sig") as f:
                    for batch in batches(f.read()):
                        for _ in self.run_batch(batch):
                            pass

    def run_batch(self, text):
        """Yields (columns, rows, rowcount) for each statement of a batch."""
        proc = re.match(r"(?is)\s*CREATE\s+PROC(?:EDURE)?\s+(?:dbo\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)", text)
        if proc:
            params = [p.lower() for p in re.findall(r"@(\w+)", proc.group(2))]
            self.conn.execute("INSERT OR REPLACE INTO _procedures VALUES (?, ?, ?)",
                              (proc.group(1).lower(), ",".join(params), proc.group(3)))
            yield None, None, -1
            return
        for stmt in split_outside_quotes(text, ";"):
            yield self.execute(stmt, {})

    def run_procedure(self, name, values):
        row = self.conn.execute("SELECT params, body FROM _procedures WHERE name = ?", (name.lower(),)).fetchone()
        if row is None:
            raise TdsError("Could not find stored procedure '%s'." % name)
        params = dict((p, None) for p in row[0].split(",") if p)
        params.update(values)
        for stmt in split_outside_quotes(row[1], ";"):
            yield self.execute(stmt, params)

    def execute(self, stmt, params):
        sql = translate(stmt)
        if sql is None:
            return None, None, -1
        try:
            cur = self.conn.execute(sql, params)
            if cur.description is None:
                return None, None, cur.rowcount
            return [d[0] for d in cur.description], cur.fetchall(), -1
        except sqlite3.Error as e:
            raise TdsError(str(e))


# ---------------------------------------------------------------- TDS encoding

def bvarchar(s):
    data = s.encode("utf-16-le")
    return bytes([len(s)]) + data


def usvarchar(s):
    return struct.pack("<H", len(s)) + s.encode("utf-16-le")


def done(token, status, count=None, command=0xC1):
    if count is not None and count >= 0:
        status |= 0x10
    return struct.pack("<BHHQ", token, status, command, count if count and count > 0 else 0)


def error_token(message, number=50000):
    body = (struct.pack("<iBB", number, 1, 16) + usvarchar(message) + bvarchar("BRINETEC")
            + bvarchar("") + struct.pack("<i", 1))
    return b"\xaa" + struct.pack("<H", len(body)) + body


def column_type(values):
    sample = next((v for v in values if v is not None), None)
    if isinstance(sample, bool):
        return "bit"
    if isinstance(sample, int):
        return "int" if all(v is None or -2 ** 31 <= v < 2 ** 31 for v in values) else "bigint"
    if isinstance(sample, float):
        return "float"
    if isinstance(sample, datetime.datetime):
        return "datetime"
    if isinstance(sample, (bytes, memoryview)):
        return "binary"
    longest = max((len(str(v)) for v in values if v is not None), default=0)
    return "text" if longest > 4000 else "nvarchar"


TYPE_INFO = {
    "bit": b"\x68\x01", "int": b"\x26\x04", "bigint": b"\x26\x08", "float": b"\x6d\x08",
    "datetime": b"\x6f\x08", "nvarchar": b"\xe7\x40\x1f" + COLLATION,
    "text": b"\xe7\xff\xff" + COLLATION, "binary": b"\xa5\xff\xff",
}


def plp(data):
    if data is None:
        return b"\xff" * 8
    return struct.pack("<QI", len(data), len(data)) + data + b"\x00\x00\x00\x00" if data else b"\x00" * 12


def encode_value(kind, v):
    if kind in ("text", "binary"):
        if v is None:
            return plp(None)
        return plp(bytes(v) if kind == "binary" else str(v).encode("utf-16-le"))
    if v is None:
        return b"\xff\xff" if kind == "nvarchar" else b"\x00"
    if kind == "bit":
        return b"\x01" + bytes([1 if v else 0])
    if kind == "int":
        return b"\x04" + struct.pack("<i", int(v))
    if kind == "bigint":
        return b"\x08" + struct.pack("<q", int(v))
    if kind == "float":
        return b"\x08" + struct.pack("<d", float(v))
    if kind == "datetime":
        delta = v - EPOCH
        ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
        return b"\x08" + struct.pack("<iI", delta.days, ticks)
    data = str(v).encode("utf-16-le")
    return struct.pack("<H", len(data)) + data


def result_set(columns, rows):
    kinds = [column_type([r[i] for r in rows]) for i in range(len(columns))]
    out = bytearray(b"\x81" + struct.pack("<H", len(columns)))
    for name, kind in zip(columns, kinds):
        out += struct.pack("<IH", 0, 0x0001) + TYPE_INFO[kind] + bvarchar((name or "")[:255])
    for row in rows:
        out += b"\xd1"
        for kind, v in zip(kinds, row):
            out += encode_value(kind, v)
    return bytes(out)


# ---------------------------------------------------------------- TDS decoding

class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        chunk = self.data[self.pos:self.pos + n]
        self.pos += n
        return chunk

    def unpack(self, fmt):
        return struct.unpack(fmt, self.take(struct.calcsize(fmt)))[0]

    def plp(self):
        total = self.unpack("<Q")
        if total == 0xFFFFFFFFFFFFFFFF:
            return None
        data = bytearray()
        while True:
            n = self.unpack("<I")
            if n == 0:
                return bytes(data)
            data += self.take(n)

    def value(self):
        """One RPC parameter value, read by its TYPE_INFO."""
        t = self.unpack("B")
        if t in (0x26, 0x68, 0x6D, 0x6F, 0x6E, 0x24):
            self.take(1)
            n = self.unpack("B")
            raw = self.take(n)
            if n == 0:
                return None
            if t == 0x26:
                return int.from_bytes(raw, "little", signed=True)
            if t == 0x68:
                return raw[0] != 0
            if t == 0x6D:
                return struct.unpack("<d" if n == 8 else "<f", raw)[0]
            if t == 0x6F:
                if n == 4:
                    days, minutes = struct.unpack("<HH", raw)
                    return EPOCH + datetime.timedelta(days=days, minutes=minutes)
                days, ticks = struct.unpack("<iI", raw)
                return EPOCH + datetime.timedelta(days=days, seconds=ticks / 300.0)
            return raw
        if t in (0xE7, 0xEF, 0xA7, 0xAF, 0xA5, 0xAD):
            maxlen = self.unpack("<H")
            if t in (0xE7, 0xEF, 0xA7, 0xAF):
                self.take(5)
            if maxlen == 0xFFFF:
                raw = self.plp()
            else:
                n = self.unpack("<H")
                raw = None if n == 0xFFFF else self.take(n)
            if raw is None:
                return None
            if t in (0xE7, 0xEF):
                return raw.decode("utf-16-le")
            return raw.decode("latin-1") if t in (0xA7, 0xAF) else raw
        if t in (0x63, 0x23, 0x22):
            self.take(4)
            if t != 0x22:
                self.take(5)
            n = self.unpack("<I")
            if n == 0xFFFFFFFF:
                return None
            raw = self.take(n)
            return raw.decode("utf-16-le" if t == 0x63 else "latin-1") if t != 0x22 else raw
        raise TdsError("parameter type 0x%02X is not supported" % t)


def skip_headers(data):
    return struct.unpack("<I", data[:4])[0]


# ---------------------------------------------------------------- the connection

class Handler(socketserver.BaseRequestHandler):
    def recv_exact(self, n):
        buf = bytearray()
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                raise EOFError
            buf += chunk
        return bytes(buf)

    def read_message(self):
        data, kind = bytearray(), None
        while True:
            header = self.recv_exact(8)
            kind, status, length = header[0], header[1], struct.unpack(">H", header[2:4])[0]
            data += self.recv_exact(length - 8)
            if status & 0x01:
                return kind, bytes(data)

    def send(self, payload):
        size = 4096 - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b""]
        for i, chunk in enumerate(chunks):
            last = i == len(chunks) - 1
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if last else 0, len(chunk) + 8, 0, (i + 1) % 256, 0) + chunk)

    def handle(self):
        self.db = None
        try:
            while True:
                kind, data = self.read_message()
                if kind == 0x12:
                    self.prelogin()
                elif kind == 0x10:
                    self.login(data)
                elif kind == 0x01:
                    self.batch(data)
                elif kind == 0x03:
                    self.rpc(data)
                elif kind == 0x06:
                    self.send(done(0xFD, 0x20))
        except (EOFError, ConnectionError):
            pass
        finally:
            if self.db:
                self.db.conn.close()

    def prelogin(self):
        version, encryption = b"\x0f\x00\x07\xd0\x00\x00", b"\x02"
        table = struct.pack(">BHH", 0, 11, 6) + struct.pack(">BHH", 1, 17, 1) + b"\xff"
        self.send(table + version + encryption)

    def login(self, data):
        offset, length = struct.unpack("<HH", data[68:72])
        name = data[offset:offset + length * 2].decode("utf-16-le")
        self.db = Database(name)
        out = bytearray()
        env = b"\x07" + bytes([5]) + COLLATION + b"\x00"
        out += b"\xe3" + struct.pack("<H", len(env)) + env
        env = b"\x01" + bvarchar(name or "master") + bvarchar("master")
        out += b"\xe3" + struct.pack("<H", len(env)) + env
        env = b"\x04" + bvarchar("4096") + bvarchar("4096")
        out += b"\xe3" + struct.pack("<H", len(env)) + env
        ack = b"\x01" + struct.pack(">I", 0x74000004) + bvarchar("BrineTec SQL stand-in") + b"\x0f\x00\x07\xd0"
        out += b"\xad" + struct.pack("<H", len(ack)) + ack
        out += done(0xFD, 0)
        self.send(bytes(out))

    def reply(self, results, in_proc):
        out = bytearray()
        try:
            for columns, rows, count in results:
                if columns is not None:
                    out += result_set(columns, rows)
                    out += done(0xFF if in_proc else 0xFD, 0x01, len(rows), 0xC1)
                elif count >= 0:
                    out += done(0xFF if in_proc else 0xFD, 0x01, count, 0xC3)
            if in_proc:
                out += b"\x79" + struct.pack("<i", 0) + done(0xFE, 0)
            else:
                out += done(0xFD, 0)
        except TdsError as e:
            out += error_token(str(e)) + done(0xFE if in_proc else 0xFD, 0x02)
        self.send(bytes(out))

    def batch(self, data):
        text = data[skip_headers(data):].decode("utf-16-le")
        self.reply(self.db.run_batch(text), False)

    def rpc(self, data):
        r = Reader(data, skip_headers(data))
        n = r.unpack("<H")
        name = r.unpack("<H") if n == 0xFFFF else r.take(n * 2).decode("utf-16-le")
        r.take(2)
        positional, named = [], {}
        try:
            while r.pos < len(data):
                pname = r.take(r.unpack("B") * 2).decode("utf-16-le")
                r.take(1)
                value = r.value()
                if pname:
                    named[pname.lstrip("@").lower()] = value
                else:
                    positional.append(value)
        except TdsError as e:
            self.send(error_token(str(e)) + done(0xFD, 0x02))
            return
        if name == 10 or name == "sp_executesql":
            statement = positional[0] if positional else named.pop("stmt", "")
            results = (self.db.execute(s, named) for s in split_outside_quotes(statement, ";"))
        else:
            results = self.db.run_procedure(str(name).split(".")[-1].strip("[]"), named)
        self.reply(results, True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    global ARGS
    parser = argparse.ArgumentParser(description="SQL Server stand-in on SQLite")
    parser.add_argument("--data", required=True)
    parser.add_argument("--schema")
    parser.add_argument("--port", type=int, default=14330)
    ARGS = parser.parse_args()
    os.makedirs(ARGS.data, exist_ok=True)
    with Server(("127.0.0.1", ARGS.port), Handler) as server:
        server.serve_forever()


if __name__ == "__main__":
    main()
