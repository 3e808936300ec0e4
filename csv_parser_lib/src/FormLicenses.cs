/*
 * Shows license records in a read-only details grid, one row per LicenseInfo, and opens the record
 * behind a double-clicked row. Each row keeps its LicenseInfo in Tag, and the double-click handler
 * reads it back from there. An empty list still shows the empty grid, with a hint label above it.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace csv_parser_lib
{
    /// <summary>
    /// The licences found for the INN; a double click shows one in full.
    /// </summary>
    public class FormLicenses : Form
    {
        private ListView listView1;

        public FormLicenses(List<LicenseInfo> licenses)
        {
            listView1 = new ListView() { Dock = DockStyle.Fill, View = View.Details, GridLines = true, FullRowSelect = true };
            listView1.Columns.Add("Направление", 100);
            listView1.Columns.Add("Абонент", 220);
            listView1.Columns.Add("Продукт", 160);
            listView1.Columns.Add("Действует с", 90);
            listView1.Columns.Add("по", 90);
            listView1.Columns.Add("Файл", 200);
            foreach (LicenseInfo li in licenses)
            {
                // Code and name, and product and edition, share one column each, joined by a
                // space; only the file name is shown, without its folder.
                ListViewItem item = new ListViewItem(new string[] { li.AbnType, li.AbnCode + " " + li.AbnName, li.Product + " " + li.Edition,
                    li.From.ToString("dd.MM.yyyy"), li.To.ToString("dd.MM.yyyy"), System.IO.Path.GetFileName(li.FileName) });
                item.Tag = li;
                listView1.Items.Add(item);
            }
            listView1.DoubleClick += (s, e) =>
            {
                // The count check stops the handler when no row is selected.
                if (listView1.SelectedItems.Count > 0) ((LicenseInfo)listView1.SelectedItems[0].Tag).showLicenseInfo();
            };
            Controls.Add(listView1);
            // The label is added after the Fill list, so it is docked first and takes the top
            // strip, and the list fills the space left below it.
            if (licenses.Count == 0)
                Controls.Add(new Label() { Dock = DockStyle.Top, Text = "Лицензий не найдено. Лицензии - файлы KO_*.lic в папке Licenses рядом с программой." });
            Text = "Лицензии";
            ClientSize = new System.Drawing.Size(860, 300);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
