// Stand-in for the game's metrics server, started on its own:
//   dotnet run --project stubs/MetricsServer -- [PORT] [DATA.json]
// DATA.json: {"clientConfig": {...}, "coupons": {"CODE": flag}, "tables": {"name": [{...}, ...]}}. Ctrl+C ends it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

public static class MetricsServerProgram
{
    public static int Main(string[] args)
    {
        MetricsServer server = new MetricsServer();
        if (args.Length > 1)
        {
            Dictionary<string, JsonElement> data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(args[1]));
            JsonElement part;
            if (data.TryGetValue("clientConfig", out part))
            {
                server.ClientConfig = part.Deserialize<Dictionary<string, object>>();
            }
            if (data.TryGetValue("coupons", out part))
            {
                server.Coupons = part.Deserialize<Dictionary<string, int>>();
            }
            if (data.TryGetValue("tables", out part))
            {
                server.Tables = part.Deserialize<Dictionary<string, List<Dictionary<string, object>>>>();
            }
        }
        server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        Console.WriteLine("Metrics server stand-in listening on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
