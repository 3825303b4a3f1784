// Stands in for the Unity engine (no Unity here): WWW and WWWForm as real HTTP through HttpClient (file:// read from disk).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{

    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly System.Threading.Tasks.Task task;
        byte[] data;
        string err;
        AssetBundle bundle;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = System.Threading.Tasks.Task.Run(() => Fetch(url, postData, headers));
        }

        void Fetch(string url, byte[] postData, Dictionary<string, string> reqHeaders)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring(7);
                    if (File.Exists(path)) data = File.ReadAllBytes(path);
                    else err = "Couldn't open file " + path;
                    return;
                }
                if (!url.Contains("://") && File.Exists(url)) { data = File.ReadAllBytes(url); return; }
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (reqHeaders != null)
                    foreach (var h in reqHeaders)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                using HttpResponseMessage resp = client.Send(req);
                data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                var hs = new Dictionary<string, string>();
                foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                foreach (var h in resp.Content.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                hs["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                headers = hs;
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception ex) { err = ex.InnerException?.Message ?? ex.Message; }
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone && data != null ? data.Length : 0; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { Wait(); return err; } }
        public byte[] bytes { get { Wait(); return data ?? new byte[0]; } }
        public string text { get { Wait(); return data == null ? "" : Assets.DecodeText(data); } }
        public Texture2D texture { get { Wait(); var t = new Texture2D(2, 2) { name = url }; t.LoadImage(data); return t; } }
        public AssetBundle assetBundle
        {
            get
            {
                Wait();
                if (bundle == null && err == null)
                    bundle = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? AssetBundle.LoadFromFile(url.Substring(7)) : AssetBundle.LoadFromMemory(data);
                return bundle;
            }
        }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) { Wait(); return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }

        void Wait() { if (!task.IsCompleted) task.Wait(); }
        public void Dispose() { }
    }
}
