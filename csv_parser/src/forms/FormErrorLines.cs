/*
 * Shows rejected rows in a details list whose first column holds each row's cell count, followed
 * by the cells themselves.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace csv_parser.forms
{
    /// <summary>
    /// Rows of the book that failed the cell count or the format check, one row per line, its
    /// cells split into columns.
    /// </summary>
    public class FormErrorLines : Form
    {
        private ListView listView1;

        public FormErrorLines(List<string[]> lines)
        {
            listView1 = new ListView();
            SuspendLayout();
            listView1.Dock = DockStyle.Fill;
            listView1.View = View.Details;
            listView1.GridLines = true;
            listView1.FullRowSelect = true;
            int max = 0;
            // Column count follows the longest row: rows of 3 and 5 cells give the count column
            // plus columns 1 to 5, and the shorter row leaves its last two empty.
            foreach (string[] line in lines) if (line.Length > max) max = line.Length;
            listView1.Columns.Add("Сегментов", 70);
            for (int c = 0; c < max; c++) listView1.Columns.Add((c + 1).ToString(), 80);
            foreach (string[] line in lines)
            {
                // The first cell is the row's own cell count, shown under the segment-count
                // column.
                List<string> cells = new List<string>() { line.Length.ToString() };
                cells.AddRange(line);
                listView1.Items.Add(new ListViewItem(cells.ToArray()));
            }
            Controls.Add(listView1);
            Text = "Строки с ошибками: " + lines.Count;
            ClientSize = new System.Drawing.Size(800, 400);
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
