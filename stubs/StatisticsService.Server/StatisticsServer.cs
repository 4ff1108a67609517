// Stand-in for the statistics service's server (the vendor's service can't be had). It takes the
// batches that LorroTia.EvriVia.Statistics.Client posts (JSON, basic authentication) on a loopback
// address and stores each one as a numbered .json file in its folder, named so only once it is
// written whole; a post without credentials or without a body is refused. Start: mono
// StatisticsService.Server.exe [prefix] [folder]; the default prefix is the one the statistics
// client's setting BaseUrl names.
namespace StatisticsService.Server
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;

    public sealed class StatisticsServer : IDisposable
    {
        public const string DefaultPrefix = "http://127.0.0.1:5087/";

        private readonly HttpListener listener = new HttpListener();
        private int received;

        public StatisticsServer(string prefix, string folder)
        {
            Folder = folder;
            Directory.CreateDirectory(folder);
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>Where the batches are stored.</summary>
        public string Folder { get; }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : DefaultPrefix;
            string folder = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "received");
            using (new StatisticsServer(prefix, folder))
            {
                Console.WriteLine("Statistics stand-in listening on " + prefix + ", storing in " + folder + ", until stopped (Ctrl+C or kill).");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose() => listener.Close();

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }

                var request = context.Request;
                string authorization = request.Headers["Authorization"] ?? string.Empty;
                if (request.HttpMethod != "POST" || !authorization.StartsWith("Basic ", StringComparison.Ordinal))
                {
                    context.Response.StatusCode = request.HttpMethod != "POST" ? 405 : 401;
                }
                else
                {
                    var body = new MemoryStream();
                    request.InputStream.CopyTo(body);
                    if (body.Length == 0)
                    {
                        context.Response.StatusCode = 400;
                    }
                    else
                    {
                        string batch = Path.Combine(Folder, Interlocked.Increment(ref received).ToString("D4"));
                        File.WriteAllBytes(batch + ".part", body.ToArray());
                        File.Move(batch + ".part", batch + ".json");
                        context.Response.StatusCode = 200;
                    }
                }

                context.Response.Close();
            }
        }
    }
}
