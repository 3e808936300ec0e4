/*
 * Lists the format-check errors of one XML file, giving line, column and text, under a label
 * naming the file and the error count.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using com.rennefen.mns.formatchecker.intf;

namespace csv_parser.forms
{
    /// <summary>
    /// Errors of the format check (FLK) of one written file: line, column and text of each.
    /// </summary>
    public class FormErrors : Form
    {
        private ListView listView1;
        private Label lblFile;

        public FormErrors(string xmlFile, List<IMNSFormatError> errors)
        {
            listView1 = new ListView();
            lblFile = new Label();
            SuspendLayout();
            lblFile.Dock = DockStyle.Top;
            lblFile.Height = 24;
            lblFile.Text = "Файл: " + xmlFile + ", ошибок: " + errors.Count;
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.GridLines = true;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("Строка", 60);
            listView1.Columns.Add("Столбец", 60);
            listView1.Columns.Add("Ошибка", 640);
            foreach (IMNSFormatError err in errors)
            {
                listView1.Items.Add(new ListViewItem(new string[] {
                    err.getErrorLine().ToString(), err.getErrorCol().ToString(), err.getErrorDesc() }));
            }
            // The filled list is added before the top-docked label, so the label takes its 24
            // pixels first and the list fills the remaining space.
            Controls.Add(listView1);
            Controls.Add(lblFile);
            ClientSize = new System.Drawing.Size(780, 420);
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
