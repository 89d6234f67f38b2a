// Stand-in for the shop's web service: serves GET /mobile/rest/<name>.php on 127.0.0.1 from
// the Shop over its data file, and the POST forms of login and register the same way. Run it as
// a program (port from the argument, 5080 by default) or start it in-process on a free loopback
// port; stopped, it can start again on the same port with the same data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ShopServer
{
    public class Server
    {
        HttpListener listener;
        readonly string prefix;
        readonly Shop shop;

        /// <summary>The address the app reads: http://127.0.0.1:port/mobile/rest/</summary>
        public string Url { get; }

        public Server(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            shop = new Shop(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shop.json")));
            Url = "http://127.0.0.1:" + port + "/mobile/rest/";
            prefix = "http://127.0.0.1:" + port + "/";
        }

        public Server Start()
        {
            var serving = listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(serving)) { IsBackground = true }.Start();
            return this;
        }

        public void Stop() => listener.Close();

        void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Waiting ends in an error once the listener is closed, even before it says
                    // it no longer listens.
                    return;
                }
                var path = context.Request.Url.AbsolutePath;
                string reply = null;
                if (path.StartsWith("/mobile/rest/") && path.EndsWith(".php"))
                {
                    var name = path.Substring(13, path.Length - 17);
                    var fields = Query(context.Request.Url.Query);
                    using (var form = new StreamReader(context.Request.InputStream))
                        foreach (var field in Query(form.ReadToEnd()))
                            fields[field.Key] = field.Value;
                    lock (shop)
                        reply = shop.Answer(name, fields, "http://" + context.Request.Url.Authority + "/mobile/");
                }
                var body = Encoding.UTF8.GetBytes(reply ?? "Not found");
                context.Response.StatusCode = reply == null ? 404 : 200;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>The query's fields; the first of a repeated name counts, and a bare name (the
        /// inStoc flag) has an empty value.</summary>
        static Dictionary<string, string> Query(string query)
        {
            var fields = new Dictionary<string, string>();
            foreach (var part in query.TrimStart('?').Split('&'))
            {
                if (part == "")
                    continue;
                var eq = part.IndexOf('=');
                var key = Uri.UnescapeDataString(eq < 0 ? part : part.Substring(0, eq));
                if (!fields.ContainsKey(key))
                    fields[key] = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' '));
            }
            return fields;
        }

        static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 5080).Start();
            Console.WriteLine("Shop service stand-in at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
