// Stand-in for the game's metrics server (the URL that MetricsManagerScript posts to): HTTP on a loopback port, on
// its own thread. It answers the client's actions from the data a test or host gives it and keeps every request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class MetricsServer : IDisposable
{
    /// <summary>The answer to "clientConfig": metrics (event codes), coupons or couponFlags, banners, fb.</summary>
    public Dictionary<string, object> ClientConfig = new Dictionary<string, object>();

    /// <summary>The codes that "redeemCoupon" grants, with their flag. No other code is granted.</summary>
    public Dictionary<string, int> Coupons = new Dictionary<string, int>();

    /// <summary>The rows that "getCustomTable" reads, by table name.</summary>
    public Dictionary<string, List<Dictionary<string, object>>> Tables = new Dictionary<string, List<Dictionary<string, object>>>();

    /// <summary>While true, each request is kept but answered 503, as by a server that is down.</summary>
    public bool Unavailable;

    /// <summary>Prints each request to the console when true.</summary>
    public bool Echo = true;

    private readonly object sync = new object();
    private readonly List<MetricsRequest> received = new List<MetricsRequest>();
    private readonly Dictionary<string, byte[]> sessions = new Dictionary<string, byte[]>();
    private HttpListener listener;

    public int Port { get; private set; }

    public string Url
    {
        get { return "http://127.0.0.1:" + Port + "/metrics.php"; }
    }

    /// <summary>Listens on 127.0.0.1 at a free port.</summary>
    public MetricsServer Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true, Name = "MetricsServer" }.Start();
        return this;
    }

    public void Dispose()
    {
        if (listener != null)
        {
            listener.Close();
            listener = null;
        }
    }

    /// <summary>Every request received so far, oldest first.</summary>
    public List<MetricsRequest> Received
    {
        get
        {
            lock (sync)
            {
                return new List<MetricsRequest>(received);
            }
        }
    }

    public List<MetricsRequest> ReceivedOf(string action)
    {
        return Received.Where(r => r.Action == action).ToList();
    }

    private void Serve()
    {
        HttpListener own = listener;
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = own.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Log("failed: " + e.Message);
                context.Response.Abort();
            }
        }
    }

    private void Handle(HttpListenerContext context)
    {
        string body;
        using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        NameValueCollection form = HttpUtility.ParseQueryString(body);
        int status = 200;
        string answer;
        string action = null;
        lock (sync)
        {
            bool isSealed = form["payload"] != null;
            Dictionary<string, string> fields = isSealed ? Open(form["session"], form["payload"]) : form.AllKeys.Where(k => k != null).ToDictionary(k => k, k => form[k]);
            if (fields == null)
            {
                status = 403;
                answer = Error("unknown session or broken payload");
            }
            else
            {
                fields.TryGetValue("action", out action);
                received.Add(new MetricsRequest(action, fields, isSealed));
                if (Unavailable)
                {
                    status = 503;
                    answer = Error("unavailable");
                }
                else
                {
                    answer = Answer(action, fields, ref status);
                }
            }
        }
        Log(action + " -> " + status + " " + answer);
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private string Answer(string action, Dictionary<string, string> fields, ref int status)
    {
        switch (action)
        {
            case "exchangeKeys":
                return ExchangeKeys(Field(fields, "key"), ref status);
            case "clientConfig":
                return JsonSerializer.Serialize<object>(ClientConfig);
            case "event":
            case "device":
            case "userData":
            case "newsletter":
                return "{\"status\":\"ok\"}";
            case "redeemCoupon":
                int flag;
                string code = Field(fields, "code");
                if (!Coupons.TryGetValue(code, out flag))
                {
                    return Error("unknown coupon");
                }
                return JsonSerializer.Serialize(new Dictionary<string, object> { { "coupon", code }, { "couponFlag", flag } });
            case "getCustomTable":
                List<Dictionary<string, object>> rows;
                if (!Tables.TryGetValue(Field(fields, "table"), out rows))
                {
                    status = 404;
                    return Error("unknown table");
                }
                return JsonSerializer.Serialize(Select(rows, Field(fields, "fields"), Field(fields, "constraints")));
            default:
                status = 400;
                return Error("unknown action");
        }
    }

    /// <summary>Rows that match every "field=value" constraint, with only the listed fields (all when none).</summary>
    private static List<Dictionary<string, object>> Select(List<Dictionary<string, object>> rows, string fieldList, string constraintList)
    {
        string[] constraints = constraintList.Split(',', StringSplitOptions.RemoveEmptyEntries);
        string[] fields = fieldList.Split(',', StringSplitOptions.RemoveEmptyEntries);
        List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
        foreach (Dictionary<string, object> row in rows)
        {
            bool matches = constraints.All(c =>
            {
                string[] pair = c.Split('=', 2);
                object value;
                return pair.Length == 2 && row.TryGetValue(pair[0], out value) && Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) == pair[1];
            });
            if (matches)
            {
                result.Add(fields.Length == 0 ? row : row.Where(kv => fields.Contains(kv.Key)).ToDictionary(kv => kv.Key, kv => kv.Value));
            }
        }
        return result;
    }

    /// <summary>ECDH on P-256: the session key is the SHA-256 of the shared secret, as the client derives it.</summary>
    private string ExchangeKeys(string clientKey, ref int status)
    {
        using (ECDiffieHellman own = ECDiffieHellman.Create(ECCurve.NamedCurves.nistP256))
        using (ECDiffieHellman client = ECDiffieHellman.Create())
        {
            try
            {
                int read;
                client.ImportSubjectPublicKeyInfo(Convert.FromBase64String(clientKey), out read);
            }
            catch (Exception)
            {
                status = 400;
                return Error("bad key");
            }
            string session = Guid.NewGuid().ToString("N");
            sessions[session] = own.DeriveKeyFromHash(client.PublicKey, HashAlgorithmName.SHA256);
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "key", Convert.ToBase64String(own.PublicKey.ExportSubjectPublicKeyInfo()) },
                { "session", session }
            });
        }
    }

    /// <summary>The fields of a payload sealed with the session's key (nonce, tag, cipher text); null if it does not open.</summary>
    private Dictionary<string, string> Open(string session, string payload)
    {
        byte[] key;
        if (session == null || !sessions.TryGetValue(session, out key))
        {
            return null;
        }
        try
        {
            byte[] data = Convert.FromBase64String(payload);
            byte[] plain = new byte[data.Length - 28];
            using (AesGcm aes = new AesGcm(key, 16))
            {
                aes.Decrypt(data.AsSpan(0, 12), data.AsSpan(28), data.AsSpan(12, 16), plain);
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(plain);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static string Field(Dictionary<string, string> fields, string name)
    {
        string value;
        return fields.TryGetValue(name, out value) && value != null ? value : string.Empty;
    }

    private static string Error(string text)
    {
        return JsonSerializer.Serialize(new Dictionary<string, string> { { "error", text } });
    }

    private void Log(string text)
    {
        if (Echo)
        {
            Console.WriteLine("[MetricsServer] " + text);
        }
    }
}
