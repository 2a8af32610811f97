#!/usr/bin/env python3
"""AlnotiaDataService stand-in: a small SOAP 1.1 server (not the real web service) answering the
methods the program's client calls, document/literal in the namespace of the client's types
(http://localhost/AlnotiaDataService.asmx/): Version, HelloWorld, GetCommand, RemoveCommand and
UpdateCommandLog, over its own queue of remote commands. The SOAP header (user/password) is
accepted whatever it holds; arguments are read in the order they come.
Besides SOAP, for the tests and by hand:
  POST /queue   form fields IDREQUEST, IDDEVICE, IDNODE, CMD, CMD_NR, CMD_TYPE, USERCMD, NRMSG:
                queues one command (several with one IDREQUEST make one request)
  GET  /queue   the commands still queued, one a line;  GET /log  the UpdateCommandLog calls
Usage: dataservice.py [port]   (default 63879, on 127.0.0.1)"""
import datetime, http.server, sys, threading, urllib.parse
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

NS = 'http://localhost/AlnotiaDataService.asmx/'
SOAP = 'http://schemas.xmlsoap.org/soap/envelope/'
VERSION = '2019.06.01'   # the release the program checks (WS_CORRENTE_MAJOR.MINOR.BUILD)
FIELDS = ['IDREQUEST', 'NRMSG', 'IDDEVICE', 'IDNODE', 'CMD', 'CMD_NR', 'CMD_TYPE', 'DATECMD', 'USERCMD']

queue = []   # dicts with FIELDS
log = []     # (idrequest, state, message)
lock = threading.Lock()


def result(res, info):
    return '<RES>%d</RES><INFO>%s</INFO>' % (res, escape(info))


def call(method, args):
    if method == 'Version':
        return escape(VERSION)
    if method == 'HelloWorld':
        return 'Hello World'
    if method == 'GetCommand':
        with lock:
            cmds = [c for c in queue if c['IDNODE'].lower() == (args[0] if args else '').lower()]
        return ''.join('<Device_CMD>%s</Device_CMD>' % ''.join(
            '<%s>%s</%s>' % (f, escape(c[f]), f) for f in FIELDS) for c in cmds)
    if method == 'RemoveCommand':
        with lock:
            n = len(queue)
            queue[:] = [c for c in queue if c['IDREQUEST'].lower() != args[0].lower()]
            n -= len(queue)
        return result(0, '%d removed' % n)
    if method == 'UpdateCommandLog':
        with lock:
            log.append(tuple((args + ['', '', ''])[:3]))
        return result(0, 'logged')
    raise KeyError(method)


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def reply(self, code, body, ctype='text/xml; charset=utf-8'):
        data = body.encode('utf-8')
        self.send_response(code)
        self.send_header('Content-Type', ctype)
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        with lock:
            if self.path.startswith('/queue'):
                text = ''.join('\t'.join(c[f] for f in FIELDS) + '\n' for c in queue)
            elif self.path.startswith('/log'):
                text = ''.join('\t'.join(e) + '\n' for e in log)
            else:
                return self.reply(404, 'not found', 'text/plain')
        self.reply(200, text, 'text/plain; charset=utf-8')

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        if self.path.startswith('/queue'):
            form = {k: v[0] for k, v in urllib.parse.parse_qs(body.decode('utf-8')).items()}
            cmd = {f: form.get(f, '') for f in FIELDS}
            cmd['NRMSG'] = cmd['NRMSG'] or '0'
            cmd['CMD_TYPE'] = cmd['CMD_TYPE'] or '0'
            cmd['DATECMD'] = datetime.datetime.now().strftime('%Y-%m-%dT%H:%M:%S')
            with lock:
                queue.append(cmd)
            return self.reply(200, 'queued\n', 'text/plain')
        try:
            op = ET.fromstring(body).find('{%s}Body' % SOAP)[0]
            method = op.tag.split('}')[-1]
            out = call(method, [a.text or '' for a in op])
            self.reply(200, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s" '
                       'xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" '
                       'xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body><%sResponse xmlns="%s">'
                       '<%sResult>%s</%sResult></%sResponse></soap:Body></soap:Envelope>'
                       % (SOAP, method, NS, method, out, method, method))
        except Exception as e:
            self.reply(500, '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                       '<soap:Fault><faultcode>soap:Client</faultcode><faultstring>%s</faultstring></soap:Fault>'
                       '</soap:Body></soap:Envelope>' % (SOAP, escape(repr(e))))


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 63879
    http.server.ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()
