// Stand-in for the outside library CUFormGeneratorUtil / CUFormGenLib (not available): the schema tree of the form
// designer. It opens an XSD, shows its elements and attributes, lets them be dragged onto the form, and renders
// a schema item back as XML. Only the members LorveTecLib calls.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using CUFormGenLib.xsd;

namespace CUFormGenLib.xsd
{
    public class XsdSimpleType
    {
        public XmlNode XmlNode { get; set; }
        public List<string> AllowedValues { get; set; } = new List<string>();
    }

    public abstract class XsdElement
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
        public XmlNode XmlNode { get; set; }
    }

    /// <summary>An attribute (a field of the form).</summary>
    public class XsdAttrFieldElement : XsdElement
    {
        public XsdSimpleType SimpleType { get; set; } = new XsdSimpleType();

        public bool isDateField()
        {
            string t = XmlNode.Attributes["type"]?.Value ?? SimpleType.XmlNode?.SelectSingleNode("*[local-name()='restriction']/@base")?.Value ?? "";
            return t.EndsWith(":date") || t.EndsWith("date") && !t.Contains(":");
        }
    }

    /// <summary>An element with content (a table of the form).</summary>
    public class XsdNodeFieldElement : XsdElement
    {
    }

    public class XsdDocument
    {
        public Dictionary<string, XsdSimpleType> NamedXsdTypes { get; } = new Dictionary<string, XsdSimpleType>();
    }
}

namespace CUFormGenLib.xsd.renderers
{
    public class XsdElementTextRenderer
    {
        XsdElement element;
        public XsdElementTextRenderer(XsdElement e) { element = e; }

        /// <summary>The schema item as XML (with the xs prefix, as in the schema).</summary>
        public string renderXmlPreview()
        {
            return element.XmlNode.OuterXml;
        }
    }

    public static class XsdElementRenderersFactory
    {
        public static XsdElementTextRenderer createTextRenderer(XsdElement e)
        {
            return new XsdElementTextRenderer(e);
        }
    }
}

namespace CUFormGeneratorUtil
{
    /// <summary>What a dragged tree item carries.</summary>
    public class TreeNodeXsdElementModel
    {
        public XsdElement SchemaElement { get; set; }
    }

    /// <summary>
    /// The schema tree: a button to open an XSD and the tree of its elements and attributes; an item
    /// can be dragged out as TreeNodeXsdElementModel.
    /// </summary>
    public class XsdParser : UserControl
    {
        public XsdDocument currentDoc { get; private set; } = new XsdDocument();
        TreeView tree = new TreeView();

        public XsdParser()
        {
            var dock = new DockPanel();
            var btn = new Button { Content = "Открыть схему..." };
            btn.Click += (s, e) =>
            {
                var dlg = new Microsoft.Win32.OpenFileDialog { Filter = "XSD|*.xsd" };
                if (dlg.ShowDialog() == true) load(dlg.FileName);
            };
            DockPanel.SetDock(btn, Dock.Top);
            dock.Children.Add(btn);
            dock.Children.Add(tree);
            Content = dock;
            tree.PreviewMouseMove += (s, e) =>
            {
                var item = tree.SelectedItem as TreeViewItem;
                if (e.LeftButton == MouseButtonState.Pressed && item != null && item.Tag is XsdElement)
                    DragDrop.DoDragDrop(tree, new DataObject(typeof(TreeNodeXsdElementModel), new TreeNodeXsdElementModel { SchemaElement = (XsdElement)item.Tag }), DragDropEffects.Copy);
            };
        }

        public void load(string fnXsd)
        {
            var doc = new XmlDocument();
            doc.Load(fnXsd);
            var nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
            currentDoc = new XsdDocument();
            foreach (XmlNode st in doc.DocumentElement.SelectNodes("xs:simpleType[@name]", nsm))
                currentDoc.NamedXsdTypes[st.Attributes["name"].Value] = simpleType(st, nsm);
            tree.Items.Clear();
            foreach (XmlNode el in doc.DocumentElement.SelectNodes("xs:element", nsm))
                tree.Items.Add(item(el, "", nsm));
        }

        XsdSimpleType simpleType(XmlNode st, XmlNamespaceManager nsm)
        {
            return new XsdSimpleType
            {
                XmlNode = st,
                AllowedValues = st.SelectNodes(".//xs:enumeration/@value", nsm).Cast<XmlNode>().Select(a => a.Value).ToList()
            };
        }

        TreeViewItem item(XmlNode n, string parentPath, XmlNamespaceManager nsm)
        {
            string name = n.Attributes["name"]?.Value ?? n.Attributes["ref"]?.Value ?? "";
            string path = parentPath == "" ? name : parentPath + "/" + (n.LocalName == "attribute" ? "@" : "") + name;
            string descr = n.SelectSingleNode("xs:annotation/xs:documentation", nsm)?.InnerText.Trim();
            XsdElement e;
            if (n.LocalName == "attribute" || n.SelectSingleNode(".//xs:attribute|.//xs:element", nsm) == null)
            {
                var a = new XsdAttrFieldElement();
                XmlNode st = n.SelectSingleNode("xs:simpleType", nsm);
                string type = n.Attributes["type"]?.Value;
                if (st != null) a.SimpleType = simpleType(st, nsm);
                else if (type != null && currentDoc.NamedXsdTypes.ContainsKey(type)) a.SimpleType = currentDoc.NamedXsdTypes[type];
                e = a;
            }
            else e = new XsdNodeFieldElement();
            e.Name = name; e.Description = descr; e.Path = path; e.XmlNode = n;
            var tvi = new TreeViewItem { Header = string.IsNullOrEmpty(descr) ? name : name + " - " + descr, Tag = e };
            if (e is XsdNodeFieldElement)
            {
                foreach (XmlNode ch in n.SelectNodes("xs:complexType//xs:attribute|xs:complexType//xs:element", nsm))
                    tvi.Items.Add(item(ch, path, nsm));
            }
            return tvi;
        }

        /// <summary>Selects and shows the tree item of a schema path such as Файл/Документ/@КНД.</summary>
        public void findXPath(string xpath)
        {
            string p = xpath.Trim('/');
            foreach (var tvi in all(tree.Items))
            {
                if ((tvi.Tag as XsdElement)?.Path == p)
                {
                    for (var par = tvi.Parent as TreeViewItem; par != null; par = par.Parent as TreeViewItem) par.IsExpanded = true;
                    tvi.IsSelected = true;
                    tvi.BringIntoView();
                    return;
                }
            }
        }

        IEnumerable<TreeViewItem> all(ItemCollection items)
        {
            foreach (TreeViewItem t in items)
            {
                yield return t;
                foreach (var c in all(t.Items)) yield return c;
            }
        }
    }
}
