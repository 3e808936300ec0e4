/*
 * Dialog that edits an XPath through the funcEdit1 control, passing its anchor and cell data in
 * and out, and closes with a true result when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CommonWpfLib.rapid2.forms
{
    public partial class XPathForm : Window
    {
        public XPathForm()
        {
            InitializeComponent();
        }
        public string ParentalAnchor
        {
            get
            {
                return this.funcEdit1.RelativeXPath;
            }
            set
            {
                this.funcEdit1.RelativeXPath=value;
            }
        }
        public rapid.CellInfo CellInfo
        {
            get
            {
                return this.funcEdit1.CellInfo;
            }
            set
            {
                // The setter copies three fields into the editor rather than storing the object,
                // so the getter returns whatever CellInfo the editor reports.
                var ci=value;
                funcEdit1.Text=ci.xPath;
                funcEdit1.XPathFull=ci.xPathFull;
                funcEdit1.Absolute=ci.AbsolutePath;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window opened with ShowDialog, which then returns
            // true.
            this.DialogResult = true;
        }
    }
}
