// Stand-in for Unity's WWW and WWWForm (the engine is not rebuilt here): file:// addresses are read from disk at once
// (progress 1) but, as Unity's, are done at the next frame (reading the data before then waits for it);
// http:// and https:// ones are real requests (GET, or POST of the form) made with System.Net on a background thread, so
// isDone turns true some frames later. The stand-in's frames take no real time, so while a request is under way each
// frame waits up to its length (Runtime.FrameTime) of real time for it, as a frame of the real player would last.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string address;
        byte[] data = new byte[0];
        string errorText;
        Encoding charset;
        volatile bool done;
        volatile float progressValue;
        HttpWebRequest request;
        Texture2D textureValue;
        AssetBundle bundle;

        static readonly object gate = new object();
        static int pending;
        static readonly List<WWW> reading = new List<WWW>();

        static WWW()
        {
            Runtime.BeforeUpdate += () => { lock (gate) if (pending > 0) Monitor.Wait(gate, TimeSpan.FromSeconds(Runtime.FrameTime)); };
            Runtime.BeforeUpdate += () => { foreach (WWW w in reading) w.done = true; reading.Clear(); };
            Runtime.Reset_ += reading.Clear;
        }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            address = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                // The scripts were written on Windows and some build file paths with '\'.
                string path = url.Substring(7).Replace('\\', '/');
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else errorText = "Couldn't open file " + path;
                progressValue = 1f;
                reading.Add(this);
                return;
            }
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                if (postData != null)
                {
                    request.Method = "POST";
                    foreach (var h in headers)
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else request.Headers[h.Key] = h.Value;
                }
            }
            catch (Exception e) when (e is UriFormatException || e is NotSupportedException)
            {
                errorText = e is UriFormatException ? "Malformed URL" : "Unsupported Protocol";
                done = true;
                return;
            }
            lock (gate) pending++;
            new Thread(() => Fetch(postData)) { IsBackground = true }.Start();
        }

        void Fetch(byte[] postData)
        {
            HttpWebResponse response = null;
            try
            {
                if (postData != null)
                    using (Stream body = request.GetRequestStream()) body.Write(postData, 0, postData.Length);
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e) when (e.Response is HttpWebResponse r) { response = r; }
                int status = (int)response.StatusCode;
                if (status >= 400) errorText = status + " " + response.StatusDescription;
                if (!string.IsNullOrEmpty(response.CharacterSet))
                    try { charset = Encoding.GetEncoding(response.CharacterSet); } catch (ArgumentException) { }
                var buffer = new MemoryStream();
                using (Stream stream = response.GetResponseStream())
                {
                    var chunk = new byte[16384];
                    for (int n; (n = stream.Read(chunk, 0, chunk.Length)) > 0;)
                    {
                        buffer.Write(chunk, 0, n);
                        if (response.ContentLength > 0) progressValue = Math.Min(1f, (float)buffer.Length / response.ContentLength);
                    }
                }
                data = buffer.ToArray();
            }
            catch (WebException e)
            {
                errorText = e.Status == WebExceptionStatus.ConnectFailure ? "Cannot connect to destination host"
                    : e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                    : e.Status == WebExceptionStatus.Timeout ? "Request timeout"
                    : e.Status == WebExceptionStatus.RequestCanceled ? "Request aborted" : e.Message;
            }
            catch (Exception e) { errorText = e.Message; } // an exception left on this thread would end the process
            finally
            {
                response?.Close();
                progressValue = 1f;
                done = true;
                lock (gate) { pending--; Monitor.PulseAll(gate); }
            }
        }

        public override bool keepWaiting { get { return !done; } }
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
        public string url { get { return address; } }
        public string error { get { return done ? errorText : null; } }

        // Like Unity: reading the data of an unfinished download logs an error and gives nothing; a local file is waited for.
        bool Ready()
        {
            if (!done && reading.Remove(this)) done = true;
            if (!done) Debug.LogError("You are trying to load data from a www stream which has not completed the download yet.\nYou need to yield the download or wait until isDone returns true.");
            return done;
        }

        public byte[] bytes { get { return Ready() ? data : new byte[0]; } }
        public string text
        {
            get
            {
                if (!Ready()) return "";
                using (var reader = new StreamReader(new MemoryStream(data), charset ?? Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }
        public Texture2D texture
        {
            get
            {
                if (!Ready()) return new Texture2D(2, 2);
                // The image is decoded once and the same Texture2D is handed back at every read in
                // this stub, whereas Unity makes a new Texture2D each time the texture property is
                // read.
                if (textureValue == null) LoadImageIntoTexture(textureValue = new Texture2D(2, 2));
                return textureValue;
            }
        }
        public void LoadImageIntoTexture(Texture2D texture) { if (Ready()) texture.LoadImage(data); }
        // The asset bundles hold art made in the Unity editor, which is not here: the bundle gives blank placeholders.
        public AssetBundle assetBundle { get { return !Ready() ? null : bundle ?? (bundle = AssetBundle.LoadFromFile(address)); } }

        public void Dispose() { if (!done) request?.Abort(); }
    }

    public class WWWForm
    {
        readonly List<(string name, byte[] value, string fileName, string mimeType)> fields = new List<(string, byte[], string, string)>();
        bool binary;
        readonly string boundary = "----UnityStandIn" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, null)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            binary = true;
            fields.Add((fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string>
                {
                    ["Content-Type"] = binary ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded"
                };
            }
        }

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); }
                for (int i = 0; i < fields.Count; i++)
                {
                    var f = fields[i];
                    if (!binary)
                    {
                        Write((i > 0 ? "&" : "") + Escape(f.name) + "=" + Escape(Encoding.UTF8.GetString(f.value)));
                        continue;
                    }
                    Write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.name + "\"");
                    if (f.fileName != null) Write("; filename=\"" + f.fileName + "\"\r\nContent-Type: " + f.mimeType);
                    else Write("\r\nContent-Type: text/plain; charset=\"utf-8\"");
                    Write("\r\n\r\n");
                    body.Write(f.value, 0, f.value.Length);
                    Write("\r\n");
                }
                if (binary) Write("--" + boundary + "--\r\n");
                return body.ToArray();
            }
        }

        static string Escape(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
