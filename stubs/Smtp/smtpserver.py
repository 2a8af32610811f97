#!/usr/bin/env python3
"""SMTP server stand-in, on Debian's python3-aiosmtpd: accepts every mail (AUTH with any user and
password, no TLS) and writes each one, as received, to a file NNNN.eml in the mail folder.
Usage: smtpserver.py FOLDER [port]   (default 2525, on 127.0.0.1)"""
import asyncio, itertools, os, sys
from aiosmtpd.smtp import SMTP, AuthResult


class ToFolder:
    def __init__(self, folder):
        self.folder = folder
        self.count = itertools.count(len(os.listdir(folder)) + 1)

    async def handle_DATA(self, server, session, envelope):
        path = os.path.join(self.folder, '%04d.eml' % next(self.count))
        with open(path + '.tmp', 'wb') as f:
            f.write(envelope.content)
        os.rename(path + '.tmp', path)
        return '250 OK'


def any_login(server, session, envelope, mechanism, auth_data):
    return AuthResult(success=True)


if __name__ == '__main__':
    folder = os.path.abspath(sys.argv[1])
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 2525
    os.makedirs(folder, exist_ok=True)
    handler = ToFolder(folder)
    loop = asyncio.new_event_loop()
    asyncio.set_event_loop(loop)
    loop.run_until_complete(loop.create_server(
        lambda: SMTP(handler, authenticator=any_login, auth_require_tls=False), '127.0.0.1', port))
    loop.run_forever()
