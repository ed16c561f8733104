// Stand-in for the product's hand-sharing site, which cannot be had, written from HandPostService's call alone: an
// HTTP server on 127.0.0.1 that takes the form HandPostService posts to /Hands/PostHand (HandHistory, PostHandSource),
// keeps the hand under a number of its own and answers with a redirect to the hand's page, /Hands/<number>; a GET of
// that page gives back the hand history posted, as plain text. A post with an empty HandHistory is refused (400 Bad
// Request), any other page is not found (404). One request per connection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HandSiteStandIn
{
    public sealed class HandSite : IDisposable
    {
        private const int ReadTimeoutMilliseconds = 10000;
        private const string HandPage = "/Hands/";

        private readonly TcpListener listener;
        private readonly ConcurrentDictionary<int, string> hands = new ConcurrentDictionary<int, string>();
        private int lastNumber;

        /// <param name="port">the port to listen on, on 127.0.0.1 only; 0 takes a free one (see Port)</param>
        public HandSite(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "HandSiteStandIn" }.Start();
        }

        public int Port { get; }

        /// <summary>The site's address, as handsite.txt gives it to the program.</summary>
        public string Address => "http://127.0.0.1:" + Port.ToString(CultureInfo.InvariantCulture);

        public void Dispose()
        {
            listener.Stop();
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(tcp));
            }
        }

        /// <summary>Reads one request (its line, headers and a body of Content-Length) and writes its answer.</summary>
        private void Serve(TcpClient tcp)
        {
            using (tcp)
            {
                try
                {
                    tcp.ReceiveTimeout = ReadTimeoutMilliseconds;
                    NetworkStream stream = tcp.GetStream();
                    // A form's body is URL-encoded ASCII, so its characters are its bytes.
                    var reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = reader.ReadLine().Split(' ');
                    var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                    {
                        int colon = line.IndexOf(':');
                        headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }

                    if (headers.TryGetValue("Expect", out string expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        WriteAscii(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                    var body = new char[headers.TryGetValue("Content-Length", out string length) ? int.Parse(length, CultureInfo.InvariantCulture) : 0];
                    int read = 0, count;
                    while (read < body.Length && (count = reader.Read(body, read, body.Length - read)) > 0)
                        read += count;

                    Answer(stream, request[0], request[1], new string(body));
                }
                catch (Exception e)
                {
                    Trace.WriteLine("HandSiteStandIn: " + e);
                }
            }
        }

        private void Answer(Stream stream, string method, string path, string body)
        {
            if (method == "POST" && path == HandPage + "PostHand")
            {
                Form(body).TryGetValue("HandHistory", out string handHistory);
                if (string.IsNullOrEmpty(handHistory))
                {
                    Write(stream, "400 Bad Request", null, "No hand history was posted.");
                    return;
                }
                int number = Interlocked.Increment(ref lastNumber);
                hands[number] = handHistory;
                Write(stream, "302 Found", Address + HandPage + number.ToString(CultureInfo.InvariantCulture), "");
            }
            else if (method == "GET" && path.StartsWith(HandPage, StringComparison.Ordinal)
                && int.TryParse(path.Substring(HandPage.Length), NumberStyles.None, CultureInfo.InvariantCulture, out int number)
                && hands.TryGetValue(number, out string hand))
                Write(stream, "200 OK", null, hand);
            else
                Write(stream, "404 Not Found", null, "No such page.");
        }

        /// <summary>The fields of an application/x-www-form-urlencoded body.</summary>
        private static Dictionary<string, string> Form(string body)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                fields[WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals))] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return fields;
        }

        private static void Write(Stream stream, string status, string location, string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text);
            WriteAscii(stream, "HTTP/1.1 " + status + "\r\n"
                + (location == null ? "" : "Location: " + location + "\r\n")
                + "Content-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length.ToString(CultureInfo.InvariantCulture)
                + "\r\nConnection: close\r\n\r\n");
            stream.Write(content, 0, content.Length);
        }

        private static void WriteAscii(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
