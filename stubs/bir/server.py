#!/usr/bin/env python3
"""Stand-in for the GUS BIR1 public search service (UslugaBIRzewnPubl), for tests and local runs only: HTTPS on 127.0.0.1, answers from data.json."""
import argparse
import http.server
import json
import os
import re
import ssl
import sys
import threading
import uuid
from xml.etree import ElementTree
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
NOT_FOUND = "Nie znaleziono podmiotu dla podanych kryteriów wyszukiwania."
BAD_KEY = "Nieprawidłowy klucz użytkownika."
NS_BIR = "http://CIS/BIR/2014/07"
NS_PUBL = "http://CIS/BIR/PUBL/2014/07"


def local(tag):
    return tag.rsplit("}", 1)[-1]


def records(rows):
    dane = "".join("<dane>%s</dane>" % "".join("<%s>%s</%s>" % (k, escape(v), k) for k, v in row.items()) for row in rows)
    return "<root>%s</root>" % dane if rows else ""


class Bir:
    def __init__(self, entities, key):
        self.entities, self.key = entities, key
        self.sessions = set()
        self.messages = {}  # sid -> message of its last failed call
        self.service_message = ""
        self.lock = threading.Lock()

    def Zaloguj(self, sid, args):
        key = args.get("pKluczUzytkownika") or ""
        if not key or (self.key and key != self.key):
            self.service_message = BAD_KEY
            return ""
        self.service_message = ""
        sid = uuid.uuid4().hex[:20]
        self.sessions.add(sid)
        return sid

    def GetValue(self, sid, args):
        name = args.get("pNazwaParametru")
        if name == "StatusSesji":
            return "1" if sid in self.sessions else "0"
        if name == "KomunikatUslugi":
            return self.service_message
        if name == "KomunikatTresc":
            return self.messages.get(sid, "")
        return ""

    def answer(self, sid, rows):
        self.messages[sid] = "" if rows else NOT_FOUND
        return records(rows) if sid in self.sessions else ""

    def DaneSzukajPodmioty(self, sid, args):
        nip = args.get("Nip")
        return self.answer(sid, [e["search"] for e in self.entities if nip and e["search"]["Nip"] == nip])

    def DanePobierzPelnyRaport(self, sid, args):
        regon, report = args.get("pRegon"), args.get("pNazwaRaportu")
        return self.answer(sid, [e["reports"][report] for e in self.entities
                                 if e["search"]["Regon"] == regon and report in e["reports"]])


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def read_body(self):
        if self.headers.get("Transfer-Encoding", "").lower() == "chunked":
            body = b""
            while True:
                size = int(self.rfile.readline().split(b";")[0], 16)
                body += self.rfile.read(size)
                self.rfile.readline()
                if size == 0:
                    return body
        return self.rfile.read(int(self.headers.get("Content-Length", 0)))

    def do_POST(self):
        body = self.read_body()
        match = re.search(rb"<(?:[\w.-]+:)?Envelope\b.*</(?:[\w.-]+:)?Envelope>", body, re.S)
        envelope = ElementTree.fromstring(match.group(0)) if match else None
        operation = next(iter(next((e for e in envelope if local(e.tag) == "Body"), [])), None) if envelope is not None else None
        method = getattr(self.server.bir, local(operation.tag), None) if operation is not None else None
        if method is None:
            self.send_response(400)
            self.send_header("Content-Length", "0")
            self.end_headers()
            return
        args = {local(e.tag): e.text for e in operation.iter() if len(e) == 0}
        message_id = next((e.text for e in envelope.iter() if local(e.tag) == "MessageID"), "")
        with self.server.bir.lock:
            result = method(self.headers.get("sid") or "", args)
        name = local(operation.tag)
        ns = NS_BIR if name == "GetValue" else NS_PUBL
        action = "%s/IUslugaBIR%s/%sResponse" % (ns, "" if name == "GetValue" else "zewnPubl", name)
        xml = ('<s:Envelope xmlns:s="http://www.w3.org/2003/05/soap-envelope" xmlns:a="http://www.w3.org/2005/08/addressing">'
               '<s:Header><a:Action s:mustUnderstand="1">%s</a:Action><a:RelatesTo>%s</a:RelatesTo></s:Header>'
               '<s:Body><%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse></s:Body></s:Envelope>'
               % (action, escape(message_id or ""), name, ns, name, escape(result), name, name))
        boundary = "uuid:" + str(uuid.uuid4())
        reply = ("--%s\r\nContent-ID: <http://tempuri.org/0>\r\nContent-Transfer-Encoding: 8bit\r\n"
                 "Content-Type: application/xop+xml;charset=utf-8;type=\"application/soap+xml\"\r\n\r\n%s\r\n--%s--\r\n"
                 % (boundary, xml, boundary)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", 'multipart/related; type="application/xop+xml"; start="<http://tempuri.org/0>"; '
                                         'boundary="%s"; start-info="application/soap+xml"' % boundary)
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__)
    parser.add_argument("--port", type=int, default=0, help="0 picks a free port")
    parser.add_argument("--key", default="", help="the one user key to accept; any non-empty key when not given")
    parser.add_argument("--data", default=os.path.join(HERE, "data.json"))
    options = parser.parse_args()
    server = http.server.ThreadingHTTPServer(("127.0.0.1", options.port), Handler)
    with open(options.data, encoding="utf-8") as f:
        server.bir = Bir(json.load(f), options.key)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(HERE, "localhost.crt"), os.path.join(HERE, "localhost.key"))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("https://localhost:%d/wsBIR/UslugaBIRzewnPubl.svc" % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
