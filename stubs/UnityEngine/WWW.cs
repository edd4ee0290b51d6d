// Stand-in for Unity's engine (UnityEngine): WWW over http(s), file:// and jar:file:// (a zip's entry).
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Task task;
        private byte[] data;
        private string err;

        public WWW(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                task = Task.Run(() => Fetch(url));
            else
                try { data = ReadLocal(url); } catch (Exception e) { err = e.Message; }
        }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage r = await client.GetAsync(url).ConfigureAwait(false))
                {
                    data = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
        }

        private static byte[] ReadLocal(string url)
        {
            if (url.StartsWith("jar:file://"))
            {
                string s = url.Substring(11);
                int bang = s.IndexOf("!/", StringComparison.Ordinal);
                if (bang < 0) throw new ArgumentException("No entry in " + url);
                using (ZipArchive zip = ZipFile.OpenRead(LocalPath(s.Substring(0, bang))))
                {
                    ZipArchiveEntry entry = zip.GetEntry(s.Substring(bang + 2)) ?? throw new FileNotFoundException("No entry " + s.Substring(bang + 2) + " in the archive");
                    using (Stream st = entry.Open())
                    using (var ms = new MemoryStream()) { st.CopyTo(ms); return ms.ToArray(); }
                }
            }
            if (url.StartsWith("file://")) return File.ReadAllBytes(LocalPath(url.Substring(7)));
            throw new ArgumentException(url + ": unsupported protocol");
        }

        private static string LocalPath(string p) => p.Length > 2 && p[0] == '/' && p[2] == ':' ? p.Substring(1) : p;

        public bool isDone => task == null || task.IsCompleted;
        /// <summary>
        /// Jumps from 0 to 1; Unity reports the fraction downloaded so far.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? err : null;
        public byte[] bytes => isDone && data != null ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        public override bool keepWaiting => !isDone;

        // Sized from a PNG header; the pixels are not decoded (8 x 8 for anything else, as Unity's "?" image).
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length > 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                Func<int, int> be = i => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
                return png ? new Texture2D(be(16), be(20)) : new Texture2D(8, 8);
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose aborts an unfinished request.
        /// </summary>
        public void Dispose() { }
    }
}
