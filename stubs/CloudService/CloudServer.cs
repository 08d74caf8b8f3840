// Stand-in for the cloud services the viewer calls (the portal's account service and user-centre
// pages, the model service's user space, shares and conversions, the model hub's lists, the remote
// model server, the meeting service): one small HTTP server on this machine, bound to 127.0.0.1. Its endpoints are
// registered by area (Account.cs, Space.cs, Remote.cs, Meeting.cs), each under the path the code posts to; the
// prefixes the different services put before the same endpoint ("/service/", "/v5/service/",
// "/7.1/") are dropped before routing. Replies are the JSON the viewer's parsers read ("return" "0"
// for success, "msg" for the failure text), or the model file itself.
// State is kept in a folder: state.json and the uploaded files under files/.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;

namespace CloudService
{
    /// <summary>
    /// One request as the handlers see it: the path after the endpoint name, the query and form
    /// fields together, and the files of a multipart form.
    /// </summary>
    public class Request
    {
        public string Rest = "";
        public NameValueCollection Fields = new NameValueCollection();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public Dictionary<string, string> FileNames = new Dictionary<string, string>();

        /// <summary>
        /// The first of the given names that is set (the services spell some keys two ways).
        /// </summary>
        public string Get(params string[] names)
        {
            foreach (string name in names)
            {
                string value = Fields[name];
                if (value != null)
                {
                    return value;
                }
            }
            return null;
        }
    }

    public class CloudServer : IDisposable
    {
        private static readonly string[] prefixes = { "/v5/service/", "/service/", "/7.1/", "/" };

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<Request, object>> endpoints = new Dictionary<string, Func<Request, object>>();
        private readonly object gate = new object();
        private Thread thread;

        public string DataDirectory { get; private set; }
        public State State { get; private set; }

        /// <summary>
        /// The server's address, ending with "/".
        /// </summary>
        public string Url { get; private set; }

        public CloudServer(string dataDirectory)
        {
            DataDirectory = dataDirectory;
            Directory.CreateDirectory(Path.Combine(dataDirectory, "files"));
            string statePath = Path.Combine(dataDirectory, "state.json");
            State = File.Exists(statePath) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(statePath)) : new State();
            new Account(this).Register();
            new Space(this).Register();
            new MySpacePage(this).Register();
            new Remote(this).Register();
            new Meeting(this).Register();
        }

        public void Map(string endpoint, Func<Request, object> handler)
        {
            endpoints[endpoint] = handler;
        }

        /// <summary>
        /// Starts listening on the port (a free one when 0).
        /// </summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public void Save()
        {
            File.WriteAllText(Path.Combine(DataDirectory, "state.json"), JsonConvert.SerializeObject(State, Formatting.Indented));
        }

        private void Serve()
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
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            byte[] bytes = null;
            string contentType = "application/json; charset=utf-8";
            int status = 200;
            try
            {
                Request request = Read(context.Request);
                Func<Request, object> handler = Find(context.Request.Url.AbsolutePath, request);
                if (handler == null)
                {
                    status = 404;
                    body = JsonConvert.SerializeObject(new Dictionary<string, string> { { "return", "404" }, { "msg", "no such endpoint" } });
                }
                else
                {
                    object result;
                    lock (gate)
                    {
                        result = handler(request);
                        Save();
                    }
                    if (result is byte[])
                    {
                        body = null;
                        bytes = (byte[])result;
                        contentType = "application/octet-stream";
                    }
                    else if (result is string)
                    {
                        body = (string)result;
                        contentType = "text/html; charset=utf-8";
                    }
                    else
                    {
                        body = JsonConvert.SerializeObject(result);
                    }
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = JsonConvert.SerializeObject(new Dictionary<string, string> { { "return", "500" }, { "msg", ex.Message } });
            }
            bytes = bytes ?? Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The endpoint whose name is the longest start of the path (after a service prefix); the
        /// rest of the path is handed on (an id in the path).
        /// </summary>
        private Func<Request, object> Find(string path, Request request)
        {
            foreach (string prefix in prefixes)
            {
                if (!path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                string name = path.Substring(prefix.Length).TrimEnd('/');
                while (name.Length > 0)
                {
                    Func<Request, object> handler;
                    if (endpoints.TryGetValue(name, out handler))
                    {
                        request.Rest = path.Substring(prefix.Length + name.Length).Trim('/');
                        return handler;
                    }
                    int slash = name.LastIndexOf('/');
                    name = slash < 0 ? "" : name.Substring(0, slash);
                }
            }
            return null;
        }

        private static Request Read(HttpListenerRequest http)
        {
            Request request = new Request();
            request.Fields.Add(HttpUtility.ParseQueryString(http.Url.Query));
            if (!http.HasEntityBody)
            {
                return request;
            }
            byte[] body;
            using (MemoryStream ms = new MemoryStream())
            {
                http.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            string type = http.ContentType ?? "";
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                Multipart.Read(body, type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9), request);
            }
            else
            {
                // Form bodies as the viewer writes them: key=value pairs, keys possibly with a
                // trailing space, values not always escaped.
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                    {
                        request.Fields.Add(pair.Substring(0, eq).Trim(), HttpUtility.UrlDecode(pair.Substring(eq + 1)));
                    }
                }
            }
            return request;
        }

        public static void Main(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "CloudService");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8004;
            using (CloudServer server = new CloudServer(dir))
            {
                server.Start(port);
                Console.WriteLine("Cloud service stand-in at {0}, data in {1}; Enter stops it.", server.Url, dir);
                Console.ReadLine();
            }
        }
    }

    /// <summary>
    /// multipart/form-data bodies (HttpUploader's): fields and files.
    /// </summary>
    internal static class Multipart
    {
        public static void Read(byte[] body, string boundary, Request request)
        {
            Encoding latin = Encoding.GetEncoding("ISO-8859-1");
            string text = latin.GetString(body);
            string[] parts = text.Split(new[] { "--" + boundary }, StringSplitOptions.None);
            foreach (string part in parts)
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                {
                    continue;
                }
                string headers = part.Substring(0, headerEnd);
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                string name = Attribute(headers, "name");
                if (name == null)
                {
                    continue;
                }
                string fileName = Attribute(headers, "filename");
                if (fileName != null)
                {
                    request.Files[name] = latin.GetBytes(content);
                    request.FileNames[name] = Encoding.UTF8.GetString(latin.GetBytes(fileName));
                }
                else
                {
                    request.Fields.Add(name, Encoding.UTF8.GetString(latin.GetBytes(content)));
                }
            }
        }

        private static string Attribute(string headers, string key)
        {
            string marker = " " + key + "=\"";
            int start = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                marker = ";" + key + "=\"";
                start = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
                if (start < 0)
                {
                    return null;
                }
            }
            start += marker.Length;
            return headers.Substring(start, headers.IndexOf('"', start) - start);
        }
    }
}
