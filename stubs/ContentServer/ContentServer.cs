/*
 * Plain stand-in of the game's content server. It serves the plain files under its content/
 * folder over HTTP on 127.0.0.1: the request path (without its query) maps to a file under
 * content/, a path ending in / maps to index.json in that folder, anything else gets 404.
 * Start(port) runs it in the background until it is disposed (port 0 picks a free port).
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public sealed class ContentServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string root;

    public string Url { get; }

    private ContentServer(int port, string root)
    {
        Url = "http://127.0.0.1:" + port;
        this.root = Path.GetFullPath(root);
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public static ContentServer Start(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint) probe.LocalEndpoint).Port;
            probe.Stop();
        }

        return new ContentServer(port, Path.Combine(AppContext.BaseDirectory, "content"));
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception) when (!listener.IsListening)
            {
                return;
            }

            _ = Task.Run(() => Answer(context));
        }
    }

    private void Answer(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            if (path.EndsWith("/"))
            {
                path += "index.json";
            }

            var file = Path.GetFullPath(Path.Combine(root, path.TrimStart('/')));
            if (file.StartsWith(root + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                var bytes = File.ReadAllBytes(file);
                response.ContentType = file.EndsWith(".json") ? "application/json" : "application/octet-stream";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
        }
        finally
        {
            response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
