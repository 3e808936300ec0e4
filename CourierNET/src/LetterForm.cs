/*
 * Edits a free-form letter with file attachments and writes it back into a CourierDocument. The
 * host sets Document, and optionally GetAttachmentsFunc, GetAttachmentDocTypeFunc and
 * ValidationFunc, then calls load() to fill the fields from the document's XML headers; OnLoad
 * applies icons and defaults the payer choice. OK validates, checks the payer's extended data and
 * closes with DialogResult.OK. The public saveChanges, which the form's own handlers never call,
 * writes headers, syncs attachments, names the file through generateFilename and stores the XML
 * built by generateLetter. The fields payer, signerFIO, IdFile, TaxCode1, TaxCode2 and attachments
 * carry values between these steps, so their order matters.
 */
#nullable disable
using MelveLin.GUI;
using MelveLin.mns.Format534;
using MelveLin.util;
using MelveLin.w7;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.Utils;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using NHunspellComponent;
using NHunspellComponent.Spelling;
using NHunspellComponent.Spelling.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

#pragma warning disable IDE1006
namespace Courier.NET;

/// <summary>
/// A glassed form whose bottom glass panel is panel2, holding the OK and Cancel buttons, as set in
/// InitializeComponent.
/// </summary>
public class LetterForm : GlassedPanelsForm
{
    /// <summary>
    /// Attachments already stored with the document, as returned by GetAttachmentsFunc in load().
    /// saveChanges removes every one still shown in attList and deletes whatever is left. It stays
    /// null when GetAttachmentsFunc is not set.
    /// </summary>
    public List<CourierAttachment> currentAttachments;

    /// <summary>
    /// The abonent the letter is sent for. OKBtn_Click and saveChanges both resolve it from
    /// payerBox, and generateLetter reads it for the payer block.
    /// </summary>
    private CourierAbonent payer;

    /// <summary>
    /// The control that last raised Enter through RcptBox_Enter. The toolbar edit buttons act on
    /// it, and updateEditControls enables them from its selection.
    /// </summary>
    protected Control LastActiveControl;

    /// <summary>
    /// Set just before OK or Cancel closes the form, so LetterForm_FormClosing does not ask for
    /// confirmation a second time. Nothing resets it.
    /// </summary>
    private bool IsOKCancelPressed;

    /// <summary>
    /// Matches, ignoring case, "O" followed by 12 digits or by 10 digits, "_" and 9 digits, then
    /// "_" 8 digits "_" 2 digits "_" 8 digits ".txt". For example,
    /// "O123456789012_12345678_01_12345678.txt" matches. isFileAttachable treats a match as a
    /// possible reporting file.
    /// </summary>
    public static Regex OldMNSFileNameMask = new Regex("^O(\\d{12}|\\d{10}_\\d{9})_\\d{8}_\\d{2}_\\d{8}\\.txt$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    private IContainer components = null;

    private Label label1;

    private Button OKBtn;

    private Button CancelBtn;

    public TextBox SubjectBox;

    public CustomPaintRichText MsgTextBox;

    private ContextMenuStrip attListMenu;

    private ToolStripMenuItem удалитьToolStripMenuItem;

    private Panel panel1;

    public ComboBox RcptBox;

    private Label label4;

    private ColumnHeader columnHeader1;

    private ColumnHeader columnHeader2;

    private ColumnHeader columnHeader3;

    private GroupBox groupBox1;

    private GroupBox groupBox2;

    private Panel panel2;

    private SplitContainer splitContainer1;

    private ToolStrip toolStrip1;

    private ToolStripButton CutBtn;

    private ToolStripButton CopyBtn;

    private ToolStripButton PasteBtn;

    private ToolStripButton DeleteBtn;

    private ToolStripSeparator toolStripSeparator1;

    public ListView attList;

    public ComboBox payerBox;

    private Label label2;

    public TextBox LetterNumEdit;

    private Label label3;

    private ToolTip toolTip1;

    public ComboBox signerBox;

    private Label label5;

    private Label label6;

    public ReferencePickerWithDropdown TaxCode2Picker;

    private ToolStripSeparator toolStripSeparator2;

    private SpellingWorker spellingWorker1;

    private ToolStripSplitButton spellcheckButton;

    private ToolStripMenuItem проверкаНаЛетуToolStripMenuItem;

    private ToolStripSplitButton addAttachmentBtn;

    private ToolStripMenuItem вложитьИзМоихДокументовToolStripMenuItem;

    private ToolStripMenuItem вложитьИзИзображенийToolStripMenuItem;

    private ToolStripMenuItem вложитьСРабочегоСтолаToolStripMenuItem;

    private ToolStripMenuItem вложитьИзПоследнихToolStripMenuItem;

    private ToolStripButton HelpBtn;

    private LinkLabel linkLabel1;

    public delegate List<CourierAttachment> GetAttachmentsDelegate();

    public delegate string GeAttachmentDocType(string attFilePath);

    public delegate bool ValidationHandler();

    public CourierDocument Document { get; set; }

    /// <summary>
    /// Supplies the stored attachments in load(). When it is null, attList starts empty and
    /// currentAttachments stays null.
    /// </summary>
    public GetAttachmentsDelegate GetAttachmentsFunc { get; set; }

    /// <summary>
    /// Maps a new attachment's source path to the type passed to Document.attachFile. saveChanges
    /// throws when this is null and any newly added file is in the list.
    /// </summary>
    public GeAttachmentDocType GetAttachmentDocTypeFunc { get; set; }

    /// <summary>
    /// Optional check run first in OKBtn_Click. Returning false leaves the form open, and this form
    /// shows no message of its own.
    /// </summary>
    public ValidationHandler ValidationFunc { get; set; }

    /// <summary>
    /// Direct recipient code. saveChanges takes it from the RcptBox selection, and in one-window
    /// mode generateFilename overwrites it with the organization's КодНО.
    /// </summary>
    public string TaxCode1 { get; set; }

    /// <summary>
    /// Final recipient code. It comes from TaxCode2Picker in one-window mode and otherwise copies
    /// TaxCode1. It goes into the ИдПол header, the file name and the letter's TaxCode.
    /// </summary>
    public string TaxCode2 { get; set; }

    /// <summary>
    /// Open-dialog filter made of label|patterns pairs. The first pair, the default, covers every
    /// permitted extension; the last pair allows any file.
    /// </summary>
    public string filenameFilter = "Все разрешенные документы|*.doc;*.docx;*.xls;*.xlsx;*.txt;*.rtf;*.odt;*.odf;*.ods;*.pdf;*.jpg;*.jpeg;*.tiff;*.tif;*.html|Файлы текстовых документов|*.doc;*.docx;*.txt;*.rtf;*.odt;*.odf|Файлы электронных таблиц|*.xls;*.xlsx;*.ods|Файлы изображений|*.jpg;*.jpeg;*.tiff;*.tif|Прочие|*.pdf;*.html|Все типы (не рекомендуется)|*.*";

    /// <summary>
    /// Set by generateFilename without the ".xml" extension and copied into the letter by
    /// generateLetter, so both carry the same identifier.
    /// </summary>
    public string IdFile = "";

    /// <summary>
    /// Attachment names written into the letter. Only saveChanges fills it, clearing it at the
    /// start of each save.
    /// </summary>
    private List<string> attachments = new List<string>();

    /// <summary>
    /// GUID of the signer chosen from the "Физлица" reference. It is empty when the director at
    /// signerBox index 0 signs.
    /// </summary>
    protected string signerGUID = "";

    protected string signerFIO = "";

    /// <summary>
    /// Director name with spaces turned into underscores, set by fillSigners. It is used as the
    /// signer whenever signerBox index 0 is selected.
    /// </summary>
    protected string currentOrgDirectorFIO = "";

    /// <summary>
    /// Letter format. It defaults to "5.01", the constructor may switch it to "5.03", and
    /// generateLetter picks the document class from it.
    /// </summary>
    public string FormatVersion = "5.01";

    public LetterForm()
    {
        InitializeComponent();
        // The engine lookups below run only outside the designer; in the designer the form keeps
        // format "5.01".
        if (!base.DesignMode)
        {
            DateTime minValue = CourierEngine.Instance.getDateSetting("NPLetter", "Date503", new DateTime(2015, 1, 1));
            // The switch happens once today's date reaches the stored Date503 setting. A setting
            // equal to today gives "5.03"; a setting one day later gives "5.01".
            FormatVersion = ((minValue <= DateTime.Now.Date) ? "5.03" : "5.01");
            if (FormatVersion == "5.03")
            {
                // In format 5.03 the letter number is shown with the not-required background
                // colour.
                LetterNumEdit.BackColor = CourierTextBox.NOT_REQUIRED_BGCOLOR;
            }
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        initGUI();
        // payerBox already holds the designer's placeholder at index 0 (the current organization),
        // so an empty selection falls back to it.
        if (payerBox.SelectedIndex < 0)
        {
            payerBox.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Reads back the headers that saveChanges writes: Subject, Body, Номер, ИдПол, PayerId and
    /// signerGUID. It then rebuilds the payer and signer lists and shows the stored attachments.
    /// </summary>
    public void load()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Document.getDocContentXML());
        XmlNode node = Document.getDocumentXmlNode(doc);
        SubjectBox.Text = Document.getXmlDocHeader(node, "Subject");
        MsgTextBox.Text = Document.getXmlDocHeader(node, "Body");
        LetterNumEdit.Text = Document.getXmlDocHeader(node, "Номер");
        TaxCode2 = Document.getXmlDocHeader(node, "ИдПол");
        // The final-recipient picker is usable only in one-window mode, and a saved ИдПол is
        // restored into it only then.
        TaxCode2Picker.Enabled = CourierEngine.isOneWindowMode();
        if (!string.IsNullOrEmpty(TaxCode2) && TaxCode2Picker.Enabled)
        {
            TaxCode2Picker.setValue(TaxCode2);
        }
        // A missing or non-numeric PayerId leaves 0, which matches no representative, so the
        // current organization stays selected.
        int result = 0;
        int.TryParse(Document.getXmlDocHeader(node, "PayerId"), out result);
        signerGUID = Document.getXmlDocHeader(node, "signerGUID");
        fillPayersList(result);
        // The director at index 0 stays selected unless a reference entry's key equals the stored
        // GUID.
        fillSigners(signerGUID);
        if (GetAttachmentsFunc == null)
        {
            return;
        }
        currentAttachments = GetAttachmentsFunc();
        foreach (CourierAttachment currentAttachment in currentAttachments)
        {
            FileInfo fileInfo = new FileInfo(currentAttachment.FileName);
            ListViewItem listViewItem = new ListViewItem(new string[3] { currentAttachment.FileName, TextUtils.verboseFileSize(currentAttachment.Size), fileInfo.Extension });
            // A CourierAttachment Tag marks an item as already stored. saveChanges tells it apart
            // from items with a string path Tag.
            listViewItem.Tag = currentAttachment;
            listViewItem.ImageIndex = GenericArmGUI.getInstance().getTypeIconIndexForFilename(fileInfo.Name);
            attList.Items.Add(listViewItem);
        }
    }

    /// <summary>
    /// Rebuilds signerBox so that index 0 is always the current director and later indices are
    /// reference persons. saveChanges and generateLetter both rely on index 0 meaning the director.
    /// </summary>
    public void fillSigners(string signerGUID)
    {
        signerBox.Items.Clear();
        currentOrgDirectorFIO = CourierAbonentNP.getDirectorFIOWithUnderscores(CourierEngine.Instance.LocalOrganization);
        signerBox.Items.Add(currentOrgDirectorFIO + " (руководитель текущей организации)");
        signerBox.SelectedIndex = 0;
        foreach (CourierRefEntry allEntry in CourierEngine.Instance.Reference.getAllEntries("Физлица", "", "REF_VALUE"))
        {
            // Each name part keeps its inner spaces as underscores, and the parts are joined with
            // single spaces. Value "A B", Val2 "C" and Val3 "D" give "A_B C D", and saveChanges
            // later turns every underscore back into a space.
            TextAndValueItem textAndValueItem = new TextAndValueItem(allEntry.Value.Replace(" ", "_") + " " + allEntry.Val2.Replace(" ", "_") + " " + allEntry.Val3.Replace(" ", "_"), allEntry.Key);
            int num = signerBox.Items.Add(textAndValueItem);
            if (allEntry.Key.Equals(signerGUID))
            {
                signerBox.SelectedIndex = num;
            }
        }
    }

    public void fillPayersList(int npId)
    {
        CourierAbonent localOrganization = CourierEngine.Instance.LocalOrganization;
        // Relabels the designer's placeholder at index 0 with the organization's code and name
        // instead of adding a new item.
        if (payerBox.Items.Count > 0)
        {
            payerBox.Items[0] = localOrganization.code + " " + localOrganization.Name + " (от имени текущего абонента)";
        }
        // An organization that is not a representative only ever offers itself, at index 0.
        if (!CourierAbonentNP.isAccRepresantative(localOrganization))
        {
            if (payerBox.Items.Count > 0)
            {
                payerBox.SelectedIndex = 0;
            }
        }
        else
        {
            // Adds represented abonents of type ПредстЛицо that are neither deleted nor blocked,
            // ordered by ABN_CODE. Each value is the Id as text, which saveChanges and OKBtn_Click
            // pass to int.Parse.
            foreach (CourierAbonent item in AGenericDBRecord.getAll<CourierAbonent>("ABN_TYPE='ПредстЛицо' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_CODE"))
            {
                int num = payerBox.Items.Add(new TextAndValueItem(item.code + " " + item.Name, item.Id.ToString()));
                if (item.Id == npId)
                {
                    payerBox.SelectedIndex = num;
                }
            }
        }
    }

    protected virtual void initGUI()
    {
        // Any failure while applying images, the list image set or the icon is swallowed, so the
        // form still opens.
        try
        {
            OKBtn.Image = GenericArmGUI.OKBtnImg;
            CancelBtn.Image = GenericArmGUI.CancelBtnImg;
            CutBtn.Image = GenericArmGUI.iconsCache.getIcon("editcut.png", 32);
            CopyBtn.Image = GenericArmGUI.iconsCache.getIcon("editcopy.png", 32);
            PasteBtn.Image = GenericArmGUI.iconsCache.getIcon("editpaste.png", 32);
            DeleteBtn.Image = GenericArmGUI.iconsCache.getIcon("editdelete.png", 32);
            addAttachmentBtn.Image = GenericArmGUI.iconsCache.getIcon("attach.png", 32);
            spellcheckButton.Image = GenericArmGUI.iconsCache.getIcon("spellcheck.png", 32);
            HelpBtn.Image = GenericArmGUI.iconsCache.getIcon("help.png", 32);
            attList.SmallImageList = (GenericArmGUI.mainForm as CourierNETMainForm).DocImageList;
            toolStrip1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            if (Application.OpenForms.Count > 0)
            {
                base.Icon = Application.OpenForms[0].Icon;
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Writes the form into Document in a fixed order: headers, then file name, description and
    /// attachment flag, then attachment sync, and finally the letter file in the store.
    /// </summary>
    public void saveChanges()
    {
        // A null content means the letter was never saved: fresh headers are generated and stored
        // first, so the later updateDocContentXML overwrites them with the filled-in version.
        string docContentXML = Document.getDocContentXML();
        XmlDocument xmlDocument;
        if (docContentXML == null)
        {
            xmlDocument = Document.generateXmlHeaders();
            Document.updateDocContentXML(xmlDocument);
        }
        else
        {
            xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(docContentXML);
        }
        XmlNode documentXmlNode = Document.getDocumentXmlNode(xmlDocument);
        Document.addXmlDocHeader(documentXmlNode, "Subject", SubjectBox.Text, false);
        // Only Body is passed through XmlUtil.escapeSpecialChars; Subject and the other headers
        // are stored as typed.
        Document.addXmlDocHeader(documentXmlNode, "Body", XmlUtil.escapeSpecialChars(MsgTextBox.Text), false);
        // The last argument is true only when a number was entered. It is always true for ИдПол,
        // ИНННП, НаимНП, КПП and Подписант, and always false for Subject, Body, PayerId and
        // signerGUID.
        Document.addXmlDocHeader(documentXmlNode, "Номер", LetterNumEdit.Text, LetterNumEdit.Text != "");
        // Throws if RcptBox has no selection (index -1); RcptBox is not filled by the code shown
        // here, so whoever opens the form must populate it and select an item.
        TaxCode1 = ((RcptBox.Items[RcptBox.SelectedIndex] as TextAndTagItem).tag as CourierAbonent).code;
        if (CourierEngine.isOneWindowMode())
        {
            TaxCode2 = TaxCode2Picker.getValue();
        }
        else
        {
            // Outside one-window mode the final recipient code equals the direct recipient code,
            // so the ИдПол header and the file name repeat the same code twice.
            TaxCode2 = TaxCode1;
        }
        Document.addXmlDocHeader(documentXmlNode, "ИдПол", TaxCode2, true);
        string text = "0";
        // Defaults to the current organization; the branch below replaces it only for a
        // representative.
        payer = CourierEngine.Instance.LocalOrganization;
        // Index 0 is always the current organization (the designer adds it first and
        // fillPayersList only relabels it); any higher index is a represented payer whose value is
        // its ABN_ID, so int.Parse relies on that.
        if (payerBox.SelectedIndex > 0)
        {
            text = (payerBox.SelectedItem as TextAndValueItem).value;
            payer = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", int.Parse(text));
            // The payer's code, name and КПП extended property go into the headers.
            Document.addXmlDocHeader(documentXmlNode, "ИНННП", payer.code, true);
            Document.addXmlDocHeader(documentXmlNode, "НаимНП", payer.Name, true);
            Document.addXmlDocHeader(documentXmlNode, "КПП", payer.getExtProperty("КПП"), true);
        }
        else
        {
            Document.addXmlDocHeader(documentXmlNode, "ИНННП", CourierEngine.Instance.LocalOrganization.code, true);
            Document.addXmlDocHeader(documentXmlNode, "НаимНП", payer.Name, true);
            Document.addXmlDocHeader(documentXmlNode, "КПП", CourierEngine.Instance.LocalOrganization.getExtProperty("КПП"), true);
        }
        // PayerId "0" marks "current organization"; load() reads it back, and fillPayersList then
        // matches no representative, leaving index 0 selected.
        Document.addXmlDocHeader(documentXmlNode, "PayerId", text, false);
        // Cleared first so a signer from an earlier save does not carry over when the director is
        // chosen.
        signerGUID = "";
        signerFIO = "";
        // Index 0 of signerBox is the organization director; only entries added from the "Физлица"
        // reference carry a GUID, so the director is stored with an empty signerGUID.
        if (signerBox.SelectedIndex > 0)
        {
            signerGUID = (signerBox.SelectedItem as TextAndValueItem).value;
            signerFIO = signerBox.Text;
        }
        else
        {
            signerFIO = currentOrgDirectorFIO;
        }
        Document.addXmlDocHeader(documentXmlNode, "signerGUID", signerGUID, false);
        // Signer names are shown with underscores in place of spaces so each name part stays one
        // token; the stored header turns them back into spaces.
        Document.addXmlDocHeader(documentXmlNode, "Подписант", signerFIO.Replace("_", " "), true);
        // generateFilename must run before generateLetter: it sets IdFile, which generateLetter
        // copies into the letter, and it may also overwrite TaxCode1.
        Document.filename = generateFilename();
        // The generated name is also written into the ИмяФайла attribute of the first Инфо element
        // before the content is stored.
        XmlUtil.setAttrValue(xmlDocument.GetElementsByTagName("Инфо")[0], "ИмяФайла", Document.filename);
        Document.updateDocContentXML(xmlDocument);
        // hasAttachments follows the list view as it stands now, so both stored and newly added
        // items count.
        Document.hasAttachments = attList.Items.Count > 0;
        // The subject also serves as the document's description.
        Document.description = SubjectBox.Text;
        Document.update();
        // The attachments list is rebuilt on every save from the list view, so it only holds names
        // of items present at this moment; generateLetter reads it afterwards.
        attachments.Clear();
        foreach (ListViewItem item in attList.Items)
        {
            // Items tagged with a CourierAttachment were already stored; removing them from
            // currentAttachments leaves only those the user deleted from the list, which are then
            // deleted below.
            if (item.Tag is CourierAttachment)
            {
                attachments.Add((item.Tag as CourierAttachment).FileName);
                currentAttachments.Remove(item.Tag as CourierAttachment);
            }
            // Items tagged with a string are newly picked file paths; their bytes are read now and
            // attached under a sanitized name.
            if (item.Tag is string)
            {
                string text2 = item.Tag as string;
                string text3 = Path.GetFileName(text2);
                // The file is read only at save time, so it must still exist at the path it was
                // picked from.
                byte[] bytes = File.ReadAllBytes(text2);
                if (GetAttachmentDocTypeFunc == null)
                {
                    // Throwing here ends saveChanges part-way. By then the headers are already
                    // updated and any attachments handled earlier in the loop are already stored.
                    throw new Exception("Невозможно определить тип вложения!");
                }
                string text4 = text3;
                // The characters checked here are the ones replaced below: "..", comma, semicolon,
                // asterisk, exclamation mark, question mark and double quote.
                if (text4.Contains("..") || text4.Contains(",") || text4.Contains(";") || text4.Contains("*") || text4.Contains("!") || text4.Contains("?") || text4.Contains("\""))
                {
                    // The dialog's answer is ignored: the name is sanitized below whatever the
                    // user chooses.
                    GenericArmGUI.getInstance().showWarningDlg("Имя файла " + text3 + " содержит символы, не рекомендуемые в именах файлов (например, знаки препинания).\r\nИх допустимость определяется файловой системой, и может привести к невозможности приема/обработки сервером НО (например, если там FAT32).\r\nРекомендуем переименовать вложение, заменив такие символы на подчеркивания.\r\nПереименовать?");
                }
                // ".." becomes "_." so "x..pdf" turns into "x_.pdf" and keeps its extension.
                text4 = text4.Replace("..", "_.").Replace(',', '_').Replace(';', '_').Replace('*', '_').Replace('!', '_').Replace('?', '_')
                    .Replace('"', '_');
                // The letter lists the same sanitized name the attachment is stored under; for
                // "a,b.pdf" both the letter and the store hold "a_b.pdf".
                attachments.Add(text4);
                Document.attachFile(text4, bytes, GetAttachmentDocTypeFunc(text2), true);
            }
        }
        // Null when GetAttachmentsFunc was not set; in that case there are no stored attachments
        // to delete.
        if (currentAttachments != null)
        {
            foreach (CourierAttachment currentAttachment in currentAttachments)
            {
                // Removes each stored attachment whose item the user deleted from attList since
                // load().
                currentAttachment.delete();
            }
        }
        // Written last so the letter XML reflects the final attachment list, payer and signer
        // chosen above.
        CourierEngine.Instance.getFileStore().writeFile(Document.Id, Document.filename, generateLetter());
    }

    /// <summary>
    /// Builds the letter bytes from state left by saveChanges: attachments, IdFile, payer and
    /// TaxCode2. It must run after those are set, which saveChanges ensures by calling it last.
    /// </summary>
    private byte[] generateLetter()
    {
        // Format 5.03 is used from the "Date503" setting onward (default 1 Jan 2015), decided once
        // in the constructor.
        PismoNP534Doc pismo534Doc = ((FormatVersion == "5.03") ? new PismoNP534Doc_503() : new PismoNP534Doc());
        pismo534Doc.attachments = attachments;
        pismo534Doc.idFile = IdFile;
        pismo534Doc.LetterNumber = LetterNumEdit.Text.Trim();
        // Both the payer and the sender blocks are built by fillAbonentInfo. When acting for the
        // organization itself, both describe the same abonent.
        AbonentInfo payerInfo = fillAbonentInfo(payer);
        pismo534Doc.payerInfo = payerInfo;
        AbonentInfo senderInfo = fillAbonentInfo(CourierEngine.Instance.LocalOrganization);
        pismo534Doc.senderInfo = senderInfo;
        // The sender block is sent without an address; only the payer keeps one.
        pismo534Doc.senderInfo.address = null;
        string s2 = "";
        // Resolves the signer the same way saveChanges does, with index 0 meaning the director.
        if (signerBox.SelectedIndex > 0)
        {
            signerFIO = signerBox.Text;
        }
        else
        {
            signerFIO = currentOrgDirectorFIO;
            // A position is filled only for the director; a signer picked from the reference gets
            // an empty position.
            s2 = CourierEngine.Instance.LocalOrganization.getExtProperty("ExtInfo/Должность");
        }
        // The signer is passed with a fixed placeholder INN of twelve zeros.
        pismo534Doc.signerInfo = new AbonentInfo(signerFIO, "000000000000", "");
        pismo534Doc.signerInfo.signerExtraInfo = new AbonentInfo.SignerExtraInfo();
        pismo534Doc.signerInfo.signerExtraInfo.position = s2;
        // The comparison is made after ToLower, so "True" and "TRUE" also count; any other value
        // counts as false.
        bool flag = CourierEngine.Instance.LocalOrganization.getExtProperty("ДоверНаСвоюНБО").ToLower() == "true";
        bool flag2 = payerBox.SelectedIndex > 0 || flag;
        // signType 2 when acting for a represented payer or when the organization's
        // "ДоверНаСвоюНБО" flag is "true", otherwise 1.
        pismo534Doc.signerInfo.signerExtraInfo.signType = (flag2 ? 2 : 1);
        // The letter is addressed with the final recipient code, not TaxCode1.
        pismo534Doc.TaxCode = TaxCode2;
        // The body goes in as typed; it is not escaped the way the Body header is.
        pismo534Doc.LetterText = MsgTextBox.Text;
        XmlDocument xmlDocument = pismo534Doc.generateXml();
        // The letter bytes are encoded in Windows-1251.
        return XmlUtil.getXmlByteArray(xmlDocument, System.Text.Encoding.GetEncoding(1251));
    }

    /// <summary>
    /// Copies an abonent's name, code, email, ОГРН, КПП and address parts into an AbonentInfo. It
    /// is used for both the payer and the sender.
    /// </summary>
    protected AbonentInfo fillAbonentInfo(CourierAbonent ab)
    {
        AbonentInfo abonentInfo = new AbonentInfo();
        abonentInfo.name = ab.Name;
        abonentInfo.inn = ab.code;
        abonentInfo.email = ab.email;
        abonentInfo.ogrn = ab.getExtProperty("ОГРН");
        abonentInfo.kpp = ab.getExtProperty("КПП");
        // A code of exactly 10 characters is treated as an organization; any other length gets
        // personal name parts filled in.
        if (abonentInfo.inn.Length != 10)
        {
            AbonentInfo.FIO fio = new AbonentInfo.FIO();
            fio.lastName = ab.getExtProperty("ExtInfo/LastName1");
            fio.firstName = ab.getExtProperty("ExtInfo/FirstName1");
            fio.middleName = ab.getExtProperty("ExtInfo/MiddleName1");
            abonentInfo.fio = fio;
        }
        // An address object is always created, even when every address property is empty.
        abonentInfo.address = new AbonentInfo.Address();
        abonentInfo.address.regionCode = ab.getExtProperty("ExtInfo/Address/RegionCode");
        abonentInfo.address.postIndex = ab.getExtProperty("ExtInfo/Address/Index");
        // District, locality and street are only set when non-blank, and the type prefix is joined
        // with a space then trimmed, e.g. "р-н" + "Центральный" gives "р-н Центральный".
        if (!string.IsNullOrEmpty(ab.getExtProperty("ExtInfo/Address/District").Trim()))
        {
            abonentInfo.address.rajon = (ab.getExtProperty("ExtInfo/Address/DistrictType") + " " + ab.getExtProperty("ExtInfo/Address/District")).Trim();
        }
        // The city is stored as a key into the "Cities" reference; an unknown key yields an empty
        // city.
        CourierRefEntry courierRefEntry = CourierEngine.Instance.Reference.get(ab.getExtProperty("ExtInfo/Address/City"), "Cities");
        abonentInfo.address.city = ((courierRefEntry == null) ? "" : courierRefEntry.Value);
        if (!string.IsNullOrEmpty(ab.getExtProperty("ExtInfo/Address/Locality").Trim()))
        {
            abonentInfo.address.town = (ab.getExtProperty("ExtInfo/Address/LocalityType") + " " + ab.getExtProperty("ExtInfo/Address/Locality")).Trim();
        }
        if (!string.IsNullOrEmpty(ab.getExtProperty("ExtInfo/Address/Street").Trim()))
        {
            abonentInfo.address.street = (ab.getExtProperty("ExtInfo/Address/StreetType") + " " + ab.getExtProperty("ExtInfo/Address/Street")).Trim();
        }
        // House, building and apartment are copied as stored, without trimming or blank checks.
        abonentInfo.address.houseNum = ab.getExtProperty("ExtInfo/Address/House");
        abonentInfo.address.buildingNum = ab.getExtProperty("ExtInfo/Address/Corp");
        abonentInfo.address.appartmentNum = ab.getExtProperty("ExtInfo/Address/Apartment");
        return abonentInfo;
    }

    /// <summary>
    /// Builds IdFile as IU_OBRNP_{TaxCode1}_{TaxCode2}_{sender}_{yyyyMMdd}_{GUID}. For example,
    /// TaxCode1 "0001", TaxCode2 "0002", code "1111111111" and КПП "222222222" give
    /// "IU_OBRNP_0001_0002_1111111111222222222_" followed by the local date, "_", a new GUID and
    /// ".xml".
    /// </summary>
    private string generateFilename()
    {
        CourierAbonent localOrganization = CourierEngine.Instance.LocalOrganization;
        if (CourierEngine.isOneWindowMode())
        {
            // In one-window mode the direct recipient code in the file name comes from the
            // organization's own "КодНО", replacing the RcptBox choice.
            TaxCode1 = localOrganization.getExtProperty("КодНО");
        }
        // Organizations (10-character code) append their КПП, e.g. a 10-digit INN plus 9-digit KPP
        // gives a 19-character part; individuals use the code alone.
        string text = localOrganization.code + ((localOrganization.code.Length == 10) ? localOrganization.getExtProperty("КПП") : "");
        // The GUID suffix keeps each saved file name unique even for two saves on the same day.
        IdFile = "IU_OBRNP_" + TaxCode1 + "_" + TaxCode2 + "_" + text + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Guid.NewGuid().ToString();
        // Only the returned name gets ".xml"; IdFile stays without it, because generateLetter puts
        // it into the letter.
        return IdFile + ".xml";
    }

    /// <summary>
    /// Validates and closes only; nothing here saves the document.
    /// </summary>
    protected virtual void OKBtn_Click(object sender, EventArgs e)
    {
        if (ValidationFunc != null && !ValidationFunc())
        {
            return;
        }
        // Resolves the payer from payerBox the same way saveChanges does, so its extended data can
        // be checked before closing.
        payer = CourierEngine.Instance.LocalOrganization;
        if (payerBox.SelectedIndex > 0)
        {
            string value = (payerBox.SelectedItem as TextAndValueItem).value;
            payer = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", int.Parse(value));
        }
        // An empty region code is taken as a sign that extended info is missing; the form then
        // stays open even after editing, so the user must press OK again.
        if (string.IsNullOrEmpty(payer.getExtProperty("ExtInfo/Address/RegionCode")))
        {
            if (GenericArmGUI.getInstance().showWarningDlg("Предположительно, не заполнены Дополнительные Сведения для выбранного НП.\r\nОткрыть форму настройки прямо сейчас?"))
            {
                ICourierAbnBaseForm abonentEditFormPlugin = CourierEngine.Instance.PluginsManager.getAbonentEditFormPlugin(payer);
                abonentEditFormPlugin.init(CourierEngine.Instance);
                try
                {
                    // Set through dynamic so that plugins lacking ExtOrgInfoShow still work: the
                    // runtime binder throws and the empty catch ignores it.
                    dynamic obj = abonentEditFormPlugin;
                    obj.ExtOrgInfoShow = true;
                }
                catch
                {
                }
                abonentEditFormPlugin.edit(payer);
                // Reloads the payer so the region-code check on the next OK sees the edited data.
                payer.refresh();
                // When the local organization itself was edited, the engine copy and main caption
                // are refreshed so later reads see the new data.
                if (payerBox.SelectedIndex == 0)
                {
                    CourierEngine.Instance.setLocalOrganization(payer);
                    CourierGUI.Instance.updateMainFormCaption();
                }
                // The director's name may have changed in the edit, so the signer list is rebuilt.
                fillSigners(signerGUID);
            }
        }
        else
        {
            // The recipient code picked in one-window mode must be exactly 4 characters.
            if (TaxCode2Picker.Enabled && TaxCode2Picker.getValue().Length != 4)
            {
                GenericArmGUI.getInstance().showErrorMessage("Пожалуйста, выберите код конечного НО-получателя (для режима одного окна)");
                return;
            }
            // Set before DialogResult and Close so FormClosing skips the confirmation prompt (Mono closes a
            // modal form as soon as its DialogResult is set).
            IsOKCancelPressed = true;
            base.DialogResult = DialogResult.OK;
            Close();
        }
    }

    /// <summary>
    /// Closes only when the user confirms with Yes; answering No leaves the form open.
    /// </summary>
    protected void CancelBtn_Click(object sender, EventArgs e)
    {
        if (onCancelPressed())
        {
            // Set before closing so that LetterForm_FormClosing does not show the same prompt a
            // second time.
            IsOKCancelPressed = true;
            base.DialogResult = DialogResult.Cancel;
            Close();
        }
    }

    /// <summary>
    /// Acts only when the last focused control is a text box; with the attachment list or a combo
    /// box focused it does nothing.
    /// </summary>
    private void CutBtn_Click(object sender, EventArgs e)
    {
        Control lastActiveControl = LastActiveControl;
        if (lastActiveControl is TextBoxBase)
        {
            TextBoxBase textBoxBase = lastActiveControl as TextBoxBase;
            textBoxBase.Cut();
        }
    }

    private void CopyBtn_Click(object sender, EventArgs e)
    {
        Control lastActiveControl = LastActiveControl;
        if (lastActiveControl is TextBoxBase)
        {
            TextBoxBase textBoxBase = lastActiveControl as TextBoxBase;
            textBoxBase.Copy();
        }
    }

    private void PasteBtn_Click(object sender, EventArgs e)
    {
        Control lastActiveControl = LastActiveControl;
        if (lastActiveControl is TextBoxBase)
        {
            TextBoxBase textBoxBase = lastActiveControl as TextBoxBase;
            textBoxBase.Paste();
        }
    }

    /// <summary>
    /// With the attachment list last focused it removes the selected attachments; with a text box
    /// it deletes the selection.
    /// </summary>
    private void DeleteBtn_Click(object sender, EventArgs e)
    {
        Control lastActiveControl = LastActiveControl;
        if (lastActiveControl != null)
        {
            if (lastActiveControl is ListView)
            {
                deleteAttachment();
            }
            else if (lastActiveControl is TextBoxBase)
            {
                TextBoxBase textBoxBase = lastActiveControl as TextBoxBase;
                // Assigning an empty SelectedText deletes the selection without touching the
                // clipboard.
                textBoxBase.SelectedText = "";
            }
        }
    }

    /// <summary>
    /// Removes items from the view only. A removed stored attachment stays in currentAttachments
    /// and is deleted on the next saveChanges, while a removed new file is simply never attached.
    /// </summary>
    protected virtual void deleteAttachment()
    {
        // Index 0 is removed repeatedly because SelectedItems shrinks as each item leaves the
        // list.
        while (attList.SelectedItems.Count > 0)
        {
            attList.SelectedItems[0].Remove();
        }
    }

    protected virtual void addAttachmentBtn_Click(object sender, EventArgs e)
    {
        // Caps attachments at 99; only checked per click, so a multi-select that crosses 99 is
        // still added whole.
        if (attList.Items.Count == 99)
        {
            GenericArmGUI.getInstance().showWarningDlg("Нельзя добавить к документу более 99 вложений!");
            return;
        }
        // The four drop-down items carry tags that choose the start folder. The split button
        // itself has no Tag, so clicking it leaves initDir null and the dialog opens in its
        // default folder.
        string type = null;
        if (sender is ToolStripItem toolStripItem)
        {
            type = (string)toolStripItem.Tag;
        }
        string initDir = null;
        if (type == "MYDOCUMENTS")
        {
            initDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
        else if (type == "MYPICTURES")
        {
            initDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        }
        else if (type == "DESKTOP")
        {
            initDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }
        else if (type == "RECENT")
        {
            initDir = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
        }
        string[] array = GenericArmGUI.showMultiselectOpenFileDlg("Выбор вложения", filenameFilter, initDir);
        if (array != null && array.Length != 0)
        {
            Dictionary<string, string> dictionary = ImageChecker.checkImagesPack(array.ToList());
            if (dictionary.Count > 0)
            {
                string checkResFiles = "";
                // More than 10 failing files are summarised. With 12 failures the message shows 9
                // names, then "Всего(12)..." and only the first failure message.
                if (dictionary.Count > 10)
                {
                    checkResFiles = ImageChecker.listToString(dictionary.Keys.ToList().Take(9).ToList());
                    checkResFiles = checkResFiles + "\r\nВсего(" + dictionary.Count + ")...\r\n";
                    checkResFiles += dictionary.Values.ToArray()[0];
                }
                else
                {
                    checkResFiles = ImageChecker.dictionaryToString(dictionary);
                }
                if (!CourierEngine.Instance.getGUI().showWarningDlg("Некоторые файлы отсканированных документов не прошли проверку на соответствие требованиям ФНС:\r\n" + checkResFiles + " Все равно выполнить импорт файлов?", "Найдены некорректные сканы документов!"))
                {
                    // Rejected files are dropped by substring match against the message text, so a
                    // path contained in another listed path is dropped too.
                    array = array.Where((string f) => !checkResFiles.Contains(f)).ToArray();
                }
            }
        }
        // attachFiles checks each image file again one by one, so a file kept here after failing
        // may be asked about a second time.
        attachFiles(array);
    }

    /// <summary>
    /// Public entry that adds files to attList. A file is added only if it is non-empty, passes the
    /// name and duplicate checks, and either passes the image check or is accepted by the user.
    /// </summary>
    public void attachFiles(string[] files)
    {
        if (files == null || files.Length == 0)
        {
            return;
        }
        foreach (string text in files)
        {
            string text2 = text;
            FileInfo fileInfo = new FileInfo(text2);
            // Empty files are skipped with a warning and do not stop the rest of the batch.
            if (fileInfo.Length == 0)
            {
                GenericArmGUI.getInstance().showWarningDlg("Нельзя добавить вложение " + fileInfo.Name + " с нулевой длиной!");
                continue;
            }
            if (!checkAttFileName(fileInfo.Name))
            {
                continue;
            }
            // Image files are checked individually; the user may still accept a file that fails.
            if (ImageChecker.filesExtensions.Contains(Path.GetExtension(text2).ToLower()))
            {
                try
                {
                    ImageChecker.checkImageException(text);
                }
                catch (Exception ex)
                {
                    if (!CourierEngine.Instance.getGUI().showWarningDlg(ex.Message + "\r\n Все равно выполнить импорт файла?", "Найдены некорректные сканы документов!"))
                    {
                        continue;
                    }
                }
            }
            // The item text is the bare file name, which checkAttFileName compares against when
            // looking for duplicates.
            ListViewItem listViewItem = new ListViewItem(fileInfo.Name);
            listViewItem.ImageIndex = GenericArmGUI.getInstance().getTypeIconIndexForFilename(fileInfo.Name);
            attList.Items.Add(listViewItem);
            // A string Tag marks the item as a new file path, which saveChanges reads from disk on
            // save.
            listViewItem.Tag = text2;
            // The sub-items follow the column order Размер, then Тип, matching what load() adds
            // for stored attachments.
            listViewItem.SubItems.Add(TextUtils.verboseFileSize(fileInfo.Length));
            listViewItem.SubItems.Add(fileInfo.Extension);
        }
    }

    /// <summary>
    /// Static name check shared by attachFiles through checkAttFileName. It returns false after a
    /// warning, or the user's answer for names that look like reporting files.
    /// </summary>
    public static bool isFileAttachable(string filename)
    {
        // Upper-casing makes the prefix and ".XML" tests case-insensitive; the first warning
        // therefore shows the name in capitals.
        string text = filename.ToUpper();
        // Names that look like formal reporting files only need user confirmation; the length and
        // extension checks below are then skipped.
        if (OldMNSFileNameMask.IsMatch(text) || (text.EndsWith(".XML") && (text.StartsWith("NO_") || text.StartsWith("ДОХОД_2НДФЛ_") || text.StartsWith("NP_") || text.StartsWith("IU_"))))
        {
            return GenericArmGUI.getInstance().showWarningDlg("Возможно, файл " + text + " является файлом ФОРМАЛИЗОВАННОЙ отчетности!\r\nВ этом случае, его надо импортировать как файл НБО.\r\nВсе равно прикрепить (файл НЕ будет воспринят приемной стороной как формализованная отчетность)?");
        }
        // File names over 100 characters are refused.
        if (Path.GetFileName(text).Length > 100)
        {
            GenericArmGUI.getInstance().showWarningMessage("Имя файла " + filename + " имеет длину более 100 символов, и не может быть импортировано согласно форматным требованиям!\r\nПопробуйте сократить имя файла.");
            return false;
        }
        if (ShellUtils.isFileExtDangerous(text))
        {
            GenericArmGUI.getInstance().showWarningMessage("Файл с именем " + filename + " является потенциально опасным, исходя из его расширения и не будет добавлен в список вложений!");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds a duplicate-name check against attList on top of isFileAttachable.
    /// </summary>
    protected bool checkAttFileName(string filename)
    {
        if (!isFileAttachable(filename))
        {
            return false;
        }
        string text = filename.ToUpper();
        foreach (ListViewItem item in attList.Items)
        {
            // Duplicates are found by file name alone, ignoring case, so same-named files from
            // different folders are rejected.
            if (item.Text.Equals(text, StringComparison.OrdinalIgnoreCase))
            {
                CourierEngine.Instance.getGUI().showWarningMessage("Файл " + text + " уже имеется в списке вложений!");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Shared Enter handler for RcptBox, SubjectBox, MsgTextBox, LetterNumEdit and attList; each
    /// records itself as the target of the toolbar edit buttons.
    /// </summary>
    private void RcptBox_Enter(object sender, EventArgs e)
    {
        LastActiveControl = (sender as Control);
        updateEditControls(allButtons: true);
        // The spellcheck button is enabled once the message box gets focus, and stays enabled
        // after focus moves elsewhere.
        if (LastActiveControl == MsgTextBox)
        {
            spellcheckButton.Enabled = true;
        }
    }

    private void updateEditControls(bool allButtons)
    {
        // A non-text control disables all four buttons. The attList context menu's Удалить item is
        // wired to DeleteBtn_Click directly, so deleting attachments still works from that menu.
        if (LastActiveControl == null || !(LastActiveControl is TextBoxBase))
        {
            CopyBtn.Enabled = false;
            CutBtn.Enabled = false;
            DeleteBtn.Enabled = false;
            PasteBtn.Enabled = false;
            return;
        }
        TextBoxBase textBoxBase = LastActiveControl as TextBoxBase;
        // Cut, copy and delete need a selection; paste depends on the clipboard and is only
        // rechecked on focus, not on every key or click.
        bool flag = textBoxBase.SelectionLength > 0;
        CopyBtn.Enabled = flag;
        CutBtn.Enabled = flag;
        DeleteBtn.Enabled = flag;
        if (allButtons)
        {
            PasteBtn.Enabled = !string.IsNullOrEmpty(Clipboard.GetText());
        }
    }

    /// <summary>
    /// Wired to the item's Click event; it copies the item's Checked state onto MsgTextBox's
    /// as-you-type spelling.
    /// </summary>
    private void проверкаНаЛетуToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
    {
        MsgTextBox.IsSpellingAutoEnabled = проверкаНаЛетуToolStripMenuItem.Checked;
    }

    /// <summary>
    /// Shared by SubjectBox, MsgTextBox and LetterNumEdit so the cut, copy and delete buttons
    /// follow mouse selection.
    /// </summary>
    private void SubjectBox_MouseUp(object sender, MouseEventArgs e)
    {
        updateEditControls(allButtons: false);
    }

    /// <summary>
    /// The key-up counterpart, so keyboard selection changes also refresh the buttons.
    /// </summary>
    private void SubjectBox_KeyUp(object sender, KeyEventArgs e)
    {
        updateEditControls(allButtons: false);
    }

    /// <summary>
    /// The full-text check window opens only when NHunspellWrapper.Instance exists; otherwise a
    /// warning names the dictionary and library files it needs.
    /// </summary>
    private void spellcheckButton_ButtonClick(object sender, EventArgs e)
    {
        if (NHunspellWrapper.Instance == null)
        {
            GenericArmGUI.getInstance().showWarningMessage("Система проверки орфографии не инициализирована!\r\nубедитесь, что файлы словарей (ru_ru.dic, ru_ru.aff) и Hunspell.dll имеются в рабочем каталоге!");
        }
        else
        {
            NHunspellWrapper.Instance.ShowCheckAllWindow();
        }
    }

    /// <summary>
    /// Runs the same help action as linkLabel1_LinkClicked.
    /// </summary>
    private void HelpButton_Click(object sender, EventArgs e)
    {
        CourierEngine.Instance.performAction("HELP ONLINE help_no6.htm");
    }

    private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        CourierEngine.Instance.performAction("HELP ONLINE help_no6.htm");
    }

    private void LetterForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Only a user close (title bar, Alt+F4) without OK or Cancel asks for confirmation; other
        // close reasons pass through.
        if (!IsOKCancelPressed && e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = !onCancelPressed();
        }
    }

    /// <summary>
    /// Returns true only for Yes. Both the Cancel button and a user close from the title bar use
    /// it.
    /// </summary>
    private bool onCancelPressed()
    {
        return MessageBox.Show("Закрыть окно?", "Предупреждение", MessageBoxButtons.YesNo) == DialogResult.Yes;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. payerBox gets its index-0 placeholder here while RcptBox gets no items, the
    /// shared Enter, KeyUp and MouseUp handlers are wired to the text fields, and spellingWorker1
    /// is bound to MsgTextBox.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Courier.NET.LetterForm));
        label1 = new System.Windows.Forms.Label();
        SubjectBox = new System.Windows.Forms.TextBox();
        MsgTextBox = new NHunspellComponent.CustomPaintRichText();
        OKBtn = new System.Windows.Forms.Button();
        CancelBtn = new System.Windows.Forms.Button();
        attList = new System.Windows.Forms.ListView();
        columnHeader1 = new System.Windows.Forms.ColumnHeader();
        columnHeader2 = new System.Windows.Forms.ColumnHeader();
        columnHeader3 = new System.Windows.Forms.ColumnHeader();
        attListMenu = new System.Windows.Forms.ContextMenuStrip(components);
        удалитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        panel1 = new System.Windows.Forms.Panel();
        label6 = new System.Windows.Forms.Label();
        TaxCode2Picker = new Courier.NET.VisualComponents.ReferencePickerWithDropdown();
        signerBox = new System.Windows.Forms.ComboBox();
        label5 = new System.Windows.Forms.Label();
        LetterNumEdit = new System.Windows.Forms.TextBox();
        label3 = new System.Windows.Forms.Label();
        payerBox = new System.Windows.Forms.ComboBox();
        label2 = new System.Windows.Forms.Label();
        RcptBox = new System.Windows.Forms.ComboBox();
        label4 = new System.Windows.Forms.Label();
        groupBox1 = new System.Windows.Forms.GroupBox();
        groupBox2 = new System.Windows.Forms.GroupBox();
        linkLabel1 = new System.Windows.Forms.LinkLabel();
        panel2 = new System.Windows.Forms.Panel();
        splitContainer1 = new System.Windows.Forms.SplitContainer();
        toolStrip1 = new System.Windows.Forms.ToolStrip();
        CutBtn = new System.Windows.Forms.ToolStripButton();
        CopyBtn = new System.Windows.Forms.ToolStripButton();
        PasteBtn = new System.Windows.Forms.ToolStripButton();
        DeleteBtn = new System.Windows.Forms.ToolStripButton();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        addAttachmentBtn = new System.Windows.Forms.ToolStripSplitButton();
        вложитьИзМоихДокументовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        вложитьИзИзображенийToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        вложитьИзПоследнихToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        вложитьСРабочегоСтолаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        spellcheckButton = new System.Windows.Forms.ToolStripSplitButton();
        проверкаНаЛетуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        HelpBtn = new System.Windows.Forms.ToolStripButton();
        toolTip1 = new System.Windows.Forms.ToolTip(components);
        spellingWorker1 = new NHunspellComponent.Spelling.SpellingWorker();
        attListMenu.SuspendLayout();
        panel1.SuspendLayout();
        groupBox1.SuspendLayout();
        groupBox2.SuspendLayout();
        panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
        splitContainer1.Panel1.SuspendLayout();
        splitContainer1.Panel2.SuspendLayout();
        splitContainer1.SuspendLayout();
        toolStrip1.SuspendLayout();
        SuspendLayout();
        label1.AutoSize = true;
        label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label1.Location = new System.Drawing.Point(12, 93);
        label1.Name = "label1";
        label1.Size = new System.Drawing.Size(70, 13);
        label1.TabIndex = 1;
        label1.Text = "Заголовок";
        SubjectBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        SubjectBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        SubjectBox.Location = new System.Drawing.Point(85, 90);
        SubjectBox.MaxLength = 100;
        SubjectBox.Name = "SubjectBox";
        SubjectBox.Size = new System.Drawing.Size(330, 20);
        SubjectBox.TabIndex = 1;
        toolTip1.SetToolTip(SubjectBox, "Тема сообщения");
        SubjectBox.Enter += new System.EventHandler(RcptBox_Enter);
        SubjectBox.KeyUp += new System.Windows.Forms.KeyEventHandler(SubjectBox_KeyUp);
        SubjectBox.MouseUp += new System.Windows.Forms.MouseEventHandler(SubjectBox_MouseUp);
        MsgTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        MsgTextBox.IsPassWordProtected = false;
        MsgTextBox.IsSpellingAutoEnabled = true;
        MsgTextBox.IsSpellingEnabled = true;
        MsgTextBox.Location = new System.Drawing.Point(3, 16);
        MsgTextBox.Name = "MsgTextBox";
        MsgTextBox.Size = new System.Drawing.Size(568, 110);
        MsgTextBox.TabIndex = 3;
        MsgTextBox.Text = "";
        MsgTextBox.UnderlinedSections = (System.Collections.Generic.Dictionary<int, int>)resources.GetObject("MsgTextBox.UnderlinedSections");
        MsgTextBox.Enter += new System.EventHandler(RcptBox_Enter);
        MsgTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(SubjectBox_KeyUp);
        MsgTextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(SubjectBox_MouseUp);
        OKBtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        OKBtn.Location = new System.Drawing.Point(415, 3);
        OKBtn.Name = "OKBtn";
        OKBtn.Size = new System.Drawing.Size(75, 23);
        OKBtn.TabIndex = 5;
        OKBtn.Text = "OK";
        OKBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        OKBtn.UseVisualStyleBackColor = true;
        OKBtn.Click += new System.EventHandler(OKBtn_Click);
        CancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        CancelBtn.Location = new System.Drawing.Point(496, 3);
        CancelBtn.Name = "CancelBtn";
        CancelBtn.Size = new System.Drawing.Size(75, 23);
        CancelBtn.TabIndex = 6;
        CancelBtn.Text = "Отмена";
        CancelBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        CancelBtn.UseVisualStyleBackColor = true;
        CancelBtn.Click += new System.EventHandler(CancelBtn_Click);
        attList.BackColor = System.Drawing.Color.FromArgb(220, 230, 255);
        attList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3] { columnHeader1, columnHeader2, columnHeader3 });
        attList.ContextMenuStrip = attListMenu;
        attList.Dock = System.Windows.Forms.DockStyle.Fill;
        attList.FullRowSelect = true;
        attList.Location = new System.Drawing.Point(3, 16);
        attList.Name = "attList";
        attList.Size = new System.Drawing.Size(568, 101);
        attList.TabIndex = 8;
        attList.UseCompatibleStateImageBehavior = false;
        attList.View = System.Windows.Forms.View.Details;
        attList.Enter += new System.EventHandler(RcptBox_Enter);
        columnHeader1.Text = "Наименование";
        columnHeader1.Width = 200;
        columnHeader2.Text = "Размер";
        columnHeader2.Width = 100;
        columnHeader3.Text = "Тип";
        columnHeader3.Width = 100;
        attListMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { удалитьToolStripMenuItem });
        attListMenu.Name = "attListMenu";
        attListMenu.Size = new System.Drawing.Size(119, 26);
        удалитьToolStripMenuItem.Name = "удалитьToolStripMenuItem";
        удалитьToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
        удалитьToolStripMenuItem.Text = "Удалить";
        удалитьToolStripMenuItem.Click += new System.EventHandler(DeleteBtn_Click);
        panel1.Controls.Add(label6);
        panel1.Controls.Add(TaxCode2Picker);
        panel1.Controls.Add(signerBox);
        panel1.Controls.Add(label5);
        panel1.Controls.Add(LetterNumEdit);
        panel1.Controls.Add(label3);
        panel1.Controls.Add(payerBox);
        panel1.Controls.Add(label2);
        panel1.Controls.Add(RcptBox);
        panel1.Controls.Add(label4);
        panel1.Controls.Add(SubjectBox);
        panel1.Controls.Add(label1);
        panel1.Dock = System.Windows.Forms.DockStyle.Top;
        panel1.Location = new System.Drawing.Point(0, 38);
        panel1.Name = "panel1";
        panel1.Size = new System.Drawing.Size(574, 116);
        panel1.TabIndex = 10;
        label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        label6.AutoSize = true;
        label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label6.Location = new System.Drawing.Point(421, 11);
        label6.Name = "label6";
        label6.Size = new System.Drawing.Size(28, 13);
        label6.TabIndex = 11;
        label6.Text = "для";
        TaxCode2Picker.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        TaxCode2Picker.CheckPattern = null;
        TaxCode2Picker.Description = "Код конечного НО-получателя (для режима одного окна)";
        TaxCode2Picker.DontCheckEmpty = false;
        TaxCode2Picker.ExternalXMLField = null;
        TaxCode2Picker.ExternalXMLWriteEmpty = false;
        TaxCode2Picker.form = null;
        TaxCode2Picker.IsDocHeader = false;
        TaxCode2Picker.IsExternalXMLAttr = false;
        TaxCode2Picker.Location = new System.Drawing.Point(455, 6);
        TaxCode2Picker.Name = "TaxCode2Picker";
        TaxCode2Picker.ReferenceCategory = "AGENCIES";
        TaxCode2Picker.Required = true;
        TaxCode2Picker.SelectCriteria = null;
        TaxCode2Picker.Size = new System.Drawing.Size(116, 26);
        TaxCode2Picker.TabIndex = 10;
        TaxCode2Picker.ToolTipText = "Код конечного НО-получателя (для режима одного окна)";
        TaxCode2Picker.UseKeyAsValueText = true;
        TaxCode2Picker.XmlTagName = "ReferencePicker_";
        signerBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        signerBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        signerBox.FormattingEnabled = true;
        signerBox.Location = new System.Drawing.Point(85, 62);
        signerBox.Name = "signerBox";
        signerBox.Size = new System.Drawing.Size(483, 21);
        signerBox.TabIndex = 8;
        toolTip1.SetToolTip(signerBox, "Подписант - крайне желательно заполнять при отправке с доверенностью");
        label5.AutoSize = true;
        label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label5.Location = new System.Drawing.Point(8, 65);
        label5.Name = "label5";
        label5.Size = new System.Drawing.Size(71, 13);
        label5.TabIndex = 9;
        label5.Text = "Подписант";
        LetterNumEdit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        LetterNumEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        LetterNumEdit.Location = new System.Drawing.Point(472, 90);
        LetterNumEdit.MaxLength = 100;
        LetterNumEdit.Name = "LetterNumEdit";
        LetterNumEdit.Size = new System.Drawing.Size(96, 20);
        LetterNumEdit.TabIndex = 7;
        toolTip1.SetToolTip(LetterNumEdit, "Номер обращения");
        LetterNumEdit.Enter += new System.EventHandler(RcptBox_Enter);
        LetterNumEdit.KeyUp += new System.Windows.Forms.KeyEventHandler(SubjectBox_KeyUp);
        LetterNumEdit.MouseUp += new System.Windows.Forms.MouseEventHandler(SubjectBox_MouseUp);
        label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        label3.AutoSize = true;
        label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label3.Location = new System.Drawing.Point(426, 93);
        label3.Name = "label3";
        label3.Size = new System.Drawing.Size(46, 13);
        label3.TabIndex = 6;
        label3.Text = "Номер";
        payerBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        payerBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        payerBox.FormattingEnabled = true;
        payerBox.Items.AddRange(new object[1] { "[Текущий абонент (от своего имени)]" });
        payerBox.Location = new System.Drawing.Point(85, 35);
        payerBox.Name = "payerBox";
        payerBox.Size = new System.Drawing.Size(483, 21);
        payerBox.TabIndex = 4;
        toolTip1.SetToolTip(payerBox, "НП, от имени которого происходит обращение (в случае УП)");
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label2.Location = new System.Drawing.Point(3, 38);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(81, 13);
        label2.TabIndex = 5;
        label2.Text = "Плательщик";
        RcptBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        RcptBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        RcptBox.FormattingEnabled = true;
        RcptBox.Location = new System.Drawing.Point(85, 8);
        RcptBox.Name = "RcptBox";
        RcptBox.Size = new System.Drawing.Size(330, 21);
        RcptBox.TabIndex = 0;
        toolTip1.SetToolTip(RcptBox, "Налоговый Орган, в который обращается НП");
        RcptBox.Enter += new System.EventHandler(RcptBox_Enter);
        label4.AutoSize = true;
        label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        label4.Location = new System.Drawing.Point(6, 11);
        label4.Name = "label4";
        label4.Size = new System.Drawing.Size(76, 13);
        label4.TabIndex = 3;
        label4.Text = "Получатель";
        groupBox1.Controls.Add(MsgTextBox);
        groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
        groupBox1.Location = new System.Drawing.Point(0, 0);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new System.Drawing.Size(574, 129);
        groupBox1.TabIndex = 2;
        groupBox1.TabStop = false;
        groupBox1.Text = "Сообщение (либо сопроводительный текст к вложениям)";
        groupBox2.Controls.Add(attList);
        groupBox2.Controls.Add(linkLabel1);
        groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
        groupBox2.Location = new System.Drawing.Point(0, 0);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new System.Drawing.Size(574, 133);
        groupBox2.TabIndex = 3;
        groupBox2.TabStop = false;
        groupBox2.Text = "Вложения";
        linkLabel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
        linkLabel1.Location = new System.Drawing.Point(3, 117);
        linkLabel1.Name = "linkLabel1";
        linkLabel1.Size = new System.Drawing.Size(568, 13);
        linkLabel1.TabIndex = 9;
        linkLabel1.TabStop = true;
        linkLabel1.Text = "Возникли вопросы? Воспользуйтесь Online-справкой!";
        linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
        panel2.Controls.Add(CancelBtn);
        panel2.Controls.Add(OKBtn);
        panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
        panel2.Location = new System.Drawing.Point(0, 420);
        panel2.Name = "panel2";
        panel2.Size = new System.Drawing.Size(574, 32);
        panel2.TabIndex = 13;
        splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
        splitContainer1.Location = new System.Drawing.Point(0, 154);
        splitContainer1.Name = "splitContainer1";
        splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
        splitContainer1.Panel1.Controls.Add(groupBox1);
        splitContainer1.Panel2.Controls.Add(groupBox2);
        splitContainer1.Size = new System.Drawing.Size(574, 266);
        splitContainer1.SplitterDistance = 129;
        splitContainer1.TabIndex = 14;
        toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[9] { CutBtn, CopyBtn, PasteBtn, DeleteBtn, toolStripSeparator1, addAttachmentBtn, toolStripSeparator2, spellcheckButton, HelpBtn });
        toolStrip1.Location = new System.Drawing.Point(0, 0);
        toolStrip1.Name = "toolStrip1";
        toolStrip1.Size = new System.Drawing.Size(574, 38);
        toolStrip1.TabIndex = 15;
        toolStrip1.Text = "toolStrip1";
        CutBtn.Enabled = false;
        CutBtn.Image = (System.Drawing.Image)resources.GetObject("CutBtn.Image");
        CutBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        CutBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        CutBtn.Name = "CutBtn";
        CutBtn.Size = new System.Drawing.Size(62, 35);
        CutBtn.Text = "Вырезать";
        CutBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        CutBtn.Click += new System.EventHandler(CutBtn_Click);
        CopyBtn.Enabled = false;
        CopyBtn.Image = (System.Drawing.Image)resources.GetObject("CopyBtn.Image");
        CopyBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        CopyBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        CopyBtn.Name = "CopyBtn";
        CopyBtn.Size = new System.Drawing.Size(76, 35);
        CopyBtn.Text = "Копировать";
        CopyBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        CopyBtn.Click += new System.EventHandler(CopyBtn_Click);
        PasteBtn.Enabled = false;
        PasteBtn.Image = (System.Drawing.Image)resources.GetObject("PasteBtn.Image");
        PasteBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        PasteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        PasteBtn.Name = "PasteBtn";
        PasteBtn.Size = new System.Drawing.Size(59, 35);
        PasteBtn.Text = "Вставить";
        PasteBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        PasteBtn.Click += new System.EventHandler(PasteBtn_Click);
        DeleteBtn.Enabled = false;
        DeleteBtn.Image = (System.Drawing.Image)resources.GetObject("DeleteBtn.Image");
        DeleteBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        DeleteBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        DeleteBtn.Name = "DeleteBtn";
        DeleteBtn.Size = new System.Drawing.Size(55, 35);
        DeleteBtn.Text = "Удалить";
        DeleteBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        DeleteBtn.Click += new System.EventHandler(DeleteBtn_Click);
        toolStripSeparator1.Name = "toolStripSeparator1";
        toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
        addAttachmentBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[4] { вложитьИзМоихДокументовToolStripMenuItem, вложитьИзИзображенийToolStripMenuItem, вложитьИзПоследнихToolStripMenuItem, вложитьСРабочегоСтолаToolStripMenuItem });
        addAttachmentBtn.Image = (System.Drawing.Image)resources.GetObject("addAttachmentBtn.Image");
        addAttachmentBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        addAttachmentBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        addAttachmentBtn.Name = "addAttachmentBtn";
        addAttachmentBtn.Size = new System.Drawing.Size(71, 35);
        addAttachmentBtn.Text = "Вложить";
        addAttachmentBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        addAttachmentBtn.ButtonClick += new System.EventHandler(addAttachmentBtn_Click);
        вложитьИзМоихДокументовToolStripMenuItem.Name = "вложитьИзМоихДокументовToolStripMenuItem";
        вложитьИзМоихДокументовToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        вложитьИзМоихДокументовToolStripMenuItem.Tag = "MYDOCUMENTS";
        вложитьИзМоихДокументовToolStripMenuItem.Text = "Вложить из \"Моих документов\"";
        вложитьИзМоихДокументовToolStripMenuItem.Click += new System.EventHandler(addAttachmentBtn_Click);
        вложитьИзИзображенийToolStripMenuItem.Name = "вложитьИзИзображенийToolStripMenuItem";
        вложитьИзИзображенийToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        вложитьИзИзображенийToolStripMenuItem.Tag = "MYPICTURES";
        вложитьИзИзображенийToolStripMenuItem.Text = "Вложить из \"Изображений\"";
        вложитьИзИзображенийToolStripMenuItem.Click += new System.EventHandler(addAttachmentBtn_Click);
        вложитьИзПоследнихToolStripMenuItem.Name = "вложитьИзПоследнихToolStripMenuItem";
        вложитьИзПоследнихToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        вложитьИзПоследнихToolStripMenuItem.Tag = "RECENT";
        вложитьИзПоследнихToolStripMenuItem.Text = "Вложить из \"Недавних\"";
        вложитьИзПоследнихToolStripMenuItem.Click += new System.EventHandler(addAttachmentBtn_Click);
        вложитьСРабочегоСтолаToolStripMenuItem.Name = "вложитьСРабочегоСтолаToolStripMenuItem";
        вложитьСРабочегоСтолаToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
        вложитьСРабочегоСтолаToolStripMenuItem.Tag = "DESKTOP";
        вложитьСРабочегоСтолаToolStripMenuItem.Text = "Вложить с \"Рабочего стола\"";
        вложитьСРабочегоСтолаToolStripMenuItem.Click += new System.EventHandler(addAttachmentBtn_Click);
        toolStripSeparator2.Name = "toolStripSeparator2";
        toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
        spellcheckButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[1] { проверкаНаЛетуToolStripMenuItem });
        spellcheckButton.Enabled = false;
        spellcheckButton.Image = (System.Drawing.Image)resources.GetObject("spellcheckButton.Image");
        spellcheckButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        spellcheckButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        spellcheckButton.Name = "spellcheckButton";
        spellcheckButton.Size = new System.Drawing.Size(95, 35);
        spellcheckButton.Text = "Орфография";
        spellcheckButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        spellcheckButton.ButtonClick += new System.EventHandler(spellcheckButton_ButtonClick);
        проверкаНаЛетуToolStripMenuItem.Checked = true;
        проверкаНаЛетуToolStripMenuItem.CheckOnClick = true;
        проверкаНаЛетуToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        проверкаНаЛетуToolStripMenuItem.Name = "проверкаНаЛетуToolStripMenuItem";
        проверкаНаЛетуToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
        проверкаНаЛетуToolStripMenuItem.Text = "Проверка на лету";
        проверкаНаЛетуToolStripMenuItem.Click += new System.EventHandler(проверкаНаЛетуToolStripMenuItem_CheckedChanged);
        HelpBtn.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
        HelpBtn.Image = (System.Drawing.Image)resources.GetObject("HelpBtn.Image");
        HelpBtn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        HelpBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
        HelpBtn.Name = "HelpBtn";
        HelpBtn.Size = new System.Drawing.Size(60, 35);
        HelpBtn.Tag = "HELP ONLINE help_no6.htm";
        HelpBtn.Text = "Помощь";
        HelpBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        HelpBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        HelpBtn.Click += new System.EventHandler(HelpButton_Click);
        toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
        toolTip1.ToolTipTitle = "Подсказка";
        spellingWorker1.Editor = (ISpellingControl)MsgTextBox;
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(574, 452);
        base.Controls.Add(splitContainer1);
        base.Controls.Add(panel1);
        base.Controls.Add(toolStrip1);
        base.Controls.Add(panel2);
        base.GlassBottomPanel = panel2;
        base.HelpButton = true;
        base.IsGlassEnabled = true;
        base.Name = "LetterForm";
        base.ShowInTaskbar = false;
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        Text = "Редактирование неформализованного сообщения";
        FormClosing += new System.Windows.Forms.FormClosingEventHandler(LetterForm_FormClosing);
        attListMenu.ResumeLayout(false);
        panel1.ResumeLayout(false);
        panel1.PerformLayout();
        groupBox1.ResumeLayout(false);
        groupBox2.ResumeLayout(false);
        panel2.ResumeLayout(false);
        splitContainer1.Panel1.ResumeLayout(false);
        splitContainer1.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
        splitContainer1.ResumeLayout(false);
        toolStrip1.ResumeLayout(false);
        toolStrip1.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
