/*
 * Concrete template that supplies UcSvNP as its content and "panel_mamas" as the main panel name,
 * adding data filling and a switch between two PanelMul groups.
 */
using System.Windows.Markup;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Schema;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml.XPath;
using WpfFormsLib.classes;
using WpfFormsLib.templ;

namespace WpfFormsLib.templ {
    public class TemplSvNp : TemplEngine {
        
        protected override FrameworkElement getUserControl() {
            UcSvNP uc1=new UcSvNP();
            return uc1;
        }

        protected override string MainPanelName {
            get {
                return "panel_mamas";
            }
        }

        /// <summary>
        /// Unlike UcSvNP.setData, this sets all four names whatever isUl returns, and the name
        /// lookup also works after getElement has moved the panel.
        /// </summary>
        public void setData(Abonent a) {
            setDataByName("naimOrg", a.NaimOrg);
            setDataByName("fam", a.Fam);
            setDataByName("ima", a.Ima);
            setDataByName("otch", a.Otch);
        }

        public void setUL(bool ul) {

            DependencyObject fe1 = this;
            PanelMul p1fe = (PanelMul)LogicalTreeHelper.FindLogicalNode(fe1, "g1");
            PanelMul p2fe = (PanelMul)LogicalTreeHelper.FindLogicalNode(fe1, "g2");
            // True hides g2 and false hides g1, marking the hidden one Pass; the other panel is
            // left as it is, so an opposite second call leaves both hidden.
            if (ul) {
                p2fe.Visibility = Visibility.Collapsed;
                p2fe.Pass = true;
            } else {
                p1fe.Pass = true;
                p1fe.Visibility = Visibility.Collapsed;
            }
        }
    }
}
