#!/usr/bin/env python3
"""FTP update server stand-in, on Debian's python3-pyftpdlib: serves, read-only, a folder holding
one update package named as the program's update check expects (<exeRel>_<dbRel>..., releases
yyyyMMdd), newer than any installed release. Any user name and password are accepted (the
program's own are hidden).
Usage: ftpserver.py FOLDER [port]   (default 2121, on 127.0.0.1)"""
import os, sys
from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer

PACKAGE = '20300101_20300101_setup.exe'


class AnyUserAuthorizer(DummyAuthorizer):
    def __init__(self, home):
        super().__init__()
        self.home = home

    def validate_authentication(self, username, password, handler):
        pass

    def has_user(self, username):
        return True

    def get_home_dir(self, username):
        return self.home

    def has_perm(self, username, perm, path=None):
        return perm in 'elr'

    def get_perms(self, username):
        return 'elr'

    def get_msg_login(self, username):
        return 'Login successful.'

    def get_msg_quit(self, username):
        return 'Goodbye.'

    def impersonate_user(self, username, password):
        pass

    def terminate_impersonation(self, username):
        pass


class Handler(FTPHandler):
    def ftp_SIZE(self, path):
        # the size of the package is asked for whatever the transfer type
        self._current_type = 'i'
        return super().ftp_SIZE(path)


if __name__ == '__main__':
    folder = os.path.abspath(sys.argv[1])
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 2121
    os.makedirs(folder, exist_ok=True)
    package = os.path.join(folder, PACKAGE)
    if not os.path.exists(package):
        with open(package, 'wb') as f:
            f.write(bytes(range(256)) * 1024)   # 256 KiB
    Handler.authorizer = AnyUserAuthorizer(folder)
    FTPServer(('127.0.0.1', port), Handler).serve_forever()
