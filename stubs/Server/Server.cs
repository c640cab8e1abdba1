// Stand-in for the product's web service (sign-in, token, goods catalogue and model downloads, feedback); the real service is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

public class Server : IDisposable
{
    public int Port { get; }
    public string Url => "http://127.0.0.1:" + Port;
    public string FeedbackDir { get; }
    public List<Dictionary<string, string>> Feedback { get; } = new List<Dictionary<string, string>>();
    public List<string> Requests { get; } = new List<string>();   // the paths asked for, in order

    readonly string dataDir;
    readonly HttpListener listener = new HttpListener();
    readonly JArray accounts;
    readonly JArray goods;
    readonly List<JObject> categories = new List<JObject>();
    readonly byte[] tokenKey;
    readonly int expireIn;

    // port 0 picks a free port; feedbackDir may be null (feedback then kept in memory only)
    public static Server Start(int port, string dataDir, string feedbackDir = null)
    {
        return new Server(port, dataDir, feedbackDir);
    }

    Server(int port, string dataDir, string feedbackDir)
    {
        this.dataDir = dataDir;
        FeedbackDir = feedbackDir;
        accounts = JArray.Parse(File.ReadAllText(Path.Combine(dataDir, "accounts.json")));
        goods = JArray.Parse(File.ReadAllText(Path.Combine(dataDir, "goods.json")));
        Number(JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "categories.json"))), 1, 1);
        JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "server.json")));
        tokenKey = Encoding.UTF8.GetBytes((string)settings["tokenKey"]);
        expireIn = (int)settings["expireIn"];
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Port = port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public void Dispose()
    {
        listener.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8360;
        string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        string feedback = args.Length > 2 ? args[2] : null;
        using (Server server = Start(port, data, feedback))
        {
            Console.WriteLine("web service stand-in on " + server.Url + " (data " + data + (feedback != null ? ", feedback to " + feedback : "") + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    // nested-set numbering of the category tree: start/end enclose every descendant
    int Number(JObject node, int layer, int next)
    {
        node["layer"] = layer;
        node["start"] = next++;
        categories.Add(node);
        foreach (JObject child in (JArray)node["children"] ?? new JArray())
            next = Number(child, layer + 1, next);
        node["end"] = next++;
        return next;
    }

    void Listen()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        try
        {
            Dictionary<string, string> form = ReadForm(request);
            string path = request.Url.AbsolutePath;
            string token = request.QueryString["token"];
            lock (Requests) Requests.Add(path);
            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + (form.Count > 0 ? " " + string.Join("&", form.Select(f => f.Key + "=" + (f.Key == "password" ? "***" : f.Value))) : ""));
            if (path == "/api/token")
                Send(response, 200, IssueToken());
            else if (path.StartsWith("/arvr-web/f/images/"))
                SendFile(response, Path.Combine(dataDir, "images", SafeName(path.Substring("/arvr-web/f/images/".Length))), "image/png");
            else if (path.StartsWith("/arvr-web/f/models/") && path.EndsWith(".zip"))
                SendZip(response, Path.Combine(dataDir, "models", SafeName(path.Substring("/arvr-web/f/models/".Length, path.Length - "/arvr-web/f/models/".Length - 4))));
            else if (path != "/api/authorize" && path != "/api/feedback" && !path.StartsWith("/arvr-web/f/goods/"))
                Send(response, 404, new JObject { ["success"] = false, ["code"] = "404", ["message"] = "no such address: " + path });
            else if (!TokenValid(token))
                Send(response, 401, new JObject { ["success"] = false, ["code"] = "10002", ["message"] = "token missing, invalid or expired" });
            else if (path == "/api/authorize")
                Send(response, 200, SignIn(form));
            else if (path == "/api/feedback")
                Send(response, 200, TakeFeedback(form));
            else if (path == "/arvr-web/f/goods/types")
                Send(response, 200, GoodsTypes(form));
            else if (path == "/arvr-web/f/goods/lables")
                Send(response, 200, GoodsLables(form));
            else if (path == "/arvr-web/f/goods/category")
                Send(response, 200, GoodsOfCategory(form));
            else if (path == "/arvr-web/f/goods/product")
                Send(response, 200, Product(form));
            else
                Send(response, 404, new JObject { ["success"] = false, ["code"] = "404", ["message"] = "no such address: " + path });
        }
        catch (Exception e)
        {
            try { Send(response, e is FileNotFoundException ? 404 : 400, new JObject { ["success"] = false, ["code"] = e is FileNotFoundException ? "404" : "99999", ["message"] = e.Message }); }
            catch (Exception) { response.Abort(); }
        }
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        if (!request.HasEntityBody)
            return form;
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
        foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
            form[Unescape(key)] = Unescape(value);
        }
        return form;
    }

    static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    static string SafeName(string name)
    {
        name = Uri.UnescapeDataString(name);
        if (name.Length == 0 || name != Path.GetFileName(name) || name == "." || name == "..")
            throw new FileNotFoundException("no such file: " + name);
        return name;
    }

    static string Field(Dictionary<string, string> form, string key) => form.TryGetValue(key, out string value) ? value : string.Empty;

    static void Send(HttpListenerResponse response, int status, JObject json)
    {
        Send(response, status, Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None)), "application/json; charset=utf-8");
    }

    static void Send(HttpListenerResponse response, int status, byte[] bytes, string type)
    {
        response.StatusCode = status;
        response.ContentType = type;
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    static void SendFile(HttpListenerResponse response, string file, string type)
    {
        if (!File.Exists(file))
            throw new FileNotFoundException("no such file: " + Path.GetFileName(file));
        Send(response, 200, File.ReadAllBytes(file), type);
    }

    // the model's folder packed as NAME.zip holding NAME/...: unpacked into Model/ it gives Model/NAME/
    static void SendZip(HttpListenerResponse response, string folder)
    {
        if (!Directory.Exists(folder))
            throw new FileNotFoundException("no such model: " + Path.GetFileName(folder));
        string name = Path.GetFileName(folder);
        MemoryStream stream = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
        {
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string entryName = name + "/" + file.Substring(folder.Length + 1).Replace('\\', '/');
                using (Stream entry = zip.CreateEntry(entryName).Open())
                {
                    byte[] bytes = File.ReadAllBytes(file);
                    entry.Write(bytes, 0, bytes.Length);
                }
            }
        }
        Send(response, 200, stream.ToArray(), "application/zip");
    }

    // token: expiry time and its signature, valid for expireIn seconds (also across restarts)
    JObject IssueToken()
    {
        string expires = DateTimeOffset.UtcNow.AddSeconds(expireIn).ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        return new JObject
        {
            ["response"] = new JObject
            {
                ["content"] = new JObject { ["token"] = expires + "-" + Sign(expires), ["expireIn"] = expireIn },
                ["message"] = new JObject { ["success"] = true, ["message"] = "token issued" }
            }
        };
    }

    string Sign(string text)
    {
        using (HMACSHA256 hmac = new HMACSHA256(tokenKey))
            return string.Concat(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)).Take(16).Select(b => b.ToString("x2")));
    }

    bool TokenValid(string token)
    {
        if (string.IsNullOrEmpty(token))
            return false;
        int dash = token.IndexOf('-');
        if (dash < 0 || !long.TryParse(token.Substring(0, dash), NumberStyles.None, CultureInfo.InvariantCulture, out long expires))
            return false;
        return token.Substring(dash + 1) == Sign(token.Substring(0, dash)) && expires >= DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    JObject SignIn(Dictionary<string, string> form)
    {
        string username = Field(form, "username");
        string password = Field(form, "password");
        if (username.Length == 0)
            return Failure("10003 ", "用户名为空");
        if (password.Length == 0)
            return Failure("10004", "密码为空");
        JObject account = accounts.Cast<JObject>().FirstOrDefault(a => new[] { "username", "phone", "eMail" }.Any(k => (string)a[k] == username));
        if (account == null || (string)account["password"] != password)
            return Failure("10001", "用户名或密码错误");
        if ((bool?)account["frozen"] == true)
            return Failure("10006", "账号被冻结");
        return new JObject
        {
            ["success"] = true,
            ["code"] = "10000",
            ["message"] = "登录成功",
            ["data"] = new JObject
            {
                ["userId"] = account["userId"],
                ["nickName"] = account["nickName"],
                ["phone"] = account["phone"],
                ["eMail"] = account["eMail"]
            }
        };
    }

    static JObject Failure(string code, string message) => new JObject { ["success"] = false, ["code"] = code, ["message"] = message };

    JObject TakeFeedback(Dictionary<string, string> form)
    {
        bool ok = Field(form, "contacts").Length > 0 && Field(form, "content").Length > 0;
        if (ok)
        {
            Dictionary<string, string> entry = new Dictionary<string, string>(form) { ["time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) };
            lock (Feedback)
            {
                Feedback.Add(entry);
                if (FeedbackDir != null)
                {
                    Directory.CreateDirectory(FeedbackDir);
                    File.AppendAllText(Path.Combine(FeedbackDir, "feedback.jsonl"), JObject.FromObject(entry).ToString(Newtonsoft.Json.Formatting.None) + "\n", new UTF8Encoding(false));
                }
            }
        }
        return new JObject
        {
            ["response"] = new JObject
            {
                ["message"] = new JObject { ["success"] = ok, ["message"] = ok ? "反馈已收到" : "联系方式和内容不能为空" }
            }
        };
    }

    JObject GoodsTypes(Dictionary<string, string> form)
    {
        JObject category = categories.FirstOrDefault(c => (string)c["categoryCode"] == Field(form, "code"));
        return new JObject
        {
            ["success"] = category != null,
            ["data"] = new JObject
            {
                ["categoryCode"] = Field(form, "code"),
                ["start"] = category != null ? (int)category["start"] : 0,
                ["end"] = category != null ? (int)category["end"] : 0
            }
        };
    }

    JObject GoodsLables(Dictionary<string, string> form)
    {
        int start = int.Parse(Field(form, "start"), CultureInfo.InvariantCulture);
        int end = int.Parse(Field(form, "end"), CultureInfo.InvariantCulture);
        JArray data = new JArray();
        foreach (JObject c in categories.Where(c => (int)c["start"] >= start && (int)c["end"] <= end))
        {
            JArray lables = new JArray();
            JArray names = (JArray)c["lables"] ?? new JArray();
            for (int i = 0; i < names.Count; i++)
                lables.Add(new JObject { ["labelId"] = c["categoryId"] + "-" + (i + 1), ["labelName"] = names[i] });
            data.Add(new JObject
            {
                ["categoryId"] = c["categoryId"],
                ["categoryCode"] = c["categoryCode"],
                ["categoryName"] = c["categoryName"],
                ["layer"] = c["layer"],
                ["start"] = c["start"],
                ["end"] = c["end"],
                ["lables"] = lables
            });
        }
        return new JObject { ["success"] = true, ["data"] = data };
    }

    // the goods of a category and its sub-categories, of the project type (1 AR under ar_node, 2 VR under vr_node), one page
    JObject GoodsOfCategory(Dictionary<string, string> form)
    {
        JObject category = categories.FirstOrDefault(c => (string)c["categoryId"] == Field(form, "categoryId"));
        string root = Field(form, "type") == "1" ? "ar_node" : Field(form, "type") == "2" ? "vr_node" : null;
        int currentPage = int.Parse(Field(form, "currentPage"), CultureInfo.InvariantCulture);
        int showCount = int.Parse(Field(form, "showCount"), CultureInfo.InvariantCulture);
        List<JObject> found = goods.Cast<JObject>().Where(g =>
        {
            JObject c = categories.FirstOrDefault(x => (string)x["categoryId"] == (string)g["categoryId"]);
            JObject r = categories.FirstOrDefault(x => (string)x["categoryCode"] == root);
            return category != null && r != null && c != null && Inside(c, category) && Inside(c, r);
        }).ToList();
        int totalPage = showCount > 0 ? (found.Count + showCount - 1) / showCount : 0;
        JArray data = new JArray();
        foreach (JObject g in found.Skip((currentPage - 1) * showCount).Take(showCount))
            data.Add(new JObject { ["productId"] = g["productId"], ["productName"] = g["productName"], ["image"] = Url + "/arvr-web/f/images/" + g["image"] });
        return new JObject
        {
            ["success"] = category != null,
            ["data"] = data,
            ["page"] = new JObject { ["currentPage"] = currentPage, ["showCount"] = showCount, ["totalPage"] = totalPage, ["totalResult"] = found.Count }
        };
    }

    static bool Inside(JObject c, JObject outer) => (int)c["start"] >= (int)outer["start"] && (int)c["end"] <= (int)outer["end"];

    JObject Product(Dictionary<string, string> form)
    {
        JObject g = goods.Cast<JObject>().FirstOrDefault(x => (string)x["productId"] == Field(form, "productId"));
        if (g == null)
            return new JObject { ["success"] = false, ["code"] = "404", ["message"] = "no such product", ["data"] = null };
        string model = (string)g["model"];
        return new JObject
        {
            ["success"] = true,
            ["data"] = new JObject
            {
                ["productId"] = g["productId"],
                ["productName"] = g["productName"],
                ["image"] = Url + "/arvr-web/f/images/" + g["image"],
                ["fileName"] = model != null ? model + ".zip" : null,
                ["uriPath"] = model != null ? Url + "/arvr-web/f/models/" + model + ".zip" : string.Empty
            }
        };
    }
}
