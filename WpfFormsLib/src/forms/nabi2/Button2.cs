/*
 * Button that carries the XmlNode it was built from, so a click handler can read back which XML
 * element it stands for.
 */
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace WpfFormsLib.forms.nabi2
{
    public class Button2 : Button
    {
        private XmlNode n;

        public void setNode(XmlNode n1)
        {
            n = n1;
        }

        internal XmlNode getNode()
        {
            return n;
        }
    }
}
