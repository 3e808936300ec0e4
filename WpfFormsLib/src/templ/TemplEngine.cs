/*
 * Abstract Border base for templates. The constructor wraps the control from getUserControl in a
 * grid under a translucent red overlay. getElement moves that control's inner content into a new
 * instance of the same concrete class. Serialization writes only an empty element named after the
 * runtime class.
 */
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WpfFormsLib.classes.fake;
using System.Xml;
using System.Xml.Schema;

namespace WpfFormsLib.templ {
    public abstract class TemplEngine : Border, ITemplate, IFake, IElement {

        protected abstract FrameworkElement getUserControl();
        protected abstract string MainPanelName { get; }

        public string MyType {
            get {
                return this.GetType().Name;
            }
        }

        public TemplEngine() {
            // Runs from the base constructor, so a subclass override executes before that
            // subclass's own constructor body.
            FrameworkElement ss = getUserControl();
            Grid g1 = new Grid();
            g1.Children.Add(ss);

            Grid g2 = new Grid();
            // The overlay is added second, so it sits above the content; with a background it
            // takes hit tests except in the 30-unit strip on the right.
            g2.Margin = new Thickness(0, 0, 30, 0);
            g2.Background = new SolidColorBrush(Color.FromArgb(128, 255, 0, 0));
            g1.Children.Add(g2);

            Child = g1;
        }

        public string Ref { get; set; }

        protected void setDataByName(String nm, string data) {
            FrameworkElement fe1 = this.Child as FrameworkElement;

            // Searches the logical tree under Child by element name; a missing name or a
            // non-TextBox match changes nothing.
            Object obj1 = LogicalTreeHelper.FindLogicalNode(fe1, nm);
            if (obj1 is System.Windows.Controls.TextBox) {
                (obj1 as System.Windows.Controls.TextBox).Text = data;
            }
        }

        public bool Invisible { get; set; }
        public String Id { get; set; }
        public String Id1 { get; set; }
        public String TagName { get; set; }
        public bool Required { get; set; }
        public bool Pass { get; set; }
        public void light(bool en) {
        }

        public void initFromXml(XmlNode n) {

        }

        public void writeXml(XmlTextWriter w) {
            w.WriteStartElement(this.GetType().Name);
            w.WriteEndElement();
        }

        public void write_XAML(XmlTextWriter w) {

        }


        public FrameworkElement getElement(FormProcGeneric proc) {
            Grid g2 = this.Child as Grid;
            UserControl uc = g2.Children[0] as UserControl;
            // The content is detached from the grid and the user control before reuse, because a
            // WPF element can have only one logical parent.
            g2.Children.RemoveAt(0);
            this.Child = null;

            FrameworkElement fe = uc.Content as FrameworkElement;
            uc.Content = null;

            String ss = this.MainPanelName;
            DependencyObject dd = LogicalTreeHelper.FindLogicalNode(fe, ss);

            // Needs a public parameterless constructor; setting Child replaces the new instance's
            // own overlay grid with the bare content.
            TemplEngine ret2 = (TemplEngine)Activator.CreateInstance(this.GetType());
            ret2.Child = fe;
            ret2.Name = ss + "1";
            return ret2;

        }

        public string getSerialized() {
            string ret = GridSplittered2.getSer((w) => {
                this.writeXml(w);
            });
            return ret;
        }
    }
}
