#!/usr/bin/env python3
"""Stand-in for the news feed server that FlyOnTheWall requests (getAllNews.php).

It listens on 127.0.0.1 only; the program reaches it as its HTTP proxy (http_proxy), so the
request line holds the whole URL and any host is answered. It reads the news items from
news.tsv beside it (category, ticker, headline), keeps those of the category named in
typeString (all of them without one), at most cant of them, and answers with an HTML page that
holds each ticker in brackets in an element of class anchors_link.
Usage: python3 stubs/news_server.py [PORT]   (default 8088)
"""
import csv, html, os, sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit

NEWS = os.path.join(os.path.dirname(os.path.abspath(__file__)), "news.tsv")


class Feed(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != "/beta/paraDesarrollar/getAllNews.php":
            self.send_error(404)
            return
        query = parse_qs(url.query)
        category = query.get("typeString", [""])[0]
        with open(NEWS, newline="") as f:
            items = [row for row in csv.reader(f, delimiter="\t") if not category or row[0] == category]
        if "cant" in query:
            items = items[:int(query["cant"][0])]
        body = "<html><body>\n" + "".join(
            '<div class="news"><a class="anchors_link" href="#">(%s)</a> %s</div>\n' % (html.escape(ticker), html.escape(headline))
            for _, ticker, headline in items) + "</body></html>\n"
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8088
    print("news feed stand-in on http://127.0.0.1:%d" % port, flush=True)
    HTTPServer(("127.0.0.1", port), Feed).serve_forever()
