/*
 * Finds an organization's unrevoked, unexpired certificates whose subject fails checkFor63Fz,
 * warns the user about them and takes each chosen one through a reissue request. warnAboutOldFZ
 * drives the flow: getOldNon636FzCerts selects the certificates, then GeneratePartOne or
 * generateCustomPartTwo renders an HTML template into tmp/page.htm. The dialogs then display that
 * same file, so each page must be written before the dialog that shows it. htmlListFormat fills
 * the template's certificate list with prices fetched through the shared issue client. The
 * certToReissue field carries the certificate being processed from the selection loop to the
 * request forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MelveLin.util;
using Courier.NET.DB;
using MelveLin;
using Courier.NET.GUI;
using Courier.NET.Services;
using Courier.NET.ReissueService;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace Courier.NET.engine
{
    public class FZ63CertHandleHelper
    {
        /// <summary>
        /// Set anew for each certificate chosen in warnAboutOldFZ and read by the parameterless
        /// showCerReqForm; after the loop it holds only the last chosen certificate.
        /// </summary>
        public X509Certificate2 certToReissue;

        /// <summary>
        /// One reissue service client shared by all price lookups; htmlListFormat sets its address
        /// and credentials from settings on every call and closes it at the end of the list.
        /// </summary>
        ReissueCertServiceUtil issue = new ReissueCertServiceUtil();

        //возвращает список старых сертификатов 
        public HashSet<X509Certificate2> getOldNon636FzCerts(CourierAbonent localOrganization)
        {
            HashSet<X509Certificate2> x509Certificates = new HashSet<X509Certificate2>();
            List<Dictionary<string, object>> list = null;
            // The cutoff is the start of the current day, not the current time.
            DateTime now = DateTime.Today;

            // Rows come from every user belonging to the organization, and only certificates
            // without a revoke date are kept; the certificate itself is read from the CERT_FILE
            // bytes.
            list = DBHelper.executeQuery("SELECT CERT_COMPANY, CERT_SIGN_FIO, CERT_FILE, CERT_END_DATE FROM CERTIFICATES " +
                "WHERE CERT_END_DATE>@param1 AND CERT_REVOKE_DATE IS NULL AND CERT_USER_ID IN (SELECT USER_ID FROM USERS WHERE USER_ABN_ID=@param2)", new object[] { now, localOrganization.Id });
            if (list.Count > 0)
            {
                foreach (Dictionary<string, object> item in list)
                {
                    byte[] val = item["CERT_FILE"] as byte[];
                    X509Certificate2 cert = CryptUtils.getCertFromBytes(val);
                    // Any exception while checking one certificate just skips it, so a single
                    // unreadable entry does not stop the scan.
                    try
                    {
                        if (!checkFor63Fz(cert))
                        {
                            // A certificate is kept when the request store has no entry for its
                            // thumbprint, or has one whose status differs from the installed
                            // status; only an already installed reissue hides it.
                            if ((!Services.CertRequestStore.IsContains(cert.Thumbprint, true)) || (Services.CertRequestStore.cerStatus(Services.CertRequestStore.getCertNode(cert.Thumbprint, true)) != "Установлен"))
                            {
                                x509Certificates.Add(cert);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Empty when the query returns no rows or every certificate was filtered out.
            return x509Certificates;
        }

        //проверить все сертификаты организации и вывести список старых
        public void warnAboutOldFZ(CourierGUI gui, CourierAbonent localOrganization)
        {
            //без утилиты перевыпуска работа не выполняется
            if (!File.Exists(Application.StartupPath + "\\GenReissueRequest.exe")) return;

            HashSet<X509Certificate2> oldNon63FZCerts = getOldNon636FzCerts(localOrganization);
            //в сертификатах есть старые
            if (oldNon63FZCerts.Count > 0)
            {
                //покажем окно с информацией
                GeneratePartOne(localOrganization, oldNon63FZCerts);

                string info = "В вашем ПО используется сертификат(ы) ключа проверки электронной подписи старого образца!";
                // The dialog loads tmp/page.htm, which GeneratePartOne has just written, so that
                // call must stay before this one.
                using (ModalWebDialog popup = new ModalWebDialog())
                {
                    popup.init(null, info, Application.StartupPath + "/tmp/page.htm", "Перевыпустить СКП", "Отмена запроса", 700, 350);
                    popup.ShowDialog();
                    if (popup.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        List<CourierCert> selectedCerts = new List<CourierCert>();
                        // The chooser is limited to the thumbprints of the old certificates found
                        // above. Its show-all label and panel are hidden and disabled, so the list
                        // cannot be widened.
                        using (ChooseCertForm cerInstance = new ChooseCertForm()
                                                            {
                                                                showExtraColumnInfo = true,
                                                                certsToDisplay = ((IEnumerable<X509Certificate2>)oldNon63FZCerts).Select(c => { return c.Thumbprint; }).ToList()
                                                                
                                                            })
                        {                                                               
                            cerInstance.showAllCertsLabel.Visible = false;
                            cerInstance.panel3.Visible = false;
                            cerInstance.showAllCertsLabel.Enabled = false;
                            cerInstance.panel3.Enabled = false;
                            (cerInstance).CertList.Columns.Add("Статус запроса", -2);
                            ((cerInstance).Width) += 150;
                            // A null result skips the whole reissue loop.
                            selectedCerts = cerInstance.chooseCertificates("Выберите сертификат для перевыпуска", true);
                        }
                        if (selectedCerts != null)
                        {
                            
                            //выпускаем все классом
                            foreach (CourierCert cert in selectedCerts)
                            {
                                // The stored certificate is rebuilt from the chosen entry's file.
                                // The page is then regenerated for this single certificate, so the
                                // next form shows only its prices.
                                certToReissue = new X509Certificate2(cert.CertFile);
                                generateCustomPartTwo(localOrganization, new HashSet<X509Certificate2>() { certToReissue });
                                info = "Запрос на формирование КСКПЭП";
                                using (ReissueCertInfoForm tmp = new ReissueCertInfoForm())
                                {
                                    // The confirmation form receives this helper instance and
                                    // shows tmp/page.htm, which generateCustomPartTwo has just
                                    // overwritten.
                                    tmp.FZ63 = this;
                                    tmp.initRCIF(null, info, Application.StartupPath + "/tmp/page.htm", "Подтверждение запроса", "Отмена", 1100, 600);
                                    if (tmp.ShowDialog() == DialogResult.OK)
                                    {
                                        // isProgramm selects the account type passed on: Program
                                        // when set, otherwise the default Certificate.
                                        if (tmp.isProgramm)
                                        {
                                            //показываем форму сгенерировать лицензию
                                            showCerReqForm(cert, "Program");
                                        }
                                        else
                                        {
                                            showCerReqForm(cert);
                                        }
                                    }
                                }
                            }
                           
                        }
                    }
                }
            }  
        }

        private void GeneratePartOne(CourierAbonent localOrganization, HashSet<X509Certificate2> oldNon63FZCerts)
        {
            // The template path is adjusted for the subscriber type. The file is read and written
            // in the Windows-1251 code page.
            string fPath = CourierEngine.Instance.getAbnTypeRelatedFileName(Application.StartupPath + "/html/non63FZCertsInfo.htm");

            StreamReader infile = new StreamReader(fPath, Encoding.GetEncoding(1251));
            StringBuilder builder = new StringBuilder(infile.ReadToEnd());
            string help = builder.ToString();
            infile.Close();


            // The output page is overwritten on every call.
            StreamWriter outfile = new StreamWriter(Application.StartupPath + "/tmp/page.htm", false, Encoding.GetEncoding(1251));

            // The text from the partTwo div up to the next "&nbsp;</div>" is cut out, so only part
            // one remains in the written page.
            int pos_begin = help.IndexOf("<div id=\"partTwo\">");
            // The template must contain the partTwo marker: if it is absent, pos_begin is -1 and
            // this IndexOf throws ArgumentOutOfRangeException. The closing &nbsp;</div> survives
            // because the removal stops just before it. For example, begin 100 and end 250 remove
            // the 150 characters at positions 100 to 249.
            int pos_end = help.IndexOf("&nbsp;</div>", pos_begin);
            string final = help.Remove(pos_begin, pos_end - pos_begin);

            outfile.Write(final);

            outfile.Close();
        }

        //формирует 2ю часть страницы                                                                         
        public void GeneratePartTwo(CourierAbonent localOrganization, HashSet<X509Certificate2> oldNon63FZCerts)
        {
            string fPath = CourierEngine.Instance.getAbnTypeRelatedFileName(Application.StartupPath + "/html/non63FZCertsInfo.htm");

            StreamReader infile = new StreamReader(fPath, Encoding.GetEncoding(1251));
            StringBuilder builder = new StringBuilder(infile.ReadToEnd());

            double temp;

            // Lists all given certificates without license prices; the total returned through temp
            // is not used here.
            builder.Replace("###certlist###", htmlListFormat(oldNon63FZCerts, false, out temp, localOrganization.Name));
            // The remaining placeholders are cleared so they do not show in the page. Each key
            // must match the template text exactly, or the replacement does nothing.
            builder.Replace("###additionalCancelInfo####", "");
            builder.Replace("###stringInHead###", "");
            builder.Replace("###stringInHead2###", "");

            string help = builder.ToString();
            infile.Close();

            StreamWriter outfile = new StreamWriter(Application.StartupPath + "/tmp/page.htm", false, Encoding.GetEncoding(1251));

            // Here the partOne section is cut instead, so only part two remains; the marker rules
            // described in GeneratePartOne apply here too.
            int pos_begin = help.IndexOf("<div id=\"partOne\">");
            int pos_end = help.IndexOf("&nbsp;</div>", pos_begin);
            string final = help.Remove(pos_begin, pos_end - pos_begin);

            outfile.Write(final);

            outfile.Close();
        }

        //вызов формы создания запроса для проводника
        delegate void delegate_ShowCerReqForm();

        private void showCerReqForm()
        {
            using (CertRequestForm cerReqForm = new CertRequestForm())
            {
                // certToReissue must be set before this call. The stored certificate record is
                // looked up by that certificate's thumbprint in CERT_SIGN_STAMP.
                CourierCert oldcert = CourierCert.get<CourierCert>("CERT_SIGN_STAMP=@param1", certToReissue.Thumbprint);
                cerReqForm.setCertToReissue(oldcert);
                cerReqForm.ShowDialog();
            }
        }

        /// <summary>
        /// Unlike the parameterless overload, this uses the given record directly and also sets the
        /// account type, which defaults to Certificate.
        /// </summary>
        private void showCerReqForm(CourierCert cert, string accountType = "Certificate")
        {
            using (CertRequestForm cerReq = new CertRequestForm())
            {
                cerReq.oldCert = cert;
                cerReq.accountType = accountType;
                cerReq.chooseCert.Enabled = false;//скрыть кнопку выбора ключа, текущий комплект выбран!
                cerReq.setCertToReissue(cert);
                cerReq.ShowDialog();
            }
        }

        /// <summary>
        /// This is a substring test on the whole subject text, not on attribute names. It returns
        /// true when both SN and G occur anywhere in it; a subject containing SN= and G= passes,
        /// and one with neither fails.
        /// </summary>
        public bool checkFor63Fz(System.Security.Cryptography.X509Certificates.X509Certificate cert)
        {
            return (cert.Subject.Contains("SN") && cert.Subject.Contains("G"));
        }

        /// <summary>
        /// Builds one HTML paragraph per certificate with its reissue price, plus a license price
        /// paragraph when showProgrammPrice is set. summ adds pr.total only for certificates whose
        /// lookup succeeded. For example, price 1000 and nds 200 display a total of 1200, while
        /// summ grows by whatever total the service returns.
        /// </summary>
        public string htmlListFormat(IEnumerable<System.Security.Cryptography.X509Certificates.X509Certificate2> certs, bool showProgrammPrice, out double summ, string orgName)
        {
            issue.ServiceURL = CourierEngine.Instance.getSetting("OnlineService", "ReissueCertServiceURL", "http://soap-uc.example:8080/reissuecert/ReissueService");
            issue.login = CourierEngine.Instance.getSetting("OnlineService", "ReissueCertLogin", "username");
            issue.password = CourierEngine.Instance.getSetting("OnlineService", "ReissueCertPassword", "password");
            // A null list yields an empty string and a zero sum, but the service settings above
            // are still applied.
            if (certs == null)
            {
                summ = 0;
                return "";
            }

            StringBuilder builder = new StringBuilder();
            summ = 0;

            foreach (X509Certificate2 item in certs)
            {
                Dictionary<string, string> dictionary = ASN1Parser.parse(item.Subject);
                //что бы не было вылетов, если сертификат выпущен не через in
                try
                {

                    // Reissue price for a certificate, based on its expiry date.
                    getPriceResponseReturn pr = getCertReissueCost(item, true);
                    builder.Append("<p style=\"color:black\">" +
                                   "С учетом персональной скидки стоимость выпуска КСКПЭП <b>" + ASN1Parser.getName(dictionary) + "</b>, " + item.NotBefore.ToShortDateString() + " - " + item.NotAfter.ToShortDateString() + " \r\n" +
                                   " сроком действия <b>1 год</b> составит: <span style='color:blue'>Всего: " + (pr.nds + pr.price) + " из них: цена " + pr.price + " рублей, НДС: " + pr.nds + " рублей</span></p>");
                    if (showProgrammPrice)
                    {
                        // A failure in the license lookup lands in the same catch block. The
                        // certificate paragraph already appended stays, the red notice is added
                        // after it, and summ is not increased.
                        builder.Append(getLicHtmlString(item, orgName));
                    }



                    summ = summ + pr.total;
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and replaced by a notice with no price, and the
                    // loop continues with the next certificate.
                    ComitaLogger.error("Ошибка получения ценника на перевыпуск сертификата", ex);
                    builder.Append("<p style=\"color:black\">С учетом персональной скидки стоимость выпуска КСКПЭП <b>" + ASN1Parser.getName(dictionary) + "</b>, " + item.NotBefore.ToShortDateString() + " - " + item.NotAfter.ToShortDateString() + " \r\n <span style='color:red'>Позвоните в ПРИМЕР-СЕРВИС, чтобы узнать стоимость перевыпуска этого сертификата!</span></p>");
                }

            }
            // Closes the shared client once every certificate has been priced; the next
            // htmlListFormat call configures it again.
            issue.closeClient();
            return builder.ToString();
        }

        //из-за экономии будем использовать как и info клиента
        private getPriceResponseReturn getCertReissueCost(X509Certificate2 cert, bool certificate, bool programm = false) //in - true, если InfoClisni - false
        {


            // Passes the expiry date and both flags to the service: certificate prices use true
            // and false, license prices use false and true.
            return issue.getSelectedPrice(cert.NotAfter, certificate, programm);
        }


        //формирует 2ю часть страницы, но смотрит сразу не на все сертификаты, а только те, по которым будем выпускать и дополнительно отображает стоимость лицензии 
        public void generateCustomPartTwo(CourierAbonent localOrganization, HashSet<X509Certificate2> oldNon63FZCerts)
        {
            string fPath = CourierEngine.Instance.getAbnTypeRelatedFileName(Application.StartupPath + "/html/non63FZCertsInfo.htm");

            StreamReader infile = new StreamReader(fPath, Encoding.GetEncoding(1251));
            StringBuilder builder = new StringBuilder(infile.ReadToEnd());

            double temp;

            // Same as GeneratePartTwo, except that license prices are included and the
            // placeholders receive the license wording instead of empty text.
            builder.Replace("###certlist###", htmlListFormat(oldNon63FZCerts, true, out temp, localOrganization.Name));
            builder.Replace("###additionalCancelInfo####", "Возможной является отмена приобретения лицензий на ПО.<br/>\r\n" +
                              "                              Заказчик обязан проинформировать ЗАО «ПРИМЕР-СЕРВИС» письменно с указанием причины,<br/>\r\n" +
                              "                              если намерен произвести отмену приобретения лицензий на ПО.");
            builder.Replace("###stringInHead###", " и продление лицензии на ПО на срок действия КСКПЭП");
            builder.Replace("###stringInHead2###", " и предоставлению лицензий на программное обеспечение (далее ПО)");

            string help = builder.ToString();
            infile.Close();

            // Overwrites the page that GeneratePartOne wrote, so the confirmation form shows this
            // version.
            StreamWriter outfile = new StreamWriter(Application.StartupPath + "/tmp/page.htm", false, Encoding.GetEncoding(1251));

            int pos_begin = help.IndexOf("<div id=\"partOne\">");
            int pos_end = help.IndexOf("&nbsp;</div>", pos_begin);
            string final = help.Remove(pos_begin, pos_end - pos_begin);

            outfile.Write(final);

            outfile.Close();
        }

        //для страницы, где будем отображать стоимость лицензий на сертификаты
        private string getLicHtmlString(X509Certificate2 item, string ogrName)
        {
            // Only the base price is shown for the license, without the tax part. A service error
            // here propagates to the catch block in htmlListFormat.
            getPriceResponseReturn pr = getCertReissueCost(item, false, true);
            return "<p style=\"color:black;\">" +
                   "С учетом персональной скидки стоимость продления лицензии на ПО на <b>1 год</b> для <b>" + ogrName + "</b> составит: " +
                    "<span style=\"color:blue\"><b>" + pr.price +
                    "</b></span> рублей" +
                    "</p>";
        }
    }
}
