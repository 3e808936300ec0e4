// Stand-in for the operator's HTTP mail portal (SOED), which can't be had here. It serves, on 127.0.0.1, the requests
// MelveLin.network.SOEDHttpPortalClient makes: one mailbox per account (HTTP Basic e-mail/password; the participants'
// directory - reginfo, contragent, contragentNames - is read without an account), messages kept
// in <root>/<mailbox>/<id>/ (the file and meta.xml), uploads in parts, registration data (a signed package turned into the
// REGINFO the host reads; it opens the participant's mailbox with the card's password) in <root>/reginfo/.
// Start: mono SOEDHttpPortal.exe <root folder> <port> <email>=<password> ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Threading;
using System.Xml;

namespace SOEDHttpPortal
{
    public class SOEDHttpPortalServer : IDisposable
    {
        private readonly string root;
        private readonly Dictionary<string, string> users;
        private readonly HttpListener listener = new HttpListener();

        public string Url { get; private set; }

        public SOEDHttpPortalServer(string rootFolder, int port, Dictionary<string, string> users)
        {
            root = Path.GetFullPath(rootFolder);
            this.users = users;
            Url = "http://127.0.0.1:" + port + "/SOEDHttpPortal";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(acceptLoop) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            var users = args.Skip(2).Select(a => a.Split(new[] { '=' }, 2)).ToDictionary(a => a[0], a => a.Length > 1 ? a[1] : "");
            using (var server = new SOEDHttpPortalServer(args[0], int.Parse(args[1]), users))
            {
                Console.WriteLine("Портал: " + server.Url + " (Enter - остановить)");
                Console.ReadLine();
            }
        }

        private void acceptLoop()
        {
            try
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => serve(ctx));
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private void serve(HttpListenerContext ctx)
        {
            try
            {
                string account = authenticate(ctx.Request);
                string path = ctx.Request.Url.AbsolutePath.Substring(new Uri(Url).AbsolutePath.Length).Trim('/');
                string[] parts = path.Split('/');
                // справочник участников (регистрационные данные, имена контрагентов) читается и без учетной записи; регистрация
                // (подписанный пакет) учетную запись и заводит
                bool lookup = parts[0] == "reginfo" || (ctx.Request.HttpMethod == "GET" && (parts[0] == "contragent" || parts[0] == "contragentNames"));
                if (account == null && !lookup)
                {
                    reply(ctx, 401, error("AUTH", "Неверный email или пароль"));
                    return;
                }
                var q = ctx.Request.QueryString;
                byte[] body = readBody(ctx.Request);
                lock (this)
                {
                    if (parts[0] == "messages")
                        messages(ctx, account, parts, q, body);
                    else if (parts[0] == "reginfo" && ctx.Request.HttpMethod == "POST")
                        reply(ctx, 200, postRegInfo(body));
                    else if (parts[0] == "reginfo")
                        reply(ctx, 200, findRegInfo(r => r.GetAttribute("ABN_SUBJECT_IDENTIFIER") == q["id"], q["certs"] == "true"));
                    else if (parts[0] == "contragent")
                        reply(ctx, 200, findRegInfo(r => r.GetAttribute("ABN_CODE") == q["inn"] && (string.IsNullOrEmpty(q["kpp"]) || r.GetAttribute("ABN_KPP") == q["kpp"]), false));
                    else if (parts[0] == "contragentNames")
                        reply(ctx, 200, contragentNames(q["inns"]));
                    else
                        reply(ctx, 404, error("NOT_FOUND", "Неизвестный запрос " + path));
                }
            }
            catch (Exception e)
            {
                try { reply(ctx, 500, error("INTERNAL", e.Message)); } catch (Exception) { }
            }
        }

        private string authenticate(HttpListenerRequest req)
        {
            string auth = req.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic ")) return null;
            string[] cred = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new[] { ':' }, 2);
            string pwd;
            return users.TryGetValue(cred[0], out pwd) && pwd == (cred.Length > 1 ? cred[1] : "") ? cred[0].ToLowerInvariant() : null;
        }

        private static byte[] readBody(HttpListenerRequest req)
        {
            var ms = new MemoryStream();
            req.InputStream.CopyTo(ms);
            return ms.ToArray();
        }

        private string mailbox(string email)
        {
            return Path.Combine(root, email.ToLowerInvariant());
        }

        private void messages(HttpListenerContext ctx, string account, string[] parts, System.Collections.Specialized.NameValueCollection q, byte[] body)
        {
            string box = mailbox(account);
            bool post = ctx.Request.HttpMethod == "POST";
            if (parts.Length == 1 && post)
            {
                reply(ctx, 200, upload(account, q, body));
            }
            else if (parts.Length == 1)
            {
                XmlDocument list = xml("Messages");
                foreach (string dir in messageDirs(box))
                {
                    XmlElement m = (XmlElement)list.DocumentElement.AppendChild(list.ImportNode(loadMeta(dir).DocumentElement, true));
                    m.SetAttribute("Id", Path.GetFileName(dir));
                }
                reply(ctx, 200, list);
            }
            else if (parts[1] == "stat")
            {
                XmlDocument stat = xml("Stat");
                var dirs = messageDirs(box).ToList();
                stat.DocumentElement.SetAttribute("Count", dirs.Count.ToString());
                stat.DocumentElement.SetAttribute("Size", dirs.Sum(d => new FileInfo(messageFile(d)).Length).ToString());
                reply(ctx, 200, stat);
            }
            else
            {
                string dir = Path.Combine(box, Path.GetFileName(parts[1]));
                if (!Directory.Exists(dir))
                {
                    reply(ctx, 404, error("NOT_FOUND", "Сообщение " + parts[1] + " не найдено"));
                }
                else if (parts.Length > 2 && parts[2] == "read" && post)
                {
                    Directory.Delete(dir, true);
                    reply(ctx, 200, xml("OK"));
                }
                else
                {
                    byte[] content = File.ReadAllBytes(messageFile(dir));
                    int start = Math.Min(content.Length, int.Parse(q["start"] ?? "0"));
                    ctx.Response.KeepAlive = false;
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "application/octet-stream";
                    ctx.Response.ContentLength64 = content.Length - start;
                    ctx.Response.OutputStream.Write(content, start, content.Length - start);
                    ctx.Response.Close();
                }
            }
        }

        /// <summary>
        /// Часть сообщения: дописывается во временный файл; последняя часть кладет сообщение в ящик получателя
        /// </summary>
        private XmlDocument upload(string account, System.Collections.Specialized.NameValueCollection q, byte[] body)
        {
            string to = q["to"] ?? "";
            string filename = Path.GetFileName(q["filename"] ?? "");
            if (to == "" || filename == "") return error("BAD_REQUEST", "Не указан получатель или имя файла");
            if (!users.Keys.Any(u => u.Equals(to, StringComparison.OrdinalIgnoreCase)))
                return error("NO_RECIPIENT", "Получатель " + to + " не зарегистрирован на портале");
            string partial = Path.Combine(mailbox(account), ".partial");
            Directory.CreateDirectory(partial);
            string tmp = Path.Combine(partial, filename);
            long offset = long.Parse(q["offset"] ?? "0");
            using (var fs = new FileStream(tmp, offset == 0 ? FileMode.Create : FileMode.OpenOrCreate))
            {
                if (fs.Length != offset) return error("BAD_OFFSET", "Ожидалась часть с байта " + fs.Length);
                fs.Position = offset;
                fs.Write(body, 0, body.Length);
            }
            if (offset + body.Length < long.Parse(q["total"] ?? "0")) return xml("OK");

            string dir = Path.Combine(mailbox(to), DateTime.Now.Ticks.ToString("x") + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(dir);
            File.Move(tmp, Path.Combine(dir, filename));
            XmlDocument meta = xml("Message");
            meta.DocumentElement.SetAttribute("Filename", filename);
            meta.DocumentElement.SetAttribute("From", account);
            meta.DocumentElement.SetAttribute("ExchangeId", q["exchangeId"] ?? "");
            meta.DocumentElement.SetAttribute("Subject", q["subject"] ?? "");
            meta.DocumentElement.SetAttribute("Size", new FileInfo(Path.Combine(dir, filename)).Length.ToString());
            meta.Save(Path.Combine(dir, "meta.xml"));
            XmlDocument ok = xml("OK");
            ok.DocumentElement.SetAttribute("warning", "");
            return ok;
        }

        private static IEnumerable<string> messageDirs(string box)
        {
            if (!Directory.Exists(box)) return new string[0];
            return Directory.GetDirectories(box).Where(d => File.Exists(Path.Combine(d, "meta.xml"))).OrderBy(d => d);
        }

        private static XmlDocument loadMeta(string dir)
        {
            XmlDocument meta = new XmlDocument();
            meta.Load(Path.Combine(dir, "meta.xml"));
            return meta;
        }

        private static string messageFile(string dir)
        {
            return Path.Combine(dir, loadMeta(dir).DocumentElement.GetAttribute("Filename"));
        }

        /// <summary>
        /// Регистрационные данные абонента - подписанный пакет (PKCS#7) с XML "Абонент" (поля карточки ABN_*, ABN_EXT_INFO,
        /// Сертификаты/Сертификат) - записываются в реестр участников в виде REGINFO, который отдает справочник
        /// (ABN_CODE, ABN_NAME, ABN_SUBJECT_IDENTIFIER, ABN_MAIL, ABN_KPP, ABN_INNUP, ABN_ISACCREP; CERTIFICATES/CERTIFICATE ASG_SIGN_STAMP,
        /// ASG_SIGN_TYPE, ASG_CRYPT_FLAG)
        /// </summary>
        private XmlDocument postRegInfo(byte[] body)
        {
            if (!Encoding.UTF8.GetString(body).TrimStart('\uFEFF', ' ', '\r', '\n').StartsWith("<"))
            {
                SignedCms cms = new SignedCms();
                cms.Decode(body);
                cms.CheckSignature(true);
                body = cms.ContentInfo.Content;
            }
            XmlDocument reg = new XmlDocument();
            reg.Load(new MemoryStream(body)); // в кодировке, названной в заголовке XML (windows-1251 у хоста)
            if (reg.DocumentElement.Name != "REGINFO") reg = toRegInfo(reg.DocumentElement);
            Directory.CreateDirectory(Path.Combine(root, "reginfo"));
            reg.Save(Path.Combine(root, "reginfo", Path.GetFileName(reg.DocumentElement.GetAttribute("ABN_SUBJECT_IDENTIFIER")).ToLowerInvariant() + ".xml"));
            XmlDocument ok = xml("OK");
            ok.DocumentElement.SetAttribute("success", "true");
            return ok;
        }

        private XmlDocument toRegInfo(XmlElement abn)
        {
            XmlDocument ext = new XmlDocument();
            try { ext.LoadXml(abn.GetAttribute("ABN_EXT_INFO")); } catch (XmlException) { ext.LoadXml("<extInfo/>"); }
            Func<string, string> prop = name => ext.DocumentElement.SelectSingleNode(name) == null ? "" : ext.DocumentElement.SelectSingleNode(name).InnerText;
            XmlDocument reg = xml("REGINFO");
            reg.DocumentElement.SetAttribute("ABN_CODE", abn.GetAttribute("ABN_CODE"));
            reg.DocumentElement.SetAttribute("ABN_NAME", abn.GetAttribute("ABN_NAME"));
            reg.DocumentElement.SetAttribute("ABN_SUBJECT_IDENTIFIER", abn.GetAttribute("ABN_IDENTIFIER"));
            reg.DocumentElement.SetAttribute("ABN_MAIL", abn.GetAttribute("ABN_EMAIL"));
            reg.DocumentElement.SetAttribute("ABN_KPP", prop("КПП"));
            reg.DocumentElement.SetAttribute("ABN_INNUP", prop("ИННУП"));
            reg.DocumentElement.SetAttribute("ABN_ISACCREP", prop("РежимУП").Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
            if (prop("Пароль") != "") users[abn.GetAttribute("ABN_EMAIL")] = prop("Пароль"); // почтовый ящик участника
            XmlElement certs = (XmlElement)reg.DocumentElement.AppendChild(reg.CreateElement("CERTIFICATES"));
            foreach (XmlElement c in abn.SelectNodes("Сертификаты/Сертификат"))
            {
                XmlElement cert = (XmlElement)certs.AppendChild(reg.CreateElement("CERTIFICATE"));
                cert.SetAttribute("ASG_SIGN_STAMP", c.GetAttribute("CERT_SIGN_STAMP"));
                cert.SetAttribute("ASG_SIGN_TYPE", c.GetAttribute("CERT_SIGN_RIGHTS") == "" ? "0" : c.GetAttribute("CERT_SIGN_RIGHTS"));
                cert.SetAttribute("ASG_CRYPT_FLAG", c.GetAttribute("CERT_CRYPT_FLAG") == "1" || c.GetAttribute("CERT_CRYPT_FLAG").Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0");
                cert.InnerText = c.InnerText;
            }
            return reg;
        }

        private IEnumerable<XmlElement> regInfos()
        {
            string dir = Path.Combine(root, "reginfo");
            if (!Directory.Exists(dir)) yield break;
            foreach (string f in Directory.GetFiles(dir, "*.xml"))
            {
                XmlDocument d = new XmlDocument();
                d.Load(f);
                yield return d.DocumentElement;
            }
        }

        /// <summary>REGINFO найденного участника; без withCerts - сертификаты без тел (только отпечатки)</summary>
        private XmlDocument findRegInfo(Func<XmlElement, bool> match, bool withCerts)
        {
            XmlElement found = regInfos().FirstOrDefault(match);
            if (found == null) return error("ABN_NOT_FOUND", "Регистрационные данные не найдены");
            XmlDocument res = new XmlDocument();
            res.AppendChild(res.ImportNode(found, true));
            if (!withCerts)
                foreach (XmlElement c in res.SelectNodes("/REGINFO/CERTIFICATES/CERTIFICATE")) c.InnerText = "";
            return res;
        }

        private XmlDocument contragentNames(string inns)
        {
            var wanted = new HashSet<string>((inns ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            XmlDocument res = xml("Абоненты");
            foreach (XmlElement r in regInfos().Where(r => wanted.Contains(r.GetAttribute("ABN_CODE"))))
            {
                XmlElement a = res.CreateElement("Абонент");
                a.SetAttribute("ИНН", r.GetAttribute("ABN_CODE"));
                a.SetAttribute("КПП", r.GetAttribute("ABN_KPP"));
                a.SetAttribute("Наим", r.GetAttribute("ABN_NAME"));
                res.DocumentElement.AppendChild(a);
            }
            return res;
        }

        private static XmlDocument xml(string rootName)
        {
            XmlDocument d = new XmlDocument();
            d.AppendChild(d.CreateElement(rootName));
            return d;
        }

        private static XmlDocument error(string type, string text)
        {
            XmlDocument d = xml("ERROR");
            d.DocumentElement.SetAttribute("ErrorType", type);
            d.DocumentElement.InnerText = text;
            return d;
        }

        private static void reply(HttpListenerContext ctx, int status, XmlDocument doc)
        {
            byte[] data = new UTF8Encoding(false).GetBytes(doc.OuterXml);
            ctx.Response.KeepAlive = false;
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }
    }
}
