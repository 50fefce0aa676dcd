// The console's web server: serves the application folder on 127.0.0.1:<port> through Mono's System.Web.
// Usage: mono ConsoleHost.exe <application folder> <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace ConsoleHost
{
    /// <summary>
    /// Created inside a new ASP.NET application domain; deriving from MarshalByRefObject lets Main
    /// call Serve on it through a proxy across the domain boundary.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// args[0] is the application folder and args[1] the port; a port that int.Parse rejects
        /// throws out of the loop and ends the program.
        /// </summary>
        public static void Main(string[] args)
        {
            // ASP.NET unloads the application's domain when its files change; serve it again in a new one.
            while (true)
            {
                try
                {
                    // Builds a fresh domain rooted at the folder's full path, with virtual path
                    // "/", and returns a proxy to a Host inside it.
                    Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Path.GetFullPath(args[0]));
                    // Blocks until the domain unloads; Serve then either returns or the call
                    // throws AppDomainUnloadedException, and either way the loop creates a new
                    // domain.
                    host.Serve(int.Parse(args[1]));
                }
                catch (AppDomainUnloadedException)
                {
                }
            }
        }

        public override object InitializeLifetimeService()
        {
            // A null lease never expires, so remoting does not disconnect the Host while Serve is
            // still running.
            return null;
        }

        public void Serve(int port)
        {
            HttpListener listener = new HttpListener();
            // Only the loopback address is bound, so the server is reachable only from the same
            // machine.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Closing the listener on unload makes the blocked GetContext throw, which ends the
            // accept loop.
            AppDomain.CurrentDomain.DomainUnload += (s, e) => listener.Close();
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Each request is handed to the thread pool so the loop can accept the next
                    // one at once.
                    ThreadPool.QueueUserWorkItem(c => HttpRuntime.ProcessRequest(new ListenerWorkerRequest((HttpListenerContext)c)), context);
                }
            }
            catch (HttpListenerException) when (!listener.IsListening)
            {
            }
        }
    }

    /// <summary>
    /// Adapts one HttpListener request to the worker request that HttpRuntime consumes; request
    /// data is read from the context, and the response is buffered in output and sent once in
    /// EndOfRequest.
    /// </summary>
    public class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly string path;
        private readonly byte[] body;
        private readonly MemoryStream output = new MemoryStream();
        private bool ended;

        /// <summary>
        /// The base class receives the query without its '?', so "?a=1&amp;b=2" becomes
        /// "a=1&amp;b=2".
        /// </summary>
        public ListenerWorkerRequest(HttpListenerContext context)
            : base("", context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            this.context = context;
            // The path is URL-decoded, so "/My%20App/a.aspx" becomes "/My App/a.aspx".
            path = HttpUtility.UrlDecode(context.Request.Url.AbsolutePath);
            MemoryStream ms = new MemoryStream();
            // The whole body is read up front, which is why it is reported as fully preloaded and
            // ReadEntityBody returns 0.
            context.Request.InputStream.CopyTo(ms);
            body = ms.ToArray();
        }

        // The base class would take everything past the first folder as path info.
        public override string GetUriPath() { return path; }
        public override string GetFilePath() { return path; }
        public override string GetPathInfo() { return ""; }
        /// <summary>
        /// Maps "/Pages/a.aspx" to the application root plus "Pages" and "a.aspx", joined with the
        /// platform's separator.
        /// </summary>
        public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar)); }
        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        /// <summary>
        /// A protocol version of 1.1 gives "HTTP/1.1".
        /// </summary>
        public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override int GetPreloadedEntityBodyLength() { return body.Length; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            // Only headers missing from the known list are returned here; the known ones are
            // served by index through GetKnownRequestHeader.
            List<string[]> headers = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
                if (GetKnownRequestHeaderIndex(name) < 0)
                    headers.Add(new[] { name, context.Request.Headers[name] });
            return headers.ToArray();
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // Known response headers take the same path as unknown ones, by name.
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // HttpListener writes these itself.
            if (name == "Content-Length" || name == "Transfer-Encoding" || name == "Connection")
                return;
            if (name == "Content-Type")
                context.Response.ContentType = value;
            else
                context.Response.Headers.Add(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            // The body is buffered in memory so that its total length is known when the response
            // is finally sent.
            output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                // Copies length bytes starting at offset into the same buffer.
                fs.Position = offset;
                byte[] data = new byte[length];
                fs.Read(data, 0, data.Length);
                output.Write(data, 0, data.Length);
            }
        }

        // A request that fails before its pipeline runs ends with FlushResponse(true) and CloseConnection only.
        public override void FlushResponse(bool finalFlush)
        {
            // Intermediate flushes keep buffering; only the final flush sends the response.
            if (finalFlush)
                EndOfRequest();
        }

        public override void CloseConnection()
        {
            EndOfRequest();
        }

        public override void EndOfRequest()
        {
            // EndOfRequest can be reached from FlushResponse, CloseConnection and the runtime
            // itself, so the flag makes sure the response is written and closed only once.
            if (ended)
                return;
            ended = true;
            // The length is set before any body bytes are written to the output stream.
            context.Response.ContentLength64 = output.Length;
            output.WriteTo(context.Response.OutputStream);
            context.Response.Close();
        }
    }
}
