/*
 * Shows a modal list dialog filled with rows from a database query and returns the rows the user
 * picked. The string-spec overload turns "field=caption" entries into field keys and captions,
 * then hands them to the list overload. That overload builds the column headers, fills rows
 * through loadItems and addItem, shows the form, and collects the row dictionaries kept in each
 * selected item's Tag. Each header stores its field key in Tag, so the columns must be loaded
 * before any item is added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.Properties;
using MelveLin.util;

namespace Courier.NET
{
    public class ExtRefForm : ReferenceForm
    {
        protected string query;

        private IContainer components;

        public ExtRefForm()
        {
            this.InitializeComponent();
            // Takes the icon of the first open form, if there is one.
            if (Application.OpenForms.Count > 0)
                this.Icon = Application.OpenForms[0].Icon;
        }

        public List<Dictionary<string, object>> showSelectDialog(string query, List<string> columns, bool multiselect)
        {
            toolStrip1.Visible = false;

            List<string> ss1 = new List<string>();
            List<string> ss2 = new List<string>();
            foreach (string s in columns)
            {
                // Entries without '=' are skipped. For "name = Full Name" the key is "NAME" and
                // the caption is "Full Name". Any text after a second '=' is dropped.
                String[] arr = s.Split('=');
                if (arr.Length >= 2)
                {
                    ss1.Add(arr[0].Trim().ToUpper());
                    ss2.Add(arr[1].Trim());
                }
            }

            return this.showSelectDialog(query, ss1, ss2, multiselect);
        }

        public List<Dictionary<string, object>> showSelectDialog(string query, List<string> columnFields, List<string> columnNames, bool multiselect)
        {
            refListView.Items.Clear();

            refListView.MultiSelect = multiselect;
            okButton.Visible = true;
            cancelButton.Visible = true;
            loadListViewColumns(columnFields, columnNames);
            loadItems(query);
            DialogResult dr = this.ShowDialog();

            List<Dictionary<string, object>> ret = new List<Dictionary<string,object>>();
            // Selection is read after the dialog closes with OK. A cancelled dialog returns an
            // empty list.
            if (dr != DialogResult.OK)
                return ret;
            foreach (ListViewItem lvi in refListView.SelectedItems)
                ret.Add((Dictionary<string, object>)lvi.Tag);

            return ret;
        }

        protected void loadListViewColumns(List<string> columnFields, List<string> columnNames)
        {
            refListView.Columns.Clear();
            // The caption is read at the same index as the field, so columnNames needs at least as
            // many entries as columnFields.
            for (int i = 0; i < columnFields.Count; i++)
            {
                ColumnHeader ch = new ColumnHeader();
                ch.Text = columnNames[i];
                ch.Tag = columnFields[i];
                ch.Width = 150;
                refListView.Columns.Add(ch);
            }
        }

        protected void addItem(Dictionary<string, object> map)
        {
            // The first column's value is the item text. The other columns become subitems in
            // header order, with null values shown as empty text.
            ListViewItem lvi = refListView.Items.Add(map[(string)refListView.Columns[0].Tag].ToString());
            for (int i = 1; i < refListView.Columns.Count; i++)
            {
                Object o = map[(string)refListView.Columns[i].Tag];
                if (o == null)
                    o = "";
                lvi.SubItems.Add(o.ToString());
            }
            // Holding the whole row lets the caller get back every field, including ones that are
            // not displayed.
            lvi.Tag = map;
        }

        protected virtual void loadItems(string query)
        {
            // Runs the query with no parameters. A null result counts as a failure and throws with
            // the query text.
            List<Dictionary<string, object>> result = DBHelper.executeQuery(query, new object[0]);
            if (result == null)
                throw new Exception("Ошибка исполнения запроса на получение элементов справочника: " + query);
            foreach (Dictionary<string, object> map in result)
                addItem(map);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // entryForm
            // 
            this.entryForm.Location = new System.Drawing.Point(110, 145);
            // 
            // refListView
            // 
            this.refListView.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.TabIndex = 3;
            // 
            // linkLabel2
            // 
            this.linkLabel2.TabIndex = 2;
            // 
            // linkLabel1
            // 
            this.linkLabel1.TabIndex = 1;
            // 
            // FastSearchBox
            // 
            this.FastSearchBox.TabIndex = 0;
            // 
            // ExtRefForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 373);
            this.Name = "ExtRefForm";
            this.Text = "ExtRefForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
