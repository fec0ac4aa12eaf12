#!/usr/bin/env python3
"""Writes the game's tables, Assets/StreamingAssets/Data/<row class>.bytes, from tools/tables/<row class>/*.tsv.

Each .tsv starts with a header line of the row class's field names (src/PelmeVio/DataClass/<row class>.cs);
its rows follow, one a line, tab-separated, with \\t, \\n and \\\\ escaped. The files of a folder are read in
name order. The .bytes layout is the one BinaryDataManager reads: an int32 row count, then each row's fields
in declaration order (int as int32, string as BinaryWriter writes it). Run from the project's root.
"""
import glob, os, re, struct, sys

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))

def fields(table):
    src = open(os.path.join(ROOT, "src/PelmeVio/DataClass", table + ".cs"), encoding="utf-8").read()
    return re.findall(r"public\s+(int|string)\s+(\w+)\s*;", src)

def unescape(value):
    return re.sub(r"\\(.)", lambda m: {"t": "\t", "n": "\n", "r": "\r"}.get(m.group(1), m.group(1)), value)

def string(value):
    data = value.encode("utf-8")
    n, out = len(data), bytearray()
    while n >= 0x80:
        out.append(n & 0x7F | 0x80)
        n >>= 7
    out.append(n)
    return bytes(out) + data

def build(table):
    types = fields(table)
    rows, keys = [], set()
    for path in sorted(glob.glob(os.path.join(ROOT, "tools/tables", table, "*.tsv"))):
        lines = open(path, encoding="utf-8").read().split("\n")
        header = lines[0].split("\t")
        if header != [name for _, name in types]:
            sys.exit("%s: the header is not %s's fields" % (path, table))
        for number, line in enumerate(lines[1:], 2):
            if not line:
                continue
            cells = [unescape(c) for c in line.split("\t")]
            if len(cells) != len(types):
                sys.exit("%s:%d: %d cells, %d fields" % (path, number, len(cells), len(types)))
            if cells[0] in keys:
                sys.exit("%s:%d: key %s stands twice" % (path, number, cells[0]))
            keys.add(cells[0])
            rows.append(b"".join(struct.pack("<i", int(c)) if t == "int" else string(c) for (t, _), c in zip(types, cells)))
    with open(os.path.join(ROOT, "Assets/StreamingAssets/Data", table + ".bytes"), "wb") as out:
        out.write(struct.pack("<i", len(rows)) + b"".join(rows))
    return len(rows)

if __name__ == "__main__":
    for folder in sorted(os.listdir(os.path.join(ROOT, "tools/tables"))):
        print("%-16s %6d rows" % (folder, build(folder)))
