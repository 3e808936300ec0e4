/*
 * Two clients for the certificate reissue service. ReissueCertPortalUtil uses plain HTTP against
 * ServiceURL: it posts a request document and returns the request GUID, then fetches the issued
 * certificate bytes by that GUID, turning an [ERROR] reply into an HttpPortalException with a
 * readable status message. ReissueCertServiceUtil wraps a generated WCF ReissueClient that
 * authenticates with login and password. Each of its calls goes through openClient, which reuses
 * an open channel, and closeClient shuts the channel down.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Windows;
using MelveLin.network;
using MelveLin.util;
using Courier.NET.engine;
using Courier.NET.GUI;
using System.IO;
using Courier.NET.ReissueService;

namespace Courier.NET.Services
{
    public class ReissueCertPortalUtil
    {
        public string ServiceURL;

        /// <summary>
        /// Returns the GUID text from the reply, or null on any failure; a portal error puts its
        /// message in portalErrorMsg, while other exceptions are logged and leave it empty.
        /// </summary>
        public string reissueCert(byte[] request, out string portalErrorMsg)
        {
            portalErrorMsg = "";

            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(ServiceURL + "/CertRequest/PostCertRequest");
                req.Method = "POST";
                req.KeepAlive = true;
                req.PreAuthenticate = true;

                WebResponse response = FNSPortalUtil.sendMultipartHTTPPost(req, "request.xml", request, null);
                var doc = FNSPortalUtil.processResult(response);
                // Only the first GUID element is read; a reply without one throws and ends in the
                // generic catch, returning null.
                return doc.GetElementsByTagName("GUID")[0].InnerText; // id - guid запроса
            }
            catch (HttpPortalException fnse)
            {
                portalErrorMsg = fnse.Message;
            }
            catch (Exception ex)
            {
                MelveLin.GUI.GenericArmGUI.getInstance();
                RennefenLogger.error("Ошибка отправки запроса на перевыпуск сертификата", ex);
            }

            return null;
        }

        /// <summary>
        /// Reads the whole reply into memory, then decodes it as Windows-1251 text only to test for
        /// an [ERROR] prefix; any other reply is returned as raw bytes. Failures from GetResponse
        /// propagate to the caller.
        /// </summary>
        public byte[] getCertIssueResponse(string id)
        {
            MemoryStream stream = new MemoryStream();

            HttpWebRequest req = FNSPortalUtil.getRequest(ServiceURL, "/CertRequest/GetIssuedCert", null);
            req.Headers.Add("GUID", id);
            WebResponse response = req.GetResponse();
            Stream rStream = response.GetResponseStream();
            int c;
            while ((c = rStream.ReadByte()) != -1)
            {
                stream.WriteByte((byte)c);
            }

            rStream.Close();
            byte[] result = stream.ToArray();

            string errorString = Encoding.GetEncoding(1251).GetString(result);
            if (errorString.StartsWith("[ERROR]"))
            {
                string error = errorString;
                // Status keywords are checked in this order and the first one found wins, so a
                // reply containing both RECEIVED and DECLINED gets the RECEIVED text; RECEIVED and
                // ACCEPTED share one message.
                if (errorString.Contains("RECEIVED"))
                {
                    error = "Принят - Ваш запрос находится в обработке. Пожалуйста, повторите попытку позже.";
                }
                else if (errorString.Contains("INPROGRESS"))
                {
                    error = "В работе - Ваш запрос находится в обработке. Пожалуйста, повторите попытку позже.";
                }
                else if (errorString.Contains("DEFERRED"))
                {
                    error = "Отложен - Ваш запрос отложен и ожидает оплаты счета.";
                }
                else if (errorString.Contains("DECLINED"))
                {
                    error = "Отказ - Ваш запрос аннулирован (причину можно уточнить, позвонив в УЦ).";
                }
                else if (errorString.Contains("ACCEPTED"))
                {
                    error = "Принят - Ваш запрос находится в обработке. Пожалуйста, повторите попытку позже.";
                }
                else
                {
                    // Skipping the first five characters drops the ERROR of the prefix itself, so
                    // this only matches a second ERROR, e.g. "[ERROR] ERROR x"; otherwise the raw
                    // reply text stays as the message.
                    if (errorString.Substring(5).Contains("ERROR"))
                    {
                        error = "Ошибка - К сожалению, при обработке запроса возникла ошибка. Пожалуйста, сформируйте новый запрос и отправьте повторно.";
                    }
                }

                // The detail is the text after the last ']', e.g. "[ERROR]DECLINED" gives
                // "DECLINED".
                throw new HttpPortalException(
                    error,
                    errorString.Substring(errorString.LastIndexOf("]") + 1),
                    response.Headers);
            }

            return result;
        }
    }

    public class ReissueCertServiceUtil
    {
        protected CourierEngine engine;
        protected CourierGUI gui;

        public string ServiceURL;
        public string login;
        public string password;

        public ReissueClient client { get; set; }

        /// <summary>
        /// Returns the cached client only while it is Opened. In any other state it is replaced by
        /// a fresh client for the "ReissuePort" endpoint configuration at ServiceURL, which carries
        /// login and password as user-name credentials. ServiceURL, login and password must be set
        /// before the first call.
        /// </summary>
        public ReissueClient openClient()
        {
            engine = CourierEngine.Instance;
            if (client != null && client.State == CommunicationState.Opened) return client;

            client = new ReissueClient("ReissuePort", ServiceURL);
            var org = engine.LocalOrganization;

            client.ClientCredentials.UserName.UserName = login;
            client.ClientCredentials.UserName.Password = password;

            return client;
        }

        public string reissueCert(byte[] request)
        {
            openClient();
            return client.reissueCertificate2(request).id;
        }

        public byte[] getCertIssueResponse(string id)
        {
            openClient();
            return client.getReissueResult(id);
        }

        public byte[] getInvoices(string id)
        {
            openClient();

            getInvoicesResponseReturn response = client.getInvoices(id);

            return response.invoices;
        }

        /// <summary>
        /// withLicense selects the Program account type; otherwise Certificate is used.
        /// </summary>
        public getPriceResponseReturn getPrice(DateTime certEndDate, bool withLicense)
        {
            openClient();

            getPriceRequest request = new getPriceRequest();
            request.certificateEndDate = certEndDate;
            request.typeAccount = withLicense ? accountType.Program : accountType.Certificate;

            return client.getPrice(request);
        }

        /// <summary>
        /// certificate wins when both flags are set; with neither, typeAccount is left unset.
        /// </summary>
        public getPriceResponseReturn getSelectedPrice(DateTime certEndDate, bool certificate, bool programm)
        {
            openClient();

            getPriceRequest request = new getPriceRequest();
            request.certificateEndDate = certEndDate;
            if (certificate)
                request.typeAccount = accountType.Certificate;
            else
                if (programm)
                    request.typeAccount = accountType.Program;

            return client.getPrice(request);
        }

        public byte[] getReissueResult(string id)
        {
            openClient();

            return client.getReissueResult(id);
        }

        /// <summary>
        /// Closes only from the Opened, Opening or Created states; any exception is logged as a
        /// warning instead of thrown.
        /// </summary>
        public void closeClient()
        {
            try
            {
                if (client.State == CommunicationState.Opened || client.State == CommunicationState.Opening || client.State == CommunicationState.Created)
                {
                    client.Close();
                }
            }
            catch (Exception e)
            {
                RennefenLogger.warn("Ошибка закрытия клиентского канала: " + e.Message);
            }
        }
    }
}
