/*
 * Collects a login, name and position, plus a role picked from a list loaded from the database,
 * then creates a user record for the current subscriber. OnLoad clears the fields and rebinds the
 * roles each time the form is shown. The OK handler checks that no text field is empty, inserts
 * the user over the engine's connection, then hands the new record to EditUserForm before closing.
 * The text boxes and error labels are kept in two arrays matched by index, which validateForm and
 * hideErrorLabels both walk.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Collections.Generic;
using System.Windows.Forms;

using Courier.NET.engine;
using Courier.NET.DB;

using MelveLin.w7;
using MelveLin.GUI;

namespace Courier.NET
{
	/// <summary>
	/// Dialog that creates one user account for the subscriber in Abonent. Engine and Abonent must
	/// be set before the form is shown, because OnLoad and the OK handler use both.
	/// </summary>
	public class CreateUserForm : GlassedPanelsForm
	{
		/// <summary>
		/// Gives both the role list, through Database, and the connection the new user is built on.
		/// </summary>
		public CourierEngine Engine { get; set; }

		/// <summary>
		/// Only its Id is read, and it becomes the new user's abnId.
		/// </summary>
		public Courier.NET.DB.CourierAbonent Abonent { get; set; }

        private TextBox[] textBoxes;
        private Label[] errorLabels;

        private IContainer components;
        private Label label1;
        private Label label2;
        private TextBox loginTextBox;
        private TextBox nameTextBox;
        private TextBox positionTextBox;
        private Label label3;
        private Label label4;
        private ComboBox roleComboBox;
        private Button okButton;
        private Button cancelButton;
        private Label loginErrorLabel;
        private Label nameErrorLabel;
        private Label positionErrorLabel;
        public Panel panel1;

		public CreateUserForm()
		{
			InitializeComponent();
			// These strings name members of the bound CourierUserRole items: name is shown in the
			// list and Id comes back as SelectedValue.
			roleComboBox.DisplayMember = "name";
			roleComboBox.ValueMember = "Id";

            // The two arrays are matched by index, so validateForm pairs each text box with the
            // error label at the same position. Keep their order in step when adding a field.
            textBoxes = new TextBox[] { loginTextBox, nameTextBox, positionTextBox };
            errorLabels = new Label[] { loginErrorLabel, nameErrorLabel, positionErrorLabel };

            panel1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;
            okButton.Image = GenericArmGUI.OKBtnImg;
            cancelButton.Image = GenericArmGUI.CancelBtnImg;

            // Borrows the icon of the first open form. When no form is open yet, the default icon
            // stays.
            if ( System.Windows.Forms.Application.OpenForms.Count > 0 )
                this.Icon = System.Windows.Forms.Application.OpenForms[0].Icon;
        }

		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			// Roles are loaded on every show so the list reflects the database. DisplayMember and
			// ValueMember are set in the constructor, before the DataSource is bound here.
			loadUserRoles();
			// Clearing the fields here means a reused form instance opens blank, and
			// hideErrorLabels removes red marks left by an earlier failed OK.
			loginTextBox.Text = "";
			nameTextBox.Text = "";
			positionTextBox.Text = "";
			Text = "Создание пользователя";
            hideErrorLabels();
		}
		/// <summary>
		/// ShowDialog blocks until the form closes, so the caller resumes only after creation and
		/// editing finish or are cancelled.
		/// </summary>
		public void showCreateDialog()
		{
			ShowDialog();
		}

		private void loadUserRoles()
		{
			List<CourierUserRole> roleList = Engine.Database.getAllUserRoles();
			roleComboBox.DataSource = roleList;
		}

		private bool CheckLoginRepeat( string login )
		{
			return true;
		}
	
        private void okButton_Click(object sender, EventArgs e)
        {
            // On failure the form stays open with the red asterisks showing, and nothing is
            // written.
            if (!validateForm())
                return;

            CourierUser user = new CourierUser(Engine.getDBConnection());
            user.login = loginTextBox.Text;
            user.name = nameTextBox.Text;
            user.position = positionTextBox.Text;
            // SelectedValue is the role's Id via ValueMember. With an empty role list it is null,
            // and Convert.ToInt32 then gives 0.
            user.userRoleId = Convert.ToInt32(roleComboBox.SelectedValue);
            user.abnId = Abonent.Id;
            // The record is inserted before the edit dialog opens, so EditUserForm receives a user
            // that already exists in the database.
            user.insert();

            // The using block disposes the edit form once its modal dialog returns; its
            // DialogResult is not read, so this form closes either way.
            using (EditUserForm editUserForm = new EditUserForm())
            {
                editUserForm.Engine = Engine;
                editUserForm.User = user;
                editUserForm.ShowDialog();
            }

            this.Close();
        }


        protected void hideErrorLabels()
        {
            foreach (Label l in errorLabels)
                l.Visible = false;
        }


        /// <summary>
        /// Marks every empty field instead of stopping at the first one, so all missing fields are
        /// flagged together. Only exact empty text counts, so a field of spaces passes.
        /// </summary>
        protected bool validateForm()
        {
            bool ok = true;
            for (int i = 0; i < textBoxes.Length; i++)
            {
                // Example: login "a", name "" and position "x" show only the name asterisk and
                // make the method return false.
                errorLabels[i].Visible = textBoxes[i].Text == "";
                if (errorLabels[i].Visible)
                    ok = false;
            }
            return ok;
        }

		private void canselButton_Click( object sender, EventArgs e )
		{
			this.Close();
		}

        protected override void Dispose( bool disposing )
        {
            // components is not assigned in InitializeComponent, so this null check keeps Dispose
            // from touching it.
            if ( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// The three asterisk labels sit at x 80, between the captions and the fields. panel1 is
        /// docked at the bottom, holds the buttons and serves as GlassBottomPanel. AcceptButton
        /// lets Enter run the OK handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.loginTextBox = new TextBox();
            this.nameTextBox = new TextBox();
            this.positionTextBox = new TextBox();
            this.label3 = new Label();
            this.label4 = new Label();
            this.roleComboBox = new ComboBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.loginErrorLabel = new Label();
            this.nameErrorLabel = new Label();
            this.positionErrorLabel = new Label();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point( 12, 16 );
            this.label1.Name = "label1";
            this.label1.Size = new Size( 41, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Логин:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point( 12, 42 );
            this.label2.Name = "label2";
            this.label2.Size = new Size( 37, 13 );
            this.label2.TabIndex = 1;
            this.label2.Text = "ФИО:";
            // 
            // loginTextBox
            // 
            this.loginTextBox.Location = new Point( 101, 13 );
            this.loginTextBox.Name = "loginTextBox";
            this.loginTextBox.Size = new Size( 254, 20 );
            this.loginTextBox.TabIndex = 0;
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new Point( 101, 39 );
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new Size( 254, 20 );
            this.nameTextBox.TabIndex = 1;
            // 
            // positionTextBox
            // 
            this.positionTextBox.Location = new Point( 101, 66 );
            this.positionTextBox.Name = "positionTextBox";
            this.positionTextBox.Size = new Size( 254, 20 );
            this.positionTextBox.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point( 12, 69 );
            this.label3.Name = "label3";
            this.label3.Size = new Size( 68, 13 );
            this.label3.TabIndex = 6;
            this.label3.Text = "Должность:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point( 12, 96 );
            this.label4.Name = "label4";
            this.label4.Size = new Size( 35, 13 );
            this.label4.TabIndex = 7;
            this.label4.Text = "Роль:";
            // 
            // roleComboBox
            // 
            this.roleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.roleComboBox.FormattingEnabled = true;
            this.roleComboBox.Location = new Point( 101, 96 );
            this.roleComboBox.Name = "roleComboBox";
            this.roleComboBox.Size = new Size( 254, 21 );
            this.roleComboBox.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.okButton.Location = new Point( 199, 3 );
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size( 75, 23 );
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler( this.okButton_Click );
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point( 280, 3 );
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size( 75, 23 );
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Отмена";
            this.cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler( this.canselButton_Click );
            // 
            // loginErrorLabel
            // 
            this.loginErrorLabel.AutoSize = true;
            this.loginErrorLabel.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 204 ) ) );
            this.loginErrorLabel.ForeColor = Color.Red;
            this.loginErrorLabel.Location = new Point( 80, 16 );
            this.loginErrorLabel.Name = "loginErrorLabel";
            this.loginErrorLabel.Size = new Size( 15, 20 );
            this.loginErrorLabel.TabIndex = 11;
            this.loginErrorLabel.Text = "*";
            // 
            // nameErrorLabel
            // 
            this.nameErrorLabel.AutoSize = true;
            this.nameErrorLabel.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 204 ) ) );
            this.nameErrorLabel.ForeColor = Color.Red;
            this.nameErrorLabel.Location = new Point( 80, 42 );
            this.nameErrorLabel.Name = "nameErrorLabel";
            this.nameErrorLabel.Size = new Size( 15, 20 );
            this.nameErrorLabel.TabIndex = 12;
            this.nameErrorLabel.Text = "*";
            // 
            // positionErrorLabel
            // 
            this.positionErrorLabel.AutoSize = true;
            this.positionErrorLabel.Font = new Font( "Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 204 ) ) );
            this.positionErrorLabel.ForeColor = Color.Red;
            this.positionErrorLabel.Location = new Point( 80, 69 );
            this.positionErrorLabel.Name = "positionErrorLabel";
            this.positionErrorLabel.Size = new Size( 15, 20 );
            this.positionErrorLabel.TabIndex = 13;
            this.positionErrorLabel.Text = "*";
            // 
            // panel1
            // 
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add( this.okButton );
            this.panel1.Controls.Add( this.cancelButton );
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point( 0, 132 );
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size( 367, 33 );
            this.panel1.TabIndex = 14;
            // 
            // CreateUserForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size( 367, 165 );
            this.Controls.Add( this.panel1 );
            this.Controls.Add( this.positionErrorLabel );
            this.Controls.Add( this.nameErrorLabel );
            this.Controls.Add( this.loginErrorLabel );
            this.Controls.Add( this.roleComboBox );
            this.Controls.Add( this.label4 );
            this.Controls.Add( this.label3 );
            this.Controls.Add( this.positionTextBox );
            this.Controls.Add( this.nameTextBox );
            this.Controls.Add( this.loginTextBox );
            this.Controls.Add( this.label2 );
            this.Controls.Add( this.label1 );
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.GlassBottomPanel = this.panel1;
            this.IsGlassEnabled = true;
            this.Name = "CreateUserForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "UserEntryForm";
            this.panel1.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
        }
	}
}
