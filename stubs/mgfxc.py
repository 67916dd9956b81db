#!/usr/bin/env python3
"""Stand-in for mgfxc, MonoGame's effect compiler, which needs Windows' shader compiler.

Writes a DesktopGL effect .xnb from hand-written GLSL: one technique with one pass, a texture
parameter sampled by the pixel shader's sampler ps_s0 (wrapping, linear), and float parameters
packed in order into the pixel shader's uniform array ps_uniforms_vec4.

Usage: mgfxc.py VERTEX.glsl PIXEL.glsl OUT.xnb TEXTURE FLOAT [FLOAT ...]
"""
import struct
import sys


def string(text):
    data = text.encode('utf-8')
    size, prefix = len(data), b''
    while size >= 0x80:
        prefix += bytes([size & 0x7f | 0x80])
        size >>= 7
    return prefix + bytes([size]) + data


def shader(is_vertex, path, samplers, cbuffers, attributes):
    code = open(path, 'rb').read()
    out = struct.pack('<?i', is_vertex, len(code)) + code + bytes([len(samplers)])
    for name, parameter in samplers:
        # 2D, texture slot 0, sampler slot 0, with state: Wrap x3, border 0, Linear, 0, 0, 0.0
        out += bytes([0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0]) + struct.pack('<iif', 0, 0, 0.0)
        out += string(name) + bytes([parameter])
    out += bytes([len(cbuffers)] + cbuffers) + bytes([len(attributes)])
    for name, usage in attributes:
        out += string(name) + bytes([usage, 0]) + struct.pack('<h', 0)
    return out


def parameter(name, is_texture):
    out = bytes([3, 7] if is_texture else [0, 3]) + string(name) + string('') + struct.pack('<i', 0)
    out += bytes([1, 1]) + struct.pack('<ii', 0, 0)
    return out if is_texture else out + struct.pack('<f', 0.0)


def main(vertex, pixel, output, texture, *floats):
    params = [texture] + list(floats)
    body = struct.pack('<i', 1) + string('ps_uniforms_vec4')
    body += struct.pack('<hi', 16 * ((len(floats) + 3) // 4), len(floats))
    for i in range(len(floats)):
        body += struct.pack('<iH', i + 1, 4 * i)
    body += struct.pack('<i', 2)
    body += shader(True, vertex, [], [], [('vs_v0', 0), ('vs_v1', 2)])
    body += shader(False, pixel, [('ps_s0', 0)], [0], [])
    body += struct.pack('<i', len(params))
    body += b''.join(parameter(name, name == texture) for name in params)
    body += struct.pack('<i', 1) + string('Technique1') + struct.pack('<ii', 0, 1)
    body += string('Pass1') + struct.pack('<iii', 0, 0, 1) + bytes([0, 0, 0])

    key = 2166136261
    for b in body:
        key = (key ^ b) * 16777619 & 0xffffffff
    mgfx = b'MGFX' + bytes([10, 0]) + struct.pack('<I', key) + body + b'MGFX'
    reader = string('Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework')
    content = bytes([1]) + reader + struct.pack('<i', 0) + bytes([0, 1]) + struct.pack('<i', len(mgfx)) + mgfx
    with open(output, 'wb') as f:
        f.write(b'XNBd' + bytes([5, 0]) + struct.pack('<i', 10 + len(content)) + content)


if __name__ == '__main__':
    main(*sys.argv[1:])
