/*
 * An input control that stores a reference key and shows either the key or its reference value.
 * The user sets the key in one of three ways: from the ReferenceForm dialog, from a drop-down of
 * "key\t value" items filtered by prefix, or by typing and leaving the field. selectedKey is the
 * shared state that every path writes and that writeToXML/readFromXML persist. setTextByKey
 * derives the display text from selectedKey and shows the key in red when the lookup fails. init
 * must run before keyboard clearing and pattern checks work, because it attaches those handlers.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
		public class ReferencePickerWithDropdown : UserControl,ICourierVisualComponent
		{
			protected Color OrigBackColor=Color.White;
			public ToolTip TooltipBaloon;
			protected string xmlTagName;
			protected bool required;
			private System.ComponentModel.IContainer components = null;
			public System.Windows.Forms.Button chooseButton;
			public System.Windows.Forms.ComboBox textBox;
			
			/// <summary>
			/// Hides Control.TextChanged and is raised from the combo box's text changes with null
			/// event args.
			/// </summary>
			[Browsable(true)]
			public new event EventHandler TextChanged;
		#region Открытые методы
			public ReferencePickerWithDropdown()
			{
				//
				// Требуется для поддержки конструктора Windows.Forms
				//
				InitializeComponent();
			}

		private void chooseButton_Click(object sender, System.EventArgs e)
		{
			using (ReferenceForm frmREF=new ReferenceForm())
			{
				frmREF.Engine=CourierEngine.Instance;
				frmREF.CategoryName=ReferenceCategory;
				// The current key and the SelectCriteria filter are passed to the dialog. On OK
				// the key is stored and the text colour is reset, in case a failed lookup left it
				// red.
				frmREF.SelectedKey=selectedKey;
				frmREF.Filter=SelectCriteria;
				CourierRefEntry selField=frmREF.showSelectSingleDialog();
				if (selField!=null && frmREF.DialogResult==DialogResult.OK)
				{
					selectedKey=selField.Key;
					textBox.Text=UseKeyAsValueText?selField.Key:selField.Value;
					textBox.ForeColor=this.ForeColor;
				}
			}
		}


			#region Сериализация в XML для внутреннего представления
			[Category("Курьер"),Description("Имя XML-тэга для ВНУТРЕННЕЙ сериализации. Обязано быть уникальным в пределах формы!")]
			public string XmlTagName
			{
				get
				{
					if (!String.IsNullOrWhiteSpace(this.xmlTagName))
						return this.xmlTagName;
					// Without an explicit name, the tag is built from Name and ExternalXMLField.
					// For example, "picker1" and "Client" give "picker1_Client", and a null field
					// gives "picker1_".
					return(this.Name+"_"+ExternalXMLField);
				}
				set {xmlTagName=value;}
			}

            [Category("Курьер"), Description("Паттерн RegExp для проверки значения")]
            public string CheckPattern
            {
                get;
                set;
            }

            [Category("Курьер"), Browsable(false)]
            public bool DontCheckEmpty
            {
                get;
                set;
            }

			[Category("Курьер"),Description("Добавлять ли значение в таблицу DocHeaders (нужно для вывода в списках, фильтрации и сортировки)")]
			public bool IsDocHeader {get;set;}

			[Category("Курьер"),Description("Краткое описание поля")]
			public string Description {get;set;}

			/// <summary>
			/// Определяет, выводится ли в текстовом представлении ключ или значение, если справочник не найден, то всегда выводится ключ, без попытки поиска
			/// </summary>
			[Category("Курьер"),Description("Выводить ключ как текстовое представление")]
			[DefaultValue(false)]
			public bool UseKeyAsValueText {get;set;}
			[Category("Курьер"),Description("Полное описание поля для подсказки")]
			public string ToolTipText {get; set;}

			public XmlNode writeToXML(XmlNode parent)
			{
				XmlNode node=VisualComponentUtils.createComponentXmlNode(this,parent);
				// The inner text always holds the key. The displayed text goes into a "value"
				// attribute only when it differs from the key.
				node.InnerText=selectedKey;
				if (selectedKey!=getValue())
	                XmlUtil.setAttrValueIfNull(node,"value",getValue());
				if (IsDocHeader)
					XmlUtil.setAttrValue(node,"header","true");
				return node;
			}

			public void readFromXML(XmlNode node)
			{
				selectedKey=node.InnerText;
				// Only the key is read back, and the display text is looked up again from the
				// reference.
				setTextByKey();
			}
			#endregion
			protected void setTextByKey()
			{
				// In key mode the reference is not consulted at all. Otherwise any lookup
				// exception, such as an unknown key, shows the key itself in red.
				if (UseKeyAsValueText)
				{
					textBox.Text=selectedKey;
					return;
				}
				try
				{
					CourierRefEntry entry=CourierEngine.Instance.Reference.get(selectedKey,this.ReferenceCategory);
					textBox.Text=entry.Value;
					textBox.ForeColor=this.ForeColor;
				}
				catch
				{
					textBox.Text=selectedKey;
					textBox.ForeColor=Color.Red;
				}
			}

			public ICourierDocumentBaseForm form
			{
				get;
				set;
			}
			public void init(ICourierDocumentBaseForm form)
			{
				this.form=form;
				// The tooltip is created once and updated on later calls. The keyboard and text
				// handlers are added again on each call.
				if (TooltipBaloon==null)
					TooltipBaloon=VisualComponentUtils.generateTooltipForComponent(this,textBox);
				else VisualComponentUtils.updateToolTipForComponent(this,textBox,TooltipBaloon); //если объект уже создан, то обновляем текст всплывающей подсказки
				try
                {
                    chooseButton.Image = MelveLin.GUI.GenericArmGUI.iconsCache.getIcon("kaddressbook.png", 16);
                    textBox.KeyUp += this.OnTextBoxKeyUp;
					textBox.TabIndex=0;
					chooseButton.TabStop=false;
				} catch{}
				textBox.TextChanged+=this.textBox_TextChanged;
			}

            protected virtual void textBox_TextChanged(object sender, EventArgs e)
			{
				if (TextChanged!=null) TextChanged(this,null);
				// Text here is this control's own Text, not the combo box's, and an empty value
				// skips the pattern check. CustomCheck runs only after the pattern check passes.
				if (String.IsNullOrEmpty(CheckPattern) || Text.Length==0)
					return;
				string errorMessage;
				bool ok=VisualComponentUtils.checkField(this,out errorMessage,false); //проверяем по паттерну
				if (ok && CustomCheck!=null)
					ok=CustomCheck(this,out errorMessage);
				ForeColor=ok?Color.Black:Color.Red; 
			}
			public string getValue()
			{
				// Returns the key in key mode, otherwise whatever text is displayed, with null
				// turned into "".
				string s=UseKeyAsValueText?selectedKey:textBox.Text;
				if (s==null) s="";
				return s;
			}
			public void setValue(string value)
			{
                selectedKey = value;
                setTextByKey();
			}
			#endregion

			#region Открытые свойства
			[Category("Курьер"),Description("Обязано ли поле иметь непустое значение")]
			public bool Required
			{
				get {return required;}
				set {
					required=value;
					// Required fields keep OrigBackColor (white), and optional ones use the shared
					// not-required background colour.
					textBox.BackColor=required?OrigBackColor:CourierTextBox.NOT_REQUIRED_BGCOLOR;
					if (TooltipBaloon!=null) VisualComponentUtils.updateToolTipForComponent(this,textBox,TooltipBaloon);
				}
			}

			[Category("Курьер"),Description("Имя категории справочника")]
			public string ReferenceCategory{get;set;}

			[Category("Курьер"),Description("Доп. SQL-фильтр для отбора записей из справочника")]
			public string SelectCriteria {get;set;}

		#endregion
			
			#region Событийная модель
		private void textBox_MouseLeave(object sender, System.EventArgs e)
		{
			OnMouseLeave(e);
		}

		private void textBox_MouseHover(object sender, System.EventArgs e)
		{
			OnMouseHover(e);
		}
		#endregion

			#region Свойства компонента
		public string SelectedKey
		{
			get {return selectedKey;}
		}
        #endregion

        [Category("Курьер"),Description("Выводить ли поле как атрибут, а не тэг, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool IsExternalXMLAttr { get; set; }

        [Category("Курьер"), Description("Имя тэга, при ВНЕШНЕЙ сериализации (по формату)")]
        public string ExternalXMLField { get; set; }
        [Category("Курьер"), Description("Выводить ли в файл пустое значение, при ВНЕШНЕЙ сериализации (по формату)")]
        public bool ExternalXMLWriteEmpty { get; set; }
        private string selectedKey;
        /// <summary>
        /// Entries are loaded on the first drop-down and cached. Later changes to ReferenceCategory
        /// or SelectCriteria do not reload them.
        /// </summary>
        private List<CourierRefEntry> entries;

        public XmlNode writeToExternalXML(XmlNode parent)
        {
            // With no field name nothing is written. Returning parent for attributes and skipped
            // values lets the caller keep writing into the same element, while a new element is
            // returned only when one is appended.
            if (String.IsNullOrEmpty(ExternalXMLField)) return parent;
            if (IsExternalXMLAttr)
            {
                if (ExternalXMLWriteEmpty || getValue()!="")
	                XmlUtil.setAttrValue(parent,ExternalXMLField,getValue());
                return parent; //запись атрибута в основной тэг, родитель остается
            }
            if (ExternalXMLWriteEmpty || getValue() != "")
            {
                XmlElement node = XmlUtil.AppendNode(parent, ExternalXMLField);
                node.InnerText = getValue();
                return node;
            }
            return parent;
        }
        public bool check(out String errorMessage)
		{
            errorMessage = "";
            // A disabled control always passes. Otherwise the mask check must pass before
            // CustomCheck is asked.
            if (!Enabled) return true;
            if (!VisualComponentUtils.checkField(this, out errorMessage, true)) //проверяет наличие по маске из атрибутов
                    return false;
            if (CustomCheck != null)
                return CustomCheck(this, out errorMessage); //вызывается пользовательский метод
            return true;
		}
        public event CheckFieldEventHandler CustomCheck;
        protected virtual void OnTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // очищать по delete
            if (!Required)
            {
                // Only optional fields can be cleared this way, and only after confirmation.
                // setValue("") then goes through the usual lookup.
                if ((e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) && GenericArmGUI.getInstance().showWarningDlg("Очистить значение необязательного справочного поля "+Description+"?")) setValue("");
            }
            // Opening the list here raises textBox_DropDown, which rebuilds the items from the
            // current text.
            if (e.KeyCode == Keys.Down) textBox.DroppedDown = true;
        }

        #region "private"

        private void textBox_DropDown(object sender, EventArgs e)
        {
            textBox.Items.Clear();
            // With empty text the list stays empty. For example, text "K0" keeps "K01\t Widget"
            // but drops "A02\t K0 item", because matching is by prefix of the key part.
            if (textBox.Text == "") return;
            if (entries==null)
            entries = CourierEngine.Instance.Reference.getAllEntries(ReferenceCategory, SelectCriteria);
            List<string> fill=new List<string>();
            string item;
            foreach (CourierRefEntry row in entries)
            {
                item = row.Key + "\t "+row.Value;
                if (item.StartsWith(textBox.Text))
                    fill.Add(item);
            }
            textBox.Items.Clear();
            textBox.Items.AddRange(fill.ToArray());
        }
        private string fixText(string s)
        {
            string result = s;
            if (s == null) return "";
            // Cuts "K01\t Widget" down to "K01". The test is IndexOf > 0, so a tab at position 0
            // is left in place.
            if (result.IndexOf("\t") > 0) result = result.Substring(0, result.IndexOf("\t"));
            return result;
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            textBox.Text = fixText(textBox.Text);
            // Text that still shows the reference value of the current key keeps that key; any
            // other text remaining on leaving becomes the key as is.
            if (textBox.Text == selectedKey) return;
            try
            {
                // For example, if the key "K01" has the value "Widget" and the text is "Widget",
                // the key stays "K01". A failed lookup falls through, and the typed text becomes
                // the key.
                if (!UseKeyAsValueText && selectedKey != null && CourierEngine.Instance.Reference.get(selectedKey, this.ReferenceCategory).Value == textBox.Text)
                    return;
            }
            catch
            {
            }
            selectedKey = textBox.Text;
        }
        private void textBox_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                // With no selection, SelectedIndex is -1, the indexer throws, and the key is left
                // unchanged. Otherwise the chosen item is rewritten to its key part, so the box
                // shows only the key.
                string newval=fixText((string)textBox.Items[textBox.SelectedIndex]);
                textBox.Items[textBox.SelectedIndex] = newval;
                selectedKey = newval;
                textBox.ForeColor = this.ForeColor;
            }
            catch
            {
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Clears stale items before KeyUp opens the list, so a freshly filtered list is built.
            if (e.KeyCode == Keys.Down && !textBox.DroppedDown)
                textBox.Items.Clear();
        }
        #endregion

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.chooseButton = new System.Windows.Forms.Button();
            this.textBox = new System.Windows.Forms.ComboBox();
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
            this.textBox.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBox.DropDownHeight = 300;
            this.textBox.DropDownWidth = 500;
            this.textBox.IntegralHeight = false;
            this.textBox.Location = new System.Drawing.Point(3, 3);
            this.textBox.Margin = new System.Windows.Forms.Padding(0);
            this.textBox.MaxDropDownItems = 20;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(146, 21);
            this.textBox.TabIndex = 2;
            this.textBox.DropDown += new System.EventHandler(this.textBox_DropDown);
            this.textBox.DropDownClosed += new System.EventHandler(this.textBox_DropDownClosed);
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            this.textBox.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // ReferencePickerWithDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.chooseButton);
            this.Name = "ReferencePickerWithDropdown";
            this.Size = new System.Drawing.Size(185, 26);
            this.ResumeLayout(false);
        }
        #endregion

        #region Реализация ICourierVisualComponent
        /// <summary>
        /// Maps the interface's Enabled onto Control.Enabled, which check() also consults.
        /// </summary>
        bool ICourierVisualComponent.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }
        #endregion
    }

}
