using System;
using System.Windows;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;
using System.Windows.Documents;
using System.Windows.Controls;
using CommonWpfLib.utils;
using WpfFormsEditor.classes;
using System.Windows.Media;

namespace WpfFormsLib.classes.fake.boxes {
    /// <summary>
    /// Editor placeholder for a template, with no runtime control: getElem returns null. A
    /// right-aligned "go" link opens the template named by TagName in the enclosing
    /// EditorPanel2018. The label gets " (MUL)" when Descr contains MULTY_FOR_TEMPLATE.
    /// </summary>
    public class TemplateFake : AttribFakeGeneric {

        public TemplateFake() {
            Hyperlink hl = new Hyperlink(new Run("go"));
            hl.Click += Hl_Click;
            TextBlock tb = new TextBlock();
            
            tb.Margin = new Thickness(0, 0, 0, 0);
            tb.Inlines.Add(hl);
            tb.HorizontalAlignment = HorizontalAlignment.Right;
            // The link block replaces whatever Child the base had set.
            Child = tb;
        }

        protected override string getTextovkaForFakeAtrib() {
            string go = base.getTextovkaForFakeAtrib();
            string multyMark = "";
            if (Descr != null && Descr.Contains("MULTY_FOR_TEMPLATE")) {
                multyMark = " (MUL)";
            }
            return go+multyMark;
        }

        private void Hl_Click(object sender, RoutedEventArgs e) {
            // Looks up the editor panel at click time, so the link only works while this element
            // sits inside an EditorPanel2018.
            EditorPanel2018 ep = (EditorPanel2018)CommonHelper.getAncestorByType(typeof(EditorPanel2018), this);
            ep.selectTemplate(TagName,this);
        }

        protected override FrameworkElement getElem(FormProcGeneric proc) {
            return null;
        }

        protected override Brush getInactiveBrush() {
            return Brushes.Red;
        }
    }
}
