/*
 * Talks to the exchange portal with HTTP requests built from Url, an optional Basic credential and
 * escaped query pairs, and maps the XML replies to mailbox and registration results. Each call
 * goes through createRequest and then request, which writes an optional body and parses the reply
 * as XML even when the status is an error. requestOrThrow adds one step and turns an ERROR root
 * into HttpPortalException. The mailbox list, stat and read-mark calls use requestOrThrow, while
 * the registration and counterparty calls hand ERROR documents back to the caller. getMessage and
 * PostMessage report progress through OnTransferProgress and overwrite the shared currentMsgSize,
 * so two transfers on one instance would clash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using MelveLin.util;

namespace MelveLin.network
{
    /// <summary>
    /// Клиент HTTP-портала обмена (СОЭД): почтовый ящик абонента и регистрационные данные абонентов.
    /// Адрес портала - Url (из настроек программы), учетная запись - Email/Password (HTTP Basic).
    /// Запросы (ответы - XML; ошибка - корень ERROR с атрибутом ErrorType и текстом):
    /// <code>
    /// GET  Url/messages[?quick=1]                         -> &lt;Messages&gt;&lt;Message Id Filename From ExchangeId Size/&gt;...&lt;/Messages&gt;
    /// GET  Url/messages/stat                              -> &lt;Stat Count Size/&gt;
    /// GET  Url/messages/{id}?filename=&amp;start=            -> содержимое сообщения начиная с байта start
    /// POST Url/messages/{id}/read?filename=               -> &lt;OK/&gt;
    /// POST Url/messages?filename=&amp;exchangeId=&amp;to=&amp;subject=&amp;offset=&amp;total=   (тело - часть файла не длиннее MaxChunkSize)
    ///                                                     -> &lt;OK warning=""/&gt;
    /// GET  Url/reginfo?id=&amp;type=&amp;certs=true|false          -> &lt;REGINFO .../&gt;
    /// POST Url/reginfo   (тело - подписанные регистрационные данные) -> &lt;OK success="true"&gt;замечания&lt;/OK&gt;
    /// GET  Url/contragent?type=&amp;inn=&amp;kpp=               -> &lt;REGINFO .../&gt;
    /// GET  Url/contragentNames?type=&amp;inns=               -> &lt;Абоненты&gt;&lt;Абонент ИНН КПП Наим/&gt;...&lt;/Абоненты&gt;
    /// </code>
    /// </summary>
    public class SOEDHttpPortalClient : IPortalClient
    {
        /// <summary>
        /// Receives the number of bytes of the whole message transferred so far, including any
        /// bytes from an earlier, resumed attempt.
        /// </summary>
        public delegate void OnTransferProgressEvent(long transferredBytes);

        /// <summary>
        /// The base address; a trailing slash is removed before each path is appended.
        /// </summary>
        public string Url = "";
        public string Email = "";
        public string Password = "";
        /// <summary>
        /// Upper bound for one upload request body; PostMessage treats values below 1 as 1.
        /// </summary>
        public int MaxChunkSize = 65536;
        public OnTransferProgressEvent OnTransferProgress;

        /// <summary>Размер передаваемого сейчас сообщения (для индикатора)</summary>
        public long currentMsgSize = 1;

        private HttpWebRequest createRequest(string method, string path, params string[] query)
        {
            StringBuilder url = new StringBuilder(Url.TrimEnd('/')).Append(path);
            // query is read as name/value pairs, with names at even indexes and values at odd
            // ones; an unpaired trailing name is dropped. Only values are escaped, and null
            // becomes empty, e.g. ("filename","a b.xml","start","0") gives
            // "?filename=a%20b.xml&start=0".
            for (int i = 0; i + 1 < query.Length; i += 2)
                url.Append(i == 0 ? '?' : '&').Append(query[i]).Append('=').Append(Uri.EscapeDataString(query[i + 1] ?? ""));
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url.ToString());
            req.Method = method;
            // Authorization is added only when Email is set: "Email:Password" is UTF-8 encoded and
            // then base64, and it is sent on the first request without waiting for a challenge.
            if (!string.IsNullOrEmpty(Email))
                req.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(Email + ":" + Password));
            return req;
        }

        private static HttpWebResponse getResponse(HttpWebRequest req)
        {
            try
            {
                return (HttpWebResponse)req.GetResponse();
            }
            catch (WebException e)
            {
                // ошибки портал сообщает и кодом HTTP, и телом ERROR - тело отдается вызывающему
                if (e.Response == null) throw;
                // The error response is returned like a normal one, so callers have to check
                // StatusCode or the XML root themselves.
                return (HttpWebResponse)e.Response;
            }
        }

        /// <summary>
        /// Ответ портала как XML (в том числе ERROR); не-XML ответ - HttpPortalException
        /// </summary>
        private XmlDocument request(HttpWebRequest req, byte[] body)
        {
            if (body != null)
            {
                // Any body is sent as raw octets with its exact length; an empty array still opens
                // and closes the request stream, which is how MarkMessageRead sends a bodiless
                // POST.
                req.ContentType = "application/octet-stream";
                req.ContentLength = body.Length;
                using (Stream s = req.GetRequestStream())
                    s.Write(body, 0, body.Length);
            }
            using (HttpWebResponse resp = getResponse(req))
            {
                WebHeaderCollection headers = resp.Headers;
                // Headers and status are captured before readText closes the response.
                HttpStatusCode status = resp.StatusCode;
                string text = FNSPortalUtil.readText(resp);
                XmlDocument doc = new XmlDocument();
                // A null resolver keeps the parser from loading external resources named in the
                // reply.
                doc.XmlResolver = null;
                try
                {
                    doc.LoadXml(text);
                }
                catch (XmlException)
                {
                    // Non-XML text, such as an HTML error page, is reported with the HTTP status
                    // and the raw text.
                    throw new HttpPortalException("Портал " + Url + " вернул не XML (HTTP " + (int)status + ")", text, headers);
                }
                return doc;
            }
        }

        private XmlDocument requestOrThrow(HttpWebRequest req, byte[] body)
        {
            XmlDocument doc = request(req, body);
            // No headers are passed here, so Headers on this exception is null and PortalResponse
            // holds the ERROR XML.
            if (doc.DocumentElement.Name == "ERROR")
                throw new HttpPortalException("Ошибка портала: " + doc.DocumentElement.InnerText, doc.OuterXml, null);
            return doc;
        }

        public List<HttpMsgInfo> GetMessageList(bool isQuickCheck = false)
        {
            // quick=1 is added only for a quick check.
            XmlDocument doc = requestOrThrow(isQuickCheck ? createRequest("GET", "/messages", "quick", "1") : createRequest("GET", "/messages"), null);
            List<HttpMsgInfo> res = new List<HttpMsgInfo>();
            // Only the root's direct Message children are read; their Size attribute is not used.
            foreach (XmlNode m in doc.DocumentElement.SelectNodes("Message"))
                res.Add(new HttpMsgInfo(XmlUtil.getAttrValue(m, "Filename"), XmlUtil.getAttrValue(m, "Id"), XmlUtil.getAttrValue(m, "From"), XmlUtil.getAttrValue(m, "ExchangeId")));
            return res;
        }

        public void GetMessageStat(out int count, out long size)
        {
            XmlNode stat = requestOrThrow(createRequest("GET", "/messages/stat"), null).DocumentElement;
            count = XmlUtil.getIntAttrValue(stat, "Count", 0);
            // A missing or non-numeric Size leaves size at 0, because TryParse sets 0 on failure.
            long.TryParse(XmlUtil.getAttrValue(stat, "Size"), out size);
        }

        /// <summary>
        /// Скачивает сообщение (с байта startPos - докачка), сообщая о ходе через OnTransferProgress
        /// </summary>
        public byte[] getMessage(string id, string filename, int startPos = 0)
        {
            // The id is escaped as a path segment; start asks the portal to resume at byte
            // startPos.
            HttpWebRequest req = createRequest("GET", "/messages/" + Uri.EscapeDataString(id), "filename", filename, "start", startPos.ToString());
            using (HttpWebResponse resp = getResponse(req))
            {
                // Unlike request(), any status other than 200 is an error here, including 206, and
                // its body text goes into the exception.
                if (resp.StatusCode != HttpStatusCode.OK)
                    throw new HttpPortalException("Не удалось получить сообщение " + filename + " (HTTP " + (int)resp.StatusCode + ")", FNSPortalUtil.readText(resp), resp.Headers);
                // The total is the resumed bytes plus this reply's length, and an unknown length
                // (-1) counts as 0; e.g. startPos 1000 and ContentLength 500 give 1500.
                currentMsgSize = startPos + Math.Max(resp.ContentLength, 0);
                MemoryStream ms = new MemoryStream();
                byte[] buf = new byte[8192];
                using (Stream s = resp.GetResponseStream())
                {
                    int n;
                    while ((n = s.Read(buf, 0, buf.Length)) > 0)
                    {
                        ms.Write(buf, 0, n);
                        // Progress counts from startPos, but the returned array holds only the
                        // bytes received in this reply.
                        if (OnTransferProgress != null) OnTransferProgress(startPos + ms.Length);
                    }
                }
                return ms.ToArray();
            }
        }

        public XmlDocument MarkMessageRead(string id, string filename)
        {
            // An empty body makes this a POST with Content-Length 0.
            return requestOrThrow(createRequest("POST", "/messages/" + Uri.EscapeDataString(id) + "/read", "filename", filename), new byte[0]);
        }

        /// <summary>
        /// Отправляет сообщение частями не длиннее MaxChunkSize, начиная с байта sentBytesCount (докачка).
        /// Ответ ERROR пишется в журнал и дает null; замечания портала возвращаются в warningMsg.
        /// </summary>
        public XmlDocument PostMessage(string filename, string exchangeId, string mailTo, byte[] content, out string warningMsg, int sentBytesCount = 0, string subject = "")
        {
            warningMsg = "";
            // The progress total is the whole message, even when resuming.
            currentMsgSize = content.Length;
            XmlDocument resp = null;
            int offset = sentBytesCount;
            // do/while always sends at least one request, so an empty message, or a sentBytesCount
            // equal to its length, still posts one zero-length chunk.
            do
            {
                // Each chunk is MaxChunkSize (at least 1) or the remaining bytes, whichever is
                // smaller; e.g. 150000 bytes at 65536 go as 65536, 65536 and 18928.
                int len = Math.Min(Math.Max(MaxChunkSize, 1), content.Length - offset);
                byte[] chunk = new byte[len];
                Array.Copy(content, offset, chunk, 0, len);
                // Every chunk repeats the same message parameters; only offset changes between
                // requests.
                HttpWebRequest req = createRequest("POST", "/messages", "filename", filename, "exchangeId", exchangeId, "to", mailTo,
                    "subject", subject, "offset", offset.ToString(), "total", content.Length.ToString());
                resp = request(req, chunk);
                // The first ERROR stops the upload; the bytes accepted before it are the last
                // value passed to OnTransferProgress.
                if (resp.DocumentElement.Name == "ERROR")
                {
                    warningMsg = resp.DocumentElement.InnerText;
                    RennefenLogger.error("Портал не принял сообщение " + filename + ": " + warningMsg);
                    return null;
                }
                offset += len;
                if (OnTransferProgress != null) OnTransferProgress(offset);
            } while (offset < content.Length);
            // Only the final chunk's reply supplies the warning.
            warningMsg = XmlUtil.getAttrValue(resp.DocumentElement, "warning");
            return resp;
        }

        public XmlDocument getRegInfo(string subjectIdentifier, string abnType, bool withCerts)
        {
            // The registration and counterparty calls use request(), so an ERROR reply comes back
            // as a document instead of an exception, and callers must check the root name.
            return request(createRequest("GET", "/reginfo", "id", subjectIdentifier, "type", abnType, "certs", withCerts ? "true" : "false"), null);
        }

        public XmlDocument sendRegInfo(byte[] regInfoSigned)
        {
            return request(createRequest("POST", "/reginfo"), regInfoSigned);
        }

        public XmlDocument getContragentInfo(string abnType, string inn, string kpp)
        {
            return request(createRequest("GET", "/contragent", "type", abnType, "inn", inn, "kpp", kpp), null);
        }

        public XmlDocument getContragentNames(string abnType, string innList)
        {
            return request(createRequest("GET", "/contragentNames", "type", abnType, "inns", innList), null);
        }
    }
}
