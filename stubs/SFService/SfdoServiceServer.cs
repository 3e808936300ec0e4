// Stand-in for the SF document exchange service (SfdoService, namespace http://ws.sedsf.ccee.rennefen.ru/), which
// can't be had here. A SOAP 1.1 service on 127.0.0.1 answering the operations CourierPluginSF's WCF client makes:
// organisations are accounts (HTTP Basic login/password; their certificates in <root>/certs/<orgId>/*.cer), the
// documents they send are kept in <root>/docs/<id>/
// (content, signatures) with their data and the change list in <root>/store.xml; errors come back as SOAP faults
// whose faultstring the client shows (no detail element: Mono's WCF client reads fault details only as DataContract).
// Start: mono SFService.exe <root folder> <port> <login>:<password>:<orgId>:<inn>:<kpp>:<name> ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace SFService
{
    public class SfdoServiceServer : IDisposable
    {
        public const string NS = "http://ws.sedsf.ccee.rennefen.ru/";
        const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";

        public class Org { public string Login, Password, Id, Inn, Kpp, Name; }

        public class StoredDoc
        {
            public string Id, FileName, SenderId, RecipientId, Parent, Type, State, StateComment, Number, Subject, Text;
            public bool Raw;
            public DateTime Created;
            public DateTime? DocDate;
            public int Signatures;
            public List<string> Links = new List<string>();
        }

        public class Change { public int Seq; public string DocId, OrgId; public int Type; }

        public class Store { public List<StoredDoc> Docs = new List<StoredDoc>(); public List<Change> Changes = new List<Change>(); }

        private readonly string root;
        private readonly List<Org> orgs;
        private readonly HttpListener listener = new HttpListener();
        private Store store = new Store();

        public string Url { get; private set; }

        public SfdoServiceServer(string rootFolder, int port, List<Org> orgs)
        {
            root = Path.GetFullPath(rootFolder);
            this.orgs = orgs;
            Directory.CreateDirectory(Path.Combine(root, "docs"));
            string storeFile = Path.Combine(root, "store.xml");
            if (File.Exists(storeFile))
                using (var s = File.OpenRead(storeFile)) store = (Store)new XmlSerializer(typeof(Store)).Deserialize(s);
            Url = "http://127.0.0.1:" + port + "/SfdoService";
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
            var orgs = args.Skip(2).Select(a => a.Split(':')).Select(a => new Org { Login = a[0], Password = a[1], Id = a[2], Inn = a[3], Kpp = a[4], Name = a[5] }).ToList();
            using (var server = new SfdoServiceServer(args[0], int.Parse(args[1]), orgs))
            {
                Console.WriteLine("Сервис СФ: " + server.Url + " (Enter - остановить)");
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
                    new Thread(() => serve(ctx)) { IsBackground = true }.Start();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        private void serve(HttpListenerContext ctx)
        {
            // HTTP Basic read here, so that the 401 asking for it also closes its connection (Mono's listener keeps its own
            // 401 connections open, and a request sent on such a reused connection may hang)
            string auth = ctx.Request.Headers["Authorization"];
            if (auth == null || !auth.StartsWith("Basic "))
            {
                ctx.Response.KeepAlive = false;
                ctx.Response.StatusCode = 401;
                ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"SfdoService\"");
                ctx.Response.Close();
                return;
            }
            string[] id = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(new[] { ':' }, 2);
            Org org = orgs.FirstOrDefault(o => o.Login == id[0] && id.Length > 1 && o.Password == id[1]);
            string answer;
            int status = 200;
            try
            {
                if (org == null)
                    throw new Exception("Неверное имя пользователя или пароль");
                var req = new XmlDocument();
                req.Load(ctx.Request.InputStream);
                var ns = new XmlNamespaceManager(req.NameTable);
                ns.AddNamespace("s", SOAP);
                var op = (XmlElement)req.SelectSingleNode("/s:Envelope/s:Body/*", ns);
                if (op == null || op.NamespaceURI != NS)
                    throw new Exception("Неизвестный запрос");
                var sb = new StringBuilder();
                lock (this)
                    perform(org, op.LocalName, op, sb);
                answer = "<ns2:" + op.LocalName + "Response xmlns:ns2=\"" + NS + "\">" + sb + "</ns2:" + op.LocalName + "Response>";
            }
            catch (Exception ex)
            {
                status = 500;
                answer = "<S:Fault><faultcode>S:Server</faultcode><faultstring>" + esc(ex.Message) + "</faultstring></S:Fault>";
            }
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><S:Envelope xmlns:S=\"" + SOAP + "\"><S:Body>" + answer + "</S:Body></S:Envelope>");
            ctx.Response.KeepAlive = false;
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private void perform(Org org, string op, XmlElement p, StringBuilder r)
        {
            Func<string, string> arg = n => { var e = p[n]; return e == null ? null : e.InnerText; };
            StoredDoc doc;
            switch (op)
            {
                case "getOrgId":
                    ret(r, org.Id);
                    break;
                case "getOrgInfo":
                    Org o = orgs.FirstOrDefault(x => x.Id == arg("orgId"));
                    if (o != null)
                    {
                        // the organisation's certificates: <root>/certs/<orgId>/*.cer
                        string certs = Path.Combine(root, "certs", o.Id);
                        r.Append("<return><inn>" + esc(o.Inn) + "</inn><legalInfo><kppReg>" + esc(o.Kpp) + "</kppReg><name>" + esc(o.Name) + "</name></legalInfo>");
                        if (Directory.Exists(certs))
                            foreach (string cer in Directory.GetFiles(certs, "*.cer"))
                                r.Append("<certificate>" + Convert.ToBase64String(File.ReadAllBytes(cer)) + "</certificate>");
                        r.Append("</return>");
                    }
                    break;
                case "findOrg":
                    foreach (Org x in orgs.Where(x => x.Inn == arg("inn") && (string.IsNullOrEmpty(arg("kpp")) || x.Kpp == arg("kpp"))))
                        ret(r, x.Id);
                    break;
                case "createDoc":
                    doc = createFormalized(org, Convert.FromBase64String(arg("docData")), arg("parentId"));
                    saveFile(doc, "content", Convert.FromBase64String(arg("docData")));
                    addSignature(doc, arg("signature"));
                    ret(r, doc.Id);
                    break;
                case "createRawDoc":
                    if (!orgs.Any(x => x.Id == arg("recipientId")))
                        throw new Exception("Не найдена организация-получатель " + arg("recipientId"));
                    doc = newDoc(org, arg("fileName"), arg("recipientId"), arg("type"));
                    doc.Raw = true;
                    doc.Number = arg("number");
                    doc.Subject = arg("subject");
                    doc.Text = arg("text");
                    if (arg("docDate") != null) doc.DocDate = XmlConvert.ToDateTime(arg("docDate"), XmlDateTimeSerializationMode.Unspecified);
                    saveFile(doc, "content", Convert.FromBase64String(arg("docData")));
                    addSignature(doc, arg("signature"));
                    r.Append("<return><docId>" + doc.Id + "</docId><fileId>" + esc(doc.FileName) + "</fileId></return>");
                    break;
                case "createSignature":
                    addSignature(findDoc(org, arg("docId")), arg("signature"));
                    break;
                case "sendDocument":
                    doc = findDoc(org, arg("docId"));
                    if (doc.SenderId != org.Id)
                        throw new Exception("Отправить можно только свой документ");
                    doc.State = "SENT";
                    doc.StateComment = "Отправлен";
                    addChange(doc.Id, doc.RecipientId, 0);
                    break;
                case "createLinks":
                case "deleteLinks":
                    doc = findDoc(org, arg("docId"));
                    foreach (XmlNode l in p.SelectNodes("linkDocId"))
                        if (op == "createLinks") { findDoc(org, l.InnerText); if (!doc.Links.Contains(l.InnerText)) doc.Links.Add(l.InnerText); }
                        else doc.Links.Remove(l.InnerText);
                    break;
                case "getLinks":
                    foreach (string l in findDoc(org, arg("docId")).Links) ret(r, l);
                    break;
                case "getDocInfo":
                    doc = findDoc(org, arg("docId"));
                    r.Append("<return><fileName>" + esc(doc.FileName) + "</fileName>" + (doc.Parent == null ? "" : "<parent>" + doc.Parent + "</parent>") +
                        "<raw>" + (doc.Raw ? "true" : "false") + "</raw>");
                    if (doc.Raw)
                        r.Append("<rawInfo>" + (doc.DocDate == null ? "" : "<docDate>" + XmlConvert.ToString(doc.DocDate.Value, "yyyy-MM-ddTHH:mm:ss") + "</docDate>") +
                            "<number>" + esc(doc.Number) + "</number><subject>" + esc(doc.Subject) + "</subject><text>" + esc(doc.Text) + "</text></rawInfo>");
                    r.Append("<senderId>" + esc(doc.SenderId) + "</senderId><state>" + esc(doc.State) + "</state><stateComment>" + esc(doc.StateComment) +
                        "</stateComment><type>" + esc(doc.Type) + "</type></return>");
                    break;
                case "getDocContent":
                    doc = findDoc(org, arg("docId"));
                    ret(r, Convert.ToBase64String(File.ReadAllBytes(docFile(doc, "content"))));
                    if (doc.RecipientId == org.Id && doc.State == "SENT")
                    {
                        doc.State = "DELIVERED";
                        doc.StateComment = "Получен контрагентом";
                        addChange(doc.Id, doc.SenderId, 1);
                    }
                    break;
                case "getDocSignature":
                    doc = findDoc(org, arg("docId"));
                    for (int i = 1; i <= doc.Signatures; i++) ret(r, Convert.ToBase64String(File.ReadAllBytes(docFile(doc, "sign" + i))));
                    break;
                case "getDocReceipts":
                    foreach (StoredDoc d in store.Docs.Where(d => d.Parent == arg("docId") && d.FileName.StartsWith("DP_"))) ret(r, d.Id);
                    break;
                case "failRawDoc":
                    doc = findDoc(org, arg("docId"));
                    if (!doc.Raw || doc.RecipientId != org.Id)
                        throw new Exception("Отказать можно только в полученном неформализованном документе");
                    doc.State = "REJECTED";
                    doc.StateComment = arg("reason");
                    addChange(doc.Id, doc.SenderId, 1);
                    ret(r, doc.Id);
                    break;
                case "deleteDocument":
                    doc = findDoc(org, arg("docId"));
                    if (doc.SenderId != org.Id)
                        throw new Exception("Удалить можно только свой документ");
                    store.Docs.Remove(doc);
                    if (doc.State != null) addChange(doc.Id, doc.RecipientId, 2);
                    break;
                case "getDocCount":
                    DateTime b = XmlConvert.ToDateTime(arg("beginDate"), XmlDateTimeSerializationMode.Unspecified), e = XmlConvert.ToDateTime(arg("endDate"), XmlDateTimeSerializationMode.Unspecified);
                    bool incoming = "IN".Equals(arg("routeDirection"), StringComparison.OrdinalIgnoreCase);
                    ret(r, store.Docs.Count(d => d.Created >= b && d.Created <= e && (string.IsNullOrEmpty(arg("type")) || d.Type == arg("type")) &&
                        (incoming ? d.RecipientId == org.Id && d.State != null : d.SenderId == org.Id)).ToString());
                    break;
                case "requestChanges":
                    int from = string.IsNullOrEmpty(arg("syncId")) ? 0 : int.Parse(arg("syncId"));
                    bool mainOnly = arg("mainOnly") == "true";
                    var changes = store.Changes.Where(c => c.Seq > from && c.OrgId == org.Id).ToList();
                    r.Append("<return>");
                    foreach (Change c in changes)
                    {
                        StoredDoc d = store.Docs.FirstOrDefault(x => x.Id == c.DocId);
                        if (mainOnly && d != null && d.Parent != null) continue;
                        r.Append("<changes><changeType>" + c.Type + "</changeType><docId>" + c.DocId + "</docId><mainOnly>" + (d == null || d.Parent == null ? "true" : "false") + "</mainOnly></changes>");
                    }
                    r.Append("<syncId>" + (store.Changes.Count == 0 ? from : Math.Max(from, store.Changes.Max(c => c.Seq))) + "</syncId></return>");
                    break;
                default:
                    throw new Exception("Операция " + op + " не поддерживается");
            }
            save();
        }

        /// <summary>
        /// Формализованный документ: имя файла - ИдФайл; отправитель (должен быть пользователем) и получатель - ИдОтпр и ИдПок
        /// (в поздних форматах ИдПол) (СвУчДокОбор) счета-фактуры, у извещений и уведомлений (формат 1.01) - ИдУчастЭДО составителя
        /// (Документ/УчастЭДО) и отправителя полученного им документа (Документ/ОтпрДок); они (DP_*) идут получателю сразу, их
        /// родитель - полученный документ, названный в СведПолФайл/@ИмяПостФайла.
        /// </summary>
        private StoredDoc createFormalized(Org org, byte[] content, string parentId)
        {
            var xml = new XmlDocument();
            try
            {
                xml.Load(new MemoryStream(content));
            }
            catch (Exception ex)
            {
                throw new Exception("Документ не является XML-файлом: " + ex.Message);
            }
            string idFile = xml.DocumentElement.GetAttribute("ИдФайл");
            var members = xml.DocumentElement["СвУчДокОбор"];
            var body = xml.DocumentElement["Документ"];
            XmlElement maker = body == null ? null : body["УчастЭДО"], docSender = body == null ? null : body["ОтпрДок"];
            if (idFile == "" || (members == null && (maker == null || docSender == null)))
                throw new Exception("В документе нет ИдФайл или сведений об участниках (СвУчДокОбор, УчастЭДО и ОтпрДок)");
            string sender = members != null ? members.GetAttribute("ИдОтпр") : maker.GetAttribute("ИдУчастЭДО");
            string recipient = members != null ? members.GetAttribute(members.HasAttribute("ИдПок") ? "ИдПок" : "ИдПол") : docSender.GetAttribute("ИдУчастЭДО");
            if (sender != org.Id)
                throw new Exception("Идентификатор отправителя " + sender + " не совпадает с идентификатором организации " + org.Id);
            if (!orgs.Any(x => x.Id == recipient))
                throw new Exception("Не найдена организация-получатель " + recipient);
            string[] parts = idFile.Split('_');
            StoredDoc doc = newDoc(org, idFile, recipient, parts.Length > 1 ? parts[0] + "_" + parts[1] : idFile);
            XmlNode answered = body == null ? null : body.SelectSingleNode("*/СведПолФайл/@ИмяПостФайла");
            if (string.IsNullOrEmpty(parentId) && answered != null)
                parentId = store.Docs.Where(d => d.FileName == answered.Value && d.RecipientId == org.Id).Select(d => d.Id).LastOrDefault();
            if (!string.IsNullOrEmpty(parentId))
                doc.Parent = findDoc(org, parentId).Id;
            if (idFile.StartsWith("DP_"))
            {
                doc.State = "SENT";
                doc.StateComment = "Отправлен";
                addChange(doc.Id, doc.RecipientId, 0);
            }
            return doc;
        }

        private StoredDoc newDoc(Org org, string fileName, string recipient, string type)
        {
            var doc = new StoredDoc { Id = Guid.NewGuid().ToString("N"), FileName = fileName, SenderId = org.Id, RecipientId = recipient, Type = type, Created = DateTime.Now };
            store.Docs.Add(doc);
            return doc;
        }

        /// <summary>
        /// Документ, видимый организации: свой или отправленный ей.
        /// </summary>
        private StoredDoc findDoc(Org org, string docId)
        {
            StoredDoc doc = store.Docs.FirstOrDefault(d => d.Id == docId && (d.SenderId == org.Id || (d.RecipientId == org.Id && d.State != null)));
            if (doc == null)
                throw new Exception("Документ " + docId + " не найден");
            return doc;
        }

        private void addSignature(StoredDoc doc, string base64)
        {
            if (string.IsNullOrEmpty(base64)) return;
            doc.Signatures++;
            saveFile(doc, "sign" + doc.Signatures, Convert.FromBase64String(base64));
        }

        private void addChange(string docId, string orgId, int type)
        {
            store.Changes.Add(new Change { Seq = store.Changes.Count + 1, DocId = docId, OrgId = orgId, Type = type });
        }

        private string docFile(StoredDoc doc, string name)
        {
            return Path.Combine(root, "docs", doc.Id, name);
        }

        private void saveFile(StoredDoc doc, string name, byte[] data)
        {
            Directory.CreateDirectory(Path.Combine(root, "docs", doc.Id));
            File.WriteAllBytes(docFile(doc, name), data);
        }

        private void save()
        {
            using (var s = File.Create(Path.Combine(root, "store.xml")))
                new XmlSerializer(typeof(Store)).Serialize(s, store);
        }

        private static void ret(StringBuilder r, string value)
        {
            r.Append("<return>" + esc(value) + "</return>");
        }

        private static string esc(string s)
        {
            return s == null ? "" : System.Security.SecurityElement.Escape(s);
        }
    }
}
