/*
 * Runs an inbox processing pass on demand. It loads every RECEIVED document addressed to the local
 * organization and, for each one whose document plugin allows PROCESS_AGAIN, checks that the
 * document was encrypted for a certificate the current user selected, locks it and performs that
 * action. The user's certificates are cached in a list that execute clears first, so each run
 * rereads them. A progress form with cancel wraps the pass, and any exception stops the whole run
 * with an error message.
 */
using MelveLin.engine;
using MelveLin.GUI;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierNETLib.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using MelveLin;
using System.Security.Cryptography.X509Certificates;
using MelveLin.util;
using System.Windows.Forms;
using MelveLin.DB;

namespace CourierPluginStandard.standard_actions
{
    [PluginAttribute]
    public class ProcessIncomingAction : IActionPluginExt
    {

        //сертификаты-расшифровыватели, актуальные для данного пользователя
        private List<X509Certificate2> _activeX509Certificates;
        /// <summary>
        /// Filled lazily from getActiveX509CertificatesForUser on first read and kept until
        /// clearCachedActiveX509CertsList resets it.
        /// </summary>
        protected List<X509Certificate2> ActiveX509Certificates
        {
            get
            {
                if (_activeX509Certificates == null)
                {
                    _activeX509Certificates = getActiveX509CertificatesForUser();
                }
                return _activeX509Certificates;
            }
        }

        protected void clearCachedActiveX509CertsList()
        {
            _activeX509Certificates = null;
        }

        /// <summary>
        /// Возвращает все серты, отобранные текущим пользователем для доступа к своим документам
        /// </summary>
        /// <returns></returns>
        protected List<X509Certificate2> getActiveX509CertificatesForUser()
        {
            // Each stored CourierCert holds raw certificate bytes; they are converted one by one,
            // keeping their order.
            List<CourierCert> certLst = CourierEngine.Instance.User.getAllCertificates();
            List<X509Certificate2> ret = new List<X509Certificate2>();
            foreach (CourierCert cert in certLst)
            {
                ret.Add(CryptUtils.getCertFromBytes( cert.CertFile));
            }
            return ret;
        }

        /// <summary>
        /// Проверяет, есть ли в данном установленном наборе сертификат, отобранный пользователем
        /// </summary>
        /// <param name="rcptSerials"></param>
        /// <returns></returns>
        protected bool isCryptedForUser(List<string> rcptSerials)
        {
            // An empty serial list places no restriction, so the document counts as meant for this
            // user.
            if (rcptSerials.Count == 0)
            {
                return true;
            }

            //имеется список сертификатов, которым зашифрован поступивший документ - 
            //серийные номера. Проверим, есть ли выбранный пользователем хотя бы в одном из них:

            //составим список выбранных пользователем серийных номеров
            List<string> userSerials = new List<string>();
            foreach (X509Certificate2 userCert in ActiveX509Certificates)
            {
                // Serials are lowercased here because the caller lowercases the header before
                // splitting, so header "0A1B" and certificate serial "0a1b" match.
                userSerials.Add(userCert.SerialNumber.ToLower());
            }

            //и - проверяем:
            foreach (string certSerial in rcptSerials)
            {
                if (userSerials.Contains(certSerial))
                {
                    //нашелся, поэтому криптим
                    return true;
                }
            }

            //выбранный сертификат не найдет, значит, документ зашифрован НЕ для этого пользователя
            return false;
        }


        public bool execute(GenericArmEngine engine, string parameter) {
            try {

                // Clearing the cache first makes this run see the certificates the user has
                // selected right now.
                clearCachedActiveX509CertsList();

                GenericArmGUI.showProgressFormWithCancel("Обработка входящих", 0);
                GenericArmGUI.showSubProgress("Получение списка входящих...");
                // Documents are taken in DOC_ID order; @param1 is the local organization's id.
                List<CourierDocument> recvList = CourierDocument.getAll<CourierDocument>("DOC_RECIPIENT_ABN_ID=@param1 AND DOC_STATE='RECEIVED'", "DOC_ID", CourierEngine.Instance.LocalOrganization.Id);

                int processed = 0;
                foreach (CourierDocument doc in recvList)
                {
                    GenericArmGUI.showSubProgress("Обработка " + doc.filename);

                    //получим файл
                    doc.refresh();


                    // The cast assumes the document plugin derives from DefaultDocumentPlugin.
                    // Documents whose plugin disables PROCESS_AGAIN are passed over and never
                    // reach the progress update.
                    DefaultDocumentPlugin docplugin = doc.getDocPlugin() as DefaultDocumentPlugin;
                    if (docplugin.isActionEnabled("PROCESS_AGAIN"))
                    {
                        // ЗашифрованДля lists recipient certificate serials. The text is
                        // lowercased and split on both ';' and space, dropping empty entries, so
                        // "AB12; CD34" becomes ab12 and cd34. An absent or empty header lets the
                        // document be processed for any user.
                        string rcptnodestr = doc.getHeader("ЗашифрованДля");
                        if (!string.IsNullOrEmpty(rcptnodestr))
                        {
                            //все-таки документ зашифрован. посмотрим, есть ли в списке серийных номеров тот, что был выбран 
                            //пользователем - иначе, оставим документ в покое.
                            List<string> rcptSerials = rcptnodestr.ToLower().Split("; ".ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                            if (!isCryptedForUser(rcptSerials))
                            {
                                ComitaLogger.infoDevMode("Документ " + doc.filename + " не зашифрован для текущего пользователя, пропускаем...");
                                continue;
                            }
                        }

                        try
                        {
                            IGenericDocBlocking prevblk;
                            // The lock keeps two users from running PROCESS_AGAIN on the same
                            // document. When another user holds it, that user's name, if known, is
                            // logged and the document is skipped.
                            if (doc.tryLockDocument("PROCESS_AGAIN", out prevblk))
                            {
                                docplugin.performAction("PROCESS_AGAIN", "");
                                processed++;
                            }
                            else
                            {
                                ComitaLogger.warn("Документ " + doc.filename + " уже обрабатывается " + (prevblk?.userName ?? "(неизвестным пользователем)") + ", пропускаем!");
                            }
                        }
                        finally
                        {
                            // Runs in finally, so an exception from performAction still reaches
                            // unlockDocument before the outer catch reports it.
                            doc.unlockDocument();
                        }

                        // Progress is processed documents as a share of all received ones, so
                        // skipped documents keep it below 100; for example, 3 processed out of 12
                        // gives 25. The loop stops when this call returns true.
                        if (GenericArmGUI.showProgressFormWithCancel("Обработка входящих", 100 * processed / recvList.Count))
                        {
                            break;
                        }

                    }
                }
                return true;


            }
            catch (Exception ex)
            {
                ((GenericArmGUI)CourierGUI.Instance).showErrorMessage("Ошибка обработки! Операция прекращена.", ex);
                return false;
            }
            finally
            {
                // The progress form is hidden on every exit: normal end, break or error.
                GenericArmGUI.hideProgressForm();
            }
        }

        /// <summary>
        /// Входящие обрабатывать отдельной кнопкой - только для внешних порталов
        /// </summary>
        /// <returns></returns>
        public bool isAvailableInCurrentMode()
        {
            var eng = CourierEngine.Instance;
            // Offered only when SkipInboxProcessing is on (default false) and the local
            // organization type is not КлиентФСС.
            return eng.getBoolSetting("Mail", "SkipInboxProcessing", false) && eng.LocalOrganization.type != "КлиентФСС";
        }
    }
}
