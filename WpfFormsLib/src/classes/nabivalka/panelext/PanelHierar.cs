/*
 * Models one node of the section tree built from an XML element. The constructor reads layout and
 * loading attributes from that element and links itself to its PanelLight. Nodes are joined
 * through addChildHier or insertChild, which set Parent, and insertChild also renumbers the
 * z-order of siblings that share a tag. Lookups go down by tag name, optionally with a one-based
 * [n] suffix, and by slash or backslash paths built from those names. writeXml writes the tree
 * back out with display names and each light's excluded flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using WpfFormsLib.forms;
using System.Xml.XPath;

namespace WpfFormsLib.classes.nabivalka.panelext {
    public class PanelHierar {
        public const string LINK_OPS_TO_PARENT = "LINK_OPS_TO_PARENT";


        public string ExtraFile, ExtraRoot, razdelExtraData, ExtraPrefix;
        public string SaxonRazdel, PageWidth, RefMarkup;
        /// <summary>
        /// Uses the private constructor, which leaves the XML element, tag and light null; only
        /// setNewLight can attach a light afterwards.
        /// </summary>
        public static PanelHierar create() {
            PanelHierar ph = new PanelHierar();
            return ph;
        }

        /// <summary>
        /// The list runs from this node up to the root, with this node first.
        /// </summary>
        public List<PanelHierar> getParents() {
            List<PanelHierar> lst = new List<PanelHierar>();
            lst.Add(this);
            for (PanelHierar at = Parent; at != null; at = at.Parent) {
                lst.Add(at);

            }
            return lst;
        }

        /// <summary>
        /// -2 marks a node whose element has no index attribute.
        /// </summary>
        public int index = -2;

        private string displayName = "вкладко";
        public List<PanelHierar> listChildHierarhs = new List<PanelHierar>();

        private PanelHierar() {

        }
        public bool IsExpanded { get; set; }

        bool child_exclude,hi;
        XmlNode nodeElem;
        string tag;
        PanelLight light;
        public PanelHierar(PanelLight light1, string tg, XmlNode nodeElem1) {
            nodeElem = nodeElem1;
            razdelExtraData = getStringValueFromNode("razdelExtraData", "");
            // int.Parse throws if the index attribute is present but not an integer.
            index = int.Parse(nodeElem.Attributes["index"]?.Value ?? "-2");
            ExtraFile = getStringValueFromNode("extraFile");
            ExtraRoot = getStringValueFromNode("extraRoot");
            ExtraPrefix = getStringValueFromNode("extraLoadPrefix");
            SaxonRazdel = getStringValueFromNode("saxonRazdel");
            PageWidth = getStringValueFromNode("pagewidth");
            RefMarkup = getStringValueFromNode("refmarkup");
            Transparent = getBoolValueFromNode("transparent");
            IsExpanded = getBoolValueFromNode("expanded");
            child_exclude = getBoolValueFromNode("child_exclude");

            XmlAttribute attHidden = nodeElem.Attributes["hidden"];
            if (attHidden != null) {
                this.hi = bool.Parse(attHidden.Value);
            }
            XmlAttribute attDisplayName = nodeElem.Attributes["display"];
            if (attDisplayName != null) {
                displayName = attDisplayName.Value;
            }
            tag = tg;
            light = light1;
            // The back-link lets the light reach this node, as PanelError does through
            // ParentHierar.
            light.setParentHierar(this);

        }

        private string getStringValueFromNode(string s) {
            return getStringValueFromNode(s, (string)null);
        }
        private string getStringValueFromNode(string s, string def) {
            XmlAttribute attt = nodeElem.Attributes[s];
            if (attt == null) return def;
            return attt.Value;
        }
        /// <summary>
        /// An absent attribute reads as false; a present one goes through bool.Parse, so any value
        /// other than true or false, in any letter case, throws.
        /// </summary>
        private bool getBoolValueFromNode(string s) {
            XmlAttribute attt = nodeElem.Attributes[s];
            if (attt == null) return false;
            bool b = bool.Parse(attt.Value);
            return b;
        }


        public string DisplayName {
            get {
                return displayName;
            }

        }

        public void setDisplayNameManually(string s) {
            displayName = s;
        }

        public XmlNode getNodeElem() {
            return nodeElem;
        }


        public bool Hidden {
            get {
                return hi;
            }
        }

        public string TagName {
            get {
                return tag;
            }
        }

        public PanelLight Light {
            get {
                return light;
            }
        }

        public override string ToString() {
            return this.GetType().Name + "; Tag: " + tag + "; guid: " + gu;
        }
        string gu;
        public void setGuid(string g) {
            gu = g;
        }
        public string guid {
            get {
                return gu;
            }

        }

        /// <summary>
        /// Direct children are added, then every subtree without its own root.
        /// Each node therefore appears once.
        /// </summary>
        public List<PanelHierar> getAllPanelsDeep() {
            List<PanelHierar> lst = new List<PanelHierar>();
            lst.Add(this);
            lst.AddRange(this.listChildHierarhs);
            foreach (PanelHierar p in this.listChildHierarhs) {
                lst.AddRange(p.getAllPanelsDeep().Skip(1));
            }
            return lst;
        }

        public void insertChild(int index, PanelHierar h2) {
            h2.Parent = this;
            listChildHierarhs.Insert(index, h2);
            // The z-index base comes from the inserted node's light, and siblings sharing its tag
            // are renumbered one after another in list order: a base of 5 with three matches gives
            // 5, 6 and 7.
            int startInt = h2.Light.getInitialZindex();
            
            int n = 0;
            string tagColorId = h2.TagName;

            foreach (PanelHierar h in this.listChildHierarhs) {
                if (h.TagName == tagColorId) {
                    h.Light.ZIndex = (startInt + n).ToString();
                    n++;
                }

            }




        }

        public void writeXml(XmlTextWriter w, bool useDisplayName) {
            w.WriteStartElement(this.TagName);
            if (useDisplayName) w.WriteAttributeString("display", this.DisplayName);
            w.WriteAttributeString("excluded", Light.Excluded.ToString());

            // Children are written recursively inside this element, so the output has the same
            // shape as the tree.
            listChildHierarhs.ForEach(delegate (PanelHierar ch) {
                ch.writeXml(w, useDisplayName);


            });

            w.WriteEndElement();
        }

        public void addChildHier(PanelHierar h2) {
            h2.Parent = this;
            listChildHierarhs.Add(h2);
        }

        public PanelHierar Parent { get; set; }

        internal void setNewLight(PanelLight pext) {
            this.light = pext;
        }

        public List<PanelHierar> getChildsByTagName(string tag1) {
            List<PanelHierar> lst = new List<PanelHierar>();
            for (int i = 0; i < listChildHierarhs.Count; i++) {
                if (listChildHierarhs[i].TagName == tag1) {
                    lst.Add(listChildHierarhs[i]);
                }
            }
            return lst;

        }

        public PanelHierar getChildByTagName(string tag1) {

            // The index is one-based: "Row[2]" returns the second child tagged Row and a plain
            // "Row" returns the first; a non-numeric bracket throws from int.Parse.
            int index = 1;
            string tag = tag1;
            if (tag1.Contains("[")) {
                tag = tag1.Substring(0, tag1.IndexOf("["));
                string indexStr = tag1.Substring(tag1.IndexOf("[")).Trim("[]".ToCharArray());
                index = int.Parse(indexStr);
            }
            int n = 1;
            for (int i = 0; i < listChildHierarhs.Count; i++) {
                if (listChildHierarhs[i].TagName == tag) {
                    if (n == index) return listChildHierarhs[i];
                    n++;
                }
            }
            return null;

        }

        public TreeViewItem ParentTreeViewItem { get; set; }


        public bool IsChildExclude { get {
                return child_exclude;
            } }

        public bool Transparent { get; set; }

        public List<PanelHierar> getChildRazdelsByXpath(string p) {
            List<PanelHierar> lst = new List<PanelHierar>();
            // Returns every sibling of the resolved node that has the same tag, the node included,
            // in child order; an unresolved path gives an empty list.
            PanelHierar last = this.getChildRazdelByXpath(p);
            if (last == null) return lst;
            PanelHierar pOwner = last.Parent;
            foreach (PanelHierar p2 in pOwner.listChildHierarhs) {
                if (p2.TagName == last.TagName) lst.Add(p2);
            }
            return lst;

        }


        public PanelHierar getChildRazdelByXpath(string p) {
            string[] arr;
            // Backslash takes precedence: any backslash splits on backslashes only, otherwise
            // slashes are used; each segment may carry an [n] suffix.
            if (p.Contains("\\"))
                arr = p.Split('\\');
            else
                arr = p.Split('/');
            List<string> tags = new List<string>(arr);
            PanelHierar at = this;
            while (tags.Count > 0) {
                at = at.getChildByTagName(tags[0]);
                // The walk ends with null at the first segment that has no matching child.
                if (at == null) return null;
                tags.RemoveAt(0);
            }
            return at;
        }
    }
}
