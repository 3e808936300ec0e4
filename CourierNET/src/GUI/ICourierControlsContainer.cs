/*
 * Container of data controls: initChildControls and writeXMLForTransport call its init and
 * writeToExternalXML instead of descending into its children.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.VisualComponents;

namespace Courier.NET.GUI
{
    public interface ICourierControlsContainer
    {
        void init(ICourierDocumentBaseForm form);

        string Description { get; set; }

        string ToolTipText { get; set; }

        XmlNode writeToExternalXML(XmlNode parent);
    }
}
