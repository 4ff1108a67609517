#!/usr/bin/env python3
"""Encrypts the plain tax data in this folder into ../XRC in the form EncryptedXmlLoader reads.

  python3 encrypt.py            new AES key in ../XRC/common.xrc, every *.xml here -> ../XRC/*.xrc
  python3 encrypt.py --new-key  also makes a new RSA key pair: public.pem here, the private key
                                blob into the 'Prik' string of src/VelbeVik/Properties/Resources.resx

common.xrc holds, as hex, the RSA-OAEP (SHA-1) encryption of [32][AES key][16][IV]; each .xrc is
the AES-256-CBC (PKCS7) encryption of the XML file of the same name. Needs the 'cryptography'
package.
"""
import os, re, struct, sys
from cryptography.hazmat.primitives import hashes, padding, serialization
from cryptography.hazmat.primitives.asymmetric import rsa, padding as apadding
from cryptography.hazmat.primitives.ciphers import Cipher, algorithms, modes

HERE = os.path.dirname(os.path.abspath(__file__))
XRC = os.path.join(HERE, '..', 'XRC')
RESX = os.path.join(HERE, '..', 'src', 'VelbeVik', 'Properties', 'Resources.resx')


def le(value, size):
    return value.to_bytes(size, 'little')


def csp_private_blob(key):
    """PRIVATEKEYBLOB as RSACryptoServiceProvider.ImportCspBlob takes it."""
    n = key.private_numbers()
    bits = key.key_size
    half = bits // 16
    blob = struct.pack('<BBHI', 0x07, 0x02, 0, 0x0000A400) + b'RSA2' + struct.pack('<II', bits, n.public_numbers.e)
    blob += le(n.public_numbers.n, bits // 8) + le(n.p, half) + le(n.q, half)
    blob += le(n.dmp1, half) + le(n.dmq1, half) + le(n.iqmp, half) + le(n.d, bits // 8)
    return blob


def new_key():
    key = rsa.generate_private_key(public_exponent=65537, key_size=1024)
    with open(os.path.join(HERE, 'public.pem'), 'wb') as f:
        f.write(key.public_key().public_bytes(serialization.Encoding.PEM, serialization.PublicFormat.SubjectPublicKeyInfo))
    # The loader reverses the bytes before importing them, so they are stored reversed.
    value = csp_private_blob(key)[::-1].hex()
    resx = open(RESX, encoding='utf-8').read()
    resx = re.sub(r'(<data name="Prik" xml:space="preserve">\s*<value>)[^<]*(</value>)', r'\g<1>' + value + r'\g<2>', resx)
    open(RESX, 'w', encoding='utf-8').write(resx)


def encrypt_all():
    with open(os.path.join(HERE, 'public.pem'), 'rb') as f:
        public = serialization.load_pem_public_key(f.read())
    aes_key, iv = os.urandom(32), os.urandom(16)
    secret = bytes([len(aes_key)]) + aes_key + bytes([len(iv)]) + iv
    wrapped = public.encrypt(secret, apadding.OAEP(mgf=apadding.MGF1(hashes.SHA1()), algorithm=hashes.SHA1(), label=None))
    os.makedirs(XRC, exist_ok=True)
    with open(os.path.join(XRC, 'common.xrc'), 'w') as f:
        f.write(wrapped.hex())
    for name in sorted(os.listdir(HERE)):
        if not name.endswith('.xml'):
            continue
        data = open(os.path.join(HERE, name), 'rb').read()
        padder = padding.PKCS7(128).padder()
        data = padder.update(data) + padder.finalize()
        encryptor = Cipher(algorithms.AES(aes_key), modes.CBC(iv)).encryptor()
        with open(os.path.join(XRC, name[:-4] + '.xrc'), 'wb') as f:
            f.write(encryptor.update(data) + encryptor.finalize())
        print('XRC/' + name[:-4] + '.xrc')


if __name__ == '__main__':
    if '--new-key' in sys.argv:
        new_key()
    encrypt_all()
