/*
 * Checks counterparties listed in an XML file against the FNSNDSCAWS2 web service and reports
 * those whose returned state is not Item0. checkContragents reads the stream with one XmlReader
 * and repeatedly calls extractContrAgents to pull the next batch of requests, each with a distinct
 * INN, KPP and date. It sends each batch through checkFnsNdsFormatResponse and checkFnsNds,
 * collects the failures and offers to save them as CSV. The WCF client and channel are static and
 * shared: initClient builds or reopens them, and setProxy applies the proxy address and
 * credentials while the client is built. checkContragents closes and discards both in its finally
 * block so the next check starts fresh, while the proxy password stays in static state between
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Courier.NET.FNSNDS2;
using Courier.NET.GUI;
using MelveLin.GUI;
using Courier.NET.engine;
using MelveLin.util;
using System.IO;
using System.Security.Cryptography;
using Courier.NET.updates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;

namespace Courier.NET.Utils
{
    public static class FnsNboChecker
    {
        /// <summary>ИНН "своей" стороны проверяемого файла; не задан - ИНН текущей организации.</summary>
        public static string myINN;



        /// <summary>
        /// Shared by every check; initClient replaces it when it is null or Faulted, Closing or
        /// Closed, and each checkContragents call closes it and sets it to null at the end.
        /// </summary>
        private static FNSNDSCAWS2_PortClient client = null;
        /// <summary>
        /// Created from the client's channel factory only while null, so it must be reset together
        /// with client; checkContragents does both in its finally block.
        /// </summary>
        private static FNSNDSCAWS2_Port channel = null;

        /// <summary>
        /// Texts for the service response states, looked up by the number after "Item" in the
        /// state's enum name, so the order must match the numbers 0 to 12.
        /// </summary>
        private static string[] ResponseStates = new string[]
        {
            "0 - Налогоплательщик зарегистрирован в ЕГРН и имел статус действующего в указанную дату",
            "1 - Налогоплательщик зарегистрирован в ЕГРН, но не имел статус действующего в указанную дату",
            "2 - Налогоплательщик зарегистрирован в ЕГРН",
            "3 - Налогоплательщик с указанным ИНН зарегистрирован в ЕГРН, КПП не соответствует ИНН или не указан",
            "4 - Налогоплательщик с указанным ИНН не зарегистрирован в ЕГРН",
            "5 - Некорректный ИНН",
            "6 - Недопустимое количество символов ИНН",
            "7 - Недопустимое количество символов КПП",
            "8 - Недопустимые символы в ИНН",
            "9 - Недопустимые символы в КПП",
            "10 - КПП не должен использоваться при проверке ИП",
            "11 - некорректный формат даты",
            "12 - некорректная дата (ранее 01.01.1991 или позднее текущей даты)"
        };

        private static string[] FLResponseStates = new string[]
        {
            "Налогоплательщик зарегистрирован в ЕГРН и имел статус действующего в интервале ± 6 дней от даты запроса.",
            "Налогоплательщик зарегистрирован в ЕГРН, но не имел статус действующего в интервале ± 6 дней от даты запроса.",
            "Налогоплательщик зарегистрирован в ЕГРН.",
            "Налогоплательщик с указанным ИНН не зарегистрирован в ЕГРН."
        };

        /// <summary>
        /// Kept for the whole process; cleared after a proxy authentication error so that the next
        /// prompt starts without the rejected password.
        /// </summary>
        private static string proxyPwd = "";
        /// <summary>
        /// Set once the saved password from settings has been read, so it is read at most once per
        /// process; every later setProxy call with a login goes to the password prompt.
        /// </summary>
        private static bool storedProxyPwdUsed = false;

        /// <summary>
        /// Sends one batch in a single NdsRequest2 call and returns the per-entry results; any
        /// failure is logged and rethrown so checkContragents can mark it fatal.
        /// </summary>
        private static NdsResponse2NP[] checkFnsNds(List<NdsRequest2NP> agents)
        {
            NdsResponse2NP[] res = null;
            try
            {

                initClient();
                NdsRequest2Response resp = channel.NdsRequest2(new NdsRequest2Request(agents.ToArray()));
                res = resp.NdsResponse2.NP;
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка проверки контрагентов", e);
                throw e;
            }
            return res;
        }

        private static void initClient()
        {
            // A WCF client that has failed or been closed cannot be reused, so a new one is built;
            // the endpoint URL comes from the FNSNDSUrl setting, with a built-in default.
            if (client == null || client.State == CommunicationState.Faulted || client.State == CommunicationState.Closing || client.State == CommunicationState.Closed)
            {
                GenericArmGUI.getInstance().setProxySettings();
                client = new FNSNDSCAWS2_PortClient("FNSNDSCAWS2_Port", CourierEngine.Instance.getSetting("OnlineService", "FNSNDSUrl", "http://npchk.nalog.ru/FNSNDSCAWS_2"));
                // Runs only after client is assigned, because setProxy reads its binding and sets
                // its credentials.
                setProxy();
            }
            // A newly built client is still in the Created state and is opened here; an already
            // open one is left as is.
            if (client.State != CommunicationState.Opened)
            {
                client.Open();
            }

            if (channel == null)
            {
                channel = client.ChannelFactory.CreateChannel();
            }
        }


        /// <summary>
        /// Applies the proxy from the Updater settings only when AdvancedProxyConfig and UseProxy
        /// are on and the address is neither empty nor "SYSTEM"; otherwise only
        /// UpdatesLoader.setProxySettings runs. Binding errors are logged as warnings and do not
        /// stop the credential setup below.
        /// </summary>
        private static void setProxy()
        {
            var eng = CourierEngine.Instance;
            UpdatesLoader.setProxySettings();
            if (eng.getBoolSetting("OnlineService", "AdvancedProxyConfig", false))
            {
                bool useProxy = eng.getBoolSetting("Updater", "UseProxy", false);
                string proxyAddress = eng.getSetting("Updater", "Proxy", "");
                if (useProxy && proxyAddress != "" && proxyAddress != "SYSTEM")
                {
                    // пытаемся проставить в биндинг прокси
                    try
                    {
                        var httpEl = client.Endpoint.Binding.CreateBindingElements().Where(el => el is HttpTransportBindingElement).FirstOrDefault() as HttpTransportBindingElement;
                        if (httpEl != null)
                        {
                            httpEl.UseDefaultWebProxy = false;
                            // new Uri throws on a malformed address, which ends in the catch below
                            // as a warning.
                            httpEl.ProxyAddress = new Uri(proxyAddress);
                        }
                        else
                        {
                            HttpTransportBindingElement httpBindEl = new HttpTransportBindingElement()
                            {
                                UseDefaultWebProxy = false,
                                ProxyAddress = new Uri(proxyAddress)
                            };
                            client.Endpoint.Binding.CreateBindingElements().Add(httpBindEl);
                        }
                    }
                    catch (Exception e)
                    {
                        RennefenLogger.warn("Ошибка при попытке автоматической настройки привязки сервиса ФНС к прокси: " + e.Message);
                    }
                    string login = Properties.Settings.Default.WebProxyLogin;
                    // Credentials are set only when a proxy login is configured.
                    if (!string.IsNullOrEmpty(login))
                    {
                        // On the first pass the saved password is decoded with
                        // DBLoginForm.getPassword; afterwards the user is prompted, with login and
                        // password passed by ref, so whatever the prompt leaves in them is used
                        // below.
                        if (string.IsNullOrEmpty(proxyPwd) && !storedProxyPwdUsed)
                        {
                            proxyPwd = DBLoginForm.getPassword(Properties.Settings.Default.WebProxyPwd);
                            storedProxyPwdUsed = true;
                        }
                        else
                        {
                            bool save = true;
                            UpdatesLoader.askForProxyPassword(ref login, ref save, ref proxyPwd);
                           
                        }
                        client.ClientCredentials.UserName.UserName = login;
                        client.ClientCredentials.UserName.Password = proxyPwd;
                    }
                }
            }
        }


        /// <summary>
        /// Keeps only the responses whose State is not Item0, the one state the code treats as a
        /// pass; an empty list means every entry in the batch passed.
        /// </summary>
        private static List<NdsResponse2NP> checkFnsNdsFormatResponse(List<NdsRequest2NP> agents)
        {
            List<NdsResponse2NP> badAgents = new List<NdsResponse2NP>();
            NdsResponse2NP[] resp = checkFnsNds(agents);
            foreach (NdsResponse2NP r in resp)
            {
                if (r.State != Courier.NET.FNSNDS2.NdsResponse2NPState.Item0)
                {
                    badAgents.Add(r);
                }
            }
            return badAgents;
        }

        /// <summary>
        /// Same check when the caller does not need the counterparty count.
        /// </summary>
        public static bool checkContragents(Stream stream, string fname, out bool isFatalError)
        {
            int contrCount;
            return checkContragents(stream, fname, out isFatalError, out contrCount);
        }

        /// <summary>
        /// The same check; contrCount gives the number of counterparties sent for checking.
        /// </summary>
        public static bool checkContragents(Stream stream, string fname, out bool isFatalError, out int contrCount)
        {
            // Returns true only when every batch was checked and no entry failed; cancelling
            // returns false with isFatalError still false, and any exception returns false with
            // isFatalError true.
            isFatalError = false;
            contrCount = 0;
            try
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    // The client is opened before any reading, so connection and proxy errors
                    // occur before the progress form is shown.
                    initClient();
                    fname = Path.GetFileName(fname);
                    // Date used for entries that appear before any ДатаСчФПрод attribute;
                    // extractContrAgents updates it by ref, so the last date read carries over
                    // into the next batch.
                    DateTime lastInvoiceDate = DateTime.Now;
                    long total = 0;
                    int maxNum = CourierEngine.Instance.getIntSetting("NOFormat", "FNSNDSBatchSize", 1000);
                    // Each call continues from where the reader stopped, so the batches cover the
                    // file in order; an empty batch means the end of the input was reached.
                    List<NdsRequest2NP> agents = extractContrAgents(reader, maxNum, ref lastInvoiceDate);
                    total += agents.Count;
                    contrCount = (int)total;

                    List<NdsResponse2NP> respItems = new List<NdsResponse2NP>();
                    GenericArmGUI.showProgressForm("Проверка контрагентов", -1);
                    GenericArmGUI.showSubProgress(fname);
                    while (agents.Count > 0)
                    {
                        respItems.AddRange(checkFnsNdsFormatResponse(agents));
                        // Cancellation is checked only between batches, after the current batch's
                        // reply has arrived.
                        bool cancel = GenericArmGUI.showProgressFormWithCancel("Проверка контрагентов: " + respItems.Count + " ошибок в " + total + " проверенных", -1);
                        if (cancel)
                        {
                            // прерываем выполнение
                            return false;
                        }
                        agents = extractContrAgents(reader, maxNum, ref lastInvoiceDate);
                        total += agents.Count;
                        contrCount = (int)total;
                    }

                    if (respItems.Count > 0)
                    {

                        if (CourierGUI.Instance.showErrorDlg(respItems.Count + " контрагентов в файле " + fname + " не прошли проверку через сервис ФНС. Сохранить список в файл?"))
                        {
                            // The suggested name joins the prefix and the input's base name with
                            // no separator, e.g. report.xml gives bad_contragentsreport.csv.
                            string fileName = GenericArmGUI.showSaveFileDlg("Выберите файл для сохранения результатов проверки", "Файлы CSV|*.csv", "bad_contragents" + Path.GetFileNameWithoutExtension(fname) + ".csv");
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                StringBuilder sb = new StringBuilder();
                                foreach (var contr in respItems)
                                {
                                    // One semicolon-separated line per failure: INN, KPP, the date
                                    // as sent, and the state text.
                                    sb.AppendLine(contr.INN + ";" + contr.KPP + ";" + contr.DT + ";" + getErrorMsgFromState(contr));
                                }
                                // Code page 1251 stores the Cyrillic state texts as single bytes.
                                File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1251));
                            }
                        }
                    }
                    return respItems.Count == 0;
                }
            }
            catch (Exception e)
            {
                isFatalError = true;
                string eMsg = e.Message;
                // Proxy authentication failures are recognised from the message text: the 407 code
                // or the English or Russian wording.
                if (eMsg.Contains("(407)") || eMsg.Contains("Proxy Authentication Required") || eMsg.Contains("Требуется аутентификация посредника"))
                {
                    CourierGUI.Instance.showErrorMessage("Возникла ошибка, скорее всего связанная с прокси." +
                        "Если Вы вводили пароль к прокси, попробуйте это сделать еще раз. " + 
                        "Также, можете проверить режим авторизации на прокси в настройках АРМ.", e);
                    // указали неправильный пароль, нужно очистить сохраненный
                    proxyPwd = "";
                    
                }
                else
                {
                    CourierGUI.Instance.showErrorMessage("Ошибка проверки контрагентов (возможно, проблемы с сетью или настройкой прокси?)", e);
                }
                return false;
            }
            finally
            {
                // Close may throw on a faulted client; that is ignored because both fields are
                // reset anyway, which makes initClient build a new client and channel on the next
                // check.
                try
                {
                    client.Close();

                }
                catch { }
                client = null;
                channel = null;
            }
        }

        /// <summary>
        /// Maps the enum name to its text: state Item3 gives "Item3", Substring(4) gives "3", and
        /// ResponseStates[3] is returned. If parsing or indexing fails, the raw enum name is
        /// returned instead.
        /// </summary>
        private static string getErrorMsgFromState(NdsResponse2NP resp)
        {
            string state = resp.State.ToString();
            try
            {
                int stateValue = int.Parse(state.Substring(4));
                state = ResponseStates[stateValue];
            }
            catch { }
            return state;
        }



        /// <summary>
        /// Reads elements from the current reader position until maxNum requests have been added or
        /// the input ends. The date from the latest ДатаСчФПрод attribute applies to every
        /// following СведЮЛ and СведФЛ element. Entries with the own INN are skipped, and
        /// duplicates are dropped only within this call, because addedContrs is new on each call.
        /// </summary>
        private static List<NdsRequest2NP> extractContrAgents(XmlReader reader, int maxNum, ref DateTime lastDate)
        {
            List<NdsRequest2NP> res = new List<NdsRequest2NP>();
            string currInvoiceDate = lastDate.ToString("dd.MM.yyyy");
            int curr = 0;
            // Uses myINN when it is set, otherwise the local organization's code.
            string myInn = string.IsNullOrEmpty(myINN) ? CourierEngine.Instance.LocalOrganization.code : myINN;
            HashSet<string> addedContrs = new HashSet<string>();
            int total = 0;
            while (reader.Read())
            {
                XmlNodeType nType = reader.NodeType;
                if (nType == XmlNodeType.Element)
                {
                    // An element that carries the date attribute only updates the date and is not
                    // itself checked as a counterparty.
                    if (reader.GetAttribute("ДатаСчФПрод") != null)
                    {
                        currInvoiceDate = reader.GetAttribute("ДатаСчФПрод");
                    }
                    else
                    {
                        if (reader.Name.Equals("СведЮЛ", StringComparison.CurrentCultureIgnoreCase))
                        {
                            total++;
                            string inn = reader.GetAttribute("ИННЮЛ");
                            string kpp = reader.GetAttribute("КПП");
                            if (inn != myInn)
                            {
                                // For СведЮЛ the duplicate key joins INN, KPP and date, so the
                                // same INN with another KPP or date is sent again.
                                string nboChkInf = inn + kpp + currInvoiceDate;
                                if (!addedContrs.Contains(nboChkInf))
                                {
                                    NdsRequest2NP na = new NdsRequest2NP();
                                    na.INN = inn;
                                    na.KPP = kpp;
                                    na.DT = currInvoiceDate;
                                    res.Add(na);
                                    addedContrs.Add(nboChkInf);
                                    curr++;
                                }
                                else
                                {
                                    // этот НБО уже был проверен
                                }
                            }
                            else
                            {
                                // пропускаем ИНН из настроек программы
                            }
                        }
                        else if (reader.Name.Equals("СведФЛ", StringComparison.CurrentCultureIgnoreCase))
                        {
                            total++;
                            string inn = reader.GetAttribute("ИННФЛ");
                            if (inn == myInn)
                                continue;
                            var na = new NdsRequest2NP();
                            // For СведФЛ the key has no KPP, and KPP is sent as null.
                            string nboChkInf = inn + currInvoiceDate;
                            if (addedContrs.Contains(nboChkInf))
                            {
                                // этот НБО уже был проверен
                                continue;
                            }
                            na.INN = inn;
                            na.KPP = null;
                            na.DT = currInvoiceDate;
                            res.Add(na);
                            addedContrs.Add(nboChkInf);
                            curr++;
                        }

                    }
                }
                // Checked after every node, so the batch stops right after the maxNum-th added
                // request; with the default 1000, the 1000th entry ends the call and the rest is
                // left for the next call.
                if (curr >= maxNum)
                    break;
            }
            // Turns the current date text back into a DateTime for the next call; a date attribute
            // not in dd.MM.yyyy form throws here, and checkContragents reports that as a fatal
            // error.
            lastDate = DateTime.ParseExact(currInvoiceDate, "dd.MM.yyyy", TextUtils.provider);
            // total counts every СведЮЛ and СведФЛ element seen in this call, while curr counts
            // only those added to the batch.
            RennefenLogger.info("Просмотрено контрагентов: " + total + ", из них отобрано для проверки: "
                + curr + " (остальные либо являются дублями, либо имеют ИНН текущей организации).");
            return res;
        }

    }
}
