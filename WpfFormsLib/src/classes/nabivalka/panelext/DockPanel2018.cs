/*
 * A WPF DockPanel that holds one PanelMul reference, which it exposes through IContainer2018 with
 * setPanelMul and getPanelMul.
 */
namespace WpfFormsLib.classes.nabivalka.panelext
{
    public class DockPanel2018 : System.Windows.Controls.DockPanel, WpfFormsLib.classes.nabivalka.panelext.IContainer2018
    {
        PanelMul p;
        public PanelMul getPanelMul()
        {
            return p;
        }
        public void setPanelMul(PanelMul p1)
        {
            p = p1;
        }
      
    }
}
