// Stand-in for the certification centre's reissue portal, which can't be had here. Courier.NET's certificate request
// window (CertRequestForm, "Обмен с сервером УЦ") posts each prepared reissue request to <url>/CertRequest/PostCertRequest
// (multipart, the certificateReissueRequest XML) and gets the request's GUID; later it asks <url>/CertRequest/GetIssuedCert
// (header GUID) for the new certificate. The stand-in keeps the requests in <folder>/requests/<GUID>.xml and answers from
// <folder>/issued/<thumbprint of the certificate being reissued>.cer, where the centre puts the certificate it has issued;
// until then the request is "[ERROR]RECEIVED" (in processing), an unknown GUID or a malformed request gets "[ERROR]ERROR ...".
// Start: mono ReissueCertService.exe <folder> [port=8767]   (settings.xml OnlineService/ReissueCertServiceURL points at it)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace ReissueCertService
{
    public class ReissueCertServer : IDisposable
    {
        private readonly string root;
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; private set; }

        public ReissueCertServer(string folder, int port)
        {
            root = Path.GetFullPath(folder);
            Directory.CreateDirectory(Path.Combine(root, "requests"));
            Directory.CreateDirectory(Path.Combine(root, "issued"));
            Url = "http://127.0.0.1:" + port + "/reissuecert";
            listener.Prefixes.Add(Url + "/");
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
                catch (Exception e) { answer(ctx.Response, "[ERROR]ERROR " + e.Message); }
                finally { ctx.Response.Close(); }
            }
        }

        private void serve(HttpListenerRequest req, HttpListenerResponse resp)
        {
            string path = req.Url.AbsolutePath;
            if (req.HttpMethod == "POST" && path.EndsWith("/CertRequest/PostCertRequest"))
            {
                XmlDocument request = new XmlDocument();
                request.LoadXml(Encoding.UTF8.GetString(filePart(req)));
                XmlNode thumb = request.SelectSingleNode("/certificateReissueRequest/thumb");
                if (thumb == null || thumb.InnerText.Trim() == "" || request.SelectSingleNode("/certificateReissueRequest/signedRequest") == null)
                {
                    answer(resp, "[ERROR]ERROR В запросе нет отпечатка сертификата или подписанного запроса");
                    return;
                }
                string guid = Guid.NewGuid().ToString();
                request.Save(Path.Combine(root, "requests", guid + ".xml"));
                answer(resp, "<?xml version=\"1.0\" encoding=\"utf-8\"?><CertRequestResult><GUID>" + guid + "</GUID></CertRequestResult>");
            }
            else if (req.HttpMethod == "GET" && path.EndsWith("/CertRequest/GetIssuedCert"))
            {
                string guid = req.Headers["GUID"] ?? "";
                string file = Path.Combine(root, "requests", guid + ".xml");
                Guid parsed;
                if (!Guid.TryParse(guid, out parsed) || !File.Exists(file))
                {
                    answer(resp, "[ERROR]ERROR Запрос " + guid + " не найден");
                    return;
                }
                XmlDocument request = new XmlDocument();
                request.Load(file);
                string issued = Path.Combine(root, "issued", request.SelectSingleNode("/certificateReissueRequest/thumb").InnerText.Trim() + ".cer");
                if (!File.Exists(issued))
                {
                    answer(resp, "[ERROR]RECEIVED");
                    return;
                }
                byte[] cert = File.ReadAllBytes(issued);
                resp.ContentType = "application/octet-stream";
                resp.ContentLength64 = cert.Length;
                resp.OutputStream.Write(cert, 0, cert.Length);
            }
            else resp.StatusCode = 404;
        }

        /// <summary>The content of the multipart body's file part.</summary>
        private static byte[] filePart(HttpListenerRequest req)
        {
            MemoryStream ms = new MemoryStream();
            req.InputStream.CopyTo(ms);
            byte[] body = ms.ToArray();
            string boundary = "--" + req.ContentType.Substring(req.ContentType.IndexOf("boundary=") + 9).Trim('"');
            string text = Encoding.GetEncoding("iso-8859-1").GetString(body);
            int part = text.IndexOf("filename=");
            int start = text.IndexOf("\r\n\r\n", part) + 4;
            int end = text.IndexOf("\r\n" + boundary, start);
            if (part < 0 || end < 0) throw new Exception("В запросе нет файла");
            byte[] content = new byte[end - start];
            Array.Copy(body, start, content, 0, content.Length);
            return content;
        }

        private static void answer(HttpListenerResponse resp, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            resp.ContentType = "text/xml; charset=utf-8";
            resp.ContentLength64 = data.Length;
            resp.OutputStream.Write(data, 0, data.Length);
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("ReissueCertService.exe <folder> [port]");
                return;
            }
            using (ReissueCertServer s = new ReissueCertServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8767))
            {
                Console.WriteLine("Certificate reissue portal " + s.Url + " keeps its requests in " + args[0] + "; Enter stops it");
                Console.ReadLine();
            }
        }
    }
}
