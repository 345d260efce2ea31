/*
 * Starts the content server stand-in on 127.0.0.1 and keeps it up until Ctrl+C. The port comes
 * from the first argument, else the CONTENT_SERVER_PORT environment variable, else 8765.
 */
using System;
using System.Threading;

internal static class Program
{
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("CONTENT_SERVER_PORT");
        using (var server = ContentServer.Start(string.IsNullOrEmpty(port) ? 8765 : int.Parse(port)))
        {
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            Console.WriteLine("Content server on " + server.Url + "/ (Ctrl+C to stop)");
            stop.Wait();
        }
    }
}
