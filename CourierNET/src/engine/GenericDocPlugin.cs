/*
 * Base plugin that binds to the Courier engine and a document and supplies helpers that document
 * plugins share. These include formatting format-check errors, choosing a signing certificate, and
 * listing recipient abonents. It also decides whether the 534 format is in force and builds a
 * readable document state. setEngine must run before the certificate, recipient and state helpers,
 * because they read engine or document. The multiDocContext dictionary carries chosen certificates
 * from one document to the next within a batch. multiDocAbort records that the user picked
 * nothing.
 */
using System;
using System.Collections.Generic;
using com.rennefen.mns.formatchecker.intf;
using Courier.NET.DB;
using MelveLin.util;
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.engine;
using com.rennefen.mns.formatchecker;
using System.Globalization;
using System.Text;
using MelveLin.GUI;
using System.Data.Common;
using System.Drawing;

namespace Courier.NET.engine
{
    public class GenericDocPlugin : IGenericDocPlugin
    {
        protected const string CHOSEN_CERTS = "CHOSEN_CERTS";

        protected string docType = "";
        protected string code = "";
        protected string version = "";

        protected CourierEngine engine;
        protected CourierDocument document;

        protected string AvailableRecipientType; // тип абонентов, допустимых при формировании справки, если null - доступны все
        protected string targetAbonentFilterExtraCondition; // доп условие SQL для доступных абонентов
        protected bool checkRecipientEmailDomain;
        /// <summary>
        /// Bit mask intersected with a certificate's SignRights in chooseCertHandlerCondition; bits
        /// outside it are ignored.
        /// </summary>
        public int permittedSignFlags = 7;

        public object ExtraData; // extra object associated with plugin

        public GenericDocPlugin()
        {
            // Runs before any subclass constructor body, so overrides of init must not rely on
            // fields that the subclass constructor sets.
            init();
        }

        protected virtual void init()
        {
        }

        public string getPluginDocType() {
            return docType;
        }

        public string getPluginCode() {
            return code;
        }

        public string getPluginVersion() {
            return version;
        }

        public void setEngine(MelveLin.engine.GenericArmEngine engine) {
            this.engine = (CourierEngine)engine;
        }

        public MelveLin.engine.GenericArmEngine getEngine() {
            return engine;
        }

        public void setDocument(MelveLin.engine.IGenericArmDocument document) {
            this.document = document as CourierDocument;
        }

        public MelveLin.engine.IGenericArmDocument getDocument() {
            return document;
        }

        protected virtual string getErrors(List<IMNSFormatError> errors) {
            if (errors == null || errors.Count == 0)
                return "";

            var sb = new StringBuilder();
            foreach (MNSFormatError error in errors) {
                sb.AppendLine("Ошибка в строке " + error.getErrorLine() + " позиция " + error.getErrorCol() + ": " + error.getErrorDesc());
            }

            var result = sb.ToString();
            // Cuts the text at 1024 characters; for example, 1500 characters of messages become
            // the first 1024 plus a note that there are too many errors.
            if (result.Length > 1024)
                result = result.Substring(0, 1024) + "... (слишком много ошибок)";

            return result;
        }

        /// <summary>
        /// Decides whether a certificate is offered in the chooser: it is excluded if any existing
        /// signature already has its thumbprint (compared case-insensitively), and it is kept if it
        /// has at least one permitted right.
        /// </summary>
        protected virtual bool chooseCertHandlerCondition(List<CourierSignature> signatures, ListViewItem listItem, CourierCert cert) {
            int orFlags = 0;
            foreach (var cs in signatures) {
                orFlags = orFlags | cs.Flags;
                if (cs.CertThumbprint.Equals(cert.Thumbprint, StringComparison.OrdinalIgnoreCase)) {
                    return false;
                }
            }

            // Strikes the item through when the existing signatures already cover all of its
            // permitted rights; e.g. permitted 7, SignRights 3 and signature flags 1|2 give 3&3&7
            // = 3, which equals 3&7.
            if ((orFlags & cert.SignRights & permittedSignFlags) == (cert.SignRights & permittedSignFlags)) {
                listItem.Font = new Font(listItem.Font, FontStyle.Strikeout);
            }

            return (permittedSignFlags & cert.SignRights) != 0;
        }

        public Dictionary<String, Object> multiDocContext { get; set; }
        public bool multiDocAbort { get; set; }

        protected virtual CourierCert chooseCertificate(string title) {
            bool unused;        
            return chooseCertificate(title, null, out unused);
        }

        /// <summary>
        /// The order is: reuse the list cached in multiDocContext, else pick the single valid
        /// certificate automatically, else show the dialog. Valid means currently within its dates,
        /// not revoked and owned by the current user.
        /// </summary>
        protected virtual CourierCert chooseCertificate(string title, LoadCertHandler loadCertHandler, out bool isAutoSelected) {
            isAutoSelected = false;

            String query = "(getdate() between CERT_START_DATE and CERT_END_DATE) and CERT_REVOKE_DATE IS NULL and CERT_USER_ID=@param1";

            // если сертификат только один, то выбираем его автоматически
            var autoChoose = engine.getSetting("Cryptography", "AutoChooseCert", "true") == "true";
            int certCount = MelveLin.util.DBHelper.executeScalar<int>(                
                "select count(*) from CERTIFICATES where " + query,
                engine.User.Id);

            List<CourierCert> chosen = null;

            if (multiDocContext == null)
                multiDocContext = new Dictionary<string, object>();

            if (multiDocContext.ContainsKey(CHOSEN_CERTS))
                chosen = (List<CourierCert>)multiDocContext[CHOSEN_CERTS];
            else if (certCount == 1 && autoChoose != false) {
                chosen = AGenericDBRecord.getAll<CourierCert>(query, "", engine.User.Id);
                isAutoSelected = true;
            }
            else {
                var ccForm = new ChooseCertForm();
                GenericArmGUI.hideProgressForm();
                chosen = ccForm.chooseCertificates(title, false, loadCertHandler);
            }

            // A cancelled or empty choice sets multiDocAbort so that a batch can stop, and leaves
            // any cached choice untouched.
            if (chosen == null || chosen.Count == 0) {
                multiDocAbort = true;
                return null;
            }

            // Removing first lets Add replace the entry, since Dictionary.Add throws on a
            // duplicate key.
            if (multiDocContext.ContainsKey(CHOSEN_CERTS))
                multiDocContext.Remove(CHOSEN_CERTS);

            multiDocContext.Add(CHOSEN_CERTS, chosen);

            return chosen[0];
        }

        protected virtual List<CourierAbonent> fillRecipientsList(ComboBox combo) {
            var abonents = getAvailableRecipients();
            
            foreach (var abonent in abonents) {
                string strEmail = string.IsNullOrEmpty(abonent.email) ? "" :
                    " <" + abonent.email + ">";
                combo.Items.Add(new TextAndTagItem(
                    abonent.code + " " + abonent.Name + strEmail, 
                    abonent));
            }

            if (combo.Items.Count > 0)
                combo.SelectedIndex = 0;

            return abonents;
        }

        /// <summary>
        /// Returns active abonents, neither deleted nor blocked, sorted by code and name. They are
        /// optionally limited to AvailableRecipientType and to the raw SQL in
        /// targetAbonentFilterExtraCondition.
        /// </summary>
        public virtual List<CourierAbonent> getAvailableRecipients() {
            var abonents = new List<CourierAbonent>();
            var ca = new CourierAbonent(engine.getDBConnection());
            var sqlParams = new List<object>();
            string sql = "ABN_DELETED=" + engine.dbAdapter.SQLFALSE + " AND ABN_BLOCKED=" + engine.dbAdapter.SQLFALSE;
            if (!string.IsNullOrEmpty(AvailableRecipientType)) {
                sql += " AND ABN_TYPE=@param1";
                sqlParams.Add(AvailableRecipientType);
            }
            if (targetAbonentFilterExtraCondition != null)
                sql += " AND (" + targetAbonentFilterExtraCondition + ")";
            
            using (var rs = ca.getAll(sql, "ABN_CODE, ABN_NAME", sqlParams.ToArray())) {
                try {
                    while (rs.Read()) {
                        var abonent = new CourierAbonent(engine.getDBConnection());
                        abonent.read(rs);
                        // When checkRecipientEmailDomain is set, only abonents whose email domain
                        // matches the local organization's are kept.
                        if (!checkRecipientEmailDomain || TextUtils.isEmailDomainMatches(engine.LocalOrganization.email, abonent.email))
                            abonents.Add(abonent);
                    }
                }
                catch (Exception e) {
                    engine.getGUI().showMessage("Ошибка получения списка абонентов: " + e.Message);
                }
                rs.Close();
            }
            
            return abonents;
        }

        public virtual List<string> getPluginAliasTypes() {
            return null;
        }

        public void setPluginDocTypeToAlias(string alias) {
            docType = alias;
        }

        public static bool isFormat534Now() {
            return isFormat534Now("");
        }

        /// <summary>
        /// An exchange-type-specific date setting overrides the general one. The default
        /// "01.01.0001" makes the result true unless a date is configured, and the comparison is
        /// strictly after that date.
        /// </summary>
        public static bool isFormat534Now(string exchangeType) {
            var s = "";
            s = CourierEngine.Instance.getSetting("NOFormat", "Format534Date" + exchangeType, "");
            if (string.IsNullOrEmpty(s))
                s = CourierEngine.Instance.getSetting("NOFormat", "Format534Date", "01.01.0001");

            IFormatProvider provider = new CultureInfo("ru-RU", true);
            // A setting not in dd.MM.yyyy form makes ParseExact throw FormatException.
            var format534Date = DateTime.ParseExact(s, "dd.MM.yyyy", provider);

            var is534 = DateTime.Now.CompareTo(format534Date) > 0;

            return is534;
        }

        private GenericVerboseExtDocStatePlugin p1 = new GenericVerboseExtDocStatePlugin();

        public virtual string verboseDocState() {
            p1.init();
            
            var state = GenericVerboseDocStatePlugin.verboseState(document.state);
            var extState = GenericVerboseExtDocStatePlugin.verboseExtState(document.extState);
            // Appends the extended state after a comma only when it is not empty, e.g. "state,
            // extended state".
            if (!string.IsNullOrEmpty(extState))
                state += ", " + extState;
            return state;
        }
    }
}
