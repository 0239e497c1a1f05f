#!/usr/bin/env python3
"""Provider stand-in: a small local server in place of the provider's web service.

  server.py serve [--port 8765, 0 for a free one] [--data data.json] [--state state/state.json]
  server.py offline --user TAXCODE --password P --serial TOKEN_SERIAL [--cert-serial SN] --out FILE

Its data (accounts, marked tokens and certificates, notices, newest version) is read from the
data file; what clients report and the certificates it issued are kept in the state file, with
its CA beside it. GET / shows the recorded state. "offline" writes the file that
"Sinh khóa Offline" reads.
"""
import argparse, base64, datetime, hashlib, json, os, secrets, subprocess, tempfile, threading
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))


def openssl(*args):
    subprocess.run(('openssl',) + args, check=True, capture_output=True)


class Provider:
    def __init__(self, data_path, state_path):
        self.data_path = data_path
        self.state_path = os.path.abspath(state_path)
        self.ca_dir = os.path.join(os.path.dirname(self.state_path), 'ca')
        os.makedirs(self.ca_dir, exist_ok=True)
        self.lock = threading.Lock()
        self.load()

    def load(self):
        """Reads data and state again: the data may have been marked, and the offline command
        may have added to the state."""
        with open(self.data_path, encoding='utf-8') as f:
            self.data = json.load(f)
        self.state = {}
        if os.path.exists(self.state_path):
            with open(self.state_path, encoding='utf-8') as f:
                self.state = json.load(f)

    def save(self):
        with open(self.state_path, 'w', encoding='utf-8') as f:
            json.dump(self.state, f, ensure_ascii=False, indent=1)

    def record(self, key, entry):
        self.state.setdefault(key, []).append(entry)

    def issue(self, username, password, token_serial):
        """A new RSA key and a certificate for the account, from the stand-in's CA, as a
        PKCS#12 in the legacy form Mono reads. Returns (serial, request id, pkcs12 bytes)."""
        account = self.data['accounts'][username]
        ca_key, ca_crt = os.path.join(self.ca_dir, 'ca.key'), os.path.join(self.ca_dir, 'ca.pem')
        if not os.path.exists(ca_crt):
            openssl('req', '-x509', '-newkey', 'rsa:2048', '-nodes', '-keyout', ca_key, '-out', ca_crt,
                    '-days', '3650', '-subj', '/CN=NORLELIO CA stand-in')
        first = secrets.randbelow(7) + 1
        serial = '%X%s' % (first, secrets.token_hex(15).upper()[1:])
        with tempfile.TemporaryDirectory() as tmp:
            key, csr, crt, p12 = (os.path.join(tmp, n) for n in ('key.pem', 'req.csr', 'cert.pem', 'cert.p12'))
            openssl('req', '-new', '-newkey', 'rsa:2048', '-nodes', '-keyout', key, '-out', csr,
                    '-subj', '/CN=%s/UID=MST:%s' % (account['name'], username))
            openssl('x509', '-req', '-in', csr, '-CA', ca_crt, '-CAkey', ca_key, '-set_serial', '0x' + serial,
                    '-days', '365', '-out', crt)
            openssl('pkcs12', '-export', '-inkey', key, '-in', crt, '-passout', 'pass:' + password,
                    '-certpbe', 'PBE-SHA1-3DES', '-keypbe', 'PBE-SHA1-3DES', '-macalg', 'sha1', '-out', p12)
            with open(p12, 'rb') as f:
                pkcs12 = f.read()
        request_id = str(uuid.uuid4())
        self.state.setdefault('issued', {})[serial] = {
            'account': username, 'SNToken': token_serial, 'RequestID': request_id, 'confirmed': False}
        return serial, request_id, pkcs12

    def issued_account(self, req):
        cert = self.state.get('issued', {}).get((req.get('SnCert') or '').upper())
        return self.data['accounts'].get(cert['account']) if cert else None

    def api(self, name, req):
        ok = {'ResponseCode': 0, 'ResponseMessage': 'Thành công'}
        if name == 'get-message-list':
            return dict(ok, messages=self.data['messages'], config=self.data['config'])
        if name == 'get-request-lock-token':
            serial = req.get('SNToken') or ''
            mark = self.data['locked_tokens'].get(serial)
            if mark and serial not in self.state.get('unlocked', []):
                return dict(ok, isLock=True, SoPin=mark['SoPin'], SetPin=mark['SetPin'])
            return dict(ok, isLock=False)
        if name == 'update-request-lock-token':
            self.record('lock_reports', {k: req.get(k) for k in ('SNToken', 'Status', 'Message')})
            if req.get('Status'):
                self.record('unlocked', req.get('SNToken'))
            return ok
        if name == 'gen-p12-fsms-coreca-v5':
            username, password = req.get('username') or '', req.get('password') or ''
            account = self.data['accounts'].get(username)
            if account is None or account['password'] != password:
                return {'ResponseCode': 1, 'ResponseMessage': 'Tài khoản hoặc mật khẩu không chính xác'}
            serial, request_id, pkcs12 = self.issue(username, password, req.get('SNToken'))
            resp = dict(ok, Data=base64.b64encode(pkcs12).decode(), RequestID=request_id)
            if account.get('pw'):
                resp['pw'] = account['pw']
            return resp
        if name == 'update-status-gen-key-fsms-coreca':
            self.record('gen_reports', {k: req.get(k) for k in ('RequestID', 'Status', 'SNToken', 'Message')})
            return ok
        if name == 'get-message-list-by-cert':
            account = self.issued_account(req)
            if account is None:
                return {'ResponseCode': 1, 'ResponseMessage': 'Chứng thư số không do nhà cung cấp cấp'}
            return dict(ok, messages=account.get('messages'), isExtend=account.get('isExtend', False),
                        templateExtend=account.get('templateExtend'), urlZalo=account.get('urlZalo'))
        if name == 'get-request-del-cert-v1':
            account = self.issued_account(req)
            if account is None:
                return {'ResponseCode': 1, 'ResponseMessage': 'Chứng thư số không do nhà cung cấp cấp'}
            serial = req['SnCert'].upper()
            resp = dict(ok, urlZalo=account.get('urlZalo'),
                        isDel=serial in self.data['deleted_certificates'] and serial not in self.state.get('deleted', []))
            if 'contract_to_days' in account:
                now = datetime.datetime.now()
                when = lambda days: (now + datetime.timedelta(days=days)).strftime('%-m/%-d/%Y %I:%M:%S %p')
                resp.update({'from': when(account['contract_from_days']), 'to': when(account['contract_to_days']),
                             'day': account['day'], 'template': account['template'], 'istemplate': account['istemplate']})
            return resp
        if name == 'update-request-del-cert':
            self.record('del_reports', {k: req.get(k) for k in ('SnCert', 'Status', 'Message')})
            if req.get('Status'):
                self.record('deleted', req.get('SnCert'))
            return ok
        if name == 'push-list-certificate':
            self.state.setdefault('pushed', {})[req.get('SNToken') or ''] = {
                'tokenVersion': req.get('tokenVersion'), 'ArrayCert': req.get('ArrayCert')}
            return ok
        if name == 'service':
            cert = self.state.get('issued', {}).get(((req.get('Parameter') or {}).get('SN') or '').upper())
            if req.get('FunctionName') == 'GetData' and cert and not cert['confirmed']:
                return ok
            if req.get('FunctionName') == 'Confirm' and cert:
                cert['confirmed'] = True
                return dict(ok, ResponseMessage='Xác nhận chứng thư số thành công')
            return {'ResponseCode': 1, 'ResponseMessage': 'Không có chứng thư số cần xác nhận'}
        if name == 'update':
            self.record('update_requests', {k: req.get(k) for k in ('RequestID', 'SNToken', 'VersionApp')})
            return dict(ok, RequestID=req.get('RequestID'), ResponseMessage=self.data['version'])
        return None


class Handler(BaseHTTPRequestHandler):
    provider = None

    def reply(self, status, body, kind):
        self.send_response(status)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        with self.provider.lock:
            self.provider.load()
        data = self.provider.data
        if self.path == '/xmldata/CurrentVersionInfo.xml':
            url = 'http://%s/download/%s' % (self.headers['Host'], data['installer'])
            xml = ('<?xml version="1.0" encoding="utf-8"?>\n<CurrentVersionInfo xmlns="http://pkcs11admin.net/2015/01/12">'
                   '<Version>%s</Version><DownloadUrl>%s</DownloadUrl></CurrentVersionInfo>' % (data['version'], url))
            return self.reply(200, xml.encode(), 'application/xml')
        if self.path == '/download/' + data['installer']:
            return self.reply(200, ('installer stand-in, version %s\n' % data['version']).encode(), 'application/octet-stream')
        if self.path in ('/', '/state'):
            with self.provider.lock:
                body = json.dumps(self.provider.state, ensure_ascii=False, indent=1)
            return self.reply(200, body.encode(), 'application/json; charset=utf-8')
        self.reply(404, b'not found', 'text/plain')

    def do_POST(self):
        req = json.loads(self.rfile.read(int(self.headers.get('Content-Length') or 0)) or b'{}')
        name = self.path[len('/api/'):] if self.path.startswith('/api/') else None
        with self.provider.lock:
            self.provider.load()
            resp = self.provider.api(name, req)
            self.provider.save()
        if resp is None:
            resp = {'ResponseCode': 404, 'ResponseMessage': 'Không có chức năng %s' % name}
        self.reply(200 if resp['ResponseCode'] != 404 else 404, json.dumps(resp, ensure_ascii=False).encode(),
                   'application/json; charset=utf-8')


def offline(provider, args):
    serial, _, pkcs12 = provider.issue(args.user, args.password, args.serial)
    provider.save()
    salt = args.serial + (args.cert_serial or '').upper()
    derived = hashlib.pbkdf2_hmac('sha1', args.password.encode(), salt.encode(), 1000, 48)
    encrypted = subprocess.run(['openssl', 'enc', '-aes-256-cbc', '-K', derived[:32].hex(), '-iv', derived[32:].hex()],
                               input=pkcs12, capture_output=True, check=True).stdout
    with open(args.out, 'w') as f:
        f.write(base64.b64encode(encrypted).decode())
    print(serial)


def main():
    parser = argparse.ArgumentParser(description='Provider stand-in')
    parser.add_argument('command', choices=('serve', 'offline'))
    parser.add_argument('--port', type=int, default=8765)
    parser.add_argument('--data', default=os.path.join(HERE, 'data.json'))
    parser.add_argument('--state', default=os.path.join(HERE, 'state', 'state.json'))
    parser.add_argument('--user')
    parser.add_argument('--password')
    parser.add_argument('--serial')
    parser.add_argument('--cert-serial')
    parser.add_argument('--out')
    args = parser.parse_args()
    Handler.provider = Provider(args.data, args.state)
    if args.command == 'offline':
        return offline(Handler.provider, args)
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    print('provider stand-in on http://127.0.0.1:%d/' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
