/*
 * Control that shows one entry of a reference category in a text box and lets the user choose
 * another through a dialog, typing, or autocomplete hints. The chosen entry's key lives in
 * selectedKey, and setTextByKey turns it into the displayed text: the key itself, the entry value,
 * or the TextTemplate filled from the entry's columns. Unknown keys are colored. A key arrives
 * through setValue, readFromXML, selectFromReference or typing, and init must run once after
 * construction to attach the tooltip, icon and key and text handlers. Until then typing does not
 * change the key. writeToXML stores the key for internal saving, while writeToExternalXML writes
 * getValue() under ExternalXMLField for export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using MelveLin;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Элемент выбора из справочника
    /// </summary>
    public class ReferencePicker : UserControl, ICourierVisualComponent
    {

        /// <summary>
        /// Raised from textBox_TextChanged with this control as sender and null arguments, after
        /// the key has been updated from the new text, so subscribers can read SelectedKey.
        /// </summary>
        [Browsable(true)]
        public event EventHandler TextChanged;

        /// <summary>
        /// When any handler is attached, a button click raises this event instead of opening the
        /// selection dialog. The sender passed on is the button, not this control.
        /// </summary>
        [Browsable(true)]
        public event EventHandler RefButtonClick;

        protected String xmlTagName;
        private bool directEditMode;
        protected Boolean required;
        private string selectedKey;
        /// <summary>
        /// Background for required fields. Non-required fields get
        /// CourierTextBox.NOT_REQUIRED_BGCOLOR instead (see Required).
        /// </summary>
        protected Color OrigBackColor=Color.White;

        /// <summary>
        /// Имя тэга при сериализации
        /// </summary>
        [Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!"), Category("Курьер")]
        public String XmlTagName
        {
            get
            {
                // When no tag name is set, it falls back to the control name plus the external
                // field. For example, Name "picker1" with ExternalXMLField "INN" gives
                // "picker1_INN".
                return !String.IsNullOrWhiteSpace(this.xmlTagName) ? this.xmlTagName : this.Name+"_"+ExternalXMLField ;
            }
            set { this.xmlTagName = value; }
        }

        /// <summary>
        /// Регэксп для проверки
        /// </summary>
        [Description("Паттерн RegExp для проверки значения"), Category("Курьер")]
        public string CheckPattern { get; set; }
        [Browsable(false), Category("Курьер")]
        public Boolean DontCheckEmpty { get; set; }
        /// <summary>
        /// Заносить ли значение в заголовок списка документов (нужно для сортировки)
        /// </summary>
        [Category("Курьер"), Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
        public bool IsDocHeader { get; set; }

        /// <summary>
        /// Описание поля
        /// </summary>
        [Category("Курьер"), Description("Краткое описание поля")]
        public String Description { get; set; }

        /// <summary>
        /// Выводить ключ как текстовое представление, вместо просто текста
        /// </summary>
        [DefaultValue(false), Category("Курьер"), Description("Выводить ключ как текстовое представление")]
        public Boolean UseKeyAsValueText { get; set; }

        /// <summary>
        /// Шаблон для выведения текстового представления элемента справочника
        /// </summary>
        [Description("Выводить текстовое представление заданным форматом"), Category("Курьер")]
        public String TextTemplate { get; set; }


        /// <summary>
        /// Режим прямого редактирования текста в поле
        /// </summary>
        [DefaultValue(false), Category("Курьер"), Description("Выводить ключ как текстовое представление")]
        public Boolean DirectEditMode
        {
            get => directEditMode;
            // AllowCustomValue is read only at this moment, so the autocomplete mode follows the
            // value it had when DirectEditMode was assigned. Hints are offered only when values
            // must come from the reference.
            set
            {
                directEditMode = value;
                textBox.ReadOnly = !directEditMode;
                textBox.AutoCompleteMode = ((directEditMode) && (!AllowCustomValue)) ? AutoCompleteMode.Suggest : AutoCompleteMode.None;
                textBox.AutoCompleteSource = (directEditMode) && (!AllowCustomValue) ? AutoCompleteSource.CustomSource : AutoCompleteSource.None;
            }
        }

        /// <summary>
        /// Текст для подсказки-балона
        /// </summary>
        [Category("Курьер"), Description("Полное описание поля для подсказки")]
        public string ToolTipText { get; set; }

        /// <summary>
        /// Записать состояние компоненты в XML-файл документа
        /// </summary>
        /// <param name="parent">Родительский тэг</param>
        /// <returns></returns>
        public XmlNode writeToXML(XmlNode parent)
        {
            XmlNode node = VisualComponentUtils.createComponentXmlNode(this, parent);
            // The key is the stored value. The displayed text is added as a "value" attribute only
            // when it differs from the key, for example when the reference value or a template is
            // shown.
            node.InnerText = selectedKey;
            // Выводим текст (если отличается от Key)
            if (selectedKey != getValue())
                node.setAttrValueIfNull("value", getValue());

            // The "header" attribute is written only when true. No attribute means false.
            if (IsDocHeader)
                node.setAttrValue("header", "true");

            return node;
        }

        /// <summary>
        /// Прочитать состояние из XML-файла
        /// </summary>
        /// <param name="node">Тэг в дереве XML-документа, описывающий состояние данной компоненты</param>
        public void readFromXML(XmlNode node)
        {
            // Only the key is read back. The "value" attribute is ignored, and the text is rebuilt
            // from the current reference contents.
            selectedKey = node.InnerText;
            setTextByKey();
        }

        /// <summary>
        /// Установить в текст элемента его описание по его ключу
        /// </summary>
        public void setTextByKey()
        {
            // Если следует выводить ключ как значение текста - просто выводим ключ - так быстрее
            if (UseKeyAsValueText)
            {
                // The comparison matters because assigning new text re-enters textBox_TextChanged,
                // which with AllowCustomValue calls this method again.
                if (textBox.Text != selectedKey)
                    textBox.Text = selectedKey;
                return;
            }
            
            try
            {
                // If the lookup throws, for example for a key absent from the category, the catch
                // branch shows the raw key in blue or red.
                var entry = CourierEngine.Instance.Reference.get(selectedKey, ReferenceCategory);
                textBox.Text = entry.Value;

                if (!String.IsNullOrWhiteSpace(TextTemplate))
                {
                    // Placeholders for the category key and for each column title are replaced
                    // with the entry's values. For example, template "${Name} (${Code})" with
                    // columns Name = "Alpha" and Code = "7" gives "Alpha (7)". Unmatched
                    // placeholders stay as literal text.
                    var text = TextTemplate;
                    var cat = CourierEngine.Instance.ReferenceCategories.getCategory(ReferenceCategory);
                    // Ключ
                    text = text.Replace("${" + cat.Key + "}", entry.getColumnValue(cat.Key.Title));
                    // Колонки
                    foreach (var column in cat.Columns)
                        text = text.Replace("${" + column.Title + "}", entry.getColumnValue(column.Title));

                    textBox.Text = text;
                }
                else
                    textBox.Text = entry.Value;

                // Restores the normal color after an earlier unknown key painted the text blue or
                // red.
                textBox.ForeColor = ForeColor;
            }
            catch (Exception)
            {
                // Ошибка получения элемента справочника - значит задан неизвестный ключ
                // если был задан новый текст - оставляем его
                if (textBox.Text != selectedKey)
                    textBox.Text = selectedKey;
                // покажем синим если AllowCustomValue и красным, если нет
                textBox.ForeColor = AllowCustomValue ? Color.Blue : Color.Red;
            }
        }

        /// <summary>
        /// Форма, на которой установлена компонента
        /// </summary>
        public ICourierDocumentBaseForm form { get; set; }

        /// <summary>
        /// Функция инициализации компоненты
        /// </summary>
        /// <param name="form"></param>
        public void init(ICourierDocumentBaseForm form)
        {
            // Call once per control. Each call subscribes KeyUp and TextChanged again, so a second
            // call would run the handlers twice. The tooltip, however, is created only on the
            // first call and refreshed afterwards.
            this.form = form;
            if (TooltipBaloon == null)
                TooltipBaloon = VisualComponentUtils.generateTooltipForComponent(this, textBox);
            else
                VisualComponentUtils.updateToolTipForComponent(this, textBox, TooltipBaloon);

            // Failures while loading the icon or setting tab order are swallowed. The TextChanged
            // subscription sits after this block so it is attached even then.
            try
            {
                chooseButton.Image = GenericArmGUI.iconsCache.getIcon("kaddressbook.png", 16);
                textBox.KeyUp += OnTextBoxKeyUp;
                textBox.TabIndex = 0;
                chooseButton.TabStop = false;
            }
            catch (Exception) { }

            textBox.TextChanged += textBox_TextChanged;
        }

        /// <summary>
        /// The key follows the text in only two cases. Otherwise the text changes without touching
        /// selectedKey, which is what happens when setTextByKey writes a value or template text.
        /// </summary>
        protected virtual void textBox_TextChanged(object sender, EventArgs e)
        {
            // Если в тексте есть разделитель - выбираем ключ по нему
            if (textBox.Text.IndexOf("\t") > 0)
            {
                // Hint text such as "15\t (Alpha" yields key "15". setTextByKey then replaces the
                // text, and the re-entered handler sees no tab. A tab at position 0 is ignored, so
                // no empty key is taken this way.
                selectedKey = textBox.Text.Substring(0, textBox.Text.IndexOf("\t"));
                setTextByKey();
            }
            // Или если разрешается задавать произвольное значение - просто сохраним его
            else if (AllowCustomValue)
            {
                // Any typed text becomes the key. Text that is not a reference key is then shown
                // in blue by setTextByKey.
                selectedKey = textBox.Text;
                setTextByKey();
            }

            TextChanged?.Invoke(this, null);

            // Проверка заполнения
            if (String.IsNullOrEmpty(CheckPattern) || Text.Length == 0)
                return;

            // Validation here runs only when CheckPattern is set and the control's Text is
            // non-empty. CustomCheck is consulted only if the built-in check passes, and the error
            // message is not shown, only the color changes.
            var valCheck = VisualComponentUtils.checkField(this, out var errorMessage, false);
            if (valCheck && CustomCheck != null) valCheck = CustomCheck(this, out errorMessage);

            // This sets the control's own ForeColor. setTextByKey copies it to the text box after
            // a successful lookup.
            ForeColor = valCheck ? Color.Black : Color.Red;
        }

        /// <summary>
        /// Получить значение элемента
        /// Здесь значением будет ключ, который соответствует тексту в текстбоксе
        /// </summary>
        /// <returns></returns>
        public String getValue()
        {
            // With UseKeyAsValueText the value is the key. Otherwise it is the displayed text,
            // which may be a reference value or template output rather than the key. A null result
            // becomes "".
            var res = UseKeyAsValueText ? selectedKey : textBox.Text;
            return res ?? "";
        }


        /// <summary>
        /// Установить значение элемента
        /// здесь значением должен быть ключ. соответствующий элемент справочника
        /// будет получен и установлен в выпадающий список
        /// </summary>
        /// <param name="value"></param>
        public void setValue(String value)
        {
            // Null or "" is passed on as a key like any other. In the lookup path it usually ends
            // in the catch branch and is shown colored.
            selectedKey = value;
            setTextByKey();
        }

        /// <summary>
        /// Задать поле как обязательное к заполнению
        /// </summary>
        [Description("Обязано ли поле иметь непустое значение"), Category("Курьер")]
        public Boolean Required 
        { 
            get { return required; }
            set
            {
                // Only the background reflects the flag. The tooltip is refreshed only when init
                // has already created it.
                required = value;
                textBox.BackColor = required ? OrigBackColor : CourierTextBox.NOT_REQUIRED_BGCOLOR;
                if (TooltipBaloon != null) VisualComponentUtils.updateToolTipForComponent(this, textBox, TooltipBaloon);
            }
        }

        /// <summary>
        /// Имя категории справочника
        /// </summary>
        [Description("Имя категории справочника"), Category("Курьер")]
        public string ReferenceCategory { get; set; }

        /// <summary>
        /// Дополнительный SQL-фильтр для отбора записей из справочника
        /// </summary>
        [Description("Доп. SQL-фильтр для отбора записей из справочника"), Category("Курьер")]
        public string SelectCriteria { get; set; }

        /// <summary>
        /// Разрешить ли пользовательский ввод произвольного значения выбранного справочного поля
        /// </summary>
        [Description("Разрешить вместо справочных вводить произвольные значения"), Category("Курьер")]
        public bool AllowCustomValue { get; set; }

        #region Конструкторы и обработчики событий

        public ReferencePicker()
        {
            InitializeComponent();
        }


        private void textBox_MouseLeave(object sender, EventArgs e) => OnMouseLeave(e);


        private void textBox_MouseHover(object sender, EventArgs e) => OnMouseHover(e);

        #endregion Конструкторы и обработчики событий


        /// <summary>
        /// Получить код выбранного элемента
        /// </summary>
        public string SelectedKey => selectedKey;

        /// <summary>
        /// Without a RefButtonClick subscriber, the standard dialog is opened with no callbacks.
        /// </summary>
        private void chooseButton_Click(object sender, EventArgs e)
        {
            if (RefButtonClick != null)
                RefButtonClick(sender, e);
            else
                selectFromReference();
        }

        /// <summary>
        /// beforeChoose can adjust the dialog before it is shown. afterChoose can veto the chosen
        /// entry by returning false, which leaves the key unchanged and also skips the
        /// reference-modified refresh below.
        /// </summary>
        public void selectFromReference(Action<ReferenceForm> beforeChoose = null, Func<CourierRefEntry, bool> afterChoose = null)
        {
            // The using block disposes the dialog whether or not an entry was chosen.
            using (var selectReferenceForm = new ReferenceForm())
            {
                selectReferenceForm.Engine = CourierEngine.Instance;
                selectReferenceForm.CategoryName = ReferenceCategory;
                selectReferenceForm.SelectedKey = selectedKey;
                selectReferenceForm.Filter = SelectCriteria;
                if (beforeChoose != null) beforeChoose(selectReferenceForm);
                var refEntry = selectReferenceForm.showSelectSingleDialog();
                // An entry counts only when the dialog returned one and closed with OK.
                if (refEntry != null && selectReferenceForm.DialogResult == DialogResult.OK)
                {
                    if (afterChoose != null && !afterChoose(refEntry)) return;
                    selectedKey = refEntry.Key;
                    setTextByKey();
                    // This forces the normal color even if setTextByKey just colored the text as
                    // an unknown key.
                    textBox.ForeColor = ForeColor;
                }

                // If the user edited the reference inside the dialog, the parent form is refreshed
                // for this category, whether or not an entry was chosen.
                if (selectReferenceForm.IsReferenceModified)
                    VisualComponentUtils.refreshAfterReferenceUpdate(ParentForm, ReferenceCategory);
            }
        }


        #region Методы для внешней сериализации

        /// <summary>
        /// Выводить ли значение как аттрибут или элемент, по умолчанию - как элемент
        /// </summary>
        [Category("Курьер"), Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public Boolean IsExternalXMLAttr { get; set; }
        
        /// <summary>
        /// Имя тэга при ВНЕШНЕЙ сериализации
        /// </summary>
        [Category("Курьер"), Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)")]
        public string ExternalXMLField { get; set; }
        
        /// <summary>
        /// Следует ли выводить нулевые значения
        /// </summary>
        [Category("Курьер"), Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public Boolean ExternalXMLWriteEmpty { get; set; }

        /// <summary>
        /// Вывести значение в XML, для экспорта в формат
        /// </summary>
        /// <param name="parent">Родительский тэг в XML-документе</param>
        /// <returns></returns>
        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // Without a field name nothing is exported and the parent is returned unchanged.
            if (String.IsNullOrEmpty(ExternalXMLField)) return parent;

            if (IsExternalXMLAttr)
            {
                // атрибут
                if (ExternalXMLWriteEmpty || getValue() != "")
                    parent.setAttrValue(ExternalXMLField, getValue());
                // In attribute mode the parent is returned, so siblings are appended to the same
                // element.
                return parent;
            }
            // не атрибут
            if (ExternalXMLWriteEmpty || getValue() != "")
            {
                // In element mode the new element is returned. When the value is empty and
                // ExternalXMLWriteEmpty is false, nothing is written and the parent is returned.
                XmlElement node = XmlUtil.AppendNode(parent, ExternalXMLField, null);
                node.InnerText = getValue();
                return node;
            }
            return parent;
        }

        #endregion

        #region Методы для поддержки проверки файлов перед отправкой

        /// <summary>
        /// Проверка корректности заполнения элемента
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool check(out string errorMessage)
        {
            // A disabled control always passes with an empty message. CustomCheck runs only after
            // the built-in check passes, and on failure its message replaces the built-in one.
            errorMessage = "";
            if (!Enabled)
                return true;

            if (!VisualComponentUtils.checkField(this, out errorMessage, true))
                return false;

            // Если задан дополнительный обработчик- использовать его
            return  CustomCheck == null || CustomCheck(this, out errorMessage);
        }
        /// <summary>
        /// Функция - дополнительная проверка заполнения поля
        /// </summary>
        public event CheckFieldEventHandler CustomCheck;

        #endregion

        /// <summary>
        /// Delete or Backspace in a non-required field that is not in direct edit mode asks for
        /// confirmation. On yes, the key is cleared through setValue("").
        /// </summary>
        protected virtual void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (!Required)
            {
                if (e.KeyCode == (Keys.Delete) || e.KeyCode == (Keys.Back))
                    if (!DirectEditMode && GenericArmGUI.getInstance()
                        .showWarningDlg("Очистить значение необязательного справочного поля " + Description + "?"))
                        setValue("");
            }
        }

        /// <summary>
        /// The hint list is cleared and rebuilt on every focus entry, so it reflects the current
        /// reference contents and SelectCriteria.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            // Выставляем доступность простого редактирования для текстбокса 

            try
            {
                textBox.ReadOnly = !DirectEditMode;
                textBox.AutoCompleteCustomSource.Clear();

                // Если позволен только выбор из подсказок - заполняем список подсказок
                if ((directEditMode) && (!AllowCustomValue))
                {
                    // With UseKeyAsValueText each hint is "key\t (value". textBox_TextChanged
                    // splits at the tab to recover the key when the hint is accepted.
                    var hints = new List<string>();
                    var elems = CourierEngine.Instance.Reference.getAllEntries(ReferenceCategory, SelectCriteria);
                    foreach (var entry in elems)
                        hints.Add(UseKeyAsValueText ? entry.Key + "\t (" + entry.Value : entry.Value);
                    textBox.AutoCompleteCustomSource.AddRange(hints.ToArray());
                }
            }
            catch (Exception fehler)
            {
                // A failure only logs a warning. Because the list was cleared first, the field is
                // left without hints.
                ComitaLogger.warn("Ошибка заполнения подсказок: " + fehler.Message);
            }
        }
        /// <summary>
        /// Компоновка при изменении шрифта
        /// </summary>
        private void ReferencePicker_FontChanged(object sender, EventArgs e)
        {
            // Keeps the button 3 px from the right edge and the text box 8 px short of it. For
            // example, width 185 with a 27 px button gives button left 155 and text box width 150.
            chooseButton.Left = this.Width - chooseButton.Width - 3;
            textBox.Width = this.Width - chooseButton.Width - 8;
        }

        #region Реализация интерфейса ICourierVisualComponent

        /// <summary>
        /// Explicit interface implementation that forwards to Control.Enabled, which check() also
        /// reads.
        /// </summary>
        bool ICourierVisualComponent.Enabled
        {
            get => this.Enabled;
            set => this.Enabled = value;
        }
        #endregion Реализация интерфейса ICourierVisualComponent

        /// <summary>
        /// Errors while disposing the tooltip are swallowed so that base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            try
            {
                if (TooltipBaloon != null)
                    VisualComponentUtils.disposeOfToolTip(form, TooltipBaloon);
            }
            catch { }
            base.Dispose(disposing);
        }
        ///<summary>
        ///Required designer variable.
        ///</summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Null until the first init call, which creates it. Required refreshes it only once it
        /// exists.
        /// </summary>
        public ToolTip TooltipBaloon;
        public Button chooseButton;

        #region Windows Form Designer generated code
        /**
         * Метод для автоматически сгенерированного кода Windows Forms
         */
        private void InitializeComponent()
        {
            this.chooseButton = new System.Windows.Forms.Button();
            this.textBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // chooseButton
            // 
            this.chooseButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.chooseButton.Location = new System.Drawing.Point(155, 1);
            this.chooseButton.Margin = new System.Windows.Forms.Padding(0);
            this.chooseButton.Name = "chooseButton";
            this.chooseButton.Size = new System.Drawing.Size(27, 23);
            this.chooseButton.TabIndex = 1;
            this.chooseButton.UseVisualStyleBackColor = true;
            this.chooseButton.Click += new System.EventHandler(this.chooseButton_Click);
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(3, 3);
            this.textBox.Margin = new System.Windows.Forms.Padding(0);
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.Size = new System.Drawing.Size(146, 20);
            this.textBox.TabIndex = 2;
            this.textBox.Enter += new System.EventHandler(this.textBox_Enter);
            // 
            // ReferencePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.chooseButton);
            this.Name = "ReferencePicker";
            this.Size = new System.Drawing.Size(185, 26);
            this.FontChanged += new System.EventHandler(this.ReferencePicker_FontChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Public field. Besides the Enter handler set in InitializeComponent, its KeyUp and
        /// TextChanged handlers are attached only by init.
        /// </summary>
        public TextBox textBox;

        #endregion
    }
}
