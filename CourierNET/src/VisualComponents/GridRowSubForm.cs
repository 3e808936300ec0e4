/*
 * Writes the form's top-level controls into a caller-supplied XML node and loads through the base
 * loader.
 */
using System.Windows.Forms;
using System.Xml;

using Courier.NET.GUI;

namespace Courier.NET.VisualComponents
{
    public class GridRowSubForm : CourierDocumentBaseForm
    {
        public virtual XmlNode generateXmlForTransport(XmlNode parent)
        {
            // A container is checked first so it writes its own children; controls implementing
            // neither interface are skipped.
            foreach (Control ctrl in this.Controls)
                if (ctrl is ICourierControlsContainer)
                    (ctrl as ICourierControlsContainer).writeToExternalXML(parent);
                else if (ctrl is ICourierVisualComponent)
                    (ctrl as ICourierVisualComponent).writeToExternalXML(parent);
            return parent;
        }

        public virtual void loadFromXMLNoGUI(XmlNode docNode)
        {
            loadFromXML(docNode);
        }
    }
}
