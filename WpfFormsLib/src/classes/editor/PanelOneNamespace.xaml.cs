/*
 * Edits one namespace entry: the constructor fills the prefix, value and trans text boxes, and the
 * getters read back their current text, including any user edits.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor
{
    public partial class PanelOneNamespace : UserControl
    {
        public PanelOneNamespace(string p,string v,string trans)
        {
            InitializeComponent();
            this.tbPrefix.Text = p;
            this.tbValue.Text = v;
			this.tbTrans.Text = trans;
        }

        internal string getPrefix()
        {
            return tbPrefix.Text;
        }

        internal string getValue()
        {
            return tbValue.Text;
        }

		internal string getTrans()
		{
			return tbTrans.Text; 
		}
		
    }
}
