#!/usr/bin/env python3
"""Stand-in for the video sites and the online finder service, which no machine here reaches.

An HTTP proxy: a GET of http://HOST/PATH?QUERY answers the file ROOT/HOST/PATH?QUERY, else
ROOT/HOST/PATH, and 404 when there is none. A SOAP POST of GetServerMovie or GetServerMovieHQ
(the online finder service) loads the asked page the same way and answers with the first http
address of a .flv in it (GetServerMovieHQ: of an .mp4 first, else of a .flv) and the page's
title, or with an empty result when the page has none. A CONNECT to HOST:443 is answered over
TLS, with a certificate made at start that clients must be told to accept, from the same files.

    python3 stubs/sites.py PORT ROOT
"""
import html, os, re, ssl, subprocess, sys, tempfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

ROOT = "."
TLS = None


def load(url):
    """The bytes of the file that stands for the address, or None."""
    parts = urlsplit(url)
    path = os.path.join(ROOT, parts.netloc, parts.path.lstrip("/"))
    for name in ([path + "?" + parts.query] if parts.query else []) + [path]:
        if os.path.isfile(name):
            with open(name, "rb") as f:
                return f.read()
    return None


def find_movie(url, hq):
    page = (load(url) or b"").decode("utf-8", "replace")
    found = None
    for ext in (["mp4", "flv"] if hq else ["flv"]):
        found = found or re.search(r"http://[^\"'\s<>]+?\.%s" % ext, page)
    if not found:
        return ""
    title = re.search(r"<title>\s*(.*?)\s*</title>", page, re.S | re.I)
    return "<MovieUrl>%s</MovieUrl><Name>%s</Name>" % (
        html.escape(found.group(0)), html.escape(title.group(1) if title else "Unknown"))


class Handler(BaseHTTPRequestHandler):
    def answer(self, status, body, content_type="application/octet-stream"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_CONNECT(self):
        self.send_response(200)
        self.end_headers()
        self.connection = TLS.wrap_socket(self.connection, server_side=True)
        self.rfile = self.connection.makefile("rb")
        self.wfile = self.connection.makefile("wb", 0)
        self.site = "https://" + self.path.split(":")[0]
        self.handle_one_request()

    def do_GET(self):
        body = load(getattr(self, "site", "") + self.path)
        if body is None:
            self.answer(404, b"not found", "text/plain")
        else:
            self.answer(200, body)

    def do_POST(self):
        request = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        method = re.search(r"<(GetServerMovie(?:HQ)?)\b", request)
        url = re.search(r"<url>(.*?)</url>", request, re.S)
        if not method or not url:
            self.answer(400, b"bad request", "text/plain")
            return
        name = method.group(1)
        result = find_movie(html.unescape(url.group(1)), name.endswith("HQ"))
        if result:
            result = "<%sResult>%s</%sResult>" % (name, result, name)
        body = ('<?xml version="1.0" encoding="utf-8"?>'
                '<soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body>'
                '<%sResponse xmlns="http://tempuri.org/">%s</%sResponse>'
                '</soap:Body></soap:Envelope>') % (name, result, name)
        self.answer(200, body.encode("utf-8"), "text/xml; charset=utf-8")

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    ROOT = sys.argv[2]
    folder = tempfile.mkdtemp()
    cert, key = os.path.join(folder, "cert.pem"), os.path.join(folder, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-subj", "/CN=stub",
                    "-days", "1", "-keyout", key, "-out", cert], check=True, capture_output=True)
    TLS = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    TLS.load_cert_chain(cert, key)
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
