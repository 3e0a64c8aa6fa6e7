"""HHDecodeApi.dll stand-in: writes each EntryPoint name of CHHDecodeApi.cs over its placeholder
('?' and '@' as '_') in the library, and rebuilds its SysV .hash. Usage: exports.py library source"""
import re, struct, sys

library, source = sys.argv[1], sys.argv[2]
data = bytearray(open(library, 'rb').read())
for name in re.findall(r'EntryPoint = "([^"]+)"', open(source).read()):
    placeholder = b'\0' + re.sub('[?@]', '_', name).encode() + b'\0'
    at = data.index(placeholder)
    data[at + 1:at + len(placeholder) - 1] = name.encode()
shoff, = struct.unpack_from('<Q', data, 0x28)
shnum, = struct.unpack_from('<H', data, 0x3c)
sections = [struct.unpack_from('<IIQQQQII', data, shoff + i * 64) for i in range(shnum)]
hash_section = next(s for s in sections if s[1] == 5)
dynsym = sections[hash_section[6]]
dynstr = sections[dynsym[6]]
nbucket, nchain = struct.unpack_from('<II', data, hash_section[4])
table = [0] * (nbucket + nchain)
for i in range(1, nchain):
    at = dynstr[4] + struct.unpack_from('<I', data, dynsym[4] + i * 24)[0]
    h = 0
    for c in data[at:data.index(0, at)]:
        h = (h << 4) + c
        h = (h ^ h >> 24 & 0xf0) & 0x0fffffff
    table[nbucket + i] = table[h % nbucket]
    table[h % nbucket] = i
struct.pack_into('<%dI' % len(table), data, hash_section[4] + 8, *table)
open(library, 'wb').write(data)
