// Stand-in for the game's server and its HTTP sign-in service: prints each request and answers only what the operator types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ALMETRA.Operations;
using ExitGames.Client.Photon;

namespace Server
{
    // Commands, one a line: on NAME | http BODY | reply CODE [Param=value ...] | event EventCode [Param=value ...] | quit.
    public class StandInServer
    {
        class Connection
        {
            public TcpClient Client;
            public NetworkStream Stream;
            public string App;
        }

        class Request
        {
            public string Name;
            public HttpListenerContext Http;
            public Connection Conn;
            public byte Code;
        }

        readonly TextWriter output;
        readonly object gate = new object(); // guards pending and stopped
        readonly List<Request> pending = new List<Request>();
        readonly List<Connection> connections = new List<Connection>();
        HttpListener http;
        TcpListener tcp;
        bool stopped;
        Request awaitedHttp, awaitedOp;

        public int HttpPort { get; private set; }
        public int TcpPort { get; private set; }

        // A port of 0 picks a free one.
        public StandInServer(int httpPort, int tcpPort, TextWriter output = null)
        {
            HttpPort = httpPort;
            TcpPort = tcpPort;
            this.output = output ?? Console.Out;
        }

        public void Start()
        {
            tcp = new TcpListener(IPAddress.Loopback, TcpPort);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            if (HttpPort == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            http.Start();
            Background(HttpLoop);
            Background(TcpLoop);
        }

        public void Stop()
        {
            lock (gate)
            {
                stopped = true;
                Monitor.PulseAll(gate);
            }
            http?.Close();
            tcp?.Stop();
            lock (connections)
                foreach (Connection c in connections) c.Client.Close();
        }

        // Executes lines until the input ends (true) or `quit` / Stop() (false).
        public bool Run(TextReader input)
        {
            for (string line; (line = input.ReadLine()) != null; )
                if (!Execute(line)) return false;
            return true;
        }

        // Returns false for `quit`, or when Stop() ended an `on` wait.
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line[0] == '#') return true;
            try
            {
                var p = new Parser(line);
                string command = p.Token();
                switch (command)
                {
                    case "quit":
                        return false;
                    case "on":
                        return Await(p.Token());
                    case "http":
                        Answer(p.Rest());
                        break;
                    case "reply":
                        var code = (short)Enum.Parse<ReturnCode>(p.Token());
                        Reply(code, p.Pairs());
                        break;
                    case "event":
                        var ev = (byte)Enum.Parse<EventCode>(p.Token());
                        var message = new Protocol.Message { Kind = Protocol.Event, Code = ev, Parameters = p.Pairs() };
                        Connection[] all;
                        lock (connections) all = connections.ToArray();
                        foreach (Connection c in all)
                            try { Send(c, message); } catch (IOException) { } catch (ObjectDisposedException) { }
                        break;
                    default:
                        throw new FormatException("unknown command " + command);
                }
            }
            catch (Exception e)
            {
                Print("error: " + e.Message + " (line: " + line + ")");
            }
            return true;
        }

        // Takes the oldest unanswered, not yet awaited request of that name, waiting for one if needed.
        bool Await(string name)
        {
            Request r;
            lock (gate)
            {
                while ((r = pending.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase))) == null)
                {
                    if (stopped) return false;
                    Monitor.Wait(gate);
                }
                pending.Remove(r);
            }
            if (r.Http != null) awaitedHttp = r;
            else awaitedOp = r;
            return true;
        }

        void Answer(string body)
        {
            Request r = awaitedHttp ?? throw new InvalidOperationException("no awaited HTTP request (on NAME first)");
            awaitedHttp = null;
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            HttpListenerResponse response = r.Http.Response;
            response.StatusCode = 200;
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes);
            response.Close();
        }

        void Reply(short code, Dictionary<byte, object> parameters)
        {
            Request r = awaitedOp ?? throw new InvalidOperationException("no awaited operation (on NAME first)");
            awaitedOp = null;
            Send(r.Conn, new Protocol.Message { Kind = Protocol.Response, Code = r.Code, ReturnCode = code, Parameters = parameters });
        }

        void Send(Connection c, Protocol.Message m)
        {
            lock (c.Stream) Protocol.WriteMessage(c.Stream, m);
        }

        void HttpLoop()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); }
                catch (Exception) { return; } // listener closed
                try
                {
                    HttpListenerRequest q = context.Request;
                    string path = q.Url.AbsolutePath;
                    string name = path.Substring(path.LastIndexOf('/') + 1);
                    string fields = q.Url.Query.TrimStart('?');
                    if (q.HasEntityBody)
                        using (var reader = new StreamReader(q.InputStream, Encoding.UTF8))
                            fields += "&" + reader.ReadToEnd();
                    var shown = fields.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(f =>
                    {
                        int eq = f.IndexOf('=');
                        return eq < 0 ? WebUtility.UrlDecode(f) : WebUtility.UrlDecode(f.Substring(0, eq)) + "=" + WebUtility.UrlDecode(f.Substring(eq + 1));
                    });
                    Print(string.Join(" ", new[] { "HTTP", name }.Concat(shown)));
                    Add(new Request { Name = name, Http = context });
                }
                catch (Exception e)
                {
                    Print("error: " + e.Message);
                }
            }
        }

        void TcpLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = tcp.AcceptTcpClient(); }
                catch (Exception) { return; } // listener stopped
                Background(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            var c = new Connection { Client = client, Stream = client.GetStream() };
            try
            {
                for (Protocol.Message m; (m = Protocol.ReadMessage(c.Stream)) != null; )
                {
                    if (m.Kind == Protocol.Init)
                    {
                        c.App = m.Text;
                        lock (connections) connections.Add(c);
                        Print("connect " + m.Text);
                    }
                    else if (m.Kind == Protocol.Request)
                    {
                        string op = ((OperationCode)m.Code).ToString();
                        Print(string.Join(" ", new[] { "op", op }.Concat(m.Parameters.Select(e =>
                            ((ParameterCode)e.Key) + "=" + Literal.Format(e.Value) + ":" + (e.Value == null ? "null" : Literal.TypeName(e.Value.GetType()))))));
                        Add(new Request { Name = op, Conn = c, Code = m.Code });
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Print("error: " + e.Message);
            }
            lock (connections) connections.Remove(c);
            client.Close();
            if (c.App != null) Print("disconnect " + c.App);
        }

        void Add(Request r)
        {
            lock (gate)
            {
                pending.Add(r);
                Monitor.PulseAll(gate);
            }
        }

        void Print(string line)
        {
            lock (output)
            {
                output.WriteLine(line);
                output.Flush();
            }
        }

        static void Background(ThreadStart work) => new Thread(work) { IsBackground = true }.Start();
    }
}
