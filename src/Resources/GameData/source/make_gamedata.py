#!/usr/bin/env python3
"""Writes ../GameData.bytes and ../StringData.bytes from the readable rows beside this script.

The row layout is not written down here: it is taken from the game's own code, the category list
from DataMgr.readGameData and each row's field order from that class's Read(BinaryReader). Enum
names in the rows are turned into numbers from the enum declarations in src/*.cs.

Rows: <Category>.json holds a list of rows, each a dict keyed by the C# field names of the Read
method (fields left out are written as 0 / false / ""). Struct arrays are lists of dicts, plain
arrays are lists. An enum-typed field takes the member name; a plain int field may take
Type.Member. String.tsv holds the String table: id, name, description (one text for all
languages; an id may be an enum name such as eUISTRING.STR_NAMEID_MSG_STARTTING).
File layout (BinaryWriter, little-endian): Int64 version, Int32 category count, then per category
its name (7-bit length-prefixed UTF-8), Int32 row count and the rows.
"""
import glob, json, os, re, struct, sys

HERE = os.path.dirname(os.path.abspath(__file__))
OUT = os.path.dirname(HERE)
SRC = os.path.normpath(os.path.join(HERE, '..', '..', '..'))
VERSION = 1
STRING_CATEGORY = 'String'
STRING_REFS = set()  # ids named by *String* fields, checked against String.tsv


def strip_comments(text):
    text = re.sub(r'/\*.*?\*/', ' ', text, flags=re.S)
    return re.sub(r'//[^\n]*', ' ', text)


def read_sources():
    files = {}
    for path in glob.glob(os.path.join(SRC, '**', '*.cs'), recursive=True):
        if os.sep + 'Resources' + os.sep in path:
            continue
        with open(path, encoding='utf-8-sig') as f:
            files[path] = strip_comments(f.read())
    return files


def parse_enums(files):
    enums = {}
    for text in files.values():
        for m in re.finditer(r'\benum\s+(\w+)\s*(?::\s*\w+\s*)?\{(.*?)\}', text, re.S):
            body = re.sub(r'\[[^\]]*\]', ' ', m.group(2))
            members, value = {}, -1
            for item in body.split(','):
                item = item.strip()
                if not item:
                    continue
                name, _, expr = item.partition('=')
                name, expr = name.strip(), expr.strip()
                try:
                    value = value + 1 if not expr else int(eval(re.sub(
                        r'[A-Za-z_][\w.]*', lambda n: str(members[n.group(0).split('.')[-1]]), expr), {}))
                except Exception:
                    value = None
                members[name] = value
                if value is None:
                    break
            enums.setdefault(m.group(1), []).append(members)
    return enums


def enum_value(enums, type_name, name):
    found = enums.get(type_name.split('.')[-1])
    if not found:
        sys.exit('enum %s not declared in src' % type_name)
    values = {v.get(name) for v in found if name in v}
    if len(values) != 1:
        sys.exit('enum value %s.%s: %s' % (type_name, name, 'not declared' if not values else 'ambiguous'))
    return values.pop()


def method_body(text, start):
    i = text.index('{', start)
    depth = 0
    for j in range(i, len(text)):
        depth += {'{': 1, '}': -1}.get(text[j], 0)
        if depth == 0:
            return text[i + 1:j]


TOKEN = re.compile(r'for\s*\(\s*int\s+(\w+)\s*=\s*0\s*;\s*\w+\s*<\s*(\d+)\s*;[^)]*\)\s*\{'
                   r'|(\{)|(\})'
                   r'|([\w.\[\]]+)\s*=\s*(?:\(\s*([\w.]+)\s*\)\s*)?reader\.Read(\w+)\s*\(\s*\)')


def parse_read(files, class_name):
    for text in files.values():
        m = re.search(r'\bclass\s+%s\b' % class_name, text)
        if not m:
            continue
        r = re.compile(r'void\s+Read\s*\(\s*BinaryReader\s+reader\s*\)').search(text, m.end())
        if not r:
            continue
        root = []
        stack = [root]
        for t in TOKEN.finditer(method_body(text, r.end())):
            if t.group(1):
                loop = {'var': t.group(1), 'count': int(t.group(2)), 'body': []}
                stack[-1].append(loop)
                stack.append(loop['body'])
            elif t.group(3):
                stack.append(stack[-1])
            elif t.group(4):
                stack.pop()
            else:
                path = [(s, v or None) for s, v in re.findall(r'(\w+)(?:\[(\w+)\])?', t.group(5))]
                stack[-1].append({'path': path, 'cast': t.group(6), 'kind': t.group(7)})
        return root
    sys.exit('no Read(BinaryReader) for class ' + class_name)


def categories(files):
    text = next(t for p, t in files.items() if p.endswith(os.sep + 'DataMgr.cs'))
    body = text[text.index('bool readGameData('):]
    found = re.findall(r'categoryName,\s*"(\w+)",\s*true\s*\)\s*\)(?:(?!categoryName).)*?new\s+(\w+)\s*\(\s*\)', body, re.S)
    return dict(found)


def write_string(out, s):
    data = s.encode('utf-8')
    n = len(data)
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    out.append(n)
    out.extend(data)


def lookup(row, path, env):
    cur = row
    for seg, var in path:
        if not isinstance(cur, dict) or seg not in cur:
            return None
        cur = cur[seg]
        if var is not None:
            i = env[var]
            if not isinstance(cur, list) or i >= len(cur):
                return None
            cur = cur[i]
    return cur


def write_fields(out, ops, row, env, enums):
    for op in ops:
        if 'body' in op:
            for i in range(op['count']):
                write_fields(out, op['body'], row, dict(env, **{op['var']: i}), enums)
            continue
        v, kind = lookup(row, op['path'], env), op['kind']
        if kind == 'String':
            write_string(out, '' if v is None else str(v))
        elif kind == 'Boolean':
            out.append(1 if v else 0)
        elif kind in ('Single', 'Double'):
            out.extend(struct.pack('<f' if kind == 'Single' else '<d', float(v or 0)))
        elif kind in ('Int32', 'Int64'):
            if isinstance(v, str):  # an enum name; a plain int field takes Type.Member
                v = enum_value(enums, op['cast'], v) if op['cast'] else enum_value(enums, *v.split('.', 1))
            out.extend(struct.pack('<i' if kind == 'Int32' else '<q', int(v or 0)))
            if v and 'string' in op['path'][-1][0].lower():
                STRING_REFS.add(int(v))
        else:
            sys.exit('unhandled reader.Read' + kind)


def check_keys(value, ops, where):
    """Every key in the readable rows must name a field the Read method reads."""
    names = {}
    def collect(ops, prefix):
        for op in ops:
            if 'body' in op:
                collect(op['body'], prefix)
            else:
                names.setdefault(op['path'][0][0], []).append(op['path'][1:])
    collect(ops, ())
    for key, sub in value.items():
        if key not in names:
            sys.exit('%s: no field %s in the Read method' % (where, key))
        for item in (sub if isinstance(sub, list) else [sub]):
            if isinstance(item, dict):
                inner = [{'path': p} for p in names[key] if p]
                check_keys(item, inner, where + '.' + key)


def table(files, enums, category, class_name, rows):
    ops = parse_read(files, class_name)
    out = bytearray()
    write_string(out, category)
    out.extend(struct.pack('<i', len(rows)))
    for row in rows:
        check_keys(row, ops, '%s[%s]' % (category, row.get('Index')))
        write_fields(out, ops, row, {}, enums)
    return out


def string_rows(enums):
    rows = []
    with open(os.path.join(HERE, STRING_CATEGORY + '.tsv'), encoding='utf-8') as f:
        for line in f:
            line = line.rstrip('\n')
            if not line or line.startswith('#'):
                continue
            cols = line.split('\t') + ['', '']
            key = cols[0].strip()
            index = int(key) if key.isdigit() else enum_value(enums, *key.split('.', 1))
            row = {'Index': index}
            for lang in ('KR', 'CN', 'TW', 'JP', 'US', 'DE', 'FR', 'ES', 'PT', 'RU', 'ID', 'TH', 'VN'):
                row['Name' + lang], row['Description' + lang] = cols[1], cols[2]
            rows.append(row)
    return rows


def write_file(name, parts):
    data = bytearray(struct.pack('<qi', VERSION, len(parts)))
    for p in parts:
        data.extend(p)
    with open(os.path.join(OUT, name), 'wb') as f:
        f.write(data)
    print('%s: %d categories, %d bytes' % (name, len(parts), len(data)))


def main():
    files = read_sources()
    enums = parse_enums(files)
    cats = categories(files)
    strings = string_rows(enums)
    write_file('StringData.bytes', [table(files, enums, STRING_CATEGORY, cats[STRING_CATEGORY], strings)])
    STRING_REFS.clear()
    parts = []
    for category, class_name in cats.items():
        path = os.path.join(HERE, category + '.json')
        if category != STRING_CATEGORY and os.path.exists(path):
            with open(path, encoding='utf-8') as f:
                parts.append(table(files, enums, category, class_name, json.load(f)))
    write_file('GameData.bytes', parts)
    missing = sorted(STRING_REFS - {r['Index'] for r in strings})
    if missing:
        print('warning: string ids used by rows but not in String.tsv:', missing)


if __name__ == '__main__':
    main()
