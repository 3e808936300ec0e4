/*
 * Describes one validation message: its text, its severity (error by default), and the section
 * name and tree item it belongs to. It also holds an ordered list of parts that mixes strings with
 * objects such as fields or panels. PanelErrorControl reads that list to draw text and navigation
 * links, while getTextAnyway gives a plain-text form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows.Controls;
using WpfFormsLib.forms;
using System.Windows;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public class PanelError {
        public PanelError() { }

        public PanelError(CheckInfo ci) {
            RazdelName = ci.RazdelName;
            TreeViewItem = ci.TreeViewItem;

        }

        public PanelError(string textOfError, PanelLight pl) : this(textOfError, pl, ErrorType.error) { }
        /// <summary>
        /// pl must already belong to a hierarchy node whose tree item header is a
        /// PanelTreeViewItem, because the section name is read from that header.
        /// </summary>
        public PanelError(string textOfError, PanelLight pl, ErrorType ee) {
            this.Text = textOfError;
            TreeViewItem tvi = pl.ParentHierar.ParentTreeViewItem;
            PanelTreeViewItem item = tvi.Header as PanelTreeViewItem;

            this.RazdelName = item.HeaderText;
            this.TreeViewItem = tvi;

            ErrType = ee;
        }
        public int FontSizeCustom = 0;
        public override string ToString() {
            return base.ToString() + " " + Text;
        }

        public PanelError(string s) {
            Text = s;
        }


        public int Index { get; set; }
        public TreeViewItem TreeViewItem { get; set; }
        public int Tag1 { get; set; }

        public string Text { get; set; }
        /// <summary>
        /// Starts as error; the constructor with an explicit ErrorType or setErrorTypeAsError can
        /// change it to a warning.
        /// </summary>
        public ErrorType ErrType = ErrorType.error;
        public string Path { get; set; }
        public string RazdelName { get; set; }

        public List<object> objects = new List<object>();
        public void addObjects(params object[] arr) {
            for (int i = 0; i < arr.Length; i++) objects.Add(arr[i]);
        }

        /// <summary>
        /// Without parts this returns Text; otherwise it joins only the string parts with no
        /// separator, so field and panel parts drop out and Text is not used.
        /// </summary>
        public string getTextAnyway() {
            if (objects.Count == 0) return Text;
            string s = "";
            objects.ForEach(delegate (object o) {
                if (o is string) s += o as string;
            });
            return s;
        }

        internal List<object> getList() {
            return objects;
        }
        string logText = "нет лога";
        internal void setLog(string p) {
            logText = p;
        }

        public string getLog() {
            return logText;
        }

        /// <summary>
        /// Here the section name comes from the hierarchy node's DisplayName, not from the tree
        /// item header.
        /// </summary>
        public static PanelError createForTreeView(PanelLight first, params object[] arr) {

            PanelError pe = new PanelError();
            pe.TreeViewItem = first.ParentHierar.ParentTreeViewItem;
            pe.RazdelName = first.ParentHierar.DisplayName;
            pe.addObjects(arr);
            return pe;

        }

        /// <summary>
        /// true sets error and false sets warning.
        /// </summary>
        public void setErrorTypeAsError(bool error) {
            ErrType = error ? ErrorType.error : ErrorType.warn;
        }
    }
}
