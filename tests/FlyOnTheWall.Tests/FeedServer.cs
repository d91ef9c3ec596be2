/*
 * Serves the tests as a local HTTP server. The constructor binds a listener to a free loopback
 * port and starts a background thread that handles one connection at a time: it records the
 * request line, skips the headers and answers with Page as a UTF-8 body, then closes the
 * connection. Tests may swap Page between requests. Requests is filled on the server thread under
 * a lock. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

// The tests share WebRequest.DefaultWebProxy, a process-wide setting.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlyOnTheWall.Tests
{
    /// <summary>
    /// Answers every HTTP request on 127.0.0.1 with Page and keeps the request lines.
    /// </summary>
    class FeedServer : IDisposable
    {
        /// <summary>
        /// Port 0 makes the system pick a free port, which Port reads from the bound endpoint after
        /// Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public string Page = "";
        public readonly List<string> Requests = new List<string>();
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        /// <summary>
        /// Serve never looks at the path; any URL on this port gets Page.
        /// </summary>
        public string Url => "http://127.0.0.1:" + Port + "/beta/paraDesarrollar/getAllNews.php";

        public FeedServer()
        {
            listener.Start();
            // As a background thread it does not keep the test process alive if Dispose is never
            // called.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            // Once Dispose stops the listener, the blocked AcceptTcpClient throws, and the catches
            // below end the thread quietly.
            try
            {
                while (true)
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        lock (Requests) Requests.Add(reader.ReadLine());
                        // Reads header lines up to the blank line, or to the end of the stream, so
                        // the reply starts only after the whole request is consumed.
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        byte[] body = Encoding.UTF8.GetBytes(Page);
                        // Content-Length counts UTF-8 bytes, not characters, so a Page with "é"
                        // sends two bytes for it.
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        stream.Write(body, 0, body.Length);
                    }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose() => listener.Stop();
    }
}
