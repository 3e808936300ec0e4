/*
 * Lets the user pick which counterparties from a parsed sales or purchase book should get
 * reconciliation invitations, and returns their list keys. selectINNs gives the form a
 * KnigaSaxParser, builds the period choices and operation codes, fills the list from the parser's
 * per-counterparty totals, then shows the dialog modally and collects the checked rows. The
 * refresh button re-parses the document stream with the chosen period and codes and refills the
 * list. Selecting one row looks up that counterparty in the local ABONENTS table and lists
 * invitations already exchanged with it for the quarter. Names can be fetched from the portal in
 * batches and cached in contragentNames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MelveLin.GUI;
using Courier.NET.DB;
using Courier.NET;
using Courier.NET.engine;
using Courier.NET.GUI;
using CourierPluginSverka.util;
using MelveLin.engine;
using MelveLin.network;
using System.Xml;
using System.IO;
using MelveLin.util;


namespace CourierPluginSverka.plugins {
    public partial class GenerateSverkaInvitationForm : SelectListItemForm {

        /// <summary>
        /// Marker stored as a counterparty name when the portal returned no name; rows showing it
        /// are painted red and fall back to the INN in the total label.
        /// </summary>
        private const string NOT_ON_SERVER = "[ОТСУТСТВУЕТ]";
        
        /// <summary>
        /// Static, so INNs marked absent stay red for every later instance of this form in the same
        /// process; fillList checks it for each row.
        /// </summary>
        public static HashSet<string> absentContragents = new HashSet<string>();
        
        /// <summary>
        /// Roman quarter numerals, indexed by QuaterNum - 1.
        /// </summary>
        private static string[] quaters = new string[] {"I", "II", "III", "IV" };
        
        /// <summary>
        /// Null means the "all deals" choice with no lower bound; otherwise the first day of the
        /// chosen quarter or month.
        /// </summary>
        protected DateTime? periodStart;
        /// <summary>
        /// First day of the period the book covers; only its year and month matter, they fix which
        /// quarter the period choices describe.
        /// </summary>
        protected DateTime periodStart0;
        protected DateTime periodEnd;
        
        /// <summary>
        /// Set before selectINNs together with IsQuaterPredefined and QuaterNum to force a quarter;
        /// initPeriods overwrites both year and quarter.
        /// </summary>
        public int PeriodYear = 0;
        public bool IsQuaterPredefined = false;

        public int QuaterNum = 1;

        public DateTime? PeriodStart {
            get{
                return periodStart;
            }
        }

        public DateTime PeriodEnd { 
            get {
                return periodEnd;
            }
        }

        /// <summary>
        /// en-US culture used so dates and sums are formatted, and sum thresholds parsed, the same
        /// way on any machine; a dot is the decimal separator.
        /// </summary>
        private System.Globalization.CultureInfo nfi = System.Globalization.CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Keys of the form INN+KPP+"_"+start+"_"+end (start empty for "all deals") naming
        /// counterparties that already have an invitation for that period; matching rows are
        /// grayed.
        /// </summary>
        public HashSet<string> grayedContragents = null;

        /// <summary>
        /// The book document; its stream is re-parsed on refresh and its filename is compared with
        /// the book name of listed invitations.
        /// </summary>
        public CourierDocument document;

        /// <summary>
        /// Set by selectINNs; its contragentData holds the per-counterparty totals behind every
        /// row, keyed the same as each row's Tag.
        /// </summary>
        private KnigaSaxParser parser;
        private Font boldFont;
        
        private SOEDHttpPortalClient client = new SOEDHttpPortalClient();
        
        /// <summary>
        /// Portal names keyed by INN_KPP, or INN alone when KPP is empty; fillList shows them for
        /// counterparties not found locally.
        /// </summary>
        private Dictionary<string, string> contragentNames = new Dictionary<string, string>();

        /// <summary>
        /// Cache of ABN_CODE values of active counterparties, reset by each fillList so it is
        /// reloaded once per refill.
        /// </summary>
        private HashSet<string> knownINN = null;


        /// <summary>
        /// Outside the Courier GUI the list keeps its designer layout; inside it the list is moved
        /// under the code list and fills the lower pane. Any exception here is swallowed so the
        /// form still opens.
        /// </summary>
        public GenerateSverkaInvitationForm() {
            InitializeComponent();
            boldFont = new Font(list.Font, FontStyle.Bold);

            try {
                if (CourierGUI.Instance != null) {
                    RefreshButton.Image = (Image)GenericArmGUI.iconsCache.getIcon("reload.png", 16);


                    list.Parent = splitContainer1.Panel2;
                    list.Dock = DockStyle.Fill;
                    list.BringToFront();
                    // The operation-code pane stays hidden until filtering by codes is turned on.
                    splitContainer1.Panel1Collapsed = true;
                }
            } catch {

            }
        }

        /// <summary>
        /// Picks the parser by the file name: names starting with NO_NDS.8 (case-insensitive) get
        /// KnigaPokupokSaxParser, all others KnigaProdazhSaxParser. The whole stream is parsed
        /// without code or period limits before the dialog opens.
        /// </summary>
        public List<string> selectINNs(string filename, Stream knigaStream) {
            KnigaSaxParser parser;
            if (!filename.ToUpper().StartsWith("NO_NDS.8")) {
                parser = new KnigaProdazhSaxParser();
            } else {
                parser = new KnigaPokupokSaxParser();
            }
            parser.parse(knigaStream, null, null, null, null);
            return selectINNs(parser);
        }

        /// <summary>
        /// Builds the five period choices: index 0 all deals, 1 the whole quarter, 2 to 4 its
        /// months. Needs parser set. Example: first entry dated 14.08 gives quarter (8-1)/3+1 = 3,
        /// items "III-й квартал" 01.07–30.09, then July, August, September.
        /// </summary>
        private void initPeriods() {
            if (IsQuaterPredefined) {
                periodStart0 = new DateTime(PeriodYear, (QuaterNum - 1)*3+1, 1);
            } else {
                // The quarter is taken from the invoice date of the first key in the dictionary;
                // with no entries periodStart0 keeps its previous value.
                var keys = parser.contragentData.Keys.ToArray();
                if(keys.Length>0){
                    KnigaDigestEntry knigaEntry = parser.contragentData[keys[0]];
                    periodStart0 = knigaEntry.SFDate;
                }
            }
            QuaterNum = (periodStart0.Month-1)/3+1;
            // Taken from periodEnd as it stands at this point, before SetLimits recomputes it
            // below.
            PeriodYear = periodEnd.Year;


            PeriodBox.Items.Clear();
            PeriodBox.Items.Add("Все сделки (включая выходящие за рамки квартала)");
            int startMonth = (QuaterNum - 1) * 3 + 1;
            DateTime start = new DateTime(periodStart0.Year, startMonth, 1);
            // Last day of the quarter: three months on from the first day, minus one day, so month
            // lengths and leap years come out right.
            DateTime end = start.AddMonths(3).AddDays(-1);
            PeriodBox.Items.Add(quaters[QuaterNum-1] + "-й квартал " + periodStart0.Year + "г. (" +
                start.ToString("dd.MM.yyyy") + " - " +
                end.ToString("dd.MM.yyyy") + ")");
            for (int i = 0; i < 3; i++) {
                startMonth = i + (QuaterNum - 1) * 3 + 1;
                start = new DateTime(periodStart0.Year, startMonth, 1);
                end = start.AddMonths(1).AddDays(-1);
                PeriodBox.Items.Add(TextUtils.Months[startMonth-1] + " (" +
                start.ToString("dd.MM.yyyy") + " - " +
                end.ToString("dd.MM.yyyy") + ")");
            }

            // Selecting index 0 fires comboBox1_SelectedIndexChanged; SetLimits is still called
            // directly so the limits are set even if the index was already 0.
            PeriodBox.SelectedIndex = 0;
            SetLimits();
            fillCodes();
        }

        /// <summary>
        /// Offers only the operation codes that the parser actually found in the book, showing
        /// "code (description)" while the item's value is the code alone.
        /// </summary>
        private void fillCodes() {
            CodesList.Items.Clear();
            List<CourierRefEntry> entries = CourierEngine.Instance.Reference.getAllEntries("КодВидОперСФ", "", "REF_KEY");
            foreach(CourierRefEntry entry in entries){
                if(parser.FoundOperationCodes.Contains(entry.Key))
                    CodesList.Items.Add(new TextAndValueItem(entry.Key+" ("+entry.Value+")", entry.Key));
            }
        }

        /// <summary>
        /// Runs the whole dialog and returns the Tag keys of the checked rows; if none are checked
        /// it returns the selected rows instead, and an empty list when the dialog is not closed
        /// with OK. The refresh button is disabled here and re-enabled in Shown, which keeps check
        /// and selection handlers idle while the list is first filled.
        /// </summary>
        public List<string> selectINNs(KnigaSaxParser parser) {
            RefreshButton.Enabled = false;
            this.parser = parser;
            List<string> res = new List<string>();
            initPeriods();
            fillList(parser.contragentData);
            if (ShowDialog() != DialogResult.OK) return res;
            if (list.CheckedItems.Count > 0) {
                foreach (object o in list.CheckedItems) {
                    var itm = (ListViewItem)o;
                    res.Add((string)itm.Tag);
                }
            } else if (list.SelectedItems.Count > 0) {
                foreach (ListViewItem itm in list.SelectedItems) {
                    res.Add((string)itm.Tag);
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the key used by contragentNames: "7701234567" with KPP "770101001" gives
        /// "7701234567_770101001"; an empty KPP gives the INN alone.
        /// </summary>
        private string getINNKPP(string inn, string kpp) {
            if (string.IsNullOrEmpty(kpp)) return inn;
            return inn + "_" + kpp;
        }

        /// <summary>
        /// Rebuilds the counterparty list from the given totals, skipping entries below any
        /// threshold. Unparseable threshold text counts as 0, so that filter lets everything
        /// through. Rows are sorted by key before insertion, then list.Sort() runs after filling.
        /// </summary>
        private void fillList(Dictionary<string, KnigaDigestEntry> contragentsData) {
            int minCount = 0;
            try {
                minCount = int.Parse(DealsEdit.Text);
            } catch { }
            decimal minSumm = 0;
            try {
                minSumm = decimal.Parse(SumEdit.Text,nfi);
            } catch { }
            decimal minNDS = 0;
            try {
                minNDS = decimal.Parse(NDSEdit.Text,nfi);
            } catch { }

            GenericArmGUI.showProgressForm("Заполнение списка...", 0);
            knownINN = null;
            List<string> keys = contragentsData.Keys.ToList();
            keys.Sort();
            list.Items.Clear();
            list.BeginUpdate();
            // Formatted exactly as grayedContragents keys are built, with an empty start for the
            // "all deals" choice.
            string periodStart = (!this.periodStart.HasValue ? "" : this.periodStart.Value.ToString("dd.MM.yyyy",nfi));
            string periodEnd = this.periodEnd.ToString("dd.MM.yyyy",nfi);

            int total = keys.Count;
            int cur = 0;
            try {
                foreach (string key in keys) {
                    KnigaDigestEntry v = contragentsData[key];
                    // A counterparty must reach all three thresholds at once; one shortfall hides
                    // the row.
                    if (v.Count < minCount || v.Sum < minSumm || v.NDS < minNDS) {continue;}
                    // Local lookup only, no portal call and no dialog; a hit makes the row bold
                    // and supplies the display name.
                    CourierAbonent found = findRecipient(v.INN, v.KPP, false, true);
                    ListViewItem itm = new ListViewItem(new string[]{
                        v.INN,
                        v.KPP,
                        (found==null? (contragentNames.ContainsKey(key)?contragentNames[key]:""): found.Name),
                        "" + v.Count,
                        v.MinDate.ToString("dd.MM.yyyy"),
                        v.MaxDate.ToString("dd.MM.yyyy"),
                        formatSum(v.Sum),
                        formatSum(v.NDS)
                    });
                    itm.Tag = key;
                    // Raw count, dates and sums are kept on the sub-items next to their formatted
                    // text.
                    itm.SubItems[3].Tag = v.Count;
                    itm.SubItems[4].Tag = v.MinDate;
                    itm.SubItems[5].Tag = v.MaxDate;
                    itm.SubItems[6].Tag = v.Sum;
                    itm.SubItems[7].Tag = v.NDS;

                    list.Items.Add(itm);
                    
                    // Matches either the row's own KPP or the "000000000" no-KPP variant for the
                    // same period.
                    bool isGrayed = (grayedContragents != null && (grayedContragents.Contains(v.INN + v.KPP + "_" + periodStart+"_"+periodEnd) ||
                        grayedContragents.Contains(v.INN + "000000000_"+ periodStart + "_" + periodEnd)));
                    if (isGrayed) {
                        itm.ForeColor = Color.Gray;
                    }

                    if (found!=null) itm.Font = boldFont;
                    // Set after the gray color, so an INN marked absent shows red even when it is
                    // also grayed.
                    if (absentContragents.Contains(v.INN)) itm.ForeColor = Color.Red;

                    cur++;
                    // cur counts only rows that passed the thresholds while total counts all keys,
                    // so the bar can stop short of 100; e.g. 200 of 250 keys shows 80.
                    if (cur % 100 == 0) GenericArmGUI.showProgressForm("Заполнение списка...", 100 * cur / total);
                }
            } finally {
                list.EndUpdate();
                GenericArmGUI.hideProgressForm();
            }
            list.Sort();
            updateTotalLabel();
            // Collapses the invitations panel; updateInvListHighlights does nothing while its
            // height is under 10.
            invPanel.Height = 1; 
        }


        /// <summary>
        /// Shows total and checked counts plus the checked names, each cut to 20 characters, using
        /// the INN when the name is empty or the absent marker.
        /// </summary>
        private void updateTotalLabel() {
            string checkedNames = "";
            if (list.CheckedItems.Count > 0) {
                StringBuilder sb = new StringBuilder();
                foreach (ListViewItem itm in list.CheckedItems) {
                    if (sb.Length > 0) sb.Append(", ");
                    checkedNames = itm.SubItems[2].Text;
                    if (string.IsNullOrEmpty(checkedNames) || checkedNames == NOT_ON_SERVER) checkedNames = itm.Text;
                    sb.Append(TextUtils.truncateWithEllipsis(checkedNames,20));
                }
                checkedNames = "(" + sb.ToString() + ")";
            }
            TotalLabel.Text = "Всего контрагентов: " + list.Items.Count + " Выбрано: "+list.CheckedItems.Count+checkedNames;
        }

        /// <summary>
        /// Finds an active local counterparty by INN, preferring an exact KPP match and falling
        /// back to the "000000000" record. With searchOnline false it never contacts the portal;
        /// with it true a missing counterparty can be fetched and added after the user agrees, and
        /// a found one is refreshed.
        /// </summary>
        private CourierAbonent findRecipient(string inn, string kpp, bool searchOnline, bool silent) {
            if (knownINN == null) {
                knownINN = new HashSet<string>();
                List<Dictionary<string, object>> names =
                    DBHelper.executeQuery("SELECT ABN_CODE FROM ABONENTS WHERE ABN_TYPE='СверкаКонтрагент' AND ABN_DELETED=0 AND ABN_BLOCKED=0");
                foreach (Dictionary<string, object> row in names) {
                    string s = row["ABN_CODE"] as string;
                    if (string.IsNullOrEmpty(s) || knownINN.Contains(s)) continue;
                    knownINN.Add(s);
                }
            }
            // Avoids a per-INN query for INNs with no local record when only a local lookup is
            // asked for.
            if (!knownINN.Contains(inn) && !searchOnline) return null;

            List<CourierAbonent> contragents = CourierAbonent.getAll<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE='СверкаКонтрагент' AND ABN_DELETED=0 AND ABN_BLOCKED=0","ABN_ID ASC", inn);

            CourierAbonent res = null, noKppVariant=null;
            foreach (var contr in contragents) {
                string contrKpp = contr.getExtProperty("КПП");
                // An exact KPP match ends the search; among several no-KPP records the last one in
                // ABN_ID order is kept.
                if (contrKpp == kpp) {
                    res = contr;
                    break;
                }
                if (contrKpp == "000000000") {//такое случается для контрагентов, добавленных по книге покупок/продаж
                    noKppVariant = contr;
                }
            }
            if (res == null && noKppVariant != null) {
                res = noKppVariant;
            }
            if (!searchOnline) return res;



            CourierEngine courier = CourierEngine.Instance;
            string SOEDHTTPPortalURL = courier.getSetting("SverkaParams", "SOEDHTTPPortalURL").Trim();
            client.Url = SOEDHTTPPortalURL;

            if (res == null) {
                // Declining the warning returns null, which the menu handler treats as an absent
                // counterparty.
                if (!GenericArmGUI.getInstance().showWarningDlg(
                    "Не обнаружен контрагент с ИНН " + inn + (string.IsNullOrEmpty(kpp) ? "" : " и КПП " + kpp) + "\r\nПопытаться получить данные контрагента с сервера?")) {
                    return null;
                }
                bool added;

                res = CourierAbonent.addOrUpdateContragent(client, inn, kpp, "УчастникСверки", "СверкаКонтрагент", out added, inn.Length==10);
                // A 10-digit INN that neither returned a record nor was added is retried once with
                // an empty KPP.
                if (res == null && !added && inn.Length == 10) {
                    RennefenLogger.info("Не нашли с указанным КПП, ищем с пустым КПП...");
                    res = CourierAbonent.addOrUpdateContragent(client, inn, "", "УчастникСверки", "СверкаКонтрагент", out added, false);
                }
            } else {
                res = CourierAbonent.updateContragentInfoIfNecessary(client, res, "УчастникСверки", out bool notFound);
            }
            return res;
        }

        

        /// <summary>
        /// Two fixed decimals with a dot, e.g. 1234.5 becomes "1234.50".
        /// </summary>
        private string formatSum(decimal d) {
            return d.ToString("0.00",nfi);
        }

        /// <summary>
        /// Changes selection, not check marks; selectINNs uses the selection only when no row is
        /// checked.
        /// </summary>
        private void SelectAllBtn_Click(object sender, EventArgs e) {
            foreach (ListViewItem lvi in list.Items) lvi.Selected = true;
        }

        private void DeselectAllBtn_Click(object sender, EventArgs e) {
            list.SelectedIndices.Clear();
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e) {
            SetLimits();
            updateInvListHighlights();
        }

        /// <summary>
        /// Recolors the invitation rows against the current period and code choice; skipped while
        /// the panel is collapsed. The placeholder texts must match those written into invList rows
        /// for the comparison to hit.
        /// </summary>
        private void updateInvListHighlights() {
            if (invPanel.Height < 10) return;
            string periodStart = (!this.periodStart.HasValue ? "[Все сделки]" : this.periodStart.Value.ToString("dd.MM.yyyy",nfi));
            string periodEnd = this.periodEnd.ToString("dd.MM.yyyy",nfi);

            string codes = TextUtils.getCommaSeparatedList(getOperCodes(), false, ",");
            if (codes == "") codes = "[Все коды]";
            foreach (ListViewItem itm in invList.Items) {
                highlightInvItem(itm, periodStart, periodEnd, codes);
            }
        }

        /// <summary>
        /// Index 0 and 1 both cover the whole quarter, index 0 then drops the start. For months the
        /// month is (QuaterNum-1)*3 + index - 1, e.g. quarter 3 and index 2 gives July, index 4
        /// September.
        /// </summary>
        private void SetLimits() {
            if (PeriodBox.SelectedIndex < 0) return;

            if (PeriodBox.SelectedIndex < 2) {
                periodStart = new DateTime(periodStart0.Year, (QuaterNum - 1) * 3 + 1, 1);
                periodEnd = periodStart.Value.AddMonths(3).AddDays(-1);
                if (PeriodBox.SelectedIndex == 0) periodStart = null;
            } else {
                periodStart = new DateTime(periodStart0.Year, (QuaterNum - 1) * 3 + PeriodBox.SelectedIndex - 1, 1);
                periodEnd = periodStart.Value.AddMonths(1).AddDays(-1);
                
            }
            RennefenLogger.info("Выбрали период " + periodStart + " " + periodEnd + "(номер из списка " + PeriodBox.SelectedIndex + ")");
        }

        /// <summary>
        /// Empty when filtering by codes is off, and also when it is on but no code is checked.
        /// </summary>
        public List<string> getOperCodes() {
            List<string> res = new List<string>();
            if (!FilterByCodesBox.Checked) return res;
            foreach (var ti in CodesList.CheckedItems)
                res.Add((ti as TextAndValueItem).value);

            return res;
        }

        /// <summary>
        /// Refresh: re-reads the book through the same parser, now limited to the chosen codes and
        /// period, and refills the list. Errors are shown, and the button is re-enabled in every
        /// case.
        /// </summary>
        private void button1_Click(object sender, EventArgs e) {
            try {
                RefreshButton.Enabled = false;
                using (Stream str = document.getStream()) {
                    parser.parse(str, null, new HashSet<string>(getOperCodes()), periodStart, periodEnd);
                }
                fillList(parser.contragentData);
            } catch(Exception ex) {
                CourierGUI.Instance.showErrorMessage("Ошибка разбора книги и заполнения списка", ex.Message);
            } finally {
                RefreshButton.Enabled = true;
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e) {
            // The menu only opens with exactly one row selected, since its actions act on a single
            // counterparty.
            e.Cancel = (list.SelectedIndices.Count != 1);
        }

        /// <summary>
        /// Asks for the counterparty online with a confirmation dialog; success writes the name and
        /// bolds the row, failure paints it red and remembers the INN in the static absent set.
        /// </summary>
        private void найтиИнформациюОКонтрагентеОнлайнToolStripMenuItem_Click(object sender, EventArgs e) {
            if (list.SelectedItems.Count == 0) return;

            ListViewItem itm = list.SelectedItems[0];
            KnigaDigestEntry entry = parser.contragentData[itm.Tag as string];
            CourierAbonent ca = findRecipient(entry.INN, entry.KPP, true, false);
            if (ca != null) {
                itm.SubItems[2].Text = ca.Name;
                itm.Font = boldFont;
            } else {
                itm.ForeColor = Color.Red;
                if (!absentContragents.Contains(entry.INN)) absentContragents.Add(entry.INN);
            }
        }

        

       

        /// <summary>
        /// Shows or hides the code pane together with enabling the code list, then recolors
        /// invitations for the new code choice.
        /// </summary>
        private void FilterByCodesBox_CheckedChanged(object sender, EventArgs e) {
            CodesList.Enabled = FilterByCodesBox.Checked;
            splitContainer1.Panel1Collapsed = !CodesList.Enabled;
            updateInvListHighlights();
        }

        private void list_ItemChecked(object sender, ItemCheckedEventArgs e) {
            // RefreshButton.Enabled doubles as a ready flag: it is false while the dialog is being
            // prepared, during a refresh and during bulk check changes, so the label is not
            // rebuilt for every item.
            if(RefreshButton.Enabled && list.Visible)
                updateTotalLabel();
        }

        /// <summary>
        /// Requests names for a comma-separated batch of INNs. An ERROR root shows the message and
        /// adds nothing. Each returned entry is cached under INN_KPP, and the first name for a key
        /// is kept.
        /// </summary>
        private void readNamesFromServer(List<string> inns) {
            CourierEngine courier = CourierEngine.Instance;
            string SOEDHTTPPortalURL = courier.getSetting("SverkaParams","SOEDHTTPPortalURL").Trim();
            client.Url = SOEDHTTPPortalURL;

            XmlDocument doc = client.getContragentNames("УчастникСверки", TextUtils.getCommaSeparatedList(inns, false, ","));
            if (doc.DocumentElement.Name == "ERROR") {
                CourierGUI.Instance.showErrorMessage("Ошибка получения данных с сервера: " + doc.DocumentElement.InnerText);
                return;
            }
            XmlNodeList names = doc.GetElementsByTagName("Абонент");
            foreach (XmlNode node in names) {
                string tag = getINNKPP(XmlUtil.getAttrValue(node, "ИНН"), XmlUtil.getAttrValue(node,"КПП") );
                if (!contragentNames.ContainsKey(tag)) contragentNames.Add(tag, XmlUtil.getAttrValue(node, "Наим"));
                RennefenLogger.infoDevMode("Добавили "+tag+" "+XmlUtil.getAttrValue(node, "Наим"));
            }
        }

        private void GenerateSverkaInvitationForm_Shown(object sender, EventArgs e) {
            RefreshButton.Enabled = true;
        }

        /// <summary>
        /// Lists invitations for the first selected row's counterparty. The tag is split at its
        /// first underscore, so "7701234567_770101001" gives INN and KPP; a tag without one is an
        /// INN with empty KPP. An unknown counterparty collapses the panel.
        /// </summary>
        private void list_SelectedIndexChanged(object sender, EventArgs e) {
            if (!RefreshButton.Enabled || list.SelectedIndices.Count == 0) return;
            string tag = (string) list.SelectedItems[0].Tag;
            string kpp="";
            int idx = tag.IndexOf("_");
            if (idx > 0) {
                kpp = tag.Substring(idx+1);
                tag = tag.Substring(0, idx);
            }

            invList.Items.Clear();
            var ca = findRecipient(tag, kpp, false, true);
            if (ca == null) {
                invPanel.Height = 1;                
                return;
            }
            invPanel.Height = 150;
            
            var myOrg = CourierEngine.Instance.LocalOrganization;
            // Invitations are filtered by the quarter that contains periodEnd, regardless of the
            // month or all-deals choice.
            string quater = VypiskaComparer.getQuater(this.periodEnd);
            string query = "SELECT * FROM ${V_OUT_DOCS} WHERE DOC_SENDER_ABN_ID=@param1 AND DOC_RECIPIENT_ABN_ID=@param2 AND DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND DOC_STATE<>'DELETED'";
            query = GenericArmFolders.resolveVariables(query);
            string fieldsToShow = "ИмяКниги,Начало,Конец,Квартал,КодыОпераций";
            query = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(query,fieldsToShow.Split(','));
            // The header fields joined above become columns, so the quarter filter and
            // newest-first order apply to the wrapped query.
            query = "SELECT * FROM(" + query + ") TT WHERE [Квартал]=@param3 order by DOC_ID DESC";
            List<CourierDocument> docs = CourierDocument.select<CourierDocument>(query, 
                myOrg.Id, ca.Id, quater);
            query = "SELECT * FROM ${V_IN_DOCS} WHERE DOC_RECIPIENT_ABN_ID=@param1 AND DOC_SENDER_ABN_ID=@param2 AND DT_TYPE='Сверка' AND DT_CODE='Приглашение'";
            query = GenericArmFolders.resolveVariables(query);
            query = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(query, fieldsToShow.Split(','));
            query = "SELECT * FROM(" + query + ") TT WHERE [Квартал]=@param3 order by DOC_ID DESC";
            List<CourierDocument> docs1 = CourierDocument.select<CourierDocument>(query,
                myOrg.Id, ca.Id, quater);
            docs.AddRange(docs1);
            // Outgoing and incoming invitations are merged and re-sorted newest first across both
            // sets.
            docs = docs.OrderByDescending(p => p.Id).ToList();
            

            invList.BeginUpdate();
            var vdsInit = new VerboseDocStatePlugin();
            vdsInit.init();
            var vdeInit = new VerboseExtDocStatePlugin();
            vdeInit.init();
            string periodStart = (!this.periodStart.HasValue ? "[Все сделки]" : this.periodStart.Value.ToString("dd.MM.yyyy", nfi));
            string periodEnd = this.periodEnd.ToString("dd.MM.yyyy", nfi);
            string codes = TextUtils.getCommaSeparatedList(getOperCodes(), false, ",");
            if (codes == "") codes = "[Все коды]";
            foreach (CourierDocument doc in docs) {
                string start = doc.getDBField("Начало");
                // An empty start is shown with the same placeholder used for the "all deals"
                // choice so highlightInvItem can match them.
                if (start == "") start = "[Все сделки]";
                string end = doc.getDBField("Конец");
                string st = vdsInit.formatLine(doc.state, doc) + " " +
                            vdeInit.formatLine(doc.extState, doc);
                st = st.Trim();
                string docCodes = doc.getDBField("КодыОпераций");
                if (string.IsNullOrEmpty(docCodes)) docCodes = "[Все коды]";
                string bookName = doc.getDBField("ИмяКниги");
                try {
                    ListViewItem itm = new ListViewItem(doc.createDate.Value.ToString("dd.MM.yyyy HH:mm:ss",nfi));
                    itm.SubItems.AddRange(new string[] { 
                        start, end, docCodes,
                        st, doc.filename,
                        bookName
                    });
                    // Needed so the per-column colors and fonts set by highlightInvItem are
                    // displayed.
                    itm.UseItemStyleForSubItems = false;

                    highlightInvItem(itm, periodStart, periodEnd, docCodes);
                    itm.Tag = doc;
                    invList.Items.Add(itm);
                } catch (Exception ex) {
                    // A failing document, for instance one with no creation date, is reported and
                    // skipped without stopping the rest.
                    CourierGUI.Instance.showErrorMessage("Ошибка добавления приглашения " + doc.filename + " (будет пропущено)", ex);
                }
            }
            invList.EndUpdate();
        }

        /// <summary>
        /// Column indexes follow the order rows are built in: 1 start, 2 end, 3 codes, 6 book name.
        /// The book name is bolded on a case-insensitive match with this document's filename;
        /// matching period or codes turn blue.
        /// </summary>
        private void highlightInvItem(ListViewItem item, string startS, string endS, string codes) {
            if (document.filename.Equals(item.SubItems[6].Text, StringComparison.OrdinalIgnoreCase)) item.SubItems[6].Font = boldFont;
            if (startS == item.SubItems[1].Text) item.SubItems[1].ForeColor = Color.Blue;
            if (endS == item.SubItems[2].Text) item.SubItems[2].ForeColor = Color.Blue;
            if (codes == item.SubItems[3].Text) item.SubItems[3].ForeColor = Color.Blue;
        }

        private void CodesList_MouseUp(object sender, MouseEventArgs e) {
            updateInvListHighlights();
        }

        private void CodesList_KeyUp(object sender, KeyEventArgs e) {
            updateInvListHighlights();
        }

        private void выделитьВсехКонтрагентовToolStripMenuItem_Click(object sender, EventArgs e) {
            list.BeginUpdate();
            // Disabling the button stops list_ItemChecked from rebuilding the label for each row;
            // it is rebuilt once below.
            RefreshButton.Enabled = false;
            foreach (ListViewItem itm in list.Items) itm.Checked = true;
            list.EndUpdate();
            RefreshButton.Enabled = true;
            updateTotalLabel();
        }

        private void снятьВыделениеСоВсехКонтрагентовToolStripMenuItem_Click(object sender, EventArgs e) {
            list.BeginUpdate();
            RefreshButton.Enabled = false;
            foreach (ListViewItem itm in list.Items) itm.Checked = false;
            list.EndUpdate();
            RefreshButton.Enabled = true;
            updateTotalLabel();
        }

        /// <summary>
        /// Fetches names for rows whose name column is empty, in batches whose size comes from the
        /// setting, default 100; 250 INNs give requests of 100, 100 and 50. The whole form is
        /// disabled meanwhile.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e) {
            try {
                Enabled = false;
                GenericArmGUI.showProgressForm("Получение данных...", -1);
                List<string> inns = new List<string>();
                foreach (ListViewItem itm in list.Items) {
                    if (!string.IsNullOrEmpty(itm.SubItems[2].Text)) continue;
                    inns.Add(itm.Text);
                }

                int step = CourierEngine.Instance.getIntSetting("Debug", "AbnInfosPerRequest", 100);
                for (int i = 0; i < inns.Count; i += step) {
                    GenericArmGUI.showProgressForm("Получение данных (" + i + ")...", -1);
                    readNamesFromServer(inns.Skip(i).Take(step).ToList());
                }

                foreach (ListViewItem itm in list.Items) {
                    if (string.IsNullOrEmpty(itm.SubItems[2].Text)) {
                        string inn = itm.Text;
                        string kpp = itm.SubItems[1].Text;
                        string key = getINNKPP(inn, kpp);
                        if (contragentNames.ContainsKey(key))
                            itm.SubItems[2].Text = contragentNames[key];
                        else {
                            // With a KPP, an INN_000000000 entry is tried next, and the absent
                            // marker is stored and shown when that is missing too.
                            if (!string.IsNullOrEmpty(kpp)) {
                                key = getINNKPP(itm.Text, "000000000");
                                if (!contragentNames.ContainsKey(key)) {
                                    contragentNames.Add(key, NOT_ON_SERVER);
                                }
                                itm.SubItems[2].Text = contragentNames[key];
                            } else {
                                // With no KPP the marker is only cached here; fillList shows it
                                // when the list is next rebuilt.
                                contragentNames.Add(key, NOT_ON_SERVER);
                            }
                        }
                    }
                    if (itm.SubItems[2].Text == NOT_ON_SERVER) {
                        itm.ForeColor = Color.Red;
                    }
                }
            } catch (Exception ex) {
                CourierGUI.Instance.showErrorMessage("Ошибка получения данных с сервера", ex);
            } finally {
                Enabled = true;
                GenericArmGUI.hideProgressForm();
            }
        }

        /// <summary>
        /// Keeps the dialog open until at least one counterparty is checked.
        /// </summary>
        protected override void onOkButtonClick() {
            if (list.CheckedItems.Count == 0) {
                CourierEngine.Instance.getGUI().showErrorMessage("Не выбран ни один контрагент!");
                return;
            }
            base.onOkButtonClick();
        }
    }
}
