#!/usr/bin/env python3
# Stand-in for ARIN's WHOIS server (whois.arin.net), which can't be reached here.
# Listens on 127.0.0.1 port 43 (needs root) and reads one request line. For "n <name>" it
# answers with the records of whois_records.txt beside it whose NetName is that name (case
# does not matter), else with one "No match found" line, then closes the connection.
import pathlib
import socketserver

RECORDS = pathlib.Path(__file__).with_name("whois_records.txt")


def net_name(record):
    fields = dict(line.split(":", 1) for line in record.splitlines())
    return fields.get("NetName", "").strip().lower()


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        flag, _, name = self.rfile.readline().decode("ascii").strip().partition(" ")
        records = RECORDS.read_text().strip().split("\n\n")
        found = [r for r in records if flag == "n" and net_name(r) == name.strip().lower()]
        answer = "\n\n".join(found) if found else "No match found for " + name + "."
        self.wfile.write((answer.replace("\n", "\r\n") + "\r\n").encode("ascii"))


socketserver.TCPServer.allow_reuse_address = True
with socketserver.TCPServer(("127.0.0.1", 43), Handler) as server:
    print("listening on 127.0.0.1:43", flush=True)
    server.serve_forever()
