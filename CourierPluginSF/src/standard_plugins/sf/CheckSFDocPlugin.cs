/*
 * Defines the "СФ" document check plugin and the model classes that read and build the XML
 * documents it handles. SFAbonentInfo and SFUchastEDOInfo parse a participant node into the
 * inherited name, INN, KPP and FIO fields. They also write those fields back and add the
 * ИдУчастЭДО attribute. SFAKTDocument reads the СвСчФакт numbers and dates, any correction data
 * and the two parties from a received document. SFIzvPolDocument builds a notice confirming a
 * received file by appending its sections in a fixed order, and SFDPUtochDocument reuses that
 * pipeline with another KND, main tag and request text. Sender, Recipient and Signer must be
 * assigned before generation, because the builders dereference them without checks.
 */
using System;

using System.Xml;
using System.Collections.Generic;
using MelveLin.mns;
using MelveLin.util;
using MelveLin.GUI;

namespace CourierPluginSF.standard_plugins.sf {
	/// <summary>
	/// The attribute marks the class as a document plugin; apart from the docType set in init and
	/// an empty alias list, its behaviour comes from the inherited CheckNalogXmlDocPlugin.
	/// </summary>
	[Courier.NET.engine.CourierDocPluginAttribute()]
	public class CheckSFDocPlugin : Courier.NET.standard_plugins.nalog.CheckNalogXmlDocPlugin
	{
		/// <summary>
		/// Schema file names kept as public constants so other code can refer to them by name
		/// instead of repeating the strings.
		/// </summary>
		public const String SFAKT_XSD_SCHEMA_NAME = "ON_SFAKT_1_897_01_05_01_03.xsd";
        public const String KORSFAKT_XSD_SCHEMA_NAME = "ON_KORSFAKT_1_911_01_05_01_03.xsd";

		// -------------------------------------------
		// Инициализация плагина
		// -------------------------------------------
		protected override void init()
		{
			docType = "СФ";
		}

        public override List<string> getPluginAliasTypes()
        {
            // A new empty list is returned on each call, so no alias types are declared besides
            // docType.
            return new List<string>();
        }
    }
}

namespace CourierPluginSF.standard_plugins.sf.doc {

    /// <summary>
    /// A participant parsed from an ИдСв block (СвЮЛ or СвФЛ) and written back either as an ОперЭДО
    /// element or through the base layout, depending on the identifier length.
    /// </summary>
    public class SFAbonentInfo : CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo
    {
        /// <summary>
        /// IsOperEDO starts false and is also switched on by appendAbonentInfoXML when
        /// subjectIdentifier has exactly 3 characters; nothing here switches it back off.
        /// </summary>
        private bool _IsOperEDO =false;
        public bool IsOperEDO
        {
            get { return _IsOperEDO; }
            set { _IsOperEDO = value; }
        }

        private String _subjectIdentifier;
        public String subjectIdentifier
        {
            get { return _subjectIdentifier; }
            set { _subjectIdentifier = value; }
        }
        /// <summary>
        /// Requires node and its ИдСв child; СвЮЛ is tried before СвФЛ, so if both are present the
        /// legal-entity branch wins. For СвФЛ the INN comes from ИННФЛ and the FIO from the ФИОИП
        /// child, and kpp is left untouched. An Адрес child is optional and is parsed only when
        /// present.
        /// </summary>
        public override void parse(System.Xml.XmlNode node)
        {
            if (node == null)
                throw new Exception("Невозможно прочитать данные об участнике обмена по причине отсутствия тэга!");

            bool _isJurLico = true;

            XmlNode idSvNode = XmlUtil.getFirstSubnodeByTag(node,"ИдСв");
                     
            if (idSvNode == null)
                throw new Exception("Не найден тэг ИдСв в ожидаемой позиции!");
            
            XmlNode ulOrIpNode = XmlUtil.getFirstSubnodeByTag(idSvNode, "СвЮЛ");
            if (ulOrIpNode == null)
            {
                ulOrIpNode = XmlUtil.getFirstSubnodeByTag(idSvNode, "СвФЛ");
                if (ulOrIpNode == null)
                    throw new Exception("Не найдено ни тэга СвЮЛ, ни СвФЛ в ожидаемой позиции!");
                _isJurLico = false;
            }
            //      Субъект является юридическим лицом
           
            if (_isJurLico)
            {
                name = XmlUtil.getAttrValue(ulOrIpNode, "НаимОрг");
                inn = XmlUtil.getAttrValue(ulOrIpNode, "ИННЮЛ");
                kpp = XmlUtil.getAttrValue(ulOrIpNode, "КПП");
            }
            else
            {
                inn = XmlUtil.getAttrValue(ulOrIpNode, "ИННФЛ");
                fio = new CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo.FIO();
                XmlNode fioNode = ulOrIpNode.SelectSingleNode("ФИОИП");
                fio.firstName = XmlUtil.getAttrValue(fioNode, "Имя");
                fio.lastName = XmlUtil.getAttrValue(fioNode, "Фамилия");
                fio.middleName= XmlUtil.getAttrValue(fioNode, "Отчество");
                // The name is "Last First Middle", trimmed. C# concatenation treats null as empty,
                // so Фамилия "Petrov" and Имя "Ivan" with no middle name give "Petrov Ivan"
                // without a trailing space.
                name = (fio.lastName + " " + fio.firstName + " " + fio.middleName).Trim();                
            }

            XmlNode addressnode = XmlUtil.getFirstSubnodeByTag(node,"Адрес");
            if (addressnode != null)
                extractAddressData(addressnode);   
        }
                   
        /// <summary>
        /// subjectIdentifier must be set first, since its Length is read without a null check. A
        /// 3-character identifier forces the ОперЭДО form with ИННЮЛ, НаимОрг and ИдОперЭДО;
        /// otherwise the base layout is written with the given tag names. The return value is the
        /// ОперЭДО element, or null when the base layout was used.
        /// </summary>
        public override XmlElement appendAbonentInfoXML(XmlNode node, String ulTagName, String fltagName)
        {           
            XmlDocument document = node.OwnerDocument;
            XmlElement edoNode = null;
            
            if(subjectIdentifier.Length==3)
                    IsOperEDO = true;
            
            if (IsOperEDO)
            {
                edoNode = XmlUtil.AppendNode(node, "ОперЭДО", null);
                XmlUtil.setAttrValue(edoNode, "ИННЮЛ", inn);
                XmlUtil.setAttrValue(edoNode, "НаимОрг", name);
                XmlUtil.setAttrValue(edoNode, "ИдОперЭДО", subjectIdentifier);
            }
            else
            {
                base.appendAbonentInfoXML(node, ulTagName, fltagName);
            }
            
            // The parent node always gets ИдУчастЭДО. Only a 3-character identifier is padded with
            // the fixed run of zeros, so "ABC" is written as "ABC" followed by those zeros, while
            // identifiers of any other length are written unchanged.
            String _subjectIdentifier = subjectIdentifier;
            if (_subjectIdentifier.Length == 3)
                _subjectIdentifier += "0000000000000000000000000000000000000000000";
            XmlUtil.setAttrValue(node, "ИдУчастЭДО", _subjectIdentifier);
            return edoNode;
        }
    }

    /// <summary>
    /// Tag and attribute names are protected fields, so a subclass can point parsing at another
    /// layout by reassigning them before parseDocNode runs.
    /// </summary>
    public class SFAKTDocument : CourierPluginNalogPFR.standard_plugins.nalog534.Documents.Document534Base
    {
        /// <summary>
        /// Numbers default to empty strings and dates to null until parseDocNode fills them.
        /// </summary>
        public string SFNum = "";
        public string SFDate;
        public string KSFNum = "";        
        public string KSFDate;
        public string SFNumCorr = "";
        public string SFDateCorr;
        public string KSFNumCorr = "";        
        public string KSFDateCorr;

        public SFAbonentInfo Sender = null;
        public SFAbonentInfo Recipient = null;
        public SFAbonentInfo Signer = null;
        public string SenderSubjectId = null;
        public string RecipientSubjectId = null;
        public string OEDSubjectId = null;

        protected string SFTagName = "СвСчФакт";
        protected string SFNumAttrName = "НомерСчФ";
        protected string SFDateAttrName = "ДатаСчФ";

        protected string KSFTagName = "СвКСчФ";
        protected string KSFNumAttrName="НомерКСчФ";
        protected string KSFDateAttrName="ДатаКСчФ";

        protected string SFCorrTagName = "ИспрСчФ";
        protected string SFCorrNumAttrName="НомерИспрСчФ";
        protected string SFCorrDateAttrName="ДатаИспрСчФ";

        protected string KSFCorrTagName = "ИспрКСчФ";
        protected string KSFCorrNumAttrName="НомерИспрКСчФ";
        protected string KSFCorrDateAttrName="ДатаИспрКСчФ";

        /// <summary>
        /// Throws if docNode has no СвСчФакт child; the invoice and corrected-invoice numbers and
        /// dates are all read as attributes of that one node.
        /// </summary>
        protected override void parseDocNode(System.Xml.XmlNode docNode)
        {
            XmlNode node = XmlUtil.getFirstSubnodeByTag(docNode, SFTagName);
            if (node == null)
                throw new Exception("Не удалось обнаружить тэг СвСчФакт в нужном месте!");
            SFNum = XmlUtil.getAttrValue(node, SFNumAttrName);
            SFDate = XmlUtil.getAttrValue(node, SFDateAttrName);
            KSFNum = XmlUtil.getAttrValue(node, KSFNumAttrName);
            KSFDate = XmlUtil.getAttrValue(node, KSFDateAttrName);

            // Correction tags are looked up with GetElementsByTagName on the whole xml object
            // rather than under docNode, and only the first match is used; when a tag is absent,
            // its fields keep their defaults.
            XmlNodeList nodes = xml.GetElementsByTagName(SFCorrTagName);
            if (nodes.Count > 0)
            {
                XmlNode sfcorrnode = nodes[0];
                SFNumCorr = XmlUtil.getAttrValue(sfcorrnode, SFCorrNumAttrName);
                SFDateCorr = XmlUtil.getAttrValue(sfcorrnode, SFCorrDateAttrName);
            }
           
            nodes = xml.GetElementsByTagName(KSFCorrTagName);
            if (nodes.Count > 0)
            { XmlNode sfcorrnode = nodes[0];
            KSFNumCorr = XmlUtil.getAttrValue(sfcorrnode, KSFCorrNumAttrName);
            KSFDateCorr = XmlUtil.getAttrValue(sfcorrnode, KSFCorrDateAttrName);;
            }

            // Sender is parsed from СвПокуп and Recipient from СвПрод, both children of the
            // СвСчФакт node. SFAbonentInfo.parse throws if either one is missing, so parsing can
            // fail after the number fields have already been set.
            Sender = new SFAbonentInfo();
            Sender.parse(XmlUtil.getFirstSubnodeByTag(node, "СвПокуп"));
            Recipient = new SFAbonentInfo();
            Recipient.parse(XmlUtil.getFirstSubnodeByTag(node, "СвПрод"));
        }
    }

    /// <summary>
    /// A plain pair of a correction number and its date.
    /// </summary>
    public class SFCorrectionItem
    {
        public String CorrNum;
        public DateTime CorrDate;
    }

    /// <summary>
    /// Builds a notice confirming a received file from fields filled in before generation.
    /// fillDocumentNode drives the build and calls the virtual add* steps, so a subclass can
    /// replace single sections.
    /// </summary>
    public class SFIzvPolDocument : CourierPluginNalogPFR.standard_plugins.nalog534.Documents.Document534Base
    {
        public string SFNum = "";
        public string SFDate;
        public string SFNumCorr = "";
        public string SFDateCorr;
        public string KSFNum = "";
        public string KSFDate;
        public string KSFNumCorr = "";
        public string KSFDateCorr;

        public string receivedFileName;
        public SFAbonentInfo Sender = null;
        public SFUchastEDOInfo Recipient = null;
        public SFAbonentInfo Signer = null;

        public string ReceivedDocName = "";
        /// <summary>
        /// Each byte array becomes one base64 ЭЦППолФайл element; an empty list writes none.
        /// </summary>
        public List<Byte[]> receivedSignatures = new List<byte[]>();

        protected String izvTagName = "СвИзвПолуч";
        
        /// <summary>
        /// mainNode and receivedFileInfoNode are set during fillDocumentNode and handed to the
        /// later steps, so those steps rely on the earlier ones having run.
        /// </summary>
        protected XmlNode mainNode;
        protected XmlNode receivedFileInfoNode;


        /// <summary>
        /// Sets the inherited formatVersion and knd; subclass constructors run after this one and
        /// can overwrite them.
        /// </summary>
        public SFIzvPolDocument()
        {
            formatVersion = "1.01";
            knd = "1115110";
        }

        protected override void parseDocNode(System.Xml.XmlNode docNode)
        {
        }

        // -------------------------------
        // Формирование тела документа
        // -------------------------------
        protected override void fillDocumentNode(XmlElement docNode)
        {
            // создаем сведения об участнике ЭДО
            XmlElement fileNode = XmlUtil.AppendNode(docNode, "УчастЭДО", null);
            // Recipient needs SubjectIdentifier set, because its append writes ИдУчастЭДО on the
            // УчастЭДО node.
            Recipient.appendAbonentInfoXML(fileNode, "ЮЛ", "ИП");

            // The main node must exist before addReceivedFileInfoNode, which nests СведПолФайл
            // inside it. Elements are appended in call order, so reordering these calls changes
            // the section order in the output.
            mainNode = addMainNode(docNode);

            // созадем сведения об подтверждаемом файле
            receivedFileInfoNode = addReceivedFileInfoNode(mainNode);

            // Сведения об отправителе
            XmlElement sendernode = XmlUtil.AppendNode(docNode, "ОтпрДок", null);
            // Sender's append adds an ОперЭДО element instead of the base layout when its
            // identifier has 3 characters.
            Sender.appendAbonentInfoXML(sendernode, "ЮЛ", "ИП");

            // Сведения о получателе ЭД(ЭДО) Уже есть, при создании заголовка

            // Информация о подписанте документа
            addSignerInfo(docNode);

            // Сведения о полученном файле
            addOrigSFInfo(receivedFileInfoNode);

            // This hook runs last, after all the standard sections, so anything an override
            // appends comes after Подписант and ДанПолучДок.
            addExtraInfo();
        }

        protected virtual void addExtraInfo()
        {

        }
               
        /// <summary>
        /// Signer, its signerExtraInfo and its fio must all be non-null, or this throws
        /// NullReferenceException.
        /// </summary>
        protected virtual void addSignerInfo(XmlElement docNode)
        {
            XmlElement signerNode = XmlUtil.AppendNode(docNode, "Подписант", null);
            XmlUtil.setAttrValueIfNull(signerNode, "Должность", Signer.signerExtraInfo.position);
            XmlElement signerFioNode = XmlUtil.AppendNode(signerNode, "ФИО", null);
            XmlUtil.setAttrValueIfNull(signerFioNode, "Фамилия", Signer.fio.lastName);
            XmlUtil.setAttrValueIfNull(signerFioNode, "Имя", Signer.fio.firstName);
            XmlUtil.setAttrValueIfNull(signerFioNode, "Отчество", Signer.fio.middleName);
        }    
     
        protected virtual void addOrigSFInfo(XmlNode fileNode)
        {
            // ДанПолучДок is added if at least one of SFNum, KSFNum or ReceivedDocName is not
            // blank. For example, SFNum "" and KSFNum null with ReceivedDocName "X" still produce
            // the node, while three blank or whitespace values skip it.
            if (!(String.IsNullOrWhiteSpace(SFNum) && String.IsNullOrWhiteSpace(KSFNum) && String.IsNullOrWhiteSpace(ReceivedDocName)))
            {
                XmlElement receivedNode = XmlUtil.AppendNode(fileNode, "ДанПолучДок", null);
                XmlUtil.setAttrValueIfNull(receivedNode, "НаимДок", ReceivedDocName);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомДок", SFNum);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаДок", SFDate);
                XmlUtil.setAttrValueIfNull(receivedNode, "НаимДок", ReceivedDocName);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомерКСФ", KSFNum);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаКСФ", KSFDate);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомИспрСФ", SFNumCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаИспрСФ", SFDateCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомИспрКСФ", KSFNumCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаИспрКСФ", KSFDateCorr);
            }
        }
        
        // Добавлениие основного узла с реквизитами документа, подтверждающего передачу файла по каналу связи
        protected virtual XmlNode addMainNode(XmlNode docNode)
        {
            //  формируем основной раздел
            XmlElement izvNode = XmlUtil.AppendNode(docNode, izvTagName, null);
            // Date and time come from the local clock at generation, as dd.MM.yyyy and HH.mm.ss,
            // with dots as the time separators.
            XmlUtil.setAttrValue(izvNode, "ДатаПол", DateTime.Now.ToString("dd.MM.yyyy"));
            XmlUtil.setAttrValue(izvNode, "ВремяПол", DateTime.Now.ToString("HH.mm.ss"));
            return izvNode;
        }
   
        protected virtual XmlNode addReceivedFileInfoNode(XmlNode izvNode)
        {
            XmlElement fileNode = XmlUtil.AppendNode(izvNode, "СведПолФайл", null);
            XmlUtil.setAttrValue(fileNode, "ИмяПостФайла", receivedFileName);
            String base64SignatureString;
            foreach (Byte[] b in receivedSignatures)
            {
                // InsertLineBreaks splits the base64 text into 76-character lines, so any
                // signature longer than 57 bytes produces element text with line breaks.
                base64SignatureString = Convert.ToBase64String(b, Base64FormattingOptions.InsertLineBreaks);
                XmlUtil.AppendNode(fileNode, "ЭЦППолФайл", base64SignatureString);
            }
            return fileNode;
        }

    }

    /// <summary>
    /// A variant that reuses the notice pipeline with its own KND and main tag. It adds the request
    /// text and places ДанПолучДок under the main node rather than under СведПолФайл.
    /// </summary>
    public class SFDPUtochDocument : SFIzvPolDocument
    {
        public String RequestMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Runs after the base constructor, so these values replace the base ones; izvTagName has
        /// to be set before addMainNode reads it.
        /// </summary>
        public SFDPUtochDocument()
        {
            formatVersion = "1.01";
            knd = "1115113";
            izvTagName = "СвУведУточ";
        }

        // -------------------------------
        // Формирование тела документа
        // -------------------------------
        protected override void fillDocumentNode(XmlElement docNode)
        {
            // создаем сведения об участнике ЭДО
            XmlElement abonentNode = XmlUtil.AppendNode(docNode, "УчастЭДО", null);
            Recipient.appendAbonentInfoXML(abonentNode, "ЮЛ", "ИП");

            mainNode = addMainNode(docNode);
            receivedFileInfoNode = addReceivedFileInfoNode(mainNode);
            // ТекстУведУточ follows СведПолФайл inside the main node, and RequestMessage is passed
            // as is.
            XmlUtil.AppendNode(mainNode, "ТекстУведУточ", RequestMessage);

            XmlElement sendernode = XmlUtil.AppendNode(docNode, "ОтпрДок", null);
            Sender.appendAbonentInfoXML(sendernode, "ЮЛ", "ИП");

            // Сведения о получателе ЭД(ЭДО) УЖЕ есть, при создании заголовка

            // Информация о подписанте документа
            addSignerInfo(docNode);

            // Сведения о полученном файле
            addOrigSFInfo(mainNode);

            addExtraInfo();
        }
    
        /// <summary>
        /// Uses the same emptiness rule as the base class, but writes НомСФ and ДатаСФ instead of
        /// НомДок and ДатаДок.
        /// </summary>
        protected override void addOrigSFInfo(XmlNode fileNode)
        {
            if (!(String.IsNullOrWhiteSpace(SFNum) && String.IsNullOrWhiteSpace(KSFNum) && String.IsNullOrWhiteSpace(ReceivedDocName)))
            {
                XmlElement receivedNode = XmlUtil.AppendNode(fileNode, "ДанПолучДок", null);
                XmlUtil.setAttrValueIfNull(receivedNode, "НаимДок", ReceivedDocName);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомСФ", SFNum);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаСФ", SFDate);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомерКСФ", KSFNum);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаКСФ", KSFDate);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомИспрСФ", SFNumCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаИспрСФ", SFDateCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "НомИспрКСФ", KSFNumCorr);
                XmlUtil.setAttrValueIfNull(receivedNode, "ДатаИспрКСФ", KSFDateCorr);
            }
        }
    }

    /// <summary>
    /// EDO participant read from the ЮЛ or ИП child; the name and INN attributes are taken from
    /// that child.
    /// </summary>
    public class SFUchastEDOInfo : CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo
    {
        private String _subjectIdentifier;
        public String SubjectIdentifier
        {
            get { return _subjectIdentifier; }
            set { _subjectIdentifier = value; }
        }
        /// <summary>
        /// The participant node must contain ЮЛ or ИП, and ЮЛ is tried first. For ИП the FIO comes
        /// from a ФИО child rather than ФИОИП, and no address is read.
        /// </summary>
        public override void parse(XmlNode node)
        {
            if (node == null)
                throw new Exception("Невозможно прочитать данные об участнике обмена по причине отсутствия тэга!");
            bool _isJurLico = true;

            XmlNode ulOrIpNode = XmlUtil.getFirstSubnodeByTag(node, "ЮЛ");
            if (ulOrIpNode == null)
            {
                ulOrIpNode = XmlUtil.getFirstSubnodeByTag(node, "ИП"); ;
                if (ulOrIpNode == null)
                    throw new Exception("Не найдено ни тэга ЮЛ, ни ИП в ожидаемой позиции!");
                _isJurLico = false;
            }           
            //  если это Юр.ЛИЦО
            
            if (_isJurLico)
            {
                name = XmlUtil.getAttrValue(ulOrIpNode, "НаимОрг");
                inn = XmlUtil.getAttrValue(ulOrIpNode, "ИННЮЛ");
                kpp = XmlUtil.getAttrValue(ulOrIpNode, "КПП");
            }
            else
            {
                inn = XmlUtil.getAttrValue(ulOrIpNode, "ИННФЛ");
                fio = new CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo.FIO();
            
                XmlNode fioNode = ulOrIpNode.SelectSingleNode("ФИО");
                fio.firstName = XmlUtil.getAttrValue(fioNode, "Имя");
                fio.lastName = XmlUtil.getAttrValue(fioNode, "Фамилия");
                fio.middleName = XmlUtil.getAttrValue(fioNode, "Отчество");
                name = (fio.lastName + " " + fio.firstName + " " + fio.middleName).Trim();
            }
            // The identifier always comes from the participant node itself.
            SubjectIdentifier = XmlUtil.getAttrValue(node, "ИдУчастЭДО");
        }

        /// <summary>
        /// Writes the base layout, then sets ИдУчастЭДО on the parent node; the method always
        /// returns null, so callers get no element back.
        /// </summary>
        public override XmlElement appendAbonentInfoXML(XmlNode node, String ulTagName, String fltagName)
        {
            XmlElement edoNode = base.appendAbonentInfoXML(node, ulTagName, fltagName);
            XmlUtil.setAttrValue(node, "ИдУчастЭДО", SubjectIdentifier);
            return null;
        }

    }
}
