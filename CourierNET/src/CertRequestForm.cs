/*
 * Runs the certificate reissue workflow as a form. The user picks a current certificate and enters
 * contact data. The form writes a cer_<thumbprint>.xml seed into CertRequestDir and registers it
 * in CertRequestStore. An external utility turns the seed into request_<thumbprint>.xml. An
 * exchange step sends prepared requests to the reissue portal, stores the returned guid and later
 * polls for the issued certificate, saving it as answer_<thumbprint>.cer. The same utility then
 * installs that certificate, and the form adds it to the local organization and to other accounts
 * that held the old one. Every file and store entry is keyed by the old certificate's thumbprint,
 * and the list view mirrors the store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelveLin;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using MelveLin.w7;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.Services;
using Courier.NET.VisualComponents;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using MelveLin.network;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Globalization;

namespace Courier.NET {
    /// <summary>
    /// Each request moves through states kept in the store: entries in "Создан" go to the
    /// generator, success sets "Подготовлен", a successful send sets "Отправлен", a downloaded
    /// answer sets "Получен", a successful install sets "Установлен", and a portal error reply sets
    /// "Ошибка". The menu and button handlers below allow an action only in the states that lead to
    /// the next step.
    /// </summary>
    public class CertRequestForm : GlassedPanelsForm {
        /// <summary>
        /// Used with endCert to strip PEM armour in getCertBase64String, so the payload sent in the
        /// seed is always base64 of DER bytes.
        /// </summary>
        private const string beginCert = "-----BEGIN CERTIFICATE-----";
        private const string endCert = "-----END CERTIFICATE-----";

        /// <summary>
        /// Sub-folder under the application folder where every seed, request, answer and install
        /// XML for reissue is kept.
        /// </summary>
        public const string CERT_REQ_SUBDIR = "CertIssueRequests";

        public const String ERRMSG_NOT_ISSUED_YET = "не сформирован";

        /// <summary>
        /// Certificate chosen for reissue. It is set by setCertToReissue and cleared by
        /// addCer_Click after generateXml. canAddCer enables the add button only while it is
        /// non-null, and generateXml dereferences it without a null check.
        /// </summary>
        public CourierCert oldCert = null;

        /// <summary>
        /// Computed once when the type is initialised. Paths are then built by appending "\\" or
        /// "/" and a name, so this value must not end with a separator.
        /// </summary>
        public static string CertRequestDir = Application.StartupPath + "\\" + CERT_REQ_SUBDIR;
        /// <summary>
        /// Both startCerGenUtil and startCerInstUtil launch this executable from the application
        /// folder, passing an input XML path and an output XML path.
        /// </summary>
        public const string UTILNAME = "GenReissueRequest.exe";

        /// <summary>
        /// A fixed culture lets the "dd.MM.yyyy" date column parse the same way whatever the
        /// machine locale is.
        /// </summary>
        private static System.Globalization.CultureInfo provider = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Assigned in the constructor from CourierEngine.Instance. Every method that reads
        /// LocalOrganization or settings through it needs the constructor to have run past that
        /// point.
        /// </summary>
        private CourierEngine Engine { get; set; }

        /// <summary>
        /// Passed to CertRequestStore.appendCer with each new request. It is public so a caller can
        /// change it before the user adds a request.
        /// </summary>
        public string accountType = "Certificate";

        /// <summary>
        /// One comparer instance is shared by the list view and listView1_ColumnClick. Changing its
        /// fields and calling Sort re-orders the list.
        /// </summary>
        ListViewItemComparer sorter = new ListViewItemComparer();

        /// <summary>
        /// Orders list rows by the column index in sortColNum. Column 1 (date) is compared as
        /// parsed dates and every other column as text.
        /// </summary>
        private class ListViewItemComparer : IComparer {
            public int sortColNum = 0;
            public bool sortAsc = true;

            public int Compare(object x, object y) {
                // Used as a sign multiplier: 1 keeps the natural order and -1 reverses it. For
                // example, a descending sort that compares an earlier date to a later one gives -1
                // * -1 = 1.
                int result = (sortAsc ? 1 : -1);
                try {
                    if (sortColNum == 1) {
                        DateTime X = DateTime.ParseExact(((ListViewItem)x).SubItems[sortColNum].Text, "dd.MM.yyyy", provider);
                        DateTime Y = DateTime.ParseExact(((ListViewItem)y).SubItems[sortColNum].Text, "dd.MM.yyyy", provider);
                        return result * X.CompareTo(Y);
                    } else
                        return result * String.Compare(((ListViewItem)x).SubItems[sortColNum].Text, ((ListViewItem)y).SubItems[sortColNum].Text);
                } catch {
                    // Any failure counts the two rows as equal, so an unparsable date or a missing
                    // sub-item leaves those rows in no defined order instead of stopping the sort.
                    // Examples are an empty date attribute or a date not in dd.MM.yyyy form.
                    return 0;
                }
            }
        }



        /// <summary>
        /// Any exception after InitializeComponent is swallowed, so the form still opens. In that
        /// case the images, list or Engine may be missing.
        /// </summary>
        public CertRequestForm() {
            InitializeComponent();
            try {
                // Returns early so the designer does not touch the settings file or the engine.
                if (DesignMode)
                    return;

                panel2.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
                cancelButton.Image = GenericArmGUI.CancelBtnImg;

                // The store file must exist before fillViewList reads it through
                // CertRequestStore.getCertRequestsXML.
                if (!hasSettings()) {
                    CertRequestStore.createStoreXml();
                }

                // The sorter is attached before filling, so the first Sort orders rows by column
                // 0, ascending.
                listView1.ListViewItemSorter = sorter;
                fillViewList();
                listView1.Sort();

                Engine = CourierEngine.Instance;

                addCer.Image = GenericArmGUI.iconsCache.getIcon("edit_add.png", 32);
                chooseCert.Image = GenericArmGUI.iconsCache.getIcon("folder.png", 32);
                getInvoiceBtn.Image = GenericArmGUI.iconsCache.getIcon("business.png", 32);
                exhangeButton.Image = GenericArmGUI.iconsCache.getIcon("server.png", 32);

            } catch {
            }
        }

        /// <summary>
        /// Reports only whether the store's settings file exists on disk. Its content is not
        /// checked.
        /// </summary>
        private Boolean hasSettings() {
            if (File.Exists(CertRequestStore.settingsFileName)) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Handles the "Выбрать" button. It opens the certificate chooser with an extra column
        /// showing each certificate's reissue status from the store, or an empty cell if no entry
        /// exists. It then passes the first chosen certificate to setCertToReissue unless that
        /// certificate has expired.
        /// </summary>
        private void button1_Click( object sender,EventArgs e ) {
            using (ChooseCertForm form = new ChooseCertForm()) {

                ( form.CertList as ListView ).Columns.Add( "Статус запроса",-2 );
                form.Width += 150;
                
                List<CourierCert> cer = form.chooseCertificates( "Выберите сертификат для перевыпуска",false,delegate( ListViewItem item,CourierCert crt,X509Certificate2 x509 ) {
                    XmlNode node = CertRequestStore.getCertNode( crt.Thumbprint,true );
                    string status = "";
                    if( node != null ) {
                        status = CertRequestStore.cerStatus( node );
                    }
                    item.SubItems.Add( status );
                    return true;
                } );

                // Closing the chooser without a choice leaves the current selection unchanged.
                if( cer == null || cer.Count == 0 ) {
                    return;
                }

                // Only the first certificate is used, even if the chooser returned several.
                CourierCert selcert = cer[0];
                // A certificate whose end date is now or earlier cannot be reissued here. The user
                // is told to contact the certification centre, and nothing is selected.
                if( selcert.EndDate != null && selcert.EndDate <= DateTime.Now ) {
                    GenericArmGUI.getInstance().showWarningMessage( "К сожалению, срок действия Вашего сертификата уже истек. Для изготовления нового сертификата, Вам необходимо обратиться в обслуживающий Вас Удостоверяющий центр." );
                    return;
                }

                setCertToReissue( selcert );
            }
        }

        /// <summary>
        /// Stores the certificate, shows the owner's name with the company when one is set, and
        /// re-enables the add button through canAddCer.
        /// </summary>
        public void setCertToReissue( CourierCert cert ) {
            oldCert = cert;
            String ownerCompany = cert.OwnerCompany;
            certLabel.Text = "Выбран сертификат на " + cert.OwnerFIO + (string.IsNullOrWhiteSpace( ownerCompany ) ? "" : " организации " + ownerCompany);
            certLabel.Visible = true;
            addCer.Enabled = canAddCer();
        }

        /// <summary>
        /// Builds the seed XML that the generator utility reads, using values from the old
        /// certificate's subject. It then registers the request, runs the utility and offers an
        /// immediate exchange. A missing subject INN throws. A declined mismatch warning returns
        /// before any file is written.
        /// </summary>
        public void generateXml() {
            X509Certificate2 crt = CryptUtils.getCertFromBytes( oldCert.CertFile );
            Dictionary<string,string> subjectFields = ASN1Parser.parse( crt.Subject );
            string certInn = ASN1Parser.getINN( subjectFields );
            string orgInn = Engine.LocalOrganization.code;
            string orgInnToCompare = orgInn;

            if( string.IsNullOrEmpty( certInn ) ) {
                throw new Exception( "В выбранном сертификате для перевыпуска не указан ИНН!" );
            }
            // Aligns a 10-digit organization INN with a 12-digit certificate INN padded with "00".
            // For example, organization "1234567890" and certificate "001234567890" become equal,
            // so no warning is shown.
            if( orgInn.Length == 10 && certInn.Length == 12 && certInn.StartsWith( "00" ) ) {
                orgInnToCompare = "00" + orgInn;
            }
            // The mismatch warning is shown only for organizations of type "НП". For any other
            // type a mismatch is accepted silently.
            if( orgInnToCompare != certInn && Engine.LocalOrganization.type == "НП" ) {
                if( !GenericArmGUI.getInstance().showWarningDlg( "ИНН в выбранном сертификате: " + certInn + " не совпадает с ИНН выбранной организации: " + orgInn
                        + ". Скорее всего, это приведет к отказу в перевыпуске сертификата.\r\nПродолжить?" ) ) {
                    return;
                }
            }

            XmlDocument document = new XmlDocument();
            // The seed is declared as windows-1251 XML. XmlDocument.Save writes the file in that
            // encoding.
            document.AppendChild( document.CreateXmlDeclaration( "1.0","windows-1251",null ) );
            XmlElement root = document.CreateElement( "generateReissueRequest" );
            XmlUtil.setAttrValue( root,"version","1.0" );
            document.AppendChild( root );

            XmlUtil.AppendNode( root,"inn",certInn );
            XmlUtil.AppendNode( root,"snils",ASN1Parser.getSnils( subjectFields ) );
            XmlUtil.AppendNode( root,"ogrn",ASN1Parser.getOgrn( subjectFields ) );
            XmlUtil.AppendNode( root,"serial",crt.SerialNumber );
            XmlUtil.AppendNode( root,"thumb",crt.Thumbprint );

            // The partner element is optional and is written only when the
            // OnlineService/ReissueCertPartner setting is non-empty. exhangeButton_Click copies it
            // only if present.
            string partner = Engine.getSetting( "OnlineService","ReissueCertPartner","" );
            if( !string.IsNullOrEmpty( partner ) ) {
                XmlUtil.AppendNode( root,"partner",partner );
            }

            XmlUtil.AppendNode( root,"legaladdress",ASN1Parser.getCustomOidValue( subjectFields,"STREET" ) );
            // Normalised to base64 of DER with line breaks, whatever form the stored certificate
            // bytes take.
            XmlUtil.AppendNode( root,"certificate",getCertBase64String( oldCert.CertFile ) );

            // This name is the input that startUtil(thumbprint) hands to the generator. It must
            // stay in step with the "cer_" prefix used there and in exhangeButton_Click.
            document.Save( CertRequestDir + "\\cer_" + oldCert.Thumbprint + ".xml" );

            // Registers the request in the store with the trimmed contact fields.
            // exhangeButton_Click later reads these back through getCerContactInfo.
            CertRequestStore.appendCer( crt,CdFioField.textBox.Text.Trim(),CdEmail.textBox.Text.Trim(),CdPhone.textBox.Text.Trim(),accountType );

            // With && the confirmation is asked only when the generator succeeded. A failed
            // generation never triggers an exchange.
            if( startUtil( oldCert.Thumbprint ) && GenericArmGUI.getInstance().showConfirmDlg( "Произвести обмен с сервером УЦ для передачи созданного запроса?" ) ) {
                exhangeButton_Click( exhangeButton,null );
            }

            fillViewList();
        }

        /// <summary>
        /// Handles the exchange button. For each thumbprint from the store it sends requests in
        /// "Подготовлен" and polls requests in "Отправлен". The state is read once per entry before
        /// acting. A request sent in this pass is therefore polled only in a later exchange, so
        /// each pass moves a request at most one step.
        /// </summary>
        private void exhangeButton_Click( object sender,EventArgs e ) {
            List<string> fileNamesForExchange = CertRequestStore.getFileInfoToSend();
            ReissueCertPortalUtil client = createReissueClient();

            foreach( string thumbToSend in fileNamesForExchange ) {

                // The store lookup uses the trimmed thumbprint, while the file names below use the
                // untrimmed value.
                XmlNode node = CertRequestStore.getCertNode( thumbToSend.Trim(),true );

                if( node == null ) {
                    ComitaLogger.warn( "Не нашли тэг для отпечатка " + thumbToSend );
                    continue;
                }

                string state = CertRequestStore.cerStatus( node );

                if( state == "Подготовлен" ) {
                    try {
                        XmlDocument document = new XmlDocument();
                        // The seed supplies inn, snils, ogrn, partner, serial and thumb. The
                        // generator's request_ file supplies the signedRequest text.
                        document.Load( CertRequestDir + "/cer_" + thumbToSend + ".xml" );

                        XmlDocument certDocument = new XmlDocument(),
                                    document2 = new XmlDocument();
                        document2.Load( CertRequestDir + "/request_" + thumbToSend + ".xml" );

                        // The portal payload is a version 1.1 wrapper that combines the owner
                        // name, identifiers, contact data, signed request, old end date and
                        // account type from the store.
                        XmlNode ReissueWrapNode = XmlUtil.AppendNode( certDocument,"certificateReissueRequest",null );
                        XmlUtil.setAttrValue( ReissueWrapNode,"version","1.1" );
                        XmlUtil.AppendNode( ReissueWrapNode,"name",CertRequestStore.getCerOwnerInfo( node ) );
                        //------------
                        XmlUtil.AppendNode( ReissueWrapNode,"inn",document.GetElementsByTagName( "inn" )[0].InnerText );
                        XmlUtil.AppendNode( ReissueWrapNode,"snils",document.GetElementsByTagName( "snils" )[0].InnerText );
                        XmlUtil.AppendNode( ReissueWrapNode,"ogrn",document.GetElementsByTagName( "ogrn" )[0].InnerText );

                        XmlNodeList partnerList = document.GetElementsByTagName( "partner" );
                        if( partnerList != null && partnerList.Count > 0 ) {
                            XmlUtil.AppendNode( ReissueWrapNode,"partner",partnerList[0].InnerText );
                        }

                        // A seed without serial or thumb elements is still sent. Only a warning is
                        // logged.
                        try {
                            XmlUtil.AppendNode( ReissueWrapNode,"serial",document.GetElementsByTagName( "serial" )[0].InnerText );
                            XmlUtil.AppendNode( ReissueWrapNode,"thumb",document.GetElementsByTagName( "thumb" )[0].InnerText );
                        } catch( Exception certSerialException ) {
                            ComitaLogger.warn( "Не получилось добавить серийник или отпечаток: " + certSerialException.Message );
                        }
                        XmlUtil.AppendNode( ReissueWrapNode,"contactFio",CertRequestStore.getCerContactInfo( "fio",thumbToSend ) );
                        // Email is added only when non-blank. Fio and phone are always written,
                        // even when empty.
                        if( !string.IsNullOrWhiteSpace( CertRequestStore.getCerContactInfo( "email",thumbToSend ) ) ) {
                            XmlUtil.AppendNode( ReissueWrapNode,"contactEmail",CertRequestStore.getCerContactInfo( "email",thumbToSend ) );
                        }
                        XmlUtil.AppendNode( ReissueWrapNode,"contactPhone",CertRequestStore.getCerContactInfo( "phone",thumbToSend ) );

                        //------------
                        XmlNode nodeDoc2 = document2.GetElementsByTagName( "signedRequest" )[0];
                        XmlUtil.AppendNode( ReissueWrapNode,"signedRequest",nodeDoc2.InnerText );
                        XmlUtil.AppendNode( ReissueWrapNode,"certificateEndDate",CertRequestStore.getCerEndDate( node ) );
                        XmlUtil.AppendNode( ReissueWrapNode,"typeAccount",CertRequestStore.getAccountTypeInfo( node ) );
                        //------------
                        certDocument.Save( CertRequestDir + "/cerws_" + thumbToSend + ".xml" );

                        byte[] xmlData = File.ReadAllBytes( CertRequestDir + "/cerws_" + thumbToSend + ".xml" );
                        string errorText = "";
                        // The client returns a guid, or null with errorText filled. A null guid is
                        // turned into an exception below.
                        string guid = client.reissueCert( xmlData,out errorText );

                        if( guid == null ) {
                            throw new Exception( string.IsNullOrEmpty( errorText ) ?
                                                 "Ошибка: Запросу на перевыпуск сертификата пользователя '" + CertRequestStore.getFioFromStorage( node ) + "' не был присвоен идентификатор!"
                                                 : errorText );
                        }

                        // The guid is stored before the state change because the "Отправлен"
                        // branch later fetches the answer by this guid attribute.
                        CertRequestStore.appendGiud( guid,thumbToSend );
                        CertRequestStore.changeCerStatus( "Отправлен",thumbToSend );
                        GenericArmGUI.getInstance().showMessage( "Ваш запрос на перевыпуск сертификата пользователя '"
                                                + CertRequestStore.getFioFromStorage( node ) + "' (отпечаток " + thumbToSend + ") отправлен в Удостоверяющий Центр."
                                                + "\r\nПри необходимости выставления счета, он будет направлен Вам на электронную почту."
                                                + "\r\nЕсли счет был оплачен ранее, в течение суток будет изготовлен новый сертификат. Для его получения Вам необходимо выполнить обмен с сервером УЦ." );
                        // Skips the "Отправлен" check for this entry. The local state is still
                        // "Подготовлен" anyway, so the request is polled in a later exchange.
                        continue;
                    } catch( Exception e1 ) {
                        // A failed send leaves the state as "Подготовлен", so the next exchange
                        // retries it.
                        ComitaLogger.error( "Ошибка запроса на перевыпуск сертификата",e1 );
                        GenericArmGUI.getInstance().showMessage( e1.Message );
                    }
                }

                if( state == "Отправлен" ) {

                    try {
                        // Fetches the issued certificate by the stored guid. It is parsed as an
                        // X509Certificate2 before writing, so a reply that is not a certificate
                        // throws, nothing is saved and the state stays "Отправлен".
                        byte[] response = client.getCertIssueResponse( XmlUtil.getAttrValue( node,"guid" ) );
                        X509Certificate2 cert = new X509Certificate2( response );
                        // appendNewCert reads this file back by the same name, and
                        // cerToConfButton_Click reuses it to retry installation.
                        File.WriteAllBytes( CertRequestDir + "/answer_" + thumbToSend + ".cer",response );
                        CertRequestStore.changeCerStatus( "Получен",thumbToSend );
                        GenericArmGUI.getInstance().showMessage( "Перевыпущенный сертификат пользователя '"
                                                + CertRequestStore.getFioFromStorage( node ) + "'"
                                                + " получен от УЦ."
                                                + "\n"
                                                + "\r\nСейчас он будет установлен и привязан к носителю."
                                                + "\r\nПожалуйста, убедитесь, что ключевой носитель с НОВЫМ секретным ключом вставлен в разъём."
                                                );
                        appendNewCert( thumbToSend );
                    } catch(Exception ee) {
                        GenericArmGUI.getInstance().showMessage("Статус запроса на перевыпуск сертификата,"
                                           + "\r\nотпечаток " + thumbToSend + "\r\nФИО: " + CertRequestStore.getFioFromStorage(node)
                                           + ":\r\n\r\n" + ee.Message );

                        // Only a portal exception whose response text, after its first five
                        // characters, contains "ERROR" marks the request "Ошибка". Other failures
                        // keep "Отправлен" so a later exchange polls again.
                        if (ee is HttpPortalException) {
                            HttpPortalException pe = (ee as HttpPortalException);
                            if (pe.PortalResponse.Substring(5).Contains("ERROR")) {
                                    CertRequestStore.changeCerStatus("Ошибка", thumbToSend);
                            }
                        }
                    }
                }
            }

            // Refreshes the list so the state changes made in this pass are shown.
            fillViewList();    
        }

        /// <summary>
        /// Creates a portal client whose URL comes from the OnlineService/ReissueCertServiceURL
        /// setting, with a built-in default. Each exchange creates a new client.
        /// </summary>
        private ReissueCertPortalUtil createReissueClient() {
            return new ReissueCertPortalUtil() {
                ServiceURL = Engine.getSetting( "OnlineService", "ReissueCertServiceURL", "http://reissue-service.example:8080/reissuecert/ReissueService" )
            };
        }

        /// <summary>
        /// Runs the utility to turn a seed file into a signed request file. On success it marks the
        /// entry "Подготовлен", using the thumbprint parsed from the output file name. It returns
        /// false after showing an error. It first deletes the old output file, so a stale output
        /// from an earlier run cannot be taken as success.
        /// </summary>
        public static bool startCerGenUtil( string filenamein,string filenameout ) {
            GenericArmGUI.getInstance().showWarningMessage( "Сейчас автоматически будет сформирован запрос на перевыпуск сертификата."
                    + "\r\nПожалуйста, убедитесь, что ключевой носитель для сохранения НОВОГО секретного ключа вставлен в разъём. Также, необходимо наличие носителя с тем сертификатом, который подлежит перевыпуску (это могут быть как один и тот же, так и разные носители)." );
            ProcessStartInfo startInfo = new ProcessStartInfo();

            File.Delete( CertRequestDir + "\\" + filenameout );

            startInfo.FileName = Application.StartupPath + "\\" + UTILNAME;
            // Both paths are quoted so spaces in the folder survive. A typical result is `
            // "<dir>\cer_AB.xml" "<dir>\request_AB.xml" -offcc -setbin`.
            startInfo.Arguments = " \"" + CertRequestDir + "\\" + filenamein + "\" \"" + CertRequestDir + "\\" + filenameout + "\"";
            // Because of else-if, offccfat takes precedence and offcc is passed only when offccfat
            // is off. setbin is added independently of both.
            if( CourierEngine.Instance.getBoolSetting( "Cryptography", "offccfat", false ) ) {
                startInfo.Arguments += " -offccfat";
            }else if( CourierEngine.Instance.getBoolSetting( "Cryptography","offcc",false ) ) {
                startInfo.Arguments += " -offcc";
            }
            if( CourierEngine.Instance.getBoolSetting( "Cryptography","setbin",false ) ) {
                startInfo.Arguments += " -setbin";
            }
            startInfo.WorkingDirectory = Application.StartupPath;
            // UseShellExecute must be false for RedirectStandardOutput to work.
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.RedirectStandardOutput = true;
            startInfo.CreateNoWindow = true;

            try {
                using( Process p = Process.Start( startInfo ) ) {
                    // Standard output is read to the end before waiting for exit, so a utility that
                    // fills the redirected pipe buffer is drained instead of blocking.
                    string utilLog = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    ComitaLogger.info( "===================ЛОГ УТИЛИТЫ==================\r\n" + utilLog );
                    // On a non-zero exit, an output file with an errorMessage element gives a
                    // specific message and false. If the file is missing or unreadable, the inner
                    // catch swallows the error and the generic exit-code exception below is shown
                    // by the outer catch.
                    if( p.ExitCode != 0 ) {
                        try {
                            if( File.Exists( CertRequestDir + "\\" + filenameout ) ) {
                                XmlDocument respDocument = new XmlDocument();
                                respDocument.Load( CertRequestDir + "\\" + filenameout );
                                string errorMessage = "[Неизвестная ошибка]";

                                XmlNodeList errorMesssageList = respDocument.GetElementsByTagName( "errorMessage" );
                                if( errorMesssageList.Count > 0 ) {
                                    errorMessage = errorMesssageList[0].InnerText;
                                }
                                GenericArmGUI.getInstance().showErrorMessage( "Утилита генерации запроса вернула код ошибки: " + p.ExitCode + "\r\n" + errorMessage );
                                return false;
                            }
                        } catch {
                        }
                        throw new Exception( "Утилита генерации запроса вернула код ошибки: " + p.ExitCode );
                    }
                    ;

                    // Exit code 0 without an output file still counts as failure. The thumbprint
                    // comes from the output name, for example "request_AB12.xml" gives "AB12".
                    if( !File.Exists( CertRequestDir + "\\" + filenameout ) )
                        throw new Exception( "Утилита генерации запроса не создала выходной файл (попробуйте еще раз)!" );
                    else
                        CertRequestStore.changeCerStatus( "Подготовлен",takeThumbprintFromFileName( filenameout ) );
                }
            } catch( Exception ex ) {
                GenericArmGUI.getInstance().showErrorMessage( "Ошибка утилиты генерации сертификата",ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirrors startCerGenUtil for installation. It passes no Cryptography flags, shows no
        /// media warning and marks the entry "Установлен". The output name must end in
        /// "_&lt;thumbprint&gt;.xml" for that status update.
        /// </summary>
        public static bool startCerInstUtil( string filenamein,string filenameout ) {
            ProcessStartInfo startInfo = new ProcessStartInfo();

            File.Delete( CertRequestDir + "\\" + filenameout );

            startInfo.FileName = Application.StartupPath + "\\" + UTILNAME;
            startInfo.Arguments = " \"" + CertRequestDir + "\\" + filenamein + "\" \"" + CertRequestDir + "\\" + filenameout + "\"";
            startInfo.WorkingDirectory = Application.StartupPath;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.RedirectStandardOutput = true;
            startInfo.CreateNoWindow = true;

            try {
                using( Process p = Process.Start( startInfo ) ) {
                    // Output is read to the end before waiting, so a utility that fills the pipe
                    // is drained instead of blocking.
                    string utilLog = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    ComitaLogger.info( "===================ЛОГ УТИЛИТЫ==================\r\n" + utilLog );
                    if( p.ExitCode != 0 ) {
                        try {
                            if( File.Exists( CertRequestDir + "\\" + filenameout ) ) {

                                XmlDocument respDocument = new XmlDocument();
                                respDocument.Load( CertRequestDir + "\\" + filenameout );
                                string errorMessage = "[Неизвестная ошибка]";

                                XmlNodeList errorMesssageList = respDocument.GetElementsByTagName( "errorMessage" );
                                if( errorMesssageList.Count > 0 ) {
                                    errorMessage = errorMesssageList[0].InnerText;
                                }
                                GenericArmGUI.getInstance().showErrorMessage( "Утилита установки сертификата вернула код ошибки: " + p.ExitCode + "\r\n" + errorMessage );
                                return false;
                            }
                        } catch {
                        }
                        throw new Exception( "Утилита установки сертификата вернула код ошибки: " + p.ExitCode );
                    }
                    ;

                    if( !File.Exists( CertRequestDir + "\\" + filenameout ) )
                        throw new Exception( "Утилита установки сертификата не создала выходной файл (попробуйте еще раз)!" );
                    else
                        CertRequestStore.changeCerStatus( "Установлен",takeThumbprintFromFileName( filenameout ) );
                }
            } catch( Exception ex ) {
                GenericArmGUI.getInstance().showErrorMessage( "Ошибка утилиты установки сертификата",ex );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the generator for every "Создан" entry, then offers an exchange whether or not
        /// generation succeeded.
        /// </summary>
        private void button2_Click( object sender,EventArgs e ) {
            startUtil();

            if( GenericArmGUI.getInstance().showConfirmDlg( "Произвести обмен с сервером УЦ?" ) ) {
                exhangeButton_Click( sender,e );
            }
        }

        /// <summary>
        /// Rebuilds the list from the store. The column order must match the designer headers,
        /// because handlers read the state at sub-item 2 and the guid at sub-item 4. Each item's
        /// Tag holds its store node for later store calls.
        /// </summary>
        private void fillViewList() {
            XmlDocument xml = CertRequestStore.getCertRequestsXML();
            try {
                listView1.Items.Clear();

                foreach( XmlNode node in xml.DocumentElement.ChildNodes ) {
                    // Entries rejected by CertRequestStore.showThisCert are kept in the store but
                    // not listed.
                    if( !CertRequestStore.showThisCert( node ) )
                        continue;

                    string FIO = XmlUtil.getAttrValue( node,"fio" ),
                            date = XmlUtil.getAttrValue( node,"date" ),
                            thumb = XmlUtil.getAttrValue( node,"thumbprint" ),
                            state = XmlUtil.getAttrValue( node,"state" ),
                            guid = XmlUtil.getAttrValue( node,"guid" );
                    string[] strings = new string[]{ 
                        FIO,
                        date,
                        state,
                        XmlUtil.getAttrValue(node,"orgname"),
                        guid
                    };
                    ListViewItem item = new ListViewItem( strings );
                    item.Tag = node;
                    item.ToolTipText = "Отпечаток: " + thumb;
                    listView1.Items.Add( item );
                }
            } catch {
            }

            // The exchange button is enabled only while at least one request is listed.
            if( listView1.Items.Count >= 1 )
                exhangeButton.Enabled = true;
            else
                exhangeButton.Enabled = false;
        }

        /// <summary>
        /// Strips the directory and checks only the bare file name, so it looks in the process's
        /// current directory.
        /// </summary>
        private bool IsFileExists( string path ) {
            if( File.Exists( Path.GetFileName( path ) ) )
                return true;

            return false;
        }

        /// <summary>
        /// Handles the install menu item. Installation is retried only for "Получен" or
        /// "Установлен" entries, which are the states where an answer file exists. The list is
        /// refreshed to show the new state.
        /// </summary>
        private void cerToConfButton_Click( object sender,EventArgs e ) {
            if( listView1.SelectedItems.Count == 0 ) {
                return;
            }

            ListViewItem item = listView1.SelectedItems[0];
            string state = item.SubItems[2].Text;

            if( state != "Получен" && state != "Установлен" ) {
                CourierGUI.Instance.showWarningMessage( "Это действие доступно только после получения ответа." );
                return;
            }

            appendNewCert( CertRequestStore.getThumbprint( item.Tag as XmlNode ) );
            fillViewList();
        }

        /// <summary>
        /// Installs and binds the answer certificate for one thumbprint, then adds it to accounts.
        /// It stops with a message if the answer file does not parse or the install utility fails.
        /// Binding to the key medium happens before any account check, so it can succeed even when
        /// no account is updated.
        /// </summary>
        private void appendNewCert( string targetCer ) {
            CourierGUI gui = CourierGUI.Instance;

            X509Certificate2 newCert = null;
            try {
                //файл с ответом от УЦ
                newCert = new X509Certificate2( CertRequestDir + "/answer_" + targetCer + ".cer" );
            }catch( Exception e1 ) {
                Engine.getGUI().showErrorMessage( "Не удалось прочитать сертификат",e1 );
                return;
            }

            try {
                byte[] data = File.ReadAllBytes( CertRequestDir + "/answer_" + targetCer + ".cer" );
                // Writes InstCer_<thumbprint>.xml and returns only its name, because
                // startCerInstUtil prepends CertRequestDir itself.
                string xmlForInstall = generateInstXml( data,targetCer );
                bool installOK = startCerInstUtil( xmlForInstall,"instCertResult_" + targetCer + ".xml" );
                if( !installOK ) {
                    throw new Exception( "Привязка не произведена, Вы можете произвести повторную попытку через контекстное меню, выбрав сертификат в списке!" );
                }
            }catch( Exception ex ) {
                
                gui.showErrorMessage( "Ошибка установки/привязки сертификата",ex );
                return;
            }

            // Reduces the argument to a bare thumbprint. A plain thumbprint such as "AB12" passes
            // through unchanged, and "answer_AB12.cer" would also give "AB12".
            string[] targetCerPartNames = targetCer.Split( '_' );
            string oldFileNamePart2 = targetCerPartNames.Last();
            string oldFileThumb = oldFileNamePart2.Split( '.' ).First();
            CourierCert oldCertFromBase = Engine.LocalOrganization.getCertificateByThumbprint( oldFileThumb );
            
            //если его нет в базе - тогда сообщаем, что перевыпущенный сертификат добавлен не будет
            if( oldCertFromBase == null ) {
                gui.showWarningMessage( "Сертификат " + oldFileThumb + " не обнаружен в текущей учетной записи - видимо, он относится к другой организации, поэтому перевыпущенный сертификат добавлен не будет (при этом, привязка к ключевому носителю уже произведена)." 
                    + "\r\nДля его корректной установки, зайдите под нужной учетной записью." );
                return;
            }

            //------нащли старый серт - поэтому продолжаем обработку

            //проверяем, есть ли этот сертификат (с новым отпечатком) в текущей БД
            CourierCert newCertFromBase = Engine.LocalOrganization.getCertificateByThumbprint( newCert.Thumbprint );
            // Set only when the user removes signing rights from the old certificate in the local
            // organization. The other-accounts loop reuses this choice.
            bool checkApply = false;
            if( newCertFromBase != null ) {
                gui.showWarningMessage( "Похоже, что новый сертификат уже добавлен в учетную запись - проверьте это, открыв настройки!" );
            } else {
                //добавим его и попросим пользователя проверить полномочия
                using( EditAbonentForm ead = new EditAbonentForm() ) {
                    ead.Abonent = Engine.LocalOrganization;
                    ead.Engine = CourierEngine.Instance;
                    // The new certificate inherits the old one's encryption flag and sign rights,
                    // so the user is asked to check rights afterwards.
                    ead.addCertificate( newCert,oldCertFromBase.IsForEncryption,oldCertFromBase.SignRights );
                }

                //сообщим, что неплохо бы снять полномочия со старого
                if( gui.showConfirmDlg( "Снять полномочия подписи со старого сертификата " + oldCertFromBase.OwnerFIO + "?" ) ) {
                    checkApply = true;
                    // Clears the rights both on the object and in its stored column. It then sets
                    // a revoke date on every CERTIFICATES row whose CERT_SIGN_STAMP contains the
                    // old thumbprint, matched with LIKE and % on both sides.
                    oldCertFromBase.SignRights = 0;
                    oldCertFromBase.updateColumnValue( "CERT_SIGN_RIGHTS",0 );

                    DBHelper.execute( "UPDATE CERTIFICATES SET CERT_REVOKE_DATE=getDate() WHERE CERT_SIGN_STAMP LIKE @param1",
                                            "%" + oldCertFromBase.Thumbprint + "%" );
                }

                gui.showMessage( "Сертификат добавлен - просьба проверить полномочия!" );
            }

            // Re-applies the local organization and warns if the remaining certificates lack the
            // required signing rights.
            Engine.editLocalOrganization();
            Engine.warnAboutUserCertRights( CourierAbonent.getRequiredSignRights( Engine.LocalOrganization ) );

            //дальше надо понять, не нужно ли также обновить это сертификат в других учетных записях
            List<CourierAbonent> abonents = Engine.getLocalAbonents();
            List<CourierAbonent> myAbonents = new List<CourierAbonent>();
            //сначала посмотрим, используется ли старый сертификат в других учетных записях
            foreach (CourierAbonent abo in abonents) {
                // The local organization is skipped because it was handled above. Only other
                // accounts holding the old thumbprint are collected.
                if (abo.Id != Engine.LocalOrganization.Id) {
                    CourierCert crt = abo.getCertificateByThumbprint(oldFileThumb);
                    if (crt != null) {
                        myAbonents.Add(abo);
                    }
                }
            }
            // No other account holds the old certificate, so the work is done.
            if (myAbonents.Count <= 0)
                return;

            //------нащли в других абонентах - поэтому продолжаем обработку
            
            //спрашиваем всё ли заменить в других абонентах
            if (!gui.showConfirmDlg("В программе имеется более одной учётной записи, использующей ПРЕДЫДУЩИЙ сертификат. Обновить его на новый?"))
                return;

            //если да - то пытаемся сделать это в каждом абоненте
            foreach (CourierAbonent abo in abonents) {
                if (abo.Id != Engine.LocalOrganization.Id) // свою - пропишем прямо сейчас.
                {
                    // This local shadows the oldCert field and holds the old certificate as stored
                    // in this account. The field is untouched.
                    CourierCert oldCert = abo.getCertificateByThumbprint(oldFileThumb);
                    if (oldCert != null) {
                        CourierCert toAbonentCerFromBase = abo.getCertificateByThumbprint(newCert.Thumbprint);
                        if (toAbonentCerFromBase != null) {
                            gui.showWarningMessage("Похоже, что новый сертификат уже добавлен в учетную запись [" + abo.Name + "] - проверьте это, открыв настройки!" );
                        } else {
                            using( EditAbonentForm ead = new EditAbonentForm() ) {
                                ead.Abonent = abo;
                                ead.Engine = CourierEngine.Instance;
                                ead.addCertificate( newCert,oldCert.IsForEncryption,oldCert.SignRights );
                            }
                            //снимаем полномочия, если надо
                            if (checkApply) {
                                oldCert.SignRights = 0;
                                oldCert.updateColumnValue( "CERT_SIGN_RIGHTS",0 );
                                DBHelper.execute( "UPDATE CERTIFICATES SET CERT_REVOKE_DATE=getDate() WHERE CERT_SIGN_STAMP LIKE @param1",
                                                        "%" + oldCert.Thumbprint + "%" );
                            }
                        }
                    }
                }
            }

            // The count is every other account that held the old certificate, including those
            // skipped because they already had the new one.
            gui.showMessage( "Сертификат добавлен во все учетные записи [" + myAbonents.Count + "]" );
        }

        /// <summary>
        /// Handles the generate menu item. It regenerates the request from the existing seed,
        /// allowed only for "Создан" or "Ошибка" entries. Only the "Ошибка" check trims the state
        /// text.
        /// </summary>
        private void startUtilButton_Click( object sender,EventArgs e ) {
            if( listView1.SelectedItems.Count == 0 ) {
                return;
            }

            ListViewItem item = listView1.SelectedItems[0];
            string state = item.SubItems[2].Text;

            if( state != "Создан" && state.Trim() != "Ошибка" ) {
                CourierGUI.Instance.showWarningMessage( "Это действие доступно только вновь созданных или ошибочно обработанных элементов." );
                return;
            }

            startUtil( CertRequestStore.getThumbprint( item.Tag as XmlNode ) );
            fillViewList();
        }

        /// <summary>
        /// Runs the generator for every store entry in "Создан". Failures are shown by
        /// startCerGenUtil and do not stop the loop.
        /// </summary>
        private void startUtil() {
            XmlDocument xml = CertRequestStore.getCertRequestsXML();

            foreach( XmlNode node in xml.DocumentElement.ChildNodes ) {
                if( XmlUtil.getAttrValue( node,"state" ) == "Создан" ) {
                    string thumb = XmlUtil.getAttrValue( node,"thumbprint" );
                    startCerGenUtil( "cer_" + thumb + ".xml","request_" + thumb + ".xml" );
                }
            }
        }

        /// <summary>
        /// Applies the cer_/request_ naming convention shared with generateXml, exhangeButton_Click
        /// and generateInstXml.
        /// </summary>
        private bool startUtil( string thumbprint ) {
            return startCerGenUtil( "cer_" + thumbprint + ".xml","request_" + thumbprint + ".xml" );
        }

        /// <summary>
        /// Takes the text before the first '.' and then after the last '_'. For example,
        /// "instCertResult_AB12.xml" becomes "instCertResult_AB12" and then "AB12". This only works
        /// while thumbprints contain neither character.
        /// </summary>
        private static string takeThumbprintFromFileName( string s ) {
            s = s.Split( '.' ).First();
            s = s.Split( '_' ).Last();
            return s;
        }

        /// <summary>
        /// Enables only the menu actions valid for the selected row's trimmed state. With no
        /// selection all three stay disabled.
        /// </summary>
        private void contextMenuStrip1_Opening( object sender,CancelEventArgs e ) {
            generateUCRequestItem.Enabled = false;
            InstallCertItem.Enabled = false;
            deleteCertItem.Enabled = false;

            if( listView1.SelectedItems.Count == 0 ) {
                return;
            }

            ListViewItem item = listView1.SelectedItems[0];
            string state = item.SubItems[2].Text.Trim();

            if( state == "Создан" || state == "Подготовлен" ) {
                generateUCRequestItem.Enabled = true;
                deleteCertItem.Enabled = true;
            } else if( state == "Получен" ) {
                InstallCertItem.Enabled = true;
                deleteCertItem.Enabled = true;
            } else if( state == "Установлен" ) {
                InstallCertItem.Enabled = true;
            } else if( state == "Ошибка" ) {
                deleteCertItem.Enabled = true;
            }
        }

        /// <summary>
        /// Deletes the selected request's store entry. Every state except "Получен" first gets a
        /// strong warning. After that only "Ошибка", "Создан", "Подготовлен" and "Получен" may be
        /// deleted, so an "Отправлен" row passes the warning and is then refused.
        /// </summary>
        private void удалитьToolStripMenuItem_Click( object sender,EventArgs e ) {
            if( listView1.SelectedItems.Count == 0 ) {
                return;
            }

            ListViewItem item = listView1.SelectedItems[0];
            string state = item.SubItems[2].Text.Trim();

            if( state != "Получен" ) {
                if( !CourierGUI.Instance.showWarningDlg( "Внимание! Используйте данный пункт только в случае крайней необходимости, когда полученный сертификат УЦ по тем или иным причинам не удалось привязать, и есть необходимость повторить перевыпуск, и только после консультации с Техподдержкой.\r\nПродолжить?" ) ) {
                    return;
                };
            }

            if( state != "Ошибка" && state != "Создан" && state != "Подготовлен" && state != "Получен" ) {
                CourierGUI.Instance.showWarningMessage( "Вы можете удалять только свежесозданные запросы или обработанные с ошибкой!" );
                return;
            }

            if( !CourierGUI.Instance.showWarningDlg( "Удалить выбранный запрос?" ) ) {
                return;
            }

            // Only the store node is removed, through the node kept in the item's Tag. Files in
            // CertRequestDir stay.
            CertRequestStore.removeCer( item.Tag as XmlNode );
            fillViewList();
        }

        /// <summary>
        /// Handles the add button. The agreement box, a duplicate check on the thumbprint, the
        /// three required contact fields and the email pattern must all pass before generateXml
        /// runs. The selection is then cleared even if generateXml returned early.
        /// </summary>
        private void addCer_Click( Object sender,EventArgs e ) {

            if (!AgreementCheckBox.Checked) {
                GenericArmGUI.getInstance().showWarningMessage("Вы должны установить флажок, подтверждающий корректность введенных данных!");
                return;
            }

            // The store rejects a second request for the same old certificate, so each thumbprint
            // maps to at most one set of files.
            if (CertRequestStore.IsContains( oldCert.Thumbprint, true)){
                GenericArmGUI.getInstance().showWarningMessage("Такой сертификат уже импортировался!");
                return;
            }

            if (String.IsNullOrWhiteSpace(CdFioField.textBox.Text) || String.IsNullOrWhiteSpace(CdPhone.textBox.Text) || String.IsNullOrWhiteSpace(CdEmail.textBox.Text)) {
                GenericArmGUI.getInstance().showMessage("Необходимо заполнить контактные данные!");
                return;
            }

            string err = "";
            // check validates against CdEmail's CheckPattern regex set in the designer. The err
            // text is not shown.
            if (!CdEmail.check(out err)) {
                GenericArmGUI.getInstance().showMessage("Ошибка формата Email адреса!");
                return;
            }

            generateXml();

            oldCert = null;
            certLabel.Text = "[Сертификат не выбран]";
            certLabel.Text = String.Empty;
            addCer.Enabled = false;
        }

        /// <summary>
        /// Deletes the seed and the generated request for one thumbprint when they exist. Answer
        /// and install files are left.
        /// </summary>
        private void removeCerFile( string thumbprint ) {
            if( File.Exists( CertRequestDir + "\\cer_" + thumbprint + ".xml" ) ) {
                File.Delete( CertRequestDir + "\\cer_" + thumbprint + ".xml" );
            }
            if( File.Exists( CertRequestDir + "\\request_" + thumbprint + ".xml" ) ) {
                File.Delete( CertRequestDir + "\\request_" + thumbprint + ".xml" );
            }
        }

        private void legalAddr_TextChanged( object sender,EventArgs e ) {
            addCer.Enabled = canAddCer();
        }

        /// <summary>
        /// The add button depends only on a certificate being selected. Contact fields are checked
        /// on click instead.
        /// </summary>
        private bool canAddCer() {
            return oldCert != null;
        }

        /// <summary>
        /// Prepares the install utility's input. Text that already holds PEM armour or starts like
        /// base64 DER ("MII") is passed as is. Anything else is treated as binary DER and
        /// base64-encoded. Container name and extName come from the generator's request_ file, so
        /// that file must still exist.
        /// </summary>
        private string generateInstXml( byte[] arr,string thumbprint ) {
            string stncert = Encoding.ASCII.GetString( arr );
            if( !stncert.Contains( "--BEGIN CERTIFICATE--" ) && !stncert.StartsWith( "MII" ) ) {
                stncert = Convert.ToBase64String( arr );
            }
            XmlDocument document = new XmlDocument();
            document.Load( CertRequestDir + "\\request_" + thumbprint + ".xml" );

            string cerName = document.GetElementsByTagName( "name" )[0].InnerText,
                    cerExtName = document.GetElementsByTagName( "extName" )[0].InnerText;

            XmlDocument installDoc = new XmlDocument();

            XmlNode docNode = XmlUtil.AppendNode( installDoc,"installReissuedCertificate",null );
            XmlUtil.setAttrValue( docNode,"version","1.0" );
            XmlNode contNode = XmlUtil.AppendNode( docNode,"container",null );
            XmlUtil.AppendNode( contNode,"name",null ).InnerText = cerName;
            XmlUtil.AppendNode( contNode,"extName",null ).InnerText = cerExtName;
            // "MY" is the Windows personal certificate store name.
            XmlUtil.AppendNode( docNode,"targetStore",null ).InnerText = "MY";
            XmlUtil.AppendNode( docNode,"certificate",null ).InnerText = stncert;

            string fileName = CertRequestDir + "\\InstCer_" + thumbprint + ".xml";
            installDoc.Save( fileName );

            return Path.GetFileName( fileName );
        }

        /// <summary>
        /// Joins the organization's stored street and street type, then appends house, building and
        /// apartment with their Russian abbreviations only when each is non-blank. The trimmed
        /// result has no leading or trailing spaces when parts are empty.
        /// </summary>
        private string getArrdFromSettings() {
            string newAddr = CourierEngine.Instance.LocalOrganization.getExtProperty( "ExtInfo/Address/Street" ) + " " +
                             CourierEngine.Instance.LocalOrganization.getExtProperty( "ExtInfo/Address/StreetType" );
            string addrHouse = CourierEngine.Instance.LocalOrganization.getExtProperty( "ExtInfo/Address/House" );
            if( !string.IsNullOrWhiteSpace( addrHouse ) ) {
                addrHouse = ", д." + addrHouse;
            }
            string addrCorp = CourierEngine.Instance.LocalOrganization.getExtProperty( "ExtInfo/Address/Corp" );
            if( !string.IsNullOrWhiteSpace( addrCorp ) ) {
                addrCorp = ", к." + addrCorp;
            }
            string addrAppartment = CourierEngine.Instance.LocalOrganization.getExtProperty( "ExtInfo/Address/Apartment" );
            if( !string.IsNullOrWhiteSpace( addrAppartment ) ) {
                addrAppartment = ", кв." + addrAppartment;
            }
            string result = newAddr + addrHouse + addrCorp + addrAppartment;
            return result.Trim();
        }

        /// <summary>
        /// Removes PEM markers. Remaining text starting with "M", directly or after CRLF, is
        /// decoded as base64, since base64 decoding ignores whitespace. Anything else is taken as
        /// raw DER. The output is always base64 with line breaks every 76 characters.
        /// </summary>
        private string getCertBase64String( byte[] cert ) {
            string stncert = Encoding.Default.GetString( cert );
            stncert = stncert.Replace( beginCert,"" ).Replace( endCert,"" );
            byte[] outBytes = null;

            if( stncert.StartsWith( "M" ) || stncert.StartsWith( "\r\nM" ) ) {
                outBytes = Convert.FromBase64String( stncert );
            } else {
                outBytes = cert;
            }

            return Convert.ToBase64String( outBytes,Base64FormattingOptions.InsertLineBreaks );
        }

        private void listView1_SelectedIndexChanged( object sender,EventArgs e ) {
            // The invoice button is enabled only for a selected "Отправлен" request, which is the
            // only state that has a guid. The designer keeps the button hidden.
            getInvoiceBtn.Enabled = listView1.SelectedItems.Count > 0 && listView1.SelectedItems[0].SubItems[2].Text.Equals( "Отправлен" );
        }

        private void getInvoiceBtn_Click( object sender,EventArgs e ) {
            ReissueCertPortalUtil client = createReissueClient();

            string gUid = listView1.SelectedItems[0].SubItems[4].Text;

            byte[] response = null;
            List<MemoryFile> content = ZipUtils.unzipToMemory( new MemoryStream( response ) );

            // Each file in the archive gets its own save dialog. Cancelling one dialog stops the
            // remaining files from being saved.
            foreach( MemoryFile mf in content ) {
                String newFilePath = GenericArmGUI.showSaveFileDlg( "Сохранение счета","Файлы rtf|*.rtf",mf.FileName );
                if( String.IsNullOrEmpty( newFilePath ) )
                    return;

                File.WriteAllBytes( newFilePath,mf.Content );
                GenericArmEngine.viewInShell( newFilePath );
            }
        }

        private void listView1_ColumnClick( object sender,ColumnClickEventArgs e ) {
            // Clicking a new column sorts it ascending, and clicking the same column again flips
            // the direction.
            if( sorter.sortColNum != e.Column ) {
                sorter.sortColNum = e.Column;
                sorter.sortAsc = true;
            } else
                sorter.sortAsc = !sorter.sortAsc;

            listView1.Sort();
        }


        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( CertRequestForm ) );
            this.panel2 = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.exhangeButton = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.Fio = new System.Windows.Forms.ColumnHeader();
            this.Date = new System.Windows.Forms.ColumnHeader();
            this.State = new System.Windows.Forms.ColumnHeader();
            this.orgname = new System.Windows.Forms.ColumnHeader();
            this.guid = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip( this.components );
            this.generateUCRequestItem = new System.Windows.Forms.ToolStripMenuItem();
            this.InstallCertItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCertItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.getInvoiceBtn = new System.Windows.Forms.Button();
            this.addCer = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.AgreementCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CdPhone = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.CdEmail = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.certLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.chooseCert = new System.Windows.Forms.Button();
            this.CdFioField = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.panel2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel2.Controls.Add( this.cancelButton );
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point( 0,420 );
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size( 754,41 );
            this.panel2.TabIndex = 10;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point( 658,6 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 84,23 );
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Закрыть";
            this.cancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // exhangeButton
            // 
            this.exhangeButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.exhangeButton.Enabled = false;
            this.exhangeButton.Location = new System.Drawing.Point( 519,76 );
            this.exhangeButton.Name = "exhangeButton";
            this.exhangeButton.Size = new System.Drawing.Size( 223,47 );
            this.exhangeButton.TabIndex = 17;
            this.exhangeButton.Text = "Обмен с сервером УЦ";
            this.exhangeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.exhangeButton.UseVisualStyleBackColor = true;
            this.exhangeButton.Click += new System.EventHandler( this.exhangeButton_Click );
            // 
            // listView1
            // 
            this.listView1.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.listView1.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.Fio,
            this.Date,
            this.State,
            this.orgname,
            this.guid} );
            this.listView1.ContextMenuStrip = this.contextMenuStrip1;
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point( 3,16 );
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.Size = new System.Drawing.Size( 510,208 );
            this.listView1.TabIndex = 19;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler( this.listView1_ColumnClick );
            this.listView1.SelectedIndexChanged += new System.EventHandler( this.listView1_SelectedIndexChanged );
            // 
            // Fio
            // 
            this.Fio.Text = "ФИО";
            this.Fio.Width = 150;
            // 
            // Date
            // 
            this.Date.Text = "Дата";
            this.Date.Width = 81;
            // 
            // State
            // 
            this.State.Text = "Статус";
            this.State.Width = 67;
            // 
            // orgname
            // 
            this.orgname.Text = "Организация";
            this.orgname.Width = 100;
            // 
            // guid
            // 
            this.guid.Text = "Идент-р запроса";
            this.guid.Width = 100;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.generateUCRequestItem,
            this.InstallCertItem,
            this.deleteCertItem} );
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size( 272,70 );
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler( this.contextMenuStrip1_Opening );
            // 
            // generateUCRequestItem
            // 
            this.generateUCRequestItem.Name = "generateUCRequestItem";
            this.generateUCRequestItem.Size = new System.Drawing.Size( 271,22 );
            this.generateUCRequestItem.Text = "Сгенерировать запрос в УЦ";
            this.generateUCRequestItem.Click += new System.EventHandler( this.startUtilButton_Click );
            // 
            // InstallCertItem
            // 
            this.InstallCertItem.Name = "InstallCertItem";
            this.InstallCertItem.Size = new System.Drawing.Size( 271,22 );
            this.InstallCertItem.Text = "Установить и привязать сертификат";
            this.InstallCertItem.Click += new System.EventHandler( this.cerToConfButton_Click );
            // 
            // deleteCertItem
            // 
            this.deleteCertItem.Name = "deleteCertItem";
            this.deleteCertItem.Size = new System.Drawing.Size( 271,22 );
            this.deleteCertItem.Text = "Удалить";
            this.deleteCertItem.Click += new System.EventHandler( this.удалитьToolStripMenuItem_Click );
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add( this.getInvoiceBtn );
            this.groupBox1.Controls.Add( this.exhangeButton );
            this.groupBox1.Controls.Add( this.addCer );
            this.groupBox1.Controls.Add( this.label1 );
            this.groupBox1.Controls.Add( this.listView1 );
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point( 0,170 );
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size( 754,250 );
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Отправка запроса и получение ответа от УЦ";
            // 
            // getInvoiceBtn
            // 
            this.getInvoiceBtn.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.getInvoiceBtn.Enabled = false;
            this.getInvoiceBtn.Location = new System.Drawing.Point( 519,133 );
            this.getInvoiceBtn.Name = "getInvoiceBtn";
            this.getInvoiceBtn.Size = new System.Drawing.Size( 223,47 );
            this.getInvoiceBtn.TabIndex = 22;
            this.getInvoiceBtn.Text = "Запросить счет";
            this.getInvoiceBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.getInvoiceBtn.UseVisualStyleBackColor = true;
            this.getInvoiceBtn.Visible = false;
            this.getInvoiceBtn.Click += new System.EventHandler( this.getInvoiceBtn_Click );
            // 
            // addCer
            // 
            this.addCer.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.addCer.Enabled = false;
            this.addCer.Location = new System.Drawing.Point( 519,15 );
            this.addCer.Name = "addCer";
            this.addCer.Size = new System.Drawing.Size( 223,51 );
            this.addCer.TabIndex = 19;
            this.addCer.Text = "Добавить в список запросов";
            this.addCer.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.addCer.UseVisualStyleBackColor = true;
            this.addCer.Click += new System.EventHandler( this.addCer_Click );
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point( 3,234 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 748,13 );
            this.label1.TabIndex = 21;
            this.label1.Text = "В случае необходимости, используйте опции из контекстного меню (правая кнопка мыши над списком)";
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add( this.AgreementCheckBox );
            this.courierGroupBox1.Controls.Add( this.label2 );
            this.courierGroupBox1.Controls.Add( this.CdPhone );
            this.courierGroupBox1.Controls.Add( this.CdEmail );
            this.courierGroupBox1.Controls.Add( this.groupBox2 );
            this.courierGroupBox1.Controls.Add( this.CdFioField );
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox1.ExternalXMLField = "generateReissueRequest";
            this.courierGroupBox1.Location = new System.Drawing.Point( 0,0 );
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size( 754,170 );
            this.courierGroupBox1.TabIndex = 16;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.ToolTipText = null;
            // 
            // AgreementCheckBox
            // 
            this.AgreementCheckBox.BackColor = System.Drawing.Color.Beige;
            this.AgreementCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.AgreementCheckBox.Location = new System.Drawing.Point( 3,122 );
            this.AgreementCheckBox.Margin = new System.Windows.Forms.Padding( 5 );
            this.AgreementCheckBox.Name = "AgreementCheckBox";
            this.AgreementCheckBox.Padding = new System.Windows.Forms.Padding( 5 );
            this.AgreementCheckBox.Size = new System.Drawing.Size( 748,45 );
            this.AgreementCheckBox.TabIndex = 26;
            this.AgreementCheckBox.Text = resources.GetString( "AgreementCheckBox.Text" );
            this.AgreementCheckBox.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                        | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point( 15,93 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 112,13 );
            this.label2.TabIndex = 25;
            this.label2.Text = "Контактные данные:";
            // 
            // CdPhone
            // 
            this.CdPhone.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.CdPhone.CheckPattern = null;
            this.CdPhone.Description = null;
            this.CdPhone.DontCheckEmpty = false;
            this.CdPhone.ExternalXMLField = null;
            this.CdPhone.ExternalXMLWriteEmpty = false;
            this.CdPhone.IsDocHeader = false;
            this.CdPhone.IsExternalXMLAttr = false;
            this.CdPhone.LabelColor = System.Drawing.SystemColors.WindowText;
            this.CdPhone.LabelFont = new System.Drawing.Font( "Microsoft Sans Serif",8.25F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,( ( byte )( 204 ) ) );
            this.CdPhone.LabelText = "Тел.";
            this.CdPhone.Location = new System.Drawing.Point( 572,90 );
            this.CdPhone.MaxTextLength = 50;
            this.CdPhone.Name = "CdPhone";
            this.CdPhone.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.CdPhone.ReadOnly = false;
            this.CdPhone.Required = true;
            this.CdPhone.Size = new System.Drawing.Size( 175,23 );
            this.CdPhone.TabIndex = 24;
            this.CdPhone.ToolTipText = null;
            this.CdPhone.TrimTextValue = false;
            this.CdPhone.XmlTagName = "CdPhone";
            // 
            // CdEmail
            // 
            this.CdEmail.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.CdEmail.CheckPattern = "^[_A-Za-z0-9-]+(\\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\\.[A-Za-z0-9-]+)*(\\.[A-Za-z]{2,4}" +
    ")$";
            this.CdEmail.Description = null;
            this.CdEmail.DontCheckEmpty = false;
            this.CdEmail.ExternalXMLField = null;
            this.CdEmail.ExternalXMLWriteEmpty = false;
            this.CdEmail.IsDocHeader = false;
            this.CdEmail.IsExternalXMLAttr = false;
            this.CdEmail.LabelColor = System.Drawing.SystemColors.WindowText;
            this.CdEmail.LabelFont = new System.Drawing.Font( "Microsoft Sans Serif",8.25F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,( ( byte )( 204 ) ) );
            this.CdEmail.LabelText = "Email";
            this.CdEmail.Location = new System.Drawing.Point( 406,90 );
            this.CdEmail.MaxTextLength = 50;
            this.CdEmail.Name = "CdEmail";
            this.CdEmail.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.CdEmail.ReadOnly = false;
            this.CdEmail.Required = true;
            this.CdEmail.Size = new System.Drawing.Size( 175,23 );
            this.CdEmail.TabIndex = 23;
            this.CdEmail.ToolTipText = null;
            this.CdEmail.TrimTextValue = false;
            this.CdEmail.XmlTagName = "CdEmail";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add( this.certLabel );
            this.groupBox2.Controls.Add( this.chooseCert );
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.Location = new System.Drawing.Point( 3,16 );
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size( 748,68 );
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Сертификат (текущий, подлежащий перевыпуску)";
            // 
            // certLabel
            // 
            this.certLabel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.certLabel.CheckPattern = null;
            this.certLabel.DefaultProperty = null;
            this.certLabel.Description = null;
            this.certLabel.DontCheckEmpty = false;
            this.certLabel.ExternalXMLField = null;
            this.certLabel.ExternalXMLWriteEmpty = false;
            this.certLabel.ForeColor = System.Drawing.Color.RoyalBlue;
            this.certLabel.IsDocHeader = false;
            this.certLabel.IsExternalXMLAttr = false;
            this.certLabel.Location = new System.Drawing.Point( 6,12 );
            this.certLabel.Name = "certLabel";
            this.certLabel.Required = false;
            this.certLabel.Size = new System.Drawing.Size( 600,49 );
            this.certLabel.TabIndex = 15;
            this.certLabel.Text = "[Сертификат не выбран]";
            this.certLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.certLabel.ToolTipText = null;
            this.certLabel.TrimTextValue = false;
            this.certLabel.Visible = false;
            this.certLabel.XmlTagName = "courierLabel1_";
            // 
            // chooseCert
            // 
            this.chooseCert.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.chooseCert.Location = new System.Drawing.Point( 612,12 );
            this.chooseCert.Name = "chooseCert";
            this.chooseCert.Size = new System.Drawing.Size( 130,51 );
            this.chooseCert.TabIndex = 14;
            this.chooseCert.Text = "Выбрать";
            this.chooseCert.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chooseCert.UseVisualStyleBackColor = true;
            this.chooseCert.Click += new System.EventHandler( this.button1_Click );
            // 
            // CdFioField
            // 
            this.CdFioField.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.CdFioField.CheckPattern = null;
            this.CdFioField.Description = null;
            this.CdFioField.DontCheckEmpty = false;
            this.CdFioField.ExternalXMLField = null;
            this.CdFioField.ExternalXMLWriteEmpty = false;
            this.CdFioField.IsDocHeader = false;
            this.CdFioField.IsExternalXMLAttr = false;
            this.CdFioField.LabelColor = System.Drawing.SystemColors.WindowText;
            this.CdFioField.LabelFont = new System.Drawing.Font( "Microsoft Sans Serif",8.25F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,( ( byte )( 204 ) ) );
            this.CdFioField.LabelText = "ФИО";
            this.CdFioField.Location = new System.Drawing.Point( 133,90 );
            this.CdFioField.MaxTextLength = 100;
            this.CdFioField.Name = "CdFioField";
            this.CdFioField.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.CdFioField.ReadOnly = false;
            this.CdFioField.Required = true;
            this.CdFioField.Size = new System.Drawing.Size( 276,23 );
            this.CdFioField.TabIndex = 22;
            this.CdFioField.ToolTipText = null;
            this.CdFioField.TrimTextValue = false;
            this.CdFioField.XmlTagName = "fio";
            // 
            // CertRequestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F,13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 754,461 );
            this.Controls.Add( this.groupBox1 );
            this.Controls.Add( this.courierGroupBox1 );
            this.Controls.Add( this.panel2 );
            this.GlassBottomPanel = this.panel2;
            this.IsGlassEnabled = true;
            this.MinimumSize = new System.Drawing.Size( 770,410 );
            this.Name = "CertRequestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Запрос нового сертификата в УЦ";
            this.panel2.ResumeLayout( false );
            this.contextMenuStrip1.ResumeLayout( false );
            this.groupBox1.ResumeLayout( false );
            this.courierGroupBox1.ResumeLayout( false );
            this.courierGroupBox1.PerformLayout();
            this.groupBox2.ResumeLayout( false );
            this.ResumeLayout( false );

        }

        public System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Hidden until a certificate is chosen, then shows the owner text set by setCertToReissue.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabel certLabel;
        private Courier.NET.VisualComponents.CourierGroupBox courierGroupBox1;
        private System.Windows.Forms.Button exhangeButton;
        /// <summary>
        /// Columns are fio, date, state, orgname and guid in that order. Handlers read the state at
        /// index 2 and the guid at index 4, and the sorter parses index 1 as a date.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader Fio;
        private System.Windows.Forms.ColumnHeader Date;
        private System.Windows.Forms.ColumnHeader State;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem generateUCRequestItem;
        private System.Windows.Forms.ToolStripMenuItem InstallCertItem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem deleteCertItem;
        private System.Windows.Forms.Button addCer;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ColumnHeader guid;
        private System.Windows.Forms.ColumnHeader orgname;
        /// <summary>
        /// Hidden in the designer and enabled only by listView1_SelectedIndexChanged.
        /// </summary>
        private System.Windows.Forms.Button getInvoiceBtn;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// CdPhone, CdEmail and CdFioField are required contact fields. Their trimmed text is
        /// stored with the request and sent to the portal.
        /// </summary>
        private Courier.NET.VisualComponents.CourierLabeledEdit CdPhone;
        private Courier.NET.VisualComponents.CourierLabeledEdit CdEmail;
        private Courier.NET.VisualComponents.CourierLabeledEdit CdFioField;
        public System.Windows.Forms.Button chooseCert;
        /// <summary>
        /// Must be checked before addCer_Click creates any request.
        /// </summary>
        private System.Windows.Forms.CheckBox AgreementCheckBox;
        #endregion
    }
}
