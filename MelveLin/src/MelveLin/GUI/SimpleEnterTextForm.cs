/*
 * A dialog built on the OK/Cancel base form that asks for a line of text, with an optional caption
 * above the field and an optional multi-line mode. The OK click handler blocks closing on blank
 * text unless empty input is allowed. setComment and setMultiline move or enlarge the field and
 * then resize the dialog to fit it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MelveLin.GUI
{
    /// <summary>
    /// Ввод строки (или многострочного текста) с необязательным пояснением над полем.
    /// OK с пустым текстом не принимается, если не разрешен пустой ввод (AllowEmptyInput).
    /// </summary>
    public class SimpleEnterTextForm : SimpleOKCancelForm
    {
        public TextBox textBox1 = new TextBox { Location = new Point(12, 20), Width = 376, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        private Label commentLabel = new Label { Location = new Point(12, 8), AutoSize = true, Visible = false };

        public bool AllowEmptyInput { get; set; }

        public SimpleEnterTextForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(400, 100);
            // Both buttons sit 35 pixels above the bottom edge; Cancel starts 85 pixels from the
            // right, and OK starts 85 pixels further left.
            OKBtn.Location = new Point(ClientSize.Width - 170, ClientSize.Height - 35);
            CancelBtn.Location = new Point(ClientSize.Width - 85, ClientSize.Height - 35);
            Controls.Add(commentLabel);
            Controls.Add(textBox1);
            OKBtn.Click += (s, e) =>
            {
                // Text made only of spaces counts as empty.
                if (!AllowEmptyInput && textBox1.Text.Trim() == "")
                {
                    // Resetting the form's DialogResult to None inside the click handler keeps a
                    // modal dialog open, and focus goes back to the field.
                    DialogResult = DialogResult.None;
                    textBox1.Focus();
                }
            };
        }

        /// <summary>Пояснение над полем ввода.</summary>
        public void setComment(string comment)
        {
            commentLabel.Text = comment;
            commentLabel.Visible = true;
            // The field moves 6 pixels below the caption, and the dialog grows to leave 50 pixels
            // under the field for the buttons.
            textBox1.Top = commentLabel.Bottom + 6;
            ClientSize = new Size(ClientSize.Width, textBox1.Bottom + 50);
        }

        /// <summary>Многострочный ввод (поле выше, Enter - новая строка).</summary>
        public void setMultiline()
        {
            textBox1.Multiline = true;
            textBox1.ScrollBars = ScrollBars.Vertical;
            textBox1.AcceptsReturn = true;
            textBox1.Height = 100;
            textBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Clearing AcceptButton lets Enter insert a line break instead of confirming the
            // dialog.
            AcceptButton = null;
            ClientSize = new Size(ClientSize.Width, textBox1.Bottom + 50);
        }
    }
}
