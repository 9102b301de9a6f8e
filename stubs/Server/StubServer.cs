// Stand-in for the game's content and answer server: an HTTP server on 127.0.0.1 that serves the
// files under a root folder on GET and, on POST, records the form fields and answers {"sid": "<n>"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server
{
    /// <summary>One POST the server received: its URL path and its form fields in order.</summary>
    public class Post
    {
        public string Path;
        public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
    }

    public class StubServer : IDisposable
    {
        private readonly string root;
        private readonly List<Post> posts = new List<Post>();
        private HttpListener listener;
        private Thread loop;
        private volatile bool running;

        public StubServer(string root)
        {
            this.root = System.IO.Path.GetFullPath(root).TrimEnd(System.IO.Path.DirectorySeparatorChar);
        }

        /// <summary>"http://127.0.0.1:port/", set by Start.</summary>
        public string Url { get; private set; }

        /// <summary>A snapshot of the POSTs received so far, oldest first.</summary>
        public List<Post> Posts
        {
            get
            {
                lock (posts)
                {
                    return new List<Post>(posts);
                }
            }
        }

        public void Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            running = true;
            loop = new Thread(Run) { IsBackground = true, Name = "StubServer " + port };
            loop.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                running = false;
                listener.Close();
                loop.Join(5000);
                listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private void Run()
        {
            HttpListener own = listener;
            while (running)
            {
                try
                {
                    Handle(own.GetContext());
                }
                catch (Exception)
                {
                    // Stop closes the listener, which ends GetContext; a client that went away is skipped.
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                Post post = new Post { Path = request.Url.AbsolutePath };
                foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameValue = pair.Split('=', 2);
                    string value = nameValue.Length > 1 ? nameValue[1] : string.Empty;
                    post.Fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(nameValue[0]), WebUtility.UrlDecode(value)));
                }
                int count;
                lock (posts)
                {
                    posts.Add(post);
                    count = posts.Count;
                }
                Reply(context, 200, "application/json", Encoding.UTF8.GetBytes("{\"sid\": \"" + count + "\"}"));
                return;
            }
            string relative = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
            string file = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, relative));
            bool inside = file.StartsWith(root + System.IO.Path.DirectorySeparatorChar, StringComparison.Ordinal);
            if (request.HttpMethod != "GET" || !inside || !File.Exists(file))
            {
                Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
                return;
            }
            string type = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? "application/json" : "text/plain";
            Reply(context, 200, type, File.ReadAllBytes(file));
        }

        private static void Reply(HttpListenerContext context, int status, string type, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = type + "; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
