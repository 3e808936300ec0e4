/*
 * Provides the base dialog for editing a document. The constructor builds the bottom button panel
 * and key handling, init binds the engine and child fields, and edit runs one session: it loads
 * the document node into the fields, shows the form modally and, after OK, writes the fields back
 * into the same node. OK and F12 both go through checkAndShowErrors, which runs the field checks
 * and then the form's own customCheck and stores the outcome in HasErrors. Preview saves the
 * current fields into a separate temporary XML file. The static helpers open a stored attachment
 * and fill a form's tax agency from an incoming document's sender.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Форма редактирования документа: поля (ICourierVisualComponent) сохраняются в узел документа
    /// и восстанавливаются из него; OK проверяет поля (check, customCheck); панель кнопок внизу.
    /// </summary>
    [CourierDocForm]
    public class CourierDocumentBaseForm : Form, ICourierDocumentBaseForm
    {
        public enum FormEditMode { ADD, EDIT, Edititng = EDIT, VIEW }

        protected IContainer components = new Container();
        public Panel panel1;
        public ToolStrip toolBar;
        public Button okButton;
        public Button cancelButton;
        public Button previewBtn;
        public Label F12HintLabel;

        public bool IsFormLoading { get; set; }
        private CourierEngine engine;
        /// <summary>Движок формы; до init - текущий (конструкторы форм обращаются к нему).</summary>
        public CourierEngine Engine { get { return engine ?? CourierEngine.Instance; } set { engine = value; } }
        public string DocType { get; set; }
        public string DocCode { get; set; }
        public string DocVersion { get; set; }
        public string Description { get; set; }
        public CourierDocument Document { get; set; }
        public Dictionary<string, ToolTip> ToolTips { get; set; } = new Dictionary<string, ToolTip>();
        public IContainer Components { get { return components; } }
        public FormEditMode EditMode { get; set; }
        /// <summary>Форма закрыта с ошибками в полях (документ остается черновиком).</summary>
        public bool HasErrors { get; protected set; }
        public bool IsReferenceModified { get; set; }

        public CourierDocumentBaseForm()
        {
            panel1 = new Panel { Dock = DockStyle.Bottom, Height = 47 };
            okButton = new Button { Text = "OK", Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Size = new Size(90, 28), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            previewBtn = new Button { Text = "Просмотр", Size = new Size(90, 28), Location = new Point(8, 9), Visible = false };
            F12HintLabel = new Label { Text = "F12 - проверка заполнения", AutoSize = true, Location = new Point(110, 16) };
            toolBar = new ToolStrip { Dock = DockStyle.Top, Visible = false };
            panel1.Controls.AddRange(new Control[] { okButton, cancelButton, previewBtn, F12HintLabel });
            // Keeps the two 90-pixel buttons tied to the right edge with a 6-pixel gap; for a
            // panel 500 wide, Cancel sits at x=400 and OK at x=304.
            panel1.Resize += (s, e) =>
            {
                cancelButton.Location = new Point(panel1.Width - 100, 9);
                okButton.Location = new Point(panel1.Width - 196, 9);
            };
            Controls.Add(panel1);
            Controls.Add(toolBar);
            // CancelButton makes Esc press Cancel, which closes the dialog with
            // DialogResult.Cancel, so edit returns false.
            CancelButton = cancelButton;
            // KeyPreview lets the form's KeyDown see F11 and F12 even when a child field has
            // focus.
            KeyPreview = true;
            StartPosition = FormStartPosition.CenterScreen;
            okButton.Click += (s, e) => onOKPressing();
            previewBtn.Click += (s, e) => showDocPreview();
            KeyDown += (s, e) =>
            {
                // F12 runs the full check and shows the success message only when everything
                // passes; field errors have already raised their own warning inside
                // checkAndShowErrors.
                if (e.KeyCode == Keys.F12) { string msg; if (checkAndShowErrors(out msg)) GenericArmGUI.getInstance().showMessage("Ошибок заполнения не обнаружено."); }
                else if (e.KeyCode == Keys.F11) showDocPreviewXML();
            };
            // The main-form icon is applied only when plugin loading is not in progress.
            if (!GenericPluginsManager.pluginsLoadingInProgress) GenericArmGUI.setFormIconAsMainform(this);
        }

        public virtual void init(CourierEngine engine)
        {
            Engine = engine;
            VisualComponentUtils.initChildControls(this, this);
        }

        public virtual void loadFromXML(XmlNode docNode)
        {
            // IsFormLoading stays true while the fields are restored and is cleared in finally, so
            // it is reset even when restoring throws.
            IsFormLoading = true;
            try
            {
                VisualComponentUtils.restoreControlsState(this, docNode);
                string desc = XmlUtil.getAttrValue(docNode, "Описание");
                // An empty Описание value leaves the Description already on the form unchanged.
                if (desc != "") Description = desc;
            }
            finally
            {
                IsFormLoading = false;
            }
        }

        public virtual void saveToXML(XmlNode docNode)
        {
            VisualComponentUtils.saveControlsState(this, docNode);
        }

        /// <summary>Редактирование документа: true - нажата OK, узел документа заполнен из формы.</summary>
        public virtual bool edit(XmlNode node)
        {
            // A node with no children and no attributes is treated as a new document, and the form
            // keeps its initial field values.
            if (node.ChildNodes.Count > 0 || node.Attributes.Count > 0) loadFromXML(node);
            // Any result other than OK (Cancel, Esc, closing the window) returns before the node
            // is touched, so it stays exactly as it was.
            if (ShowDialog() != DialogResult.OK) return false;
            // the fields are written anew: those loaded from the node are dropped first (saving appends)
            while (node.HasChildNodes) node.RemoveChild(node.FirstChild);
            // The loop above removes child nodes only; attributes already on the node stay.
            saveToXML(node);
            return true;
        }

        public List<VisualComponentUtils.ComponentWithError> check()
        {
            // the fields found wrong in this check are collected for HighlightControlsWithErrors
            VisualComponentUtils.ControlsWithErrors = new List<ICourierVisualComponent>();
            return VisualComponentUtils.checkGroup(this);
        }

        /// <summary>Проверка, специфичная для формы (наследники).</summary>
        protected virtual bool customCheck()
        {
            // The base form adds no rule. An override returning false makes HasErrors true, but
            // checkAndShowErrors shows no message for this case, so any text must come from the
            // override.
            return true;
        }

        /// <summary>Проверка полей с показом ошибок; true - ошибок нет, errorMessage - текст ошибок.</summary>
        public bool checkAndShowErrors(out string errorMessage)
        {
            List<VisualComponentUtils.ComponentWithError> errors = check();
            // Only the first 15 messages go into the text: with 20 failing fields, the warning
            // lists 15 of them.
            errorMessage = string.Join("\r\n", errors.Take(15).Select(e => e.errorMessage));
            // customCheck runs only when no field failed, because || stops at the first true
            // operand; either failure marks the form as having errors.
            HasErrors = errors.Count > 0 || !customCheck();
            if (errors.Count > 0)
            {
                VisualComponentUtils.HighlightControlsWithErrors();
                GenericArmGUI.getInstance().showWarningMessage("Ошибки заполнения:\r\n" + errorMessage);
            }
            return !HasErrors;
        }

        /// <summary>OK: при ошибках пользователь решает, сохранить ли документ черновиком.</summary>
        protected virtual void onOKPressing()
        {
            string msg;
            // With errors, the user may still accept saving a draft; declining keeps the dialog
            // open with nothing changed, while accepting leaves HasErrors true.
            if (!checkAndShowErrors(out msg) && !GenericArmGUI.getInstance().showWarningDlg("Документ заполнен с ошибками и будет сохранен как черновик. Продолжить?"))
                return;
            // Setting DialogResult to OK is what makes edit write the fields back into the node.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Заполнение формы из XML-шаблона (узел документа в файле).</summary>
        protected virtual void loadFormFromTemplate(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // Load throws on a missing file or malformed XML; nothing here catches it.
            doc.Load(fileName);
            // The template's root element is handled like a document node, so IsFormLoading and
            // the Description rule apply just as in edit.
            loadFromXML(doc.DocumentElement);
        }

        protected virtual void showDocPreview()
        {
            showDocPreviewXML();
        }

        /// <summary>Показ XML, который форма запишет в документ.</summary>
        protected virtual void showDocPreviewXML()
        {
            XmlDocument doc = new XmlDocument();
            // The fields are saved into a fresh document under a Документ root, so the form's
            // Document and the edited node are left untouched.
            XmlNode root = doc.AppendChild(doc.CreateElement("Документ"));
            saveToXML(root);
            // The tick count gives each preview file a name distinct from earlier calls.
            string file = Path.Combine(GenericArmEngine.TempPath, "preview_" + DateTime.Now.Ticks + ".xml");
            doc.Save(file);
            GenericArmEngine.viewInShell(file);
        }

        /// <summary>Просмотр вложения по его идентификатору.</summary>
        public static void showAttFile(int attId)
        {
            CourierAttachment att = AGenericDBRecord.get<CourierAttachment>("ATT_ID=@param1", attId);
            // An unknown id ends the call silently.
            if (att == null) return;
            // Path.GetFileName drops any directory part of the stored name, so the file is written
            // in the temp folder; an existing file with that name is overwritten.
            string file = Path.Combine(GenericArmEngine.TempPath, Path.GetFileName(att.FileName));
            File.WriteAllBytes(file, att.getFile());
            GenericArmEngine.viewInShell(file);
        }

        /// <summary>Налогоплательщик и налоговый орган формы - по входящему документу.</summary>
        public static void setNPNOByIncomingFile(CourierDocument incoming, CourierExtDocForm form)
        {
            // Only the tax agency is set, to the sender's code; nothing happens when either
            // argument is null or the sender record is not found.
            if (incoming == null || form == null) return;
            CourierAbonent sender = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", incoming.senderAbnId);
            if (sender != null) form.taxAgency.setValue(sender.code);
        }
    }
}
