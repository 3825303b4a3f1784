// Stands in for the Unity engine (no Unity here): WWW as a real HTTP GET through HttpClient (file:// read from disk).
using System;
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

        public WWW(string url)
        {
            this.url = url;
            task = System.Threading.Tasks.Task.Run(() => Fetch(url));
        }

        void Fetch(string url)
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
                using HttpResponseMessage resp = client.Send(new HttpRequestMessage(HttpMethod.Get, url));
                data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception ex) { err = ex.InnerException?.Message ?? ex.Message; }
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1 here, where Unity reports fractional progress during the download.
        /// </summary>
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
        /// <summary>
        /// Ignores threeD and the downloaded bytes, giving a clip with only a name, where Unity
        /// decodes the audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) { Wait(); return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }

        void Wait() { if (!task.IsCompleted) task.Wait(); }
        /// <summary>
        /// Empty here; Unity's Dispose aborts the request and frees its data.
        /// </summary>
        public void Dispose() { }
    }
}
