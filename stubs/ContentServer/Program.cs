// Stand-in for the content server that MainActivity's URL names (http://content.example/): the
// device's web view reaches it through the device's proxy setting. A request whose query has
// fScheme is sent on to the decoded fScheme followed by the URL-encoded --offer URL, or to the
// --to URL; its query is printed. Any other request (an offer page) gets a small HTML page.
// Options: --port N (5080), --offer URL, --to URL.
using System;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

ContentServer.Build(args).Run();

public static class ContentServer
{
    public static WebApplication Build(string[] args)
    {
        string port = "5080", offer = null, to = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = args[i + 1];
            else if (args[i] == "--offer") offer = args[i + 1];
            else if (args[i] == "--to") to = args[i + 1];
        }
        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls("http://127.0.0.1:" + port);
        var app = builder.Build();
        app.Run(async context =>
        {
            string scheme = context.Request.Query["fScheme"];
            if (scheme != null)
            {
                Console.WriteLine("content request: " + context.Request.QueryString);
                context.Response.Redirect(to ?? scheme + (offer == null ? "" : WebUtility.UrlEncode(offer)));
                return;
            }
            context.Response.ContentType = "text/html";
            await context.Response.WriteAsync($"<html><body><h1>Offer</h1><p>{WebUtility.HtmlEncode(context.Request.Path + context.Request.QueryString)}</p></body></html>");
        });
        return app;
    }
}
