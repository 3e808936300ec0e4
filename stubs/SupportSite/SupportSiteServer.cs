// Stand-in for the support site (updates list armnpupdates.xml, the update files, checklist.zip, news.xml, FAQ/help pages),
// which can't be had here. It serves, on 127.0.0.1, the files of a folder as the site does: GET/HEAD, ETag (MD5 of the
// content) answered with 304 to a matching If-None-Match, Last-Modified (the file's time, read by the news check),
// byte ranges (the update download resumes a .part file).
// Start: mono SupportSite.exe <folder> [port]   (the folder's updates/ is then http://127.0.0.1:<port>/updates/)
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

namespace SupportSite
{
    public class SupportSiteServer : IDisposable
    {
        private readonly string root;
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; private set; }

        public SupportSiteServer(string folder, int port)
        {
            root = Path.GetFullPath(folder);
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(acceptLoop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void acceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ctx.Response.KeepAlive = false;
                try { serve(ctx.Request, ctx.Response); }
                catch (Exception) { ctx.Response.StatusCode = 500; }
                finally { ctx.Response.Close(); }
            }
        }

        private void serve(HttpListenerRequest req, HttpListenerResponse resp)
        {
            string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/')));
            if (!file.StartsWith(root) || !File.Exists(file))
            {
                resp.StatusCode = 404;
                return;
            }
            byte[] content = File.ReadAllBytes(file);
            string etag = "\"" + BitConverter.ToString(MD5.Create().ComputeHash(content)).Replace("-", "") + "\"";
            resp.Headers[HttpResponseHeader.ETag] = etag;
            resp.Headers[HttpResponseHeader.LastModified] = File.GetLastWriteTimeUtc(file).ToString("R");
            resp.Headers[HttpResponseHeader.AcceptRanges] = "bytes";
            if (req.Headers["If-None-Match"] == etag)
            {
                resp.StatusCode = 304;
                return;
            }
            int from = 0;
            string range = req.Headers["Range"];
            if (range != null && range.StartsWith("bytes=") && int.TryParse(range.Substring(6).Split('-')[0], out from) && from < content.Length)
            {
                resp.StatusCode = 206;
                resp.Headers["Content-Range"] = "bytes " + from + "-" + (content.Length - 1) + "/" + content.Length;
            }
            else from = 0;
            resp.ContentType = file.EndsWith(".xml") ? "text/xml" : file.EndsWith(".htm") || file.EndsWith(".html") ? "text/html" : "application/octet-stream";
            resp.ContentLength64 = content.Length - from;
            if (req.HttpMethod != "HEAD") resp.OutputStream.Write(content, from, content.Length - from);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("SupportSite.exe <folder> [port]");
                return;
            }
            using (SupportSiteServer site = new SupportSiteServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8765))
            {
                Console.WriteLine("Support site " + site.Url + " serves " + site.root + "; Enter stops it");
                Console.ReadLine();
            }
        }
    }
}
