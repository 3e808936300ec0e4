/*
 * Holds one cell's settings (parent page name, border thickness, and an XPath anchor) and converts
 * them to text in two separate forms. writeXpathValues and fromXmlNode read and write attributes
 * on a larger XML element, using the names ParentPageName, Thickness, XPath, XPathFull and
 * AbsolutePath. toSerializedString and the string constructor use a standalone element whose
 * attributes are named xPath, xPathFull and AbsolutePath. Neither form carries Row, Column,
 * Selected or Background.
 */
using System.Windows.Media;
using System.Xml;
using CommonLib;
using System.Windows;
using System.Xml.Linq;
using CommonWpfLib.rapid2;

namespace CommonWpfLib.rapid
{
    public class CellInfo
    {
        private string xPathValue;

        /// <summary>
        /// Every instance starts with VisEngine.defaultBackground, including those built by
        /// fromXmlNode and by the string constructor.
        /// </summary>
        public CellInfo()
        {
            Background = VisEngine.defaultBackground;
        }

        public string ParentPageName { get; set; }

        public int Column { get; set; }

        public int Row { get; set; }

        public bool Selected { get; set; }

        public Brush Background { get; set; }

        public string xPath
        {
            get { return xPathValue; }
            set { xPathValue = value; }
        }

        public string xPathFull { get; set; }

        public bool AbsolutePath { get; set; }

        /// <summary>
        /// ParentPageName and Thickness are written independently of each other. The anchor
        /// attributes appear only when xPath is non-blank, and in that case AbsolutePath is written
        /// even when it is false.
        /// </summary>
        public void writeXpathValues(XmlTextWriter w)
        {
            if (!string.IsNullOrWhiteSpace(ParentPageName)) w.WriteAttributeString("ParentPageName", ParentPageName);
            // fromXmlNode reads this text back through Border2.ParseAndSetThickness.
            if (Thick.HasValue) w.WriteAttributeString("Thickness", Thick.ToString());
            if (string.IsNullOrWhiteSpace(xPath)) { return; }

            w.WriteAttributeString("XPath", xPath);
            if (!string.IsNullOrWhiteSpace(xPathFull)) w.WriteAttributeString("XPathFull", xPathFull);
            w.WriteAttributeString("AbsolutePath", AbsolutePath.ToString());
        }

        /// <summary>
        /// XElement.Attribute returns null for a missing name, so a string lacking xPath, xPathFull
        /// or AbsolutePath fails here. bool.Parse also throws on any AbsolutePath text other than
        /// true or false.
        /// </summary>
        public CellInfo(string serializedString) : this()
        {
            XElement xml = XElement.Parse(serializedString);
            xPath = xml.Attribute("xPath").Value;
            xPathFull = xml.Attribute("xPathFull").Value;
            AbsolutePath = bool.Parse(xml.Attribute("AbsolutePath").Value);
        }

        /// <summary>
        /// Returns null when the node has none of ParentPageName, Thickness or XPath. The instance
        /// is created lazily by whichever of these is found first; for example, a node with only
        /// Thickness="1" yields a CellInfo with Thick set and no anchor.
        /// </summary>
        public static CellInfo fromXmlNode(XmlNode node)
        {
            CellInfo result = null;
            string sParentPage = CommonLib.XmlUtils.ReadAttr(node, "ParentPageName", true);
            if (!string.IsNullOrWhiteSpace(sParentPage))
            {
                result = new CellInfo { ParentPageName = sParentPage };
            }
            var thick = CommonLib.XmlUtils.ReadAttr(node, "Thickness", true);
            if (!string.IsNullOrWhiteSpace(thick))
            {
                var th = Border2.ParseAndSetThickness(thick);
                if (result == null) result = new CellInfo() { Thick = th }; else result.Thick = th;
            }

            string xpath = CommonLib.XmlUtils.ReadAttr(node, "XPath", true);
            // Without XPath, any XPathFull or AbsolutePath attribute is ignored.
            if (string.IsNullOrWhiteSpace(xpath)) return result;

            var xpathFull = CommonLib.XmlUtils.ReadAttr(node, "XPathFull", true);
            var absolutePathAtr = CommonLib.XmlUtils.ReadAttr(node, "AbsolutePath", true);
            if (result == null) result = new CellInfo();
            result.xPath = xpath;
            result.xPathFull = xpathFull;
            // A missing AbsolutePath leaves the default false.
            if (!string.IsNullOrWhiteSpace(absolutePathAtr))
                result.AbsolutePath = bool.Parse(absolutePathAtr);
            return result;
        }

        /// <summary>
        /// Толщина границ в ячейке
        /// </summary>
        public System.Windows.Thickness? Thick { get; set; }

        /// <summary>
        /// This is the same non-blank test writeXpathValues uses to decide whether to write the
        /// anchor attributes.
        /// </summary>
        public bool HasAnchor
        {
            get { return !string.IsNullOrWhiteSpace(xPath); }
        }

        /// <summary>
        /// XAttribute rejects a null value, so both xPath and xPathFull must be set before calling
        /// this. The bool is written as "true" or "false", which the string constructor's
        /// bool.Parse accepts.
        /// </summary>
        public string toSerializedString()
        {
            XElement xml = new XElement("myElem",
                new XAttribute("xPath", xPath),
                new XAttribute("xPathFull", xPathFull),
                new XAttribute("AbsolutePath", AbsolutePath)
            );
            return xml.ToString();
        }

        public bool IsHasBorder
        {
            get { return Thick.HasValue; }
        }
    }
}
