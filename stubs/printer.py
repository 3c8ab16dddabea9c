#!/usr/bin/env python3
"""Stand-in for a receipt printer: on 127.0.0.1:9100 and a raw pseudo-terminal linked at argv[1],
it prints the bytes received and answers DLE EOT n with 0x12 (ready). Runs until stopped."""
import os, pty, selectors, socket, sys, tty

path = sys.argv[1] if len(sys.argv) > 1 else "/tmp/ttyPRN"
master, slave = pty.openpty()
tty.setraw(slave)
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(slave), path)
server = socket.create_server(("127.0.0.1", 9100))
selector = selectors.DefaultSelector()
selector.register(server, selectors.EVENT_READ)
selector.register(master, selectors.EVENT_READ)


def receive(side, data):
    text = "".join(chr(b) if 32 <= b < 127 else "." for b in data)
    print(f"{side}: {data.hex(' ')}  {text}", flush=True)
    return b"\x12" * data.count(b"\x10\x04")


while True:
    for key, _ in selector.select():
        source = key.fileobj
        if source is server:
            selector.register(server.accept()[0], selectors.EVENT_READ)
        elif source is master:
            os.write(master, receive("serial", os.read(master, 4096)))
        else:
            data = source.recv(4096)
            if data:
                source.sendall(receive("network", data))
            else:
                selector.unregister(source)
                source.close()
