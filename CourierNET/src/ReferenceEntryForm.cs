/*
 * Builds and runs a modal dialog for adding or editing one entry of a reference category. Setting
 * Category looks the category up in Engine and generates a key field plus one input control per
 * column, in column order. showInsertDialog or showEditDialog then fills the controls and shows
 * the form. On OK, the values are packed into an entry, with the first three columns in Value,
 * Val2 and Val3 and any further columns tab-joined into Val4, then validated and inserted or
 * updated. Engine must be set before Category, since control creation reads its categories.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Courier.NET.VisualComponents;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.GUI;
using Courier.NET.GUI;

namespace Courier.NET
{
    /// <summary>
    /// Форма для редактирования справочника
    /// (используется для справочников без плагинов)
    /// </summary>
    public class ReferenceEntryForm : Form
    {
        //размеры текстбоксов
        public const int TEXTBOX_WIDTH = 400;
        /// <summary>
        /// Ширина столбца в котором находится метка поля для настраиваемых результатов
        /// </summary>
        public const int LABEL_WIDTH = 150;
        /// <summary>
        /// Maximum key length; column text boxes whose MaxLength is 0 fall back to MAX_VAL_WIDTH.
        /// </summary>
        public const int MAX_KEY_WIDTH = 50;
        public const int MAX_VAL_WIDTH = 255;

        //компоненты на форме
        protected TextBox keyTextBox;

        //list of user input components
        protected List<GUI.ICourierVisualComponent> columnsTextBoxList = new List<GUI.ICourierVisualComponent>();

        //редактируемая категория
        private String category;

        //категория справочника, для которой созданы компоненты
        protected CourierReferenceCategory refCategory;

        //режим - true - редактирование записи, false - добавление записи
        protected bool isEditMode;

        private IContainer components;
        private Button okButton;
        private Button cancelButton;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panel1;

        //доступ к текущей категории справочника
        public string Category
        {
            get { return category; }
            // Each assignment runs createControls at once, which rebuilds the component list for
            // the new category.
            set
            {
                category = value;
                createControls();
            }
        }

        public CourierEngine Engine { get; set; }


        public ReferenceEntryForm()
        {
            InitializeComponent();

            // Takes the icon of the first form in the open-forms list so the dialog matches it.
            if ( System.Windows.Forms.Application.OpenForms.Count > 0 )
                this.Icon = System.Windows.Forms.Application.OpenForms[0].Icon;
            if (!DesignMode)
            {
                // Any exception while fetching the button images is swallowed, and the buttons
                // keep their text only.
                try
                {
                    okButton.Image = GenericArmGUI.OKBtnImg;
                    cancelButton.Image = GenericArmGUI.CancelBtnImg;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Вывод формы и создание компонентов на форме для редиктирования справочника
        /// </summary>
        protected virtual void createControls()
        {
            // The category's key descriptor supplies the first label, the key text box and its
            // pattern.
            refCategory = Engine.ReferenceCategories.getCategory( Category ); //группа узлов
            Label l = new Label();
            //дополняем метку столбца
            l.Text = refCategory.Key.Title + ":";

            //дополняем текстбокс столбца
            CourierTextBox cpt = new CourierTextBox();
            // In single-column layout, with the designer's client width of 404, 404 < 400 + 30, so
            // the box shrinks to 374 to keep a 30-pixel margin.
            int textBoxWidth = TEXTBOX_WIDTH;
            if ( ClientSize.Width < ( textBoxWidth + 30 ) )
                textBoxWidth = ClientSize.Width - 30;

            this.tableLayoutPanel.ColumnStyles[ 0 ].Width = textBoxWidth;

            // More than ten columns switch to a label column plus an input column; with a 404
            // client width the input column gets 404 - 10 - 150 = 244.
            if ( refCategory.Columns.Count > 10 )
            {
                this.tableLayoutPanel.ColumnCount = 2;


                textBoxWidth = ClientSize.Width - 10 - LABEL_WIDTH;
                this.tableLayoutPanel.ColumnStyles[ 0 ].Width = LABEL_WIDTH;
                this.tableLayoutPanel.ColumnStyles[ 1 ].Width = textBoxWidth;
            }

            cpt.Width = textBoxWidth;
            // The key box is kept apart from columnsTextBoxList, so index i in that list matches
            // Columns[i].
            keyTextBox = cpt;
            
            cpt.CheckPattern = refCategory.Key.Pattern;
            cpt.MaxLength = MAX_KEY_WIDTH;
            cpt.Required = true;

            cpt.init( null );

            // Cleared before the loop so the list is refilled strictly in column order.
            columnsTextBoxList.Clear();

            tableLayoutPanel.Controls.Add( l );
            tableLayoutPanel.Controls.Add( cpt );

            // remaining controls
            for ( int c = 0; c < refCategory.Columns.Count; ++c )
            {
                CourierReferenceCategory.ReferenceColumn column = refCategory.Columns[ c ];
                Label label = new Label { Text = column.Title + ":", AutoEllipsis = true };
                // In one-column layout labels size to their text; in two columns they keep the
                // cell width and truncate with an ellipsis.
                if ( tableLayoutPanel.ColumnCount == 1 )
                    label.AutoSize = true;
                

                ICourierVisualComponent comp = null;
                System.Windows.Forms.Control ctrl = null;

                // ColType chooses the control; the names are compared exactly, except SubEdit,
                // which is matched by prefix.
                if ( column.ColType == "Text" )
                {
                    comp = new CourierTextBox { Width = textBoxWidth };
                    ((TextBox)comp).MaxLength = column.MaxLength == 0 ? MAX_VAL_WIDTH : column.MaxLength;
                    // adjust width
                    int approx_width = ((TextBox)comp).MaxLength * 10;
                    // Trims the box to about 10 pixels per allowed character, rounded up to a
                    // multiple of 50. MaxLength 7 gives 70, rounded to 100, so a 374-wide box
                    // shrinks to 100. The default 255 gives 2550 and leaves the width unchanged.
                    // Values of 30 or less are not rounded.
                    if ( approx_width > 30 )
                        approx_width = ( (int)Math.Ceiling( approx_width / 50.0 ) ) * 50;
                    if ( ( (Control)comp ).Width > approx_width )
                        ( (Control)comp ).Width = approx_width;
                }
                else if ( column.ColType == "CheckBox" )
                {
                    comp = new CourierCheckBox { Text = column.Title };
                    // The check box shows the title itself, so the row label is blanked to avoid
                    // repeating it.
                    label.Text = "";
                }
                else if ( column.ColType == "Date" )
                {
                    comp = new CourierDatePicker { Format = DateTimePickerFormat.Long };
                    // Optional dates get a check box on the picker so the user can leave the date
                    // unchecked.
                    if ( !column.NotEmpty )
                        ( (CourierDatePicker)comp ).ShowCheckBox = true;
                    ( (CourierDatePicker)comp ).Width = LABEL_WIDTH;
                }
                else if ( ( column.ColType == "ComboBox" ) || ( column.ColType == "DropDownList" ) )
                {
                    comp = new CourierComboBox();
                    ( (CourierComboBox)comp ).Reference = column.DBRefCategory;
                    ( (CourierComboBox)comp ).ItemTextFormat = column.ItemTextFormat;
                    if ( column.ColType == "DropDownList" )
                        ( (CourierComboBox)comp ).DropDownStyle = ComboBoxStyle.DropDownList;
                    // A non-empty ComboBoxItems string supplies fixed items separated by '|'; for
                    // example "A|B" adds A and B.
                    if ( column.ComboBoxItems.Length > 0 )
                    {
                        String[] items = column.ComboBoxItems.Split( "|".ToCharArray() );
                        ((CourierComboBox) comp).Items.AddRange(items);
                    }
                    ((Control) comp).Width = textBoxWidth;
                }
                else if ( column.ColType.StartsWith( "SubEdit" ) )
                {
                    // The sub-editor is wrapped in a 75-pixel group box, and the box, not the
                    // editor, is placed in the table.
                    ctrl = new GroupBox();
                    ctrl.Width = textBoxWidth;
                    ctrl.Height = 75;
                    comp = new CourierSubEdit();

                    CourierSubEdit subEdit = (CourierSubEdit)comp;
                    // The form name is the text after the first ':'; for example "SubEdit:Foo"
                    // gives "Foo". Without a colon, IndexOf returns -1 and the whole ColType is
                    // used.
                    subEdit.SubEditForm = column.ColType.Substring( column.ColType.IndexOf( ':' ) + 1 );
                    subEdit.InfoLabelTemplate = column.ItemTextFormat.Split( "|".ToCharArray() );
                    subEdit.XmlTagName = subEdit.SubEditForm;

                    ctrl.Controls.Add( subEdit );
                    subEdit.Dock = DockStyle.Fill;
                }
                else
                {
                    // Any other column type aborts control creation with an exception.
                    throw new Exception( "Неизвестный тип поля в справочнике: " + column.ColType );
                }
                

                // For every type except SubEdit, the component is itself the control placed in the
                // table.
                if ( ctrl == null ) ctrl = (Control)comp;

                comp.CheckPattern = column.Pattern;
                comp.Description = column.Hint;
                comp.Required = column.NotEmpty;
                comp.ToolTipText = column.ToolTip;
                comp.init( null );

                // Label and control are added in pairs and the table fills cells left to right, so
                // in two-column layout each row is a label followed by its field.
                tableLayoutPanel.Controls.Add( label );
                tableLayoutPanel.Controls.Add( ctrl );

                columnsTextBoxList.Add( comp );
            }
            // The form height follows the auto-sized table plus 100 pixels for the button panel
            // and margins.
            Height = tableLayoutPanel.Height+100;
        }
        
        /// <summary>
        /// Вывод формы для редактирования записи
        /// </summary>
        /// <param name="entry">редактируемый узел</param>
        public void showEditDialog(CourierRefEntry entry)
        {

            this.Text = "Редактирование записи";
            // запоминаем свойства
            isEditMode = true;
            //подставляем значения в поля
            keyTextBox.Text = entry.Key;
            // The key identifies the record being updated, so it is locked while editing.
            keyTextBox.Enabled = false;

            // Slots 0 to 2 feed the first three columns; from index 3 on, the loop reads the
            // tab-split Val4 instead of slot 3.
            String[] val1 = new String[4];
            val1[0] = entry.Value;
            val1[1] = entry.Val2;
            val1[2] = entry.Val3;
            val1[3] = entry.Val4;

            // Reverses the tab join done in okButton_Click; for example, Val4 "a\tb" restores
            // columns 3 and 4 as a and b.
            String[] multi = entry.Val4.Split("\t".ToCharArray());


            for ( int i = 0; i < columnsTextBoxList.Count; i++ )
            {
                if ( i < 3 )
                    columnsTextBoxList[ i ].setValue( val1[ i ] );
                else
                {
                    // When Val4 has fewer parts than there are extra columns, the index runs past
                    // the array and the loop stops, leaving the remaining controls unset.
                    try
                    {
                        columnsTextBoxList[ i ].setValue( multi[ i - 3 ] );
                    }
                    catch
                    {

                        break;
                    }

                }
            }
            // Blocks until the dialog closes; saving happens inside okButton_Click.
            ShowDialog();

        }



        /// <summary>
        /// Вывод формы для редактирования
        /// </summary>
        public void showInsertDialog()
        {
            // устанавливаем пустые значения в компоненты
            keyTextBox.Text = "";
            

            // Clears every column control so values from an earlier run of the dialog are not
            // shown.
            foreach ( ICourierVisualComponent comp in columnsTextBoxList )
                comp.setValue( "" );

            keyTextBox.Enabled = true;

            // GUID keys are generated here and locked, so the user never types them.
            if ( refCategory.Key.isGUID )
            {
                keyTextBox.Text = Guid.NewGuid().ToString();
                keyTextBox.Enabled = false;
            }

            // запоминаем свойства
            this.Text = "Добавление записи";
            isEditMode = false;
            ShowDialog();
        }

        /// <summary>
        /// Обработка нажатия на кнопку "ОК"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click( object sender, EventArgs e )
        {
            // A fresh entry is assembled from the controls on every click, not from the entry
            // passed to showEditDialog.
            CourierReference reference = new CourierReference( Engine );
            CourierRefEntry refEntry = new CourierRefEntry( reference );
            refEntry.category = Category;
            refEntry.Key = keyTextBox.Text;
            // Index 0 is read unconditionally, so the category needs at least one column.
            refEntry.Value = columnsTextBoxList[0].getValue();
            if (columnsTextBoxList.Count >= 2)
            {
                refEntry.Val2 = columnsTextBoxList[1].getValue();
            }
            else
            {
                refEntry.Val2 = "";
            }
            if (columnsTextBoxList.Count >= 3)
            {
                refEntry.Val3 = columnsTextBoxList[2].getValue();
            }
            else
            {
                refEntry.Val3 = "";
            }
            // Columns from index 3 on are joined with tabs and no trailing tab; with five columns,
            // Val4 becomes "v3\tv4".
            if (columnsTextBoxList.Count >= 4)
            {
                string val4 = "";
                for (int i = 3; i < columnsTextBoxList.Count; i++)
                {
                    val4 += columnsTextBoxList[i].getValue() + (i == columnsTextBoxList.Count - 1 ? "" : "\t");
                }
                refEntry.Val4 = val4;
            }
            else
            {
             refEntry.Val4 = "";
            }


            // When validation fails, the dialog stays open with the entered values kept, so the
            // user can correct them.
            if ( !validateForm( refEntry ) )
                return;

            // isEditMode was set by whichever show method opened the dialog.
            if ( isEditMode )
                refEntry.update();
            else
                refEntry.insert();

            // The dialog closes only after a successful insert or update.
            Close();
        }

        /// <summary>
        /// Обработка нажатия на кнопку "Отмена"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void canselButton_Click( object sender, EventArgs e )
        {
            // The button's DialogResult and the form's CancelButton also let Escape close the
            // dialog without saving.
            Close();
        }

        /// <summary>
        /// Проверка корректности сзаполнения полей формы
        /// </summary>
        /// <returns>false - форма заполнена с ошибкой, true - форма заполнена корректно</returns>
        protected bool validateForm( CourierRefEntry refEntry )
        {
            bool result = true;
            // The category is looked up again from Engine. Checks run in order: key present, key
            // pattern, key uniqueness, then each column, then the category plugin. The first
            // failure shows a message and returns false.
            CourierReferenceCategory category = Engine.ReferenceCategories.getCategory( Category );
            //обязательность заполнения ключевого поля справочника
            if ( keyTextBox.Text == "" )
            {
                GenericArmGUI.getInstance().showErrorMessage( "Не заполнено ключевое поле \"" + category.Key.Title + "\"" );
                return false;
            }
            // An empty pattern disables the check; IsMatch accepts a match anywhere in the key
            // unless the pattern is anchored.
            if ( category.Key.Pattern != "" )
            {
                System.Text.RegularExpressions.Regex check = new System.Text.RegularExpressions.Regex( category.Key.Pattern );
                if ( !check.IsMatch( keyTextBox.Text ) )
                {
                    GenericArmGUI.getInstance().showErrorMessage( "Ключевое поле \"" + category.Key.Title + "\" не соответствует ожидаемой маске!" );
                    return false;
                }
            }

            //уникальность значения ключевого поля справочника
            if ( !isEditMode && !( CourierEngine.Instance.Reference.get( keyTextBox.Text, Category ) == null ) )
            {
                // Only inserts are checked for duplicates, since an edited entry keeps its locked
                // key.
                GenericArmGUI.getInstance().showErrorMessage( "Запись со значением ключевого поля \"" + keyTextBox.Text + "\" уже существует!" );
                return false;
            }

            // Columns and controls are matched by index, which relies on createControls adding one
            // control per column in order.
            for ( int i = 0; i < category.Columns.Count; ++i )
            {
                //обязательность заполнения поля "Значение"
                if ( category.Columns[ i ].NotEmpty && columnsTextBoxList[ i ].getValue() == "" )
                {
                    GenericArmGUI.getInstance().showErrorMessage( "Поле \"" + category.Columns[ i ].Title + "\" не может быть пустым!" );
                    return false;
                }

                // Pattern checks are skipped for empty values, so an optional field may be left
                // blank even when it has a mask.
                if ( category.Columns[ i ].Pattern != "" && columnsTextBoxList[ i ].getValue() != "" )
                {
                    System.Text.RegularExpressions.Regex check = new System.Text.RegularExpressions.Regex( category.Columns[ i ].Pattern );
                    if ( !check.IsMatch( columnsTextBoxList[ i ].getValue() ) )
                    {
                        GenericArmGUI.getInstance().showErrorMessage( "Поле '" + category.Columns[ i ].Title + "' не соответствует ожидаемой маске!" );
                        return false;
                    }
                }
            }
            string errormessage;
            // A category plugin gets the final check and supplies its own error text.
            if ( category.plugin != null && !category.plugin.customCheckEntry( refEntry, out errormessage ) )
            {
                GenericArmGUI.getInstance().showErrorMessage( errormessage );
                return false;
            }

            return result;
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// OK is the AcceptButton, so Enter also runs okButton_Click and its validation.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.Location = new Point( 236, 4 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size( 75, 23 );
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler( this.okButton_Click );
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point( 317, 4 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size( 75, 23 );
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler( this.canselButton_Click );
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add( new ColumnStyle() );
            this.tableLayoutPanel.ColumnStyles.Add( new ColumnStyle( SizeType.Absolute, 20F ) );
            this.tableLayoutPanel.Location = new Point( 12, 12 );
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add( new RowStyle() );
            this.tableLayoutPanel.Size = new Size( 0, 0 );
            this.tableLayoutPanel.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.Controls.Add( this.okButton );
            this.panel1.Controls.Add( this.cancelButton );
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point( 0, 177 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size( 404, 30 );
            this.panel1.TabIndex = 15;
            // 
            // ReferenceEntryForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size( 404, 207 );
            this.Controls.Add( this.panel1 );
            this.Controls.Add( this.tableLayoutPanel );
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ReferenceEntryForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ReferenceEntryForm";
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}
