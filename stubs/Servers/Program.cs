// Stand-in for the two outside servers that the app fetches from, which cannot be reached here:
// the store's listing page, which answers the version of the listing asked for in the markup that
// the app's version check reads, and the feedback API, which keeps each message. Arguments: the
// address to listen on (else http://localhost:5080/), then listings as package=version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

var listings = args.Skip(1).Select(a => a.Split('=')).ToDictionary(a => a[0], a => a[1]);
using var servers = new StandInServers(args.Length > 0 ? args[0] : "http://localhost:5080/", listings);
Console.WriteLine("Listening on " + servers.Address);
await Task.Delay(Timeout.Infinite);

public sealed class StandInServers : IDisposable
{
    readonly HttpListener _listener = new HttpListener();
    readonly IDictionary<string, string> _listings;

    public StandInServers(string address, IDictionary<string, string> listings)
    {
        Address = address.TrimEnd('/');
        _listings = listings;
        _listener.Prefixes.Add(Address + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    public string Address { get; }

    /// <summary>The feedback messages received, oldest first.</summary>
    public List<string> Messages { get; } = new List<string>();

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception) when (!_listener.IsListening)
            {
                return;
            }
            var request = context.Request;
            if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/store/apps/details"
                && _listings.TryGetValue(request.QueryString["id"] ?? "", out var version))
            {
                Reply(context, "text/html", "<div class=\"hAyfc\"><div class=\"BgcNfc\">Current Version</div><span class=\"htlgb\">" + version + "</span></div>");
            }
            else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/api/feedback")
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                var message = form["message"];
                if (!string.IsNullOrEmpty(message))
                {
                    lock (Messages)
                        Messages.Add(message);
                    Console.WriteLine("[feedback] " + form["appname"] + ": " + message);
                }
                Reply(context, "application/json", "{\"result\": " + (string.IsNullOrEmpty(message) ? "false" : "true") + "}");
            }
            else
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }
    }

    static void Reply(HttpListenerContext context, string contentType, string body)
    {
        context.Response.ContentType = contentType;
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    public void Dispose() => _listener.Close();
}
