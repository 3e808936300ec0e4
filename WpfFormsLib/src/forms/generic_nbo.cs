/*
 * Defines the shared behaviour of forms whose XML has a "Файл" root and a "Документ" element
 * holding document attributes, a taxpayer block (СвНП with either НПЮЛ or the individual tag), a
 * signer block (Подписант) and an optional main section. During setup, loadReferences and
 * loadReferencesPure locate the form's boxes and panels, hide the taxpayer panel that does not
 * match the abonent and register the period, ПоМесту and КБК reference lists. Export calls
 * writeRootAttribs, then beginInfo and endInfo, which leave Документ and the optional main tag
 * open between them. Import runs checkImportingFormat, checkImportingVersFormat and
 * isAllGoodBeforeImport, which may rewrite the period, and then xmlLoadFromDoc. State shared
 * across these steps lives in abn, tbTaxCode, taxCodeSecond and isHeadInsteadObosobka, the last
 * chosen in beforeAllInNabivalka and read by getKpp.
 */
using CommonLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media;
using System.Xml;
using Microsoft.Win32;
using Jint;
using Jint.Native;
using System.Xml.Xsl;
using WpfFormsLib.uc;


namespace WpfFormsLib.forms
{
	public abstract class generic_nbo : FormProcGeneric, IPodpisantFio
	{
		/// <summary>
		/// Supplies the text that starts the generated file id and the import file filter, so every
		/// concrete form decides its own file name prefix.
		/// </summary>
		protected abstract string getFilePrefix();
		/// <summary>
		/// Element name of the organization taxpayer block; loading and export compare node names
		/// and panel ids against it to choose organization fields or individual fields.
		/// </summary>
		protected const string TAG_NPUL = "НПЮЛ";
		protected const string ID_PERIOD = "Период";
		protected const string ID_POMESTU = "ПоМесту";
		protected const string ID_FAM_PODPIS = "Фамилия";

		/// <summary>
		/// Keys under which reference contents are stored in mapRefsLocal and looked up by
		/// PanelReference.
		/// </summary>
		protected const string ID_REF_PERIOD = "period_ref";
		protected const string ID_REF_OKVAD = "okvad_ref";
		protected const string ID_REF_PERIOD_REORG = "period_ref_reorg";
		protected const string ID_REF_PO_MESTU = "po_mestu";

		protected const string ID_IMA_PODPIS = "Имя";
		protected const string ID_OTCH_PODPIS = "Отчество";

		/// <summary>
		/// Ids ending in 2 hold the taxpayer's own name parts, separate from the signer's
		/// Фамилия/Имя/Отчество boxes, although both read the same XML attribute names.
		/// </summary>
		protected const string ID_fam_Np = "Фамилия2";
		protected const string ID_ima_Np = "Имя2";
		protected const string ID_otch_Np = "Отчество2";
		protected const string ID_PANEL_PODPISANT = "Подписант";
		protected const string ID_NAIM_ORG_PODPIS = "НаимОргПодпис";
		protected const string ID_KPP = "кпп_id";
		protected const string ID_INN = "инн_id";
		protected const string ID_NAIMORG = "НаимОрг";
		protected const string ID_INN_REORG = "инн_реорг";
		protected const string ID_KPP_REORG = "кпп_реорг";
		protected const string ID_YEAR = "ОтчетГод";
        protected const string ID_TAXCODE = "КодНО";
        protected const string ID_PHONE = "Тлф";


        /// <summary>
        /// Reassigned by writeRootAttribs and by getFilename on every call, so it holds the id from
        /// the most recent one.
        /// </summary>
        protected string id_file;
		/// <summary>
		/// Generated once per form instance; because it is the last part of getIdFile, repeated
		/// saves of the same form keep the same tail even when the date or codes change.
		/// </summary>
		protected string guid;

#region controls
		/// <summary>
		/// Located in loadReferences inside the document attributes panel; any of them can stay
		/// null when that panel lacks the box.
		/// </summary>
		protected TextBox1 tbPoMestu;
		protected TextBox1 tbPeriod;
        protected TextBox1 tbKpp;


        protected TextBox1 tbNaimOrg;
        protected TextBox1 tbYear;
        protected PanelMul panDocAtribs;
        protected const string ID_OKVED = "ОКВЭД";
        protected PanelMul panelPodpisant;
#endregion

        #region struct
        /// <summary>
        /// Filled by loadStruct from an imported document before the format checks compare it.
        /// </summary>
        protected StructXml struct_nbo;
        protected struct StructXml
		{
			public string rootName { get; set; }
			public string versForm { get; set; }
		}
        #endregion

        /// <summary>
        /// Stands in for the tax-code box when the form has none: filled from abn in loadReferences
        /// and by setTaxCode, read by getTaxcodeFromTitul and getRequiredRequisites.
        /// </summary>
        private string taxCodeSecond = "";
        private string big = "";

        public generic_nbo()
		{
			// The "N" format gives 32 hex digits with no hyphens, which keeps the file id free of
			// extra separators.
			guid = Guid.NewGuid().ToString("N");
		}
		/// <summary>
		/// Returns the Документ child of the root, or null when the document has none.
		/// </summary>
		private XmlNode getNodeDocument(XmlDocument doc)
		{
			var nDok = doc.DocumentElement.SelectSingleNode("Документ");
			return nDok;
		}
        /// <summary>
        /// Virtual so a subclass can rename the individual taxpayer element; getAbonent and
        /// getNodeNpUl use this property, while loadReferences and writeSvNpInner use the literal
        /// "НПФЛ".
        /// </summary>
        protected virtual string TAG_NPFL { get { return "НПФЛ"; } }
        /// <summary>
        /// Fills the first page from Документ attributes, then the signer, then the taxpayer block.
        /// The period attribute is read raw and put on the form through setCustomValuesToForm
        /// instead of xmlSetVal.
        /// </summary>
        public override void xmlLoadFromDoc(XmlDocument s)
		{
			base.xmlLoadFromDoc(s);
			var nDok = getNodeDocument(s);
			xmlSetVal(pageFirst, nDok, "ДатаДок", "ДатаДок1", true);
			xmlSetVal(pageFirst, nDok, "НомКорр", true);
			xmlSetVal(pageFirst, nDok, ID_YEAR, true);

            string sPer = XmlUtils.ReadAttr(nDok, ID_PERIOD);
            setCustomValuesToForm(pageFirst, ID_PERIOD, sPer);

            xmlSetVal(pageFirst, nDok, ID_POMESTU, true);
            xmlSetVal(pageFirst, nDok, ID_TAXCODE, true);
			loadPodpisant(nDok);
			// getAbonent throws when neither taxpayer element exists or the element has another
			// name, so it runs before any taxpayer field is written.
			var abn = getAbonent(s);
			XmlNode nNL = getNodeNpUl(s);
			// Anything not named НПЮЛ is taken as the individual block here; getAbonent above has
			// already rejected other names.
			if (nNL.Name == TAG_NPUL) {
				xmlSetVal(pageFirst, nNL, "ИННЮЛ", ID_INN, true);
				xmlSetVal(pageFirst, nNL, "КПП", ID_KPP, true);
				xmlSetVal(pageFirst, nNL, ID_NAIMORG, ID_NAIMORG, true);
			}
			else {
				xmlSetVal(pageFirst, nNL, "ИННФЛ", ID_INN, true);
                string sfio = getFioTagName_In_INNFL_TAG();
				var nFio = nNL.SelectSingleNode(sfio);
				xmlSetVal(pageFirst, nFio, ID_FAM_PODPIS, ID_fam_Np, true);
				xmlSetVal(pageFirst, nFio, ID_IMA_PODPIS, ID_ima_Np, true);
				xmlSetVal(pageFirst, nFio, ID_OTCH_PODPIS, ID_otch_Np, true);
			}
		}


		/// <summary>
		/// Reads ПрПодп, the signer's name from Подписант/ФИО and the document and organization
		/// names from Подписант/СвПред; subclasses may override it for a different signer layout.
		/// </summary>
		protected virtual void loadPodpisant(XmlNode docNode)
		{
			var nPodp = docNode.SelectSingleNode(ID_PANEL_PODPISANT);
			xmlSetVal(pageFirst,nPodp, "ПрПодп",true);
			var nFio = nPodp.SelectSingleNode("ФИО");
			xmlSetVal(pageFirst, nFio, ID_FAM_PODPIS, true);
			xmlSetVal(pageFirst, nFio, ID_IMA_PODPIS, true);
			xmlSetVal(pageFirst, nFio, ID_OTCH_PODPIS, true);
			// For each name part that is missing or blank in ФИО, clearFieldIfNoAttrib empties the
			// matching signer box unless its AC flag is set, so stale names are not kept from an
			// earlier fill.
			if (nFio !=null)
			{
				clearFieldIfNoAttrib(nFio, ID_FAM_PODPIS);
				clearFieldIfNoAttrib(nFio, ID_IMA_PODPIS);
				clearFieldIfNoAttrib(nFio, ID_OTCH_PODPIS);
			}

			var nPred = nPodp.SelectSingleNode("СвПред");
			xmlSetVal(pageFirst, nPred, ID_NAIM_DOC, true);
			xmlSetVal(pageFirst, nPred, ID_NAIMORG, ID_NAIM_ORG_PODPIS, true);
		}
		/// <summary>
		/// Relies on panelPodpisant, which is only assigned in loadReferences, so it must not run
		/// before that.
		/// </summary>
		private void clearFieldIfNoAttrib(XmlNode nodeFio, string atrName)
		{
			var attr = nodeFio.Attributes[atrName];
			if (attr == null || string.IsNullOrWhiteSpace(attr.Value))
			{
				var tb = panelPodpisant.findTextBoxById(atrName);
				if (!tb.AC) tb.Text = "";
			}
		}

        protected virtual string getFioTagName_In_INNFL_TAG()
        {
            return "ФИО";
        }

		/// <summary>
		/// Builds an Abonent from the taxpayer block: ИННЮЛ, КПП and НаимОрг for НПЮЛ; for the
		/// individual tag, the INN through readInnFlFromNPFLnode and the name parts from the FIO
		/// child when that child exists. Throws when no block is found or its name matches neither
		/// tag.
		/// </summary>
		protected Abonent getAbonent(XmlDocument doc)
		{
			Abonent abn = new Abonent();
			XmlNode nNL = getNodeNpUl(doc);
			if (nNL == null)
				throw new Exception("Не найден подходящий узел для загрузки данных абонента");
			if (nNL.Name == TAG_NPUL)
			{
				abn.Inn = XmlUtils.ReadAttr(nNL, "ИННЮЛ");
				abn.Kpp = XmlUtils.ReadAttr(nNL, "КПП");
				abn.NaimOrg = XmlUtils.ReadAttr(nNL, ID_NAIMORG);
			}
			else if (nNL.Name == TAG_NPFL)
			{
				abn.Inn = readInnFlFromNPFLnode(nNL);

                string sfio = getFioTagName_In_INNFL_TAG();
                var nFio = nNL.SelectSingleNode(sfio);
				if (nFio != null)
				{
					var fam = XmlUtils.ReadAttr(nFio, ID_FAM_PODPIS,false);
					var ima = XmlUtils.ReadAttr(nFio, ID_IMA_PODPIS, false);
					var otch = XmlUtils.ReadAttr(nFio, ID_OTCH_PODPIS, false);
					abn.setFio(fam, ima, otch);
				}
			}
			else throw new Exception("Неизвестный тег: " + nNL.Name);
			return abn;
		}
        /// <summary>
        /// Reads the INN attribute whose name getInnFlAtribName gives, so a subclass can change the
        /// attribute name without touching this method.
        /// </summary>
        protected virtual string readInnFlFromNPFLnode(XmlNode nodeNP)
        {
            var atribName = getInnFlAtribName();
            string s = XmlUtils.ReadAttr(nodeNP, atribName);
            return s;
        }
		/// <summary>
		/// Expects Документ/СвНП to exist; prefers НПЮЛ, falls back to TAG_NPFL and returns null
		/// when both are absent.
		/// </summary>
		private XmlNode getNodeNpUl(XmlDocument doc)
		{
			var docNode = doc.DocumentElement.SelectSingleNode("Документ");
			var nSvnp	= docNode.SelectSingleNode("СвНП");
			var nNL = nSvnp.SelectSingleNode(TAG_NPUL);
			if (nNL!=null)
			{
				return nNL;
			}
			else {nNL = nSvnp.SelectSingleNode(TAG_NPFL); return nNL;}
		}

		/// <summary>
		/// With Knd K and version 5.01 the result is "K_5.01.xsl.saxon"; a blank version gives
		/// "K_X.XX.xsl.saxon".
		/// </summary>
		public override string getSaxonFilename()
		{
			return Knd + "_" + getExtVersForm()+".xsl.saxon";
		}
		/// <summary>
		/// Returns a two-item array: the period code from getNboPeriodNum and the period's readable
		/// text.
		/// </summary>
		protected string[] getPeriodVerbosed()
		{
            string sNum = getNboPeriodNum(FormInfo.PeriodOnForm.Period);
			string sVerb = FormInfo.PeriodOnForm.Period.Verbosed;
			string[] arr = new string[] { sNum, sVerb };
			return arr;
		}

        /// <summary>
        /// Maps a period to its code. Quarter 3 gives "23" and month 7 gives "07" through PadLeft,
        /// while month 12 stays "12". A quarter number outside 1..4 gives "-21", category none
        /// gives "-1", and any other category, such as year, throws.
        /// </summary>
        public static string getNboPeriodNum(PeriodItem pi)
        {
            var pc = pi.Cat;
            if (pc == PerCat.kvartal)
            {
                switch (pi.Num)
                {
                    case 1: return "21";
                    case 2: return "22";
                    case 3: return "23";
                    case 4: return "24";
                    default: return "-21";
                }
            }
            else if (pc == PerCat.month)
            {
                return pi.Num.ToString().PadLeft(2, '0');
            }
            else if (pc == PerCat.none)
            {
                return "-1";
            }
            else
                throw new Exception("не реализовано для категории " + pc.ToString());
        }
		protected void setPeriodToForm(string s)
		{
			setCustomValuesToForm(ID_PERIOD, s);
		}

		/// <summary>
		/// Reads the INN from the form, but for a representative (isUP) returns the
		/// representative's INN instead.
		/// </summary>
		public string getInn()
		{
			string inn = findAtribValueById(tab1, ID_INN);
			if (abn.isUP)
			{
				inn = abn.PredstInn;
            }
			return inn;
		}
		/// <summary>
		/// Always the form's INN, used where the taxpayer's own INN is needed even when getInn
		/// returns the representative's.
		/// </summary>
		protected string getInnFromForm()
		{
			var s = findAtribValueById(pageFirst, ID_INN);
			return s;
		}
		private string getKppFromForm()
		{
			var s = findAtribValueById(pageFirst, ID_KPP);
			return s;
		}
		/// <summary>
		/// Three cases apply. A representative yields its own КПП, or empty when it is not an
		/// organization. When the user chose the head instead of a separate unit, an organization
		/// yields the abonent's КПП and anything else yields empty. Otherwise the form's КПП is
		/// used.
		/// </summary>
		public string getKpp()
		{
			string sKpp = getKppFromForm();
			if (abn.isUP)
			{
				sKpp = abn.PredstKpp;
				if (!abn.isPredstUL) sKpp = "";
			}
			else if(isHeadInsteadObosobka)
			{
				if (abn.isUl()) sKpp = abn.Kpp;
				else sKpp = "";
			}
			return sKpp;
		}
		protected string getTaxCode1()
		{
			return abn.Taxcode1;
		}
		protected string getTaxCode2()
		{
			return abn.Taxcode2Anyway;
		}

		/// <summary>
		/// Eight digits, year then month then day, from the local clock.
		/// </summary>
		public static string getDateTimeSimple()
		{
			return DateTime.Now.ToString("yyyyMMdd");
		}
        /// <summary>
        /// Returns taxCodeSecond when the form has no tax-code box, otherwise the box text.
        /// </summary>
        private string getTaxcodeFromTitul()
        {
            if (tbTaxCode==null) {
                return taxCodeSecond;
            }
            else
            return tbTaxCode.getText();
        }
		/// <summary>
		/// Builds prefix_tc2_formcode_INNKPP_date_guid, with INN and КПП joined without a
		/// separator, so an individual with an empty КПП has the INN alone there. When
		/// IsSameTaxcode holds, both code slots carry the form's tax code; otherwise the first
		/// carries abn.Taxcode1.
		/// </summary>
		protected virtual string getIdFile()
		{
			var sinn = getInn();
			var skpp = getKpp();

			string tc2;

            var taxcode2titul = getTaxcodeFromTitul();
			if (abn.IsSameTaxcode)
			{
				tc2 = taxcode2titul;
			}
			else tc2 = abn.Taxcode1;

			string s = string.Format("{0}_{1}_{2}_{3}{4}_{5}_{6}",
					getFilePrefix(), tc2, taxcode2titul, sinn, skpp, getDateTimeSimple(), guid);
			return s;
		}
		/// <summary>
		/// Hook for subclasses to add Документ attributes; it runs before any child element is
		/// started, which XmlTextWriter requires for attributes.
		/// </summary>
		protected virtual void writeExtraDocAtribs(XmlTextWriter w)
		{
		}
		/// <summary>
		/// Writes Документ attributes first, then СвНП and Подписант, and finally opens the main
		/// tag when one is needed. Both elements stay open for the caller's body and are closed by
		/// endInfo.
		/// </summary>
		public override void beginInfo(XmlTextWriter w)
		{
			
			start(w, "Документ");
			attr(w, "КНД", Knd);
			writeAttrFoundedById(w, "ДатаДок1");
			processAtribsOnlyFirstPanelById(ID_PANEL_DOC_ATRIBS, w);
			writeExtraDocAtribs(w);
			writeSvNp(w);
			writePodpisant(w);
			if(isNeedsMainTag())start(w, getMainNodeName());

		
		}
		/// <summary>
		/// Whether a main section element wraps the body; beginInfo, endInfo, checkImportingFormat
		/// and xmlLoadAuto must all see the same answer.
		/// </summary>
		protected virtual bool isNeedsMainTag()
		{
			return true;
		}
		/// <summary>
		/// Closes the main tag when one was opened, then Документ, in the reverse order of
		/// beginInfo.
		/// </summary>
		public override void endInfo(XmlTextWriter w)
		{
			if(isNeedsMainTag())end(w);
			end(w);
		}
		/// <summary>
		/// Computes the file id here and stores it in id_file, so the ИдФайл attribute and later
		/// getFilename calls follow the same rules.
		/// </summary>
		public override void writeRootAttribs(XmlTextWriter w)
		{
			attr(w, "ВерсФорм", getExtVersForm());
			attr(w, "ВерсПрог", getVersProg());
			id_file = getIdFile();
			attr(w, "ИдФайл", id_file);
		}
		/// <summary>
		/// Blocked on purpose with an exception; versions come from getExtVersForm, which reads
		/// ProcInfo.
		/// </summary>
		protected virtual string getVersForm()
		{
			 throw new NotSupportedException("Для получения версии в НБО используйте метод getExtVersForm()");
		}
        /// <summary>
        /// Falls back to the literal "X.XX" when ProcInfo has no version text.
        /// </summary>
        private string getExtVersForm()
        {
			var ss = FormInfo.ProcInfo.Version;
			if (string.IsNullOrWhiteSpace(ss)) return "X.XX";
			else return ss;
        }
		public string getVersForm1()
		{
			return getExtVersForm();
		}
        public override string getRootTagName()
        {
            return "Файл";
        }

        /// <summary>
        /// Placeholder element name; subclasses that keep isNeedsMainTag true override it with the
        /// real section name.
        /// </summary>
        protected virtual string getMainNodeName()
        {
            return "MAIN_NODE";
        }

        /// <summary>
        /// Writes СвНП with its extra attributes, such as phone, before the inner taxpayer element.
        /// </summary>
        protected virtual void writeSvNp(XmlTextWriter w)
        {
            start(w, "СвНП");
            writeExtraAtribsForSvNp(w);
            writeSvNpInner(w);
            end(w);
        }
        /// <summary>
        /// Pushes abonent data into the form while IsCalcing is raised, then restores the earlier
        /// value so nested calls keep the outer state. The tax code is Taxcode1 when IsSameTaxcode
        /// holds, otherwise Taxcode2, and it is written only into a box whose AC flag is set.
        /// </summary>
        protected override void setAbonentInfo()
        {
            base.setAbonentInfo();
            var inn = abn.Inn;
            setCustomValuesToForm(ID_INN, inn);
            string taxcode;
            if (abn.IsSameTaxcode)
                taxcode = abn.Taxcode1; else taxcode= abn.Taxcode2;
            var wasCalcing = IsCalcing;
            IsCalcing = true;
            FrameworkElement panelFrom = pageFirst;

            if (tbTaxCode!=null && tbTaxCode.AC) tbTaxCode.Text = taxcode;

            // Organizations get the abonent КПП; for individuals КПП is cleared only where its box
            // is in AC mode.
            if (abn.isUl())
            {
               setCustomValuesToForm(panelFrom, ID_KPP, abn.Kpp, false);
            }
            else
            {
                setCustomIfAC(panelFrom, ID_KPP, "");
            }

            setNaimOrg(abn.NaimOrg);

            setCustomValuesToForm(panelFrom, ID_fam_Np, abn.Fam, false);
            setCustomValuesToForm(panelFrom, ID_ima_Np, abn.Ima, false);
            setCustomValuesToForm(panelFrom, ID_otch_Np, abn.Otch, false);
            setCustomIfAC(panelFrom,ID_PHONE, abn.Phone);

            setActualYear();
			setNomKorr();
			setFioPodpisanta();

            IsCalcing = wasCalcing;
        }
        /// <summary>
        /// Writes the year of the form's period into the year box when that box exists.
        /// </summary>
        private void setActualYear()
        {
            if (tbYear != null)
                tbYear.Text = FormInfo.PeriodOnForm.Year.ToString();
        }
        /// <summary>
        /// The signer's name is replaced only when at least one part is non-blank, so an empty
        /// source keeps typed names, while document and organization names go through
        /// setCustomIfAC.
        /// </summary>
        protected override void setFioPodpisanta()
        {
            var par = getPodpisantData();
			var isEmptyPar = string.IsNullOrWhiteSpace(par.f) && string.IsNullOrWhiteSpace(par.i) && string.IsNullOrWhiteSpace(par.o);
			if(!isEmptyPar)setPodpFio(par.f, par.i, par.o);
			setCustomIfAC(pageFirst, ID_NAIM_DOC, par.doc);
			setCustomIfAC(pageFirst, ID_NAIM_ORG_PODPIS, par.org);
        }
		/// <summary>
		/// With resetAC true the three name boxes also lose their AC flag after the new values are
		/// written.
		/// </summary>
		public void setPodpFio(string f, string i, string o, bool resetAC=false)
		{
			setCustomValuesToForm(pageFirst, ID_FAM_PODPIS, f);
			setCustomValuesToForm(pageFirst, ID_IMA_PODPIS, i);
			setCustomValuesToForm(pageFirst, ID_OTCH_PODPIS, o);
			if (resetAC)
			{
				var tb = findTextBoxById(pageFirst, ID_FAM_PODPIS);
				tb.AC = false;
				tb = findTextBoxById(pageFirst, ID_IMA_PODPIS);
				tb.AC = false;
				tb = findTextBoxById(pageFirst, ID_OTCH_PODPIS);
				tb.AC = false;
			}
		}
        /// <summary>
        /// After a restore, the correction number is refreshed from FormInfo and an empty period is
        /// filled by setActualPeriod.
        /// </summary>
        public override void afterRestore()
        {
            base.afterRestore();
			
			setNomKorr();
			
			setActualPeriod();
			
        }
		private void setNomKorr()
		{
			setCustomValuesToForm(pageFirst, "НомКорр", FormInfo.Corr.ToString());

		}
		/// <summary>
		/// Splits the text on single spaces. "A B C" writes Фамилия A, Имя B and Отчество C, while
		/// "A B" writes only the first two. Blank text writes no element at all.
		/// </summary>
		protected void writeFioTag(XmlTextWriter w, string naimOrg)
		{
			if (string.IsNullOrWhiteSpace(naimOrg)) return;
			var arr = naimOrg.Split(' ');
			start(w, "ФИО");
			attr(w, ID_FAM_PODPIS, arr[0]);
			attr(w, ID_IMA_PODPIS, arr[1]);
			if (arr.Length == 3) attr(w, ID_OTCH_PODPIS, arr[2]);
			end(w);
		}

        protected virtual string getInnFlAtribName()
        {
            return "ИННФЛ";
        }
        /// <summary>
        /// Returns characters 5 and 6 of the КПП, so "123456789" gives "56"; returns null when the
        /// box is empty or its trimmed text is shorter than nine characters.
        /// </summary>
        protected string getKpp56()
        {
            if (tbKpp.IsEmpty || tbKpp.Text.Trim().Length < 9)
                return null;
            var kpp56 = tbKpp.Text.Substring(4, 2);
            return kpp56;
        }

      /// <summary>
      /// Finds the boxes and panels this class keeps in fields, adjusts the taxpayer panels to the
      /// abonent type and fixes lengths, requirements and layout; the field-based methods depend on
      /// this having run.
      /// </summary>
      protected override void loadReferences()
        {
			base.loadReferences();
			// Runs before the tax-code box lookup so taxCodeSecond is ready for forms without that
			// box.
			setSecondTaxCode();
            tbNaimOrg =findTextBoxByIdFree(pageFirst, ID_NAIMORG);
            tbYear = findTextBoxByIdFree(pageFirst, ID_YEAR);
            if (tbYear!=null){
                TextBox1.setSimpleRestrYear(tbYear);
            }
            tbKpp = findTextBoxById(pageFirst, ID_KPP);
            if (!abn.isUl())
            {
                //Явное условие для излечения конператора КПП от рекомендации 0 при пустом значении
                tbKpp.clearRestrictions(); 
            }
            // May stay null; getTaxcodeFromTitul and setTaxCode then use taxCodeSecond.
            tbTaxCode = findTextBoxByIdFree(pageFirst,ID_TAXCODE);
            setCustomValuesToForm("ДатаДок1", System.DateTime.Now.ToString());
            PanelMul nNL = findFirstPanelMulById(TAG_NPUL);
            PanelMul nFL = findFirstPanelMulById("НПФЛ");

            var tbinn = findFirstElementById<ITagableAttrib>(ID_INN);
            // For an organization the individual panel is hidden and marked Pass, and the INN box
            // is tagged ИННЮЛ with a 10-character restriction. For an individual the organization
            // panel is hidden, the INN tag comes from getInnFlAtribName with a 12-character
            // restriction, and НаимОрг and КПП are marked Pass.
            if (abn.isUl())
            {
                nFL.Visibility = Visibility.Collapsed;
                nFL.Pass = true;
                tbinn.TagName="ИННЮЛ";
                tbinn.restr = @"-1☻string☺1☻10☺4☻([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})[0-9]{8}";
                setPassToAtribs(nFL, true, ID_fam_Np, ID_ima_Np);
                nFL.processAllAtribs((a) =>  {
                    (a as FrameworkElement).Visibility = Visibility.Collapsed;
                });
            }
            else 
            {
                nNL.Visibility = Visibility.Collapsed;
                nNL.Pass = true;
                tbinn.TagName=getInnFlAtribName();
                tbinn.restr = @"-1☻string☺1☻12☺4☻([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})[0-9]{10}";
                setPassToAtribs(nNL, true, ID_NAIMORG);
                setPassToAtribs(tab1, true, ID_KPP);
                nNL.processAllAtribs((a) =>  {
                    (a as FrameworkElement).Visibility = Visibility.Collapsed;
                });
            }

            // panelPodpisant is later used by clearFieldIfNoAttrib, writePodpisant and
            // loadReferencesPure.
            panelPodpisant = findFirstPanelMulById(pageFirst, ID_PANEL_PODPISANT);
            setMaxLenToAtrib(panelPodpisant, ID_IMA_PODPIS, 60);
            setMaxLenToAtrib(panelPodpisant, ID_OTCH_PODPIS, 60);
            setMaxLenToAtrib(panelPodpisant, ID_NAIM_ORG_PODPIS, 1000);

			// The resource must hold a boxed int, because the unboxing cast below allows no other
			// type.
			var prop = engineLib.getResource("naimDocMaxLen");
			int maxLenDoc = (int)prop;

			setMaxLenToAtrib(panelPodpisant, ID_NAIM_DOC, maxLenDoc);
            var a89 = findTextBoxByIdFree(pageFirst,"a89");
            if (a89!=null)a89.AC = true;

            var a91 = findTextBoxByIdFree(pageFirst,"a91");
            if (a91 != null) a91.AC = true;

            panDocAtribs = findFirstPanelMulById(ID_PANEL_DOC_ATRIBS);

            if (panDocAtribs != null)
            {
				tbPoMestu = panDocAtribs.findTextBoxById(ID_POMESTU);
				tbPeriod = panDocAtribs.findTextBoxById(ID_PERIOD);
				if(tbPoMestu!=null)
				{
					tbPoMestu.CanAC = true;
					tbPoMestu.AC = true;
				}
            }
            var tbl1 = findTextBlockByIdFree(panDocAtribs, "a70");
            if (tbl1 != null)
            {
                tbl1.FontStyle = System.Windows.FontStyles.Normal;
            }
            tbl1 = findTextBlockByIdFree(panDocAtribs, "a73");
            if (tbl1 != null) tbl1.FontStyle = System.Windows.FontStyles.Normal;



            // Left-aligns the panel around a131 and appends the getOtchestvo note to the first
            // tab's main stack panel.
            var panel = getNearestPanel("a131");
			panel.HorizontalAlignment = HorizontalAlignment.Left;
			var sp = getMainStackPanelOfTabItem(tab1.Items[0] as System.Windows.Controls.TabItem);
			var tblock = new TextBlock();
			tblock.Margin = new Thickness(5);
			tblock.Text = getOtchestvo();
			sp.Children.Add(tblock);

			// Hides the reference button of ПрПодп when that box exists.
			TextBox1 tbPrPodp = findTextBoxByIdFree(panelPodpisant, ID_PR_PODP);
			if (tbPrPodp != null)
			{
				Button cbPrPodp = tbPrPodp.getRefButt();
				cbPrPodp.Visibility = Visibility.Collapsed;
			}
			var panSvPred = findFirstPanelMulByTagname(pageFirst, "СвПред");
			if (panSvPred != null)
			{
				panSvPred.ZIndex = "100";
			}


            // Makes the individual taxpayer's FIO panel required when the НПФЛ panel exists.
            var panNpfl =findFirstPanelMulByIdFree(pageFirst,"НПФЛ");
            if (panNpfl != null) {
                string fioTag = getFioTag();
                PanelMul panFio = panNpfl.findPanelByTagName(fioTag);
                if (panFio != null) panFio.Required = true;
            }

            panelPodpisant.Required = true;

            // Year and tax-code boxes cannot switch AC mode; each gets its own context menu
            // instead.
            if (tbYear != null) {
                tbYear.CanAC = false;
                tbYear.createContextMenu();
            }
            if (tbTaxCode != null)
            {
                tbTaxCode.CanAC = false;
                tbTaxCode.createContextMenu();
            }

        }
		/// <summary>
		/// Sets up reference lists that do not depend on layout changes: the signer-surname plugin,
		/// the period lists, ПоМесту and the КБК list.
		/// </summary>
		public override void loadReferencesPure()
		{
			base.loadReferencesPure();

            TextBox1 tbFam = findTextBoxById(panelPodpisant, ID_FAM_PODPIS);
			string tb1 = "custom:"+typeof(WpfFormsLib.classes.refplugins.RefPluginEmploPodpisant).Name;
			// Assigns the plugin reference only when the current text differs from it.
			if (tbFam.RefText != tb1)
			{
				tbFam.RefText = tb1;
			}

			tbFam.MaxLength = 60;
			loadPeriods();
			var sPoMestu = getRefContentPoMestu();
			// A ПоМесту reference already defined by the form wins; otherwise the content from
			// getRefContentPoMestu is added.
			if (!mapRefsLocal.ContainsKey(ID_REF_PO_MESTU))
			{
				log("справочник для поля ПоМесту не нашли в форме, берем из кода...");
				mapRefsLocal.Add(ID_REF_PO_MESTU, sPoMestu);
			}
			setRefToElemByIdFree(tab1, ID_POMESTU, ID_REF_PO_MESTU);
            // Also fills listNodesKbk, which filterRef uses for КБК boxes.
            string s = getKbkListOneLine();
			addRefToMapOrUpdate(REF_KBK_REF_AUTO, s);

            var tbOkved = findTextBoxByIdFree(pageFirst, ID_OKVED);
            if (tbOkved!=null)
            {
                tbOkved.RefText = "ОКВЭДabn";
            }
		}

		/// <summary>
		/// Registers the ordinary period list and attaches it to the period box; the reorganization
		/// list is stored only when a subclass supplies one.
		/// </summary>
		public void loadPeriods()
		{
			var sContent = getRefContentPeriods();
			addRefToMapAndsetToElemById(pageFirst, ID_PERIOD, ID_REF_PERIOD, sContent);

			var sContent2 = getRefContentPeriodsReorg();
			if (sContent2 != null)
			{
				addRefToMapOrUpdate(ID_REF_PERIOD_REORG, sContent2);
			}
		}
		protected virtual string getFioTag()
		{
			return "ФИО";
		}
		/// <summary>
		/// Does nothing without a period box or when it already has text. Otherwise the box gets
		/// the first code of the list that filterRef returns for it, nothing is written when that
		/// list is empty, and the year box is then refreshed.
		/// </summary>
		public virtual void setActualPeriod()
		{
			var tbPer = tbPeriod;
			if (tbPer == null) return;

			if (tbPeriod.IsNonEmpty) return;
			var linesPeriods = PanelReference.getLinesByRefName(ID_REF_PERIOD);

			var arrFiltered = filterRef(linesPeriods, tbPer);

            // Codes are the text before the first hyphen, so "21-1 квартал" gives "21".
            List<string> listNumsEnabled = arrFiltered.Select(x => x.Split('-').First()).ToList();


			string sFirst = arrFiltered.Length > 0 ? PanelReference.getFirstValue(arrFiltered[0]) : null;

            if (!IsDatabaseSaveLoad && tbPer.IsNonEmpty && listNumsEnabled.Contains(tbPer.Text))  
				//в этот метод заходим и при загрузке из базы и форма не пустая, тащить период из турбы не нужно.
			{
				//Ничего не меняем, не трогаем.
			}
            else if(arrFiltered.Length>0)
            {
                tbPer.setText(sFirst);
            }
            setActualYear();
        }
        protected virtual string getOtchestvo()
		{
			return "* отчество указывается при наличии";
		}
		/// <summary>
		/// Picks the line whose position matches the form's period. With four quarter lines and
		/// period index 2 the result is [sa[2]], plus arr2[2] when a reorganization list is given.
		/// sarr1 is returned unchanged when ProcInfo is null or the only available period is a
		/// year.
		/// </summary>
		protected virtual string[] filterRefPeriod(string[] sarr1, string[] sa, string[] arr2)
		{
			var pi = FormInfo.ProcInfo;
			if (pi == null)
				return sarr1;
			var lst = pi.getAvailablePeriods();
			if (lst.Count == 1 && lst[0].Cat == PerCat.year)
				return sarr1;
			int nAct = PeriodItem.getIndexOfPeriod(FormInfo.PeriodOnForm.Period);

			List<string> lstRes = new List<string>();
			// An index past the list end is logged, and the first line is returned instead of
			// failing.
			if (nAct > sa.Length - 1)
			{
				engineLib.log(string.Format("ошибка фильтрации периодов: в справочнике элементов {0}, а индекс на форме {1}. возвращаем первый из справочника", sa.Length, nAct),false);
				lstRes.Add(sa[0]);
				return lstRes.ToArray();
			}
			lstRes.Add(sa[nAct]);
			if (arr2 != null)
			{
				// Reorganization codes are matched by the same index, so both lists must have
				// equal length, or an exception is thrown.
				if (arr2.Length != sa.Length)
					throw new Exception(string.Format("не совпадает количество периодов простых ({0}) и для реорганизации/ликвидации ({1})",
						sa.Length, arr2.Length));
				lstRes.Add(arr2[nAct]);
			}
			return lstRes.ToArray();
		}
		/// <summary>
		/// Period boxes are narrowed by filterRefPeriod. КБК boxes take each node as "b-text". A
		/// node is kept when the box's Descr is blank, the node has no h attribute or h has no
		/// comma; otherwise it is kept only when the part of h after its last comma equals the
		/// trimmed Descr, so h "x,y" matches Descr "y".
		/// </summary>
		public override string[] filterRef(string[] sarr1, TextBox1 cbr)
		{
			if (cbr.Id == ID_PERIOD)
			{
				var linesPeriods = PanelReference.getLinesByRefName(ID_REF_PERIOD);
				var linesPeriodsReorg = PanelReference.getLinesByRefName(ID_REF_PERIOD_REORG);
				return filterRefPeriod(sarr1, linesPeriods, linesPeriodsReorg);
			}
            else if (cbr.RefText == REF_KBK_REF_AUTO && listNodesKbk!=null) {
                var lstRes = new List<string>();
                string sDo = cbr.Descr;
                if (sDo != null) sDo = sDo.Trim();
                foreach (var a in listNodesKbk)
                {
                    var aDo = a.Attributes["h"];
                    if (string.IsNullOrWhiteSpace(sDo) || aDo == null || !aDo.Value.Contains(","))
                    {
                        lstRes.Add(a.Attributes["b"].Value + "-" + a.InnerText);

                    }
                    else
                    {
                        var ss = aDo.Value.Split(',').Last();
                        if (ss == sDo) lstRes.Add(a.Attributes["b"].Value + "-" + a.InnerText);
                    }
                }
                return lstRes.ToArray();
			}else return base.filterRef(sarr1, cbr);
		}
		protected virtual string getRefContentPeriodsReorg()
		{
			return null;
		}

		/// <summary>
		/// Chooses the list by the category of the first available period: month list, quarter
		/// list, or else a single "34-год" line, which is also used when ProcInfo is null.
		/// </summary>
		protected virtual string getRefContentPeriods()
		{
			var pi = FormInfo.ProcInfo;
			if (pi == null) return "34-год";
			var lst = pi.getAvailablePeriods();
			if (lst.Count > 0)
			{
				if (lst[0].Cat == PerCat.month)
				{
					return getPerContMonth();
				}
				else if (lst[0].Cat == PerCat.kvartal)
				{
					return getPerContKvart();
				}
			}
			return "34-год";
		}

		/// <summary>
		/// Four reorganization period lines in the same code-dash-text layout, turned into
		/// reference form by getRefStringFromFreeStrings.
		/// </summary>
		protected virtual string getRefContentReorgDefaultKvartal()
		{
			string s = @"51-1 квартал при реорганизации (ликвидации) организации
52-полугодие при реорганизации (ликвидации) организации
53-9 месяцев при реорганизации (ликвидации) организации
90-год при реорганизации (ликвидации) организации";
			return getRefStringFromFreeStrings(s);
		}
		protected virtual string getPerContKvart()
		{
			string s = @"21-1 квартал
22-2 квартал
23-3 квартал
24-4 квартал";
			return getRefStringFromFreeStrings(s);
		}
		/// <summary>
		/// Cumulative quarter codes in the same layout as getPerContKvart.
		/// </summary>
		protected virtual string getPerContKvartNarastItog()
		{
			string s = @"21-1 квартал
31-полугодие
33-9 месяцев
34-год";
			return getRefStringFromFreeStrings(s);
		}

		protected virtual string getPerContMonth()
		{
			string s = @"01-январь
02-февраль
03-март
04-апрель
05-май
06-июнь
07-июль
08-август
09-сентябрь
10-октябрь
11-ноябрь
12-декабрь";
			return getRefStringFromFreeStrings(s);
		}
		/// <summary>
		/// Uses the engine's ПоМесту reference when present; otherwise the built-in list, whose
		/// lines separate code and text with an en dash rather than a hyphen.
		/// </summary>
		protected virtual string getRefContentPoMestu()
		{
			if (engineLib.mapRefsLocal.ContainsKey(ID_POMESTU))
			{

				string sIsh = engineLib.mapRefsLocal[ID_POMESTU];
				return sIsh;
			}
				string s = @"213 – по месту учета в качестве крупнейшего налогоплательщика
214 – по месту нахождения российской организации, не являющейся крупнейшим налогоплательщиком
215 – по месту нахождения правопреемника, не являющегося крупнейшим налогоплательщиком
216 – по месту учета правопреемника, являющегося крупнейшим налогоплательщиком
221 – по месту нахождения обособленного подразделения российской организации, имеющего отдельный баланс
245 – по месту постановки на учет в налоговом органе иностранной организации
281 – по месту нахождения объекта недвижимого имущества (в отношении которого установлен отдельный порядок исчисления и уплаты налога)";
			return getRefStringFromFreeStrings(s);
		}
        protected virtual void writeExtraAtribsForSvNp(XmlTextWriter w)
        {
            writePhone(w);
        }
        /// <summary>
        /// Writes the phone box as an attribute of the open element only when a box with that id
        /// exists.
        /// </summary>
        protected virtual void writePhone(XmlTextWriter w)
        {
            processAtribByIdFree(pageFirst, ID_PHONE, (ITagableAttrib a) => { writeTagableAttrib(w, a); });
        }
        /// <summary>
        /// Writes the taxpayer panel matching the abonent type, НПЮЛ or НПФЛ, through that panel's
        /// own tag processing.
        /// </summary>
        protected virtual void writeSvNpInner(XmlTextWriter w)
        {
			var sTag = abn.isUl() ? TAG_NPUL : "НПФЛ";
			var pan = findFirstPanelMulById(sTag);
			var res = getStringBuilder();
			pan.procTags(w, this,res);
		}

		/// <summary>
		/// Sets Pass on sub-panels for the duration of the write. With ПрПодп "1", СвПред is
		/// skipped, and ФИО is skipped too for a non-organization when isRequirePodpisantFio is
		/// false. The original Pass values are restored afterwards, so this does not change what
		/// the user sees.
		/// </summary>
		protected virtual void writePodpisant(XmlTextWriter w)
		{
			var sp = panelPodpisant.findTextBoxValueTrimmed("ПрПодп");
			var pFio = panelPodpisant.findPanelById("ФИО");
			var pPred = panelPodpisant.findPanelById("СвПред");
			var pFioPassOriginal = pFio.Pass;
			var pPredPassOriginal = pPred.Pass;
			bool isReqPodpFio = isRequirePodpisantFio();
			if (sp == "1" && !abn.isUl() && !isReqPodpFio) pFio.Pass = true;
			if (sp == "1") pPred.Pass = true;
			panelPodpisant.procTags(w, (this), sbResLog);
			pFio.Pass = pFioPassOriginal;
			pPred.Pass = pPredPassOriginal;
		}

		protected virtual bool isRequirePodpisantFio()
		{
			return true;
		}

        /// <summary>
        /// Recomputes the id, so a file name and a later ИдФайл can differ in date if the day
        /// changes in between.
        /// </summary>
        public override string getFilename()
        {
			id_file = getIdFile();
            string s = id_file + ".xml";
            return s;
        }
        /// <summary>
        /// Gives borders tagged mamas and mamas1 black top or top-left lines and shifts mamas2
        /// right by 5.
        /// </summary>
        protected override void setBorderSpecialProps(Border b, string tag)
        {
            base.setBorderSpecialProps(b, tag);
            var stag = b.Tag as string;
            if (stag == "mamas")
            {
                b.BorderThickness = new Thickness(1, 1, 0, 0);
                b.BorderBrush = Brushes.Black;
            }
            if (stag == "mamas2")
            {
                b.Margin = new Thickness(5, 0, 0, 0);
            }
            if (stag == "mamas1")
            {
                b.BorderThickness = new Thickness(0, 1, 0, 0);
                b.BorderBrush = Brushes.Black;
            }

        }

        protected override bool isPassPanelByConditions(PanelMul p)
        {
            bool res = base.isPassPanelByConditions(p);
            return res;
        }

        /// <summary>
        /// КПП is required only for organizations; check calls this first so the base checks see
        /// the current setting.
        /// </summary>
        private void setRequireToKpp()
        {
            var tb = findTextBoxById(pageFirst, ID_KPP);
			tb.Required = abn.isUl();
        }


        protected virtual void checkPoMestu(List<ErrorItem> a)
        {
            
        }
        /// <summary>
        /// For ПоМесту equal to sPomestu, КПП digits 5-6 must be among sarr. With "214" and sarr
        /// {"01","50"}, a КПП whose digits 5-6 are "01" gives "21401" and passes, while "43" adds
        /// an error. Empty or short КПП, empty ПоМесту and other ПоМесту values are skipped.
        /// </summary>
        protected void checkPoMestuKpp56(List<ErrorItem> a, string sPomestu, params string[] sarr)
        {
            var sKpp56 = getKpp56();
            if (sKpp56 == null) return;
            if (tbPoMestu.IsEmpty) return;
            if (tbPoMestu.Text != sPomestu) return;
            var lstPmKpp = new List<string>();
            foreach (var s in sarr)
            {
                lstPmKpp.Add(sPomestu + s);
            }
            string res = tbPoMestu.Text + sKpp56;
            if (!lstPmKpp.Contains(res))
                addError(a, tbPoMestu, string.Format("значение {0} может быть выбрано только при следующих значениях 5 и 6 знака в КПП: {1}",
                    tbPoMestu.Text, string.Join("|",sarr)));

        }
        /// <summary>
        /// Adds КПП, signer and ПоМесту rules to the base result; individuals with a filled КПП get
        /// an error, and checkPoMestu runs only when the ПоМесту box exists.
        /// </summary>
        public override List<ErrorItem> check()
		{
            setRequireToKpp();
			var a = base.check();
            if (!abn.isUl() && tbKpp.IsNonEmpty)
                addError(a, tbKpp, "У ИП не может быть КПП");
			checkPodpisant(a);
            if (tbPoMestu != null)
            {
                checkPoMestu(a);
            }
			return a;
		}

        protected virtual void checkPodpisant(List<ErrorItem> a)
		{
            podpisantCondi1(a);
			svPredCondi(a);
		}

        /// <summary>
        /// Despite its variable name, the box checked here is the document-name box (ID_NAIM_DOC);
        /// the error is chained to ПрПодп.
        /// </summary>
        void svPredCondi(List<ErrorItem> a)
            //1-фииникания 2 - посредник, если равно 2, реквизиты посредника обязательны
        {
            string sPr = findAtribValueById(ID_PR_PODP);
            TextBox1 tbPrPodp = getPrPodpTextBox();
            if (sPr == "2")
            {
                TextBox1 tbFam = findTextBoxById(tab1, ID_NAIM_DOC);
                if (tbFam.IsEmpty)
                {
                    var ee1 = new ErrorItem(tbFam, 0);
                    ee1.addChain(tbFam, "Обязательный элемент при ", tbPrPodp, "равном 2");
                    a.Add(ee1);
                }
            }
        }

        private TextBox1 getPrPodpTextBox() {
            TextBox1 tbPrPodp = findTextBoxById(tab1, ID_PR_PODP);
            return tbPrPodp;
        }

        /// <summary>
        /// Surname and given name are required when ПрПодп is "2", or when the INN has 10
        /// characters and ПрПодп is "1". A 12-character INN with "1" adds nothing from this rule. A
        /// representative with "1" always gets an error.
        /// </summary>
        private void podpisantCondi1(List<ErrorItem> listErr)
        {
			string s = findAtribValueById(ID_INN);
			var sPodp = findAtribValueById(ID_PR_PODP);
			TextBox1 tbPrPodp = getPrPodpTextBox();
                
			if (sPodp == "2" || (s.Length == 10 && sPodp == "1"))
			{
                TextBox1 tbFam = findTextBoxById(tab1, ID_FAM_PODPIS);
				TextBox1 tbIma = findTextBoxById(tab1, ID_IMA_PODPIS);
                setErrorToElem(tbFam, tbPrPodp, listErr);
                setErrorToElem(tbIma, tbPrPodp, listErr);

			}
			if (abn.isUP && sPodp == "1")
			{
				var e = ErrorItem.create(tbPrPodp, "Для организации-УП значение должно быть =2");
				listErr.Add(e);
			}
		}

        private void setErrorToElem(TextBox1 f, TextBox1 tbPrPodp, List<ErrorItem> listErr)
        {
            if (string.IsNullOrWhiteSpace(f.Text))
            {
                var e1 = new ErrorItem(f, 0);
                e1.addChain(f, "Обязательное поле при НПЮЛ или ", tbPrPodp, "=2");
                listErr.Add(e1);
            }
        }

        /// <summary>
        /// Keeps only the root name and its ВерсФорм attribute; versForm stays null when the
        /// attribute is missing.
        /// </summary>
        private void loadStruct(XmlDocument doc)
        {
            struct_nbo = new StructXml();
            struct_nbo.rootName = doc.DocumentElement.Name;
            var at = doc.DocumentElement.Attributes["ВерсФорм"];
            if (at != null) struct_nbo.versForm = at.Value;
        }
        public override Abonent readAbonentDataFromXml(XmlDocument doc)
        {
            var abn = getAbonent(doc);
            return abn;
        }
        /// <summary>
        /// Returns the question text when the imported version differs from the current one,
        /// including a missing attribute, and returns null when they are equal.
        /// </summary>
        public override string checkImportingVersFormat(XmlDocument doc)
        {
			loadStruct(doc);
			var s = getExtVersForm();
			if (struct_nbo.versForm != s)
				return string.Format("Версия формата в импортируемом документе ({0}) отличается от текущей ({1}). Импорт всех данных не гарантируется. Хотите продолжить?",
					struct_nbo.versForm,s);
            return null;
        }

		/// <summary>
		/// Reports a wrong root name and, when a main tag is expected, a missing Документ/main
		/// element; an empty list means the structure matched.
		/// </summary>
		public override List<ImportCheckItem> checkImportingFormat(XmlDocument doc)
        {
			loadStruct(doc);
			List<ImportCheckItem> l = new List<ImportCheckItem>();
            if (struct_nbo.rootName != "Файл")
            {
                l.Add (new ImportCheckItem("корневой тег", "Файл"));
            }
			if(isNeedsMainTag())
			{
				string mainNodeName = getMainNodeName();
				string mainPath = @"Документ/"+mainNodeName;
				var n = doc.DocumentElement.SelectSingleNode(mainPath);
				if (n == null)
				{
					l.Add(new ImportCheckItem("главный тег", mainNodeName));
				}
			}
            return l;
        }
        /// <summary>
        /// КПП is listed only for a 10-character INN. Код НО2 is listed when there is no tax box
        /// and taxCodeSecond is blank, or when the box is in AC mode with CanAC off. For a
        /// representative the form's own INN is added as ИНН НП.
        /// </summary>
        protected override System.Collections.Generic.List<LinkSetting> getRequiredRequisites()
        {
			List<LinkSetting> list = new List<LinkSetting>();
			string sInn = getInn();
			string sKpp = getKpp();
			string tc1 = abn.Taxcode1;
			string tc2 = abn.Taxcode2Anyway;
			list.Add(new LinkSetting() { name = "ИНН", value = sInn });
			if (sInn.Length == 10) list.Add(new LinkSetting() { name = "КПП", value = sKpp });
			list.Add(new LinkSetting() { name = "Код НО1", value = tc1 });
            if ((tbTaxCode ==null && string.IsNullOrWhiteSpace(taxCodeSecond)) || tbTaxCode!=null && tbTaxCode.AC && !tbTaxCode.CanAC)
				list.Add(new LinkSetting() { name = "Код НО2", value = tc2 });
			if (abn.isUP)
            {
                var innFromForm = getInnFromForm();
                list.Add(new LinkSetting() { name = "ИНН НП", value = innFromForm });
            }
			return list;
		}
        /// <summary>
        /// The КПП button is enabled only for organizations with separate units and then gets the
        /// unit plugin reference; the surname button is disabled for representatives, and
        /// given-name and patronymic buttons are always disabled.
        /// </summary>
        protected override void setRefButtEnability(TextBox1 tb1, Button b)
        {
            base.setRefButtEnability(tb1, b);
           if (tb1.Id == ID_KPP)
            {
                if (b!=null)
                {
                    var result = abn.isUl() && abn.IsHasObosobkas();
                    b.IsEnabled= result;
					if (result)
					{
						tb1.RefText = "custom:" + typeof(WpfFormsLib.classes.refplugins.RefPluginObosob).Name;
					}
                }
            }
            if (tb1.Id == ID_FAM_PODPIS)
            {
                b.IsEnabled = !abn.isUP;
            }
            if (tb1.Id == ID_IMA_PODPIS || tb1.Id == ID_OTCH_PODPIS)
            {
                b.IsEnabled = false;
            }
		}

        /// <summary>
        /// True only for a non-representative organization whose form КПП differs from the
        /// abonent's; the form КПП is then returned through kpp.
        /// </summary>
        private bool isObosobka(out string kpp)
        {
            kpp = "";
			if (!abn.isUl()) return false;
            if(!abn.isUP)
                {
                    kpp = getKppFromForm();
                    if(abn.Kpp != kpp)
                    {
                        return true;
                    }
                }
            return false;
        }

        /// <summary>
        /// Asks the user whether to use the head instead of the separate unit; the answer is stored
        /// for getKpp.
        /// </summary>
        public override void beforeAllInNabivalka()
        {
            base.beforeAllInNabivalka();
            string s;
            if(isObosobka(out s))
            {
                var w = new WinAskKpp();
                w.setText(abn.Kpp,s);
                w.ShowDialog();
                isHeadInsteadObosobka = w.IsHead();
            }
        }
        public ICheckAttrib getNaimOrg()
		{
			return tbNaimOrg;
		}
        public void setNaimOrg(string s)
        {
            setNaimOrg(s, false);
        }
        /// <summary>
        /// With always true the НаимОрг box is overwritten whatever its mode; otherwise only a box
        /// in AC mode changes.
        /// </summary>
        public void setNaimOrg(string s, bool always)
        {
            if (always)
            {
                var tb = findTextBoxByIdFree(pageFirst,ID_NAIMORG);
                if (tb != null) tb.Text = s;
            }
            else setCustomIfAC(pageFirst, ID_NAIMORG, s);            
        }

        private void setSecondTaxCode()
        {
			taxCodeSecond = abn.Taxcode2Anyway;
        }
        private bool isHeadInsteadObosobka = false;

		protected override Action<TextBox1> getOnAutocalcChangeEvent(TextBox1 t)
		{
			return base.getOnAutocalcChangeEvent(t);
		}

		public override string Knd
		{
            get { return FormInfo.ProcInfo.Knd; }
        }

		/// <summary>
		/// Adds the four styles only when tab1 does not already define them, so styles loaded from
		/// the document take precedence.
		/// </summary>
		protected override void readStyles(XmlDocument doc)
		{
			base.readStyles(doc);
			setStyleIfNeeded("oktmo", getStyleOktmo());
			setStyleIfNeeded("tel", getStyleTel());
			setStyleIfNeeded("inn", getStyleInn());
			setStyleIfNeeded("kpp", getStyleKpp());
		}
		protected void setStyleIfNeeded(string name, Style ss)
		{
			if (!tab1.Resources.Contains(name))
			{
				tab1.Resources.Add(name, ss);
			}
		}

		/// <summary>
		/// The four built-in styles differ only in width: 150 for oktmo, 200 for tel, 100 for inn
		/// and 90 for kpp.
		/// </summary>
		private Style getStyleOktmo()
		{
			string s = @"<Style xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' x:Key='oktmo'>
			<Setter Property='TextBlock.VerticalAlignment' Value='Top' />
			<Setter Property='Control.Width' Value='150' />
			<Setter Property='Control.Margin' Value='5,0,0,0' />
			<Setter Property='Control.FontSize' Value='11' />
		</Style>";
			return getStyle1(s);
		}
        private Style getStyleTel()
        {
            string s = @"<Style xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' x:Key='tel'>
			<Setter Property='TextBlock.VerticalAlignment' Value='Top' />
			<Setter Property='Control.Width' Value='200' />
			<Setter Property='Control.Margin' Value='5,0,0,0' />
			<Setter Property='Control.FontSize' Value='11' />
		</Style>";
            return getStyle1(s);
        }
        /// <summary>
        /// Parses the XAML text as XML and builds the Style through StyleInfo.
        /// </summary>
        protected Style getStyle1(string s)
        {
            var xd = new XmlDocument();
            xd.LoadXml(s);
            var si = new WpfFormsEditor.classes.StyleInfo(xd.DocumentElement);
            var ss = si.getStyle();
            return ss;
        }

		private Style getStyleInn()
		{
			string s = @"<Style x:Key='inn' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>
	<Setter Property='TextBlock.VerticalAlignment' Value='Top' />
	<Setter Property='Control.Width' Value='100' />
	<Setter Property='Control.Margin' Value='5,0,0,0' />
	<Setter Property='Control.FontSize' Value='11' />
</Style>";
			return getStyle1(s);
		}

		private Style getStyleKpp()
		{
			string s = @"<Style x:Key='kpp' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>
	<Setter Property='TextBlock.VerticalAlignment' Value='Top' />
	<Setter Property='Control.Width' Value='90' />
	<Setter Property='Control.Margin' Value='5,0,0,0' />
	<Setter Property='Control.FontSize' Value='11' />
</Style>";
			return getStyle1(s);
		}


        /// <summary>
        /// Null until getKbkListOneLine runs; filterRef checks for null before using it.
        /// </summary>
        protected List<XmlNode> listNodesKbk;
        /// <summary>
        /// Prepended to the b attribute of nodes from the extra КБК file.
        /// </summary>
        public const string KBK_CUSTOM_PREF = "#KBKCUSTOMPREF#";
        protected const string ID_OKTMO = "ОКТМО";
        /// <summary>
        /// Внимание! Берется не весь статический файл references/kbk.xml, а коммерчески необходимые части - по хештегу.
        /// Иначе выходило за 128 символов в ХМЛ-атрибута h.
        /// </summary>
        public string getHashtagForKbkPublic()
        {
            return getHashtagForKbk();
        }
        /// <summary>
        /// Null by default; the tag selects which part of the kbk reference is used.
        /// </summary>
        protected virtual string getHashtagForKbk()
        {
            return null;
        }
        /// <summary>
        /// Read from links via getHashtagForKbk
        /// </summary>
        public void reloadKbkListOneLine()
        {
            getKbkListOneLine();
        }
        /// <summary>
        /// Returns null and tells the user when the kbk reference is missing. Extra nodes are
        /// appended only to listNodesKbk, not to the returned one-line string.
        /// </summary>
        protected virtual string getKbkListOneLine()
        {
            var doc = engineLib.getRefByName("kbk");
            if (doc == null)
            {
                engineLib.tell("не найден справочник kbk");
                return null;
            }
            string sHashtg = getHashtagForKbk();
            listNodesKbk =  doc.getList(sHashtg);
            var lstExtra = getExtraKbkNodes();
            if (lstExtra != null && lstExtra.Count > 0) listNodesKbk.AddRange(lstExtra);
            string s = doc.getRefOneString(sHashtg);
            return s;
        }

        private List<XmlNode> getExtraKbkNodes()
        {
            return getExtraKbkNodes(this);
        }
        /// <summary>
        /// Returns null when the file does not exist. Otherwise the file is loaded with XmlResolver
        /// off, so no external resources are fetched, and each top-level "a" node gets
        /// KBK_CUSTOM_PREF added to its b attribute. Since the file is reloaded on each call, the
        /// prefix is applied once per returned node.
        /// </summary>
        public static List<XmlNode> getExtraKbkNodes(FormProcGeneric proc1)
        {
            var fname = proc1.getKbkExtraFileName();
            if (File.Exists(fname))
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(fname);
                var list = new List<XmlNode>();
                var xnl = doc.DocumentElement.SelectNodes("a");
                for (int n=0;n<xnl.Count;n++)
                {
                    var xn1 = xnl[n];
                    xn1.Attributes["b"].Value = KBK_CUSTOM_PREF + xn1.Attributes["b"].Value;
                    list.Add(xn1);
                }
                return list;
            }
            return null;
        }

		/// <summary>
		/// Compares the imported Период and ОтчетГод with the form's period and year. With the form
		/// at the second quarter, the filtered list starts with "22", so a document holding "21" or
		/// another year leads to a question. Yes rewrites Период to "22", and No returns false.
		/// </summary>
		public override bool isAllGoodBeforeImport(XmlDocument doc)
        {
			var nd = doc.DocumentElement.SelectSingleNode("Документ");
			if (nd != null && nd.Attributes[ID_PERIOD] != null)
			{
				var sRef = getRefContentPeriods();
				var sRef2 = getRefContentPeriodsReorg();
                var sRef3 = sRef + "\r\n" + sRef2;
				var sarrF = PanelReference.getLinesFromOneStringRef(sRef3);
				var sarr1 = PanelReference.getLinesFromOneStringRef(sRef);
				var sarr2 = PanelReference.getLinesFromOneStringRef(sRef2);
				var sarrFiltered=filterRefPeriod(sarrF, sarr1, sarr2);
				if (sarrFiltered.Length>0)
				{
					var arrFirsts = PanelReference.getFirstValues(sarrFiltered);
					var sNew = nd.Attributes[ID_PERIOD].Value;
					var sYear = XmlUtils.ReadAttr(nd, ID_YEAR).Trim();
					var sCurrYear = FormInfo.PeriodOnForm.Year.ToString();
					if (!arrFirsts.Contains(sNew) || sCurrYear!=sYear)
					{
						// The "г." suffix is added only for the message text; the comparison above
						// used the trimmed raw year.
						if (sYear != null && sYear.Length == 4) sYear = sYear + "г.";
						var sOldRu = engineLib.getReadableXmlPer(sNew);
						string seans = "неизвестный: код " + sNew;
						if (sOldRu != null) seans = sOldRu;
						seans = seans + " " + sYear;
						bool b1 = engineLib.ask(string.Format("В импортируемом документе период ({0}) не совпадает с текущим. Загрузить документ с автоматической корректировкой периода?", seans));
						if (b1)
						{
							nd.Attributes[ID_PERIOD].Value = arrFirsts[0];
						}
						else return false;
					}
				}
			}
            return base.isAllGoodBeforeImport(doc);
        }
		/// <summary>
		/// Phone and ОКВЭД join the tags whose AC state is cleared.
		/// </summary>
		protected override List<string> getListTagsToClearAC()
		{
			List<string> list = base.getListTagsToClearAC();
			list.Add(ID_PHONE);
            list.Add(ID_OKVED);
			return list;
		}

        /// <summary>
        /// Prefix P gives "Файлы P*.xml|P*.xml".
        /// </summary>
        public override string getFilterForImportFile(Abonent abn1)
        {
			var s = getFilePrefix();
			string mFinish = string.Format("Файлы {0}*.xml|{0}*.xml", s);
			return mFinish;
        }
        /// <summary>
        /// Loads sections from Документ/main, or from Документ when there is no main tag. In the
        /// second case, when there are more than two tabs, it also loads the element named by the
        /// second tab's main panel tag.
        /// </summary>
        protected void xmlLoadAuto(XmlDocument doc)
        {
            string sPref = "";
            bool isNeeds = isNeedsMainTag();
            if (isNeeds) sPref = "/" + getMainNodeName();
            var node = doc.DocumentElement.SelectSingleNode("Документ"+sPref);
            if (node == null)
                return;
            xmlLoadRootRazdels(tab1, node);

			if (!isNeeds)
			{
                if (tab1.Items.Count>2)
                {
					var ti1 = getMainElementOfTabItem(tab1.Items[1] as TabItem);
					if (ti1 is PanelMul)
					{
						var nd2 = doc.DocumentElement.SelectSingleNode("Документ/"+(ti1 as PanelMul).TagName);
						if (nd2 == null)
							return;
						xmlLoadRootRazdels(tab1, nd2);
					}
				}
			}
        }

        /// <summary>
        /// Without a tax-code box the value goes to taxCodeSecond; with one, always forces the text
        /// and otherwise only a box in AC mode changes.
        /// </summary>
        public void setTaxCode(string tax, bool always)
        {
            if(tbTaxCode!=null)
            {
                if (always) tbTaxCode.Text = tax;
                else tbTaxCode.setTextIfAC(tax);
            }
            else taxCodeSecond = tax;
        }

        public TextBox1 getTaxCodeField()
        {
            return tbTaxCode;
        }

		TextBox1 tbTaxCode;
        /// <summary>
        /// In AC mode the year comes from FormInfo.yearFromForm, otherwise from the box text;
        /// without a year box it is empty.
        /// </summary>
        public override string getActualYear()
        {
            if(tbYear!=null)
            {
                if (tbYear.AC)
                {
                    return FormInfo.yearFromForm;
                }
                else
                {
                    return tbYear.getText();
                }
            }
            return "";
        }

        /// <summary>
        /// The period box is never cleared by its reference button.
        /// </summary>
        public override bool isButtonCanResetText(TextBox1 tbTarget)
		{
            if(tbTarget.Id == ID_PERIOD)
            {
                return false;
            }
			return base.isButtonCanResetText(tbTarget);
		}

	}
}
