// Stand-in for the tax service's counterparty check (FNSNDSCAWS_2, operation NdsRequest2), which can't be had here.
// It answers, on 127.0.0.1, the SOAP request the FNSNDSCAWS2_Port client sends: for each <NP INN= KPP= DT=/> the state
// code of the service (0 active on the date, 1 registered but not active, 3 KPP does not belong to the INN, 4 not
// registered, 5-12 format errors) from a register file whose lines are "INN;KPP;registered from;closed on" (dd.MM.yyyy,
// the last may be empty; KPP empty for a sole proprietor).
// Start: mono FNSNDSService.exe <register file> [port=8766]   (service address http://127.0.0.1:<port>/FNSNDSCAWS_2)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace FNSNDSService
{
    public class FNSNDSServer : IDisposable
    {
        private const string REQ_NS = "http://ws.unisoft/FNSNDSCAWS2/Request";
        private const string RESP_NS = "http://ws.unisoft/FNSNDSCAWS2/Response";
        private readonly string registerFile;
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; private set; }

        public FNSNDSServer(string registerFile, int port)
        {
            this.registerFile = registerFile;
            Url = "http://127.0.0.1:" + port + "/FNSNDSCAWS_2";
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
                try
                {
                    XmlDocument req = new XmlDocument();
                    req.Load(ctx.Request.InputStream);
                    byte[] answer = Encoding.UTF8.GetBytes(respond(req));
                    ctx.Response.KeepAlive = false;
                    ctx.Response.ContentType = "text/xml; charset=utf-8";
                    ctx.Response.ContentLength64 = answer.Length;
                    ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                }
                catch (Exception) { ctx.Response.StatusCode = 500; }
                finally { ctx.Response.Close(); }
            }
        }

        private string respond(XmlDocument req)
        {
            string[][] register = File.ReadAllLines(registerFile).Where(l => l.Trim() != "").Select(l => l.Split(';')).ToArray();
            StringBuilder sb = new StringBuilder("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + "<NdsResponse2 xmlns=\"" + RESP_NS + "\" DTActFL=\"" + DateTime.Today.ToString("dd.MM.yyyy") + "\" DTActUL=\"" + DateTime.Today.ToString("dd.MM.yyyy") + "\">");
            XmlNamespaceManager ns = new XmlNamespaceManager(req.NameTable);
            ns.AddNamespace("r", REQ_NS);
            foreach (XmlElement np in req.SelectNodes("//r:NP", ns))
            {
                string inn = np.GetAttribute("INN"), kpp = np.GetAttribute("KPP"), dt = np.GetAttribute("DT");
                sb.Append("<NP INN=\"" + SecurityElement(inn) + "\" KPP=\"" + SecurityElement(kpp) + "\" DT=\"" + SecurityElement(dt) + "\" State=\"" + state(register, inn, kpp, dt) + "\"/>");
            }
            return sb.Append("</NdsResponse2></s:Body></s:Envelope>").ToString();
        }

        private static string SecurityElement(string s)
        {
            return System.Security.SecurityElement.Escape(s ?? "");
        }

        private static int state(string[][] register, string inn, string kpp, string dt)
        {
            if (inn.Length != 10 && inn.Length != 12) return 6;
            if (!inn.All(char.IsDigit)) return 8;
            if (inn.Length == 12 && kpp != "") return 10;
            if (inn.Length == 10 && kpp != "" && kpp.Length != 9) return 7;
            if (kpp != "" && !kpp.All(char.IsLetterOrDigit)) return 9;
            DateTime date = DateTime.Today;
            if (dt != "" && !DateTime.TryParseExact(dt, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return 11;
            if (date < new DateTime(1991, 1, 1) || date > DateTime.Today) return 12;
            string[][] byInn = register.Where(r => r[0] == inn).ToArray();
            if (byInn.Length == 0) return 4;
            string[] entry = byInn.FirstOrDefault(r => r.Length > 1 && r[1] == kpp);
            if (entry == null) return 3;
            DateTime from = DateTime.ParseExact(entry[2], "dd.MM.yyyy", CultureInfo.InvariantCulture);
            bool closed = entry.Length > 3 && entry[3] != "" && DateTime.ParseExact(entry[3], "dd.MM.yyyy", CultureInfo.InvariantCulture) <= date;
            return from <= date && !closed ? 0 : 1;
        }

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("FNSNDSService.exe <register file> [port]");
                return;
            }
            using (FNSNDSServer s = new FNSNDSServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8766))
            {
                Console.WriteLine("Counterparty check " + s.Url + " answers from " + args[0] + "; Enter stops it");
                Console.ReadLine();
            }
        }
    }
}
