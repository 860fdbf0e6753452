// Stand-in for the certificate server (not its code): POST /api/app/getXingxie {"name"} and
// /api/app/setXingxie {"name","content"}, answered as the app reads them, on 127.0.0.1. Records are
// the "##" lines of a file named at start, keyed by their first field.
// Start: dotnet run --project stubs/starapi -- <records file> <port>
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class StarApi
{
    public static void Main(string[] args)
    {
        WebApplication app = Start(args[0], int.Parse(args[1]));
        Console.WriteLine("starapi listening on http://127.0.0.1:" + args[1]);
        app.WaitForShutdown();
    }

    public static WebApplication Start(string recordsFile, int port)
    {
        ConcurrentDictionary<string, string> records = new ConcurrentDictionary<string, string>();
        foreach (string line in File.ReadAllLines(recordsFile))
            if (line.Contains("##"))
                records.TryAdd(line.Split("##")[0].Trim(), line.Trim());

        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        app.Urls.Add("http://127.0.0.1:" + port);
        app.MapPost("/api/app/getXingxie", (JsonElement body) =>
        {
            string content;
            if (records.TryGetValue(body.GetProperty("name").GetString(), out content))
                return Results.Json(new { status = 1, content = content, msg = "查询成功" });
            return Results.Json(new { status = 0, msg = "未找到该证书星体" });
        });
        app.MapPost("/api/app/setXingxie", (JsonElement body) =>
        {
            records[body.GetProperty("name").GetString()] = body.GetProperty("content").GetString();
            return Results.Json(new { status = 1, msg = "保存成功" });
        });
        app.Start();
        return app;
    }
}
