/*
 * Builds HTTP requests to portal services, posts one file as multipart/form-data and turns the
 * replies into text or XML. sendMultipartHTTPPost assembles the whole body in memory before
 * writing it, so the exact length is known up front. Server errors that carry a body come back as
 * HttpPortalException, with the body text attached. processResult and readText both consume and
 * close the response, so a response can be read only once. readText is also the text reader used
 * by SOEDHttpPortalClient and by the error path of sendMultipartHTTPPost.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using MelveLin.util;

namespace MelveLin.network
{
    /// <summary>
    /// Запросы к HTTP-сервисам (портал перевыпуска сертификатов, сайт ФСС): отправка файла формой multipart/form-data
    /// и разбор ответа. Ответ-ошибка - текст, начинающийся с "[ERROR]", либо XML с корнем ERROR.
    /// </summary>
    public static class FNSPortalUtil
    {
        public static HttpWebRequest getRequest(string serviceUrl, string path, X509Certificate clientCert)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(serviceUrl.TrimEnd('/') + path);
            req.Method = "GET";
            // A null certificate means the request is sent without client-certificate
            // authentication.
            if (clientCert != null)
                req.ClientCertificates.Add(clientCert);
            return req;
        }

        /// <summary>
        /// Отправляет content как файл filename (поле формы "file") и поля fields (может быть null)
        /// </summary>
        public static WebResponse sendMultipartHTTPPost(HttpWebRequest req, string filename, byte[] content, NameValueCollection fields)
        {
            // The boundary is ten dashes plus the current tick count in hexadecimal, so each call
            // gets a fresh value unless two calls fall on the same tick.
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            req.Method = "POST";
            req.ContentType = "multipart/form-data; boundary=" + boundary;
            MemoryStream body = new MemoryStream();
            // UTF-8 without a byte-order mark, so no BOM bytes appear before the first boundary
            // line.
            Encoding utf8 = new UTF8Encoding(false);
            if (fields != null)
            {
                // Each form field becomes its own part, and all of them are placed before the file
                // part.
                foreach (string key in fields.AllKeys)
                {
                    byte[] part = utf8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + key + "\"\r\n\r\n" + fields[key] + "\r\n");
                    body.Write(part, 0, part.Length);
                }
            }
            // The file part is always named "file" and declared as application/octet-stream,
            // whatever its content.
            byte[] head = utf8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + filename
                + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(head, 0, head.Length);
            body.Write(content, 0, content.Length);
            // CRLF ends the file bytes, then the boundary followed by "--" closes the form.
            byte[] tail = utf8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(tail, 0, tail.Length);

            // The body is already complete in memory, so its exact length can be set before
            // GetRequestStream, which must come first.
            req.ContentLength = body.Length;
            using (Stream s = req.GetRequestStream())
                body.WriteTo(s);
            try
            {
                return req.GetResponse();
            }
            catch (WebException e)
            {
                // Failures with no HTTP response rethrow the original WebException unchanged.
                if (e.Response == null) throw;
                // An error status with a body becomes HttpPortalException carrying the status
                // message and the body text; readText closes the error response.
                string text = readText(e.Response);
                throw new HttpPortalException("Сервер ответил ошибкой: " + e.Message + "\r\n" + text, text, e.Response.Headers);
            }
        }

        /// <summary>
        /// Разбирает XML-ответ сервиса; ответ-ошибку превращает в HttpPortalException
        /// </summary>
        public static XmlDocument processResult(WebResponse response)
        {
            string text = readText(response);
            // Text errors look like "[ERROR] message"; the message is what follows the last ']',
            // so "[ERROR] bad [x] input" yields "input".
            if (text.StartsWith("[ERROR]"))
                throw new HttpPortalException(text.Substring(text.LastIndexOf("]") + 1).Trim(), text, response.Headers);
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities named in
            // the reply.
            doc.XmlResolver = null;
            doc.LoadXml(text);
            // A well-formed XML reply whose root is ERROR also becomes an exception, with its
            // inner text as the message.
            if (doc.DocumentElement.Name == "ERROR")
                throw new HttpPortalException(doc.DocumentElement.InnerText, text, response.Headers);
            return doc;
        }

        /// <summary>
        /// Текст ответа в кодировке из Content-Type (windows-1251, если она не указана)
        /// </summary>
        internal static string readText(WebResponse response)
        {
            // Code page 1251 is the fallback when Content-Type names no charset or names one the
            // runtime does not know.
            Encoding enc = Encoding.GetEncoding(1251);
            string type = response.ContentType ?? "";
            int cs = type.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
            if (cs >= 0)
            {
                // Takes the text after "charset=" up to the next ';' and strips quotes and spaces,
                // e.g. "text/xml; charset=\"utf-8\"; x=1" gives utf-8; an unknown name throws
                // ArgumentException, which keeps the fallback.
                try { enc = Encoding.GetEncoding(type.Substring(cs + 8).Split(';')[0].Trim('"', ' ')); } catch (ArgumentException) { }
            }
            MemoryStream ms = new MemoryStream();
            using (Stream s = response.GetResponseStream())
                ZipUtils.copyStream(s, ms);
            // The response is closed here, so callers must not read it again.
            response.Close();
            return enc.GetString(ms.ToArray());
        }
    }
}
