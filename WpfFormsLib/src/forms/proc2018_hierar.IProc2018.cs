using WpfFormsLib.classes.nabivalka.panelext;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace WpfFormsLib.forms {
    /// <summary>
    /// The IProc2018 part of the hierarchical form: the sections (add, copy, delete, exclude), the
    /// check, going to an error, and the save and load of the document through the section tree.
    /// </summary>
    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018 {

        /// <summary>
        /// Runs the calculation first and returns its errors if there are any; the full check runs
        /// only when the calculation succeeded.
        /// </summary>
        public List<PanelError> control() {
            var res = calc();
            if (res != null && res.Count > 0) return res;
            return control(false);
        }

        /// <summary>
        /// The calculation: the calculated fields through the check-only pass, then the formulas of
        /// the AC fields. Returns null on success and the errors otherwise; a silent run does not
        /// show the page again.
        /// </summary>
        public List<PanelError> calc1(bool silent) {
            var a = control(true);
            if (a != null && a.Count > 0) return a;
            saveCurrentSpravka();
            setAbonentInfo();
            var res = new List<PanelError>();
            var lstTotal = new List<PanelAtrib>();
            procVkladkas(spravka => {
                List<PanelError> res1;
                var t = spravka.getOpenFormulas(out res1);
                if (res1 != null && res1.Count > 0) res.AddRange(res1);
                else lstTotal.AddRange(t);
            });
            var mody = nabi.IsMody;
            var e = new Evaluator2018(this);
            foreach (PanelAtrib pa in lstTotal) {
                if (pa.AC) e.addExpression2018forCalc(pa, pa.FormulaOpen);
            }
            eval(e, res, "calc");
            if (res.Count == 0 && !silent) visualize();
            if (!mody) nabi.setMody(e.WasChange);
            return res.Count == 0 ? null : res;
        }

        public string getFullInfo() {
            return getSimpleModelAsFormattedString();
        }

        /// <summary>
        /// The excluded flags come back with the sections themselves; the tree items take them over.
        /// </summary>
        public void loadExcludedPagesInfo2018(XmlDocument doc) {
            procVkladkas(p => {
                var tvi = p.ParentHierar.ParentTreeViewItem;
                if (tvi != null) (tvi.Header as PanelTreeViewItem).setExclude(p.Excluded);
            });
        }

        public void setFirstTextBoxesRefs2018() {
        }

        /// <summary>
        /// Fills every editable field with a running number that continues across sections,
        /// optionally prefixed with "a".
        /// </summary>
        public void setDigits(bool letters) {
            saveCurrentSpravka();
            int i = 1;
            procVkladkas(p => {
                var atrs = p.getAllAtribsDeep();
                for (int j = 0; j < atrs.Count; j++) {
                    if (PanelLight.isAtribReadOnly(atrs[j])) continue;
                    atrs[j].Value = (letters ? "a" : "") + i.ToString();
                    i++;
                }
            });
            visualize();
        }

        /// <summary>
        /// A section of another page is shown first; the field is then found once that page is
        /// built (visualize1 calls navi with the target kept in peLate).
        /// </summary>
        public void navigateToError(PanelError pe, string pathExt, int i) {
            var tvi = pe.TreeViewItem;
            if (tvi != null && tvi != curTreeViewItem) {
                peLate = pe;
                pathExtLate = pathExt;
                for (ItemsControl item = tvi.Parent as ItemsControl; item is TreeViewItem; item = item.Parent as ItemsControl)
                    (item as TreeViewItem).IsExpanded = true;
                tvi.IsSelected = true;
                return;
            }
            navi(pe, pathExt);
        }

        private void navi(PanelError pe, string pathExt) {
            string path = !string.IsNullOrWhiteSpace(pathExt) ? pathExt : pe.Path;
            if (string.IsNullOrWhiteSpace(path) || gridRight.Children.Count == 0) return;
            var ret = getCurrentPanelMul().findElementByLink("[" + path + "]", this);
            if (ret is FrameworkElement) {
                (ret as FrameworkElement).BringIntoView();
                if (ret is Control) {
                    (ret as Control).Background = engineLib.brushPink;
                    (ret as Control).Focus();
                }
            }
        }

        public virtual void razdelAdd() {
            if (!engineLib.ask("Добавить раздел?"))
                return;
            razdelAddViaNode();
            nabi.setMody(true);
        }

        /// <summary>
        /// Adds a section after the current one and gives it a copy of the current one's content.
        /// </summary>
        public virtual void razdelCopy() {
            if (!engineLib.ask("Копировать раздел?"))
                return;
            saveCurrentSpravka();
            var src = getCurPanelLight();
            razdelAddViaNode();
            var h2 = (lastItem.Header as PanelTreeViewItem).Hierar;
            var copy = src.getClone(listNamespaces);
            copy.Excluded = src.Excluded;
            copy.IndexInParent = h2.Light.IndexInParent;
            copy.ZIndex = h2.Light.ZIndex;
            h2.setNewLight(copy);
            copy.setParentHierar(h2);
            visualize();
            nabi.setMody(true);
        }

        /// <summary>
        /// At least one section of each repeatable tag must remain. The neighbouring section is
        /// shown afterwards.
        /// </summary>
        public void razdelDelete() {
            PanelHierar h = (curTreeViewItem.Header as PanelTreeViewItem).Hierar;
            if (h.razdelExtraData.Contains(PanelHierar.LINK_OPS_TO_PARENT)) h = h.Parent;
            if (h.Parent.getChildsByTagName(h.TagName).Count == 1) {
                engineLib.tell("Нельзя удалить последний множественный раздел");
                return;
            }
            if (!engineLib.ask("Удалить раздел?"))
                return;
            h.Parent.listChildHierarhs.Remove(h);
            var items = h.ParentTreeViewItem != null ? new List<TreeViewItem> { h.ParentTreeViewItem }
                : h.listChildHierarhs.Select(c => c.ParentTreeViewItem).Where(t => t != null).ToList();
            curTreeViewItem = null;
            ItemsControl ic = items[0].Parent as ItemsControl;
            int index = ic.Items.IndexOf(items[0]);
            foreach (var t in items) ic.Items.Remove(t);
            if (ic.Items.Count > 0)
                (ic.Items[Math.Min(index, ic.Items.Count - 1)] as TreeViewItem).IsSelected = true;
            else if (ic is TreeViewItem)
                (ic as TreeViewItem).IsSelected = true;
            nabi.setMody(true);
        }

        public void razdelExclude(bool pressed) {
            if (curTreeViewItem == null) return;
            var pti = curTreeViewItem.Header as PanelTreeViewItem;
            pti.setExclude(pressed);
            OnExcludeRazdel(pti.Hierar, pti);
        }

        private void makeDepends(PanelLight panelLight) {
            panelLight.runThruPanels();
        }

        /// <summary>
        /// The reference events (RefText with a bracketed part) of the saved page run again with the
        /// values just saved.
        /// </summary>
        private void processEventsOfTextBoxes() {
            var light = getCurPanelLight();
            if (light == null) return;
            foreach (var a in light.getAllAtribsDeep()) {
                if (!string.IsNullOrWhiteSpace(a.RefText) && a.RefText.Contains("["))
                    runEventy(a, a.Value);
            }
        }

        /// <summary>
        /// The manager for the form's namespaces: the target namespace under MAD_PREFIX (see
        /// getPathWithPrefix) and the declared ones under their prefixes; null when there are none.
        /// </summary>
        public XmlNamespaceManager getNsm() {
            if (string.IsNullOrWhiteSpace(xmlns) && listNamespaces.Count == 0) return null;
            var nsm = new XmlNamespaceManager(new NameTable());
            if (!string.IsNullOrWhiteSpace(xmlns)) nsm.AddNamespace(MAD_PREFIX, xmlns);
            foreach (var ni in listNamespaces) {
                if (!string.IsNullOrWhiteSpace(ni.prefix)) nsm.AddNamespace(ni.prefix, ni.value);
            }
            return nsm;
        }

        /// <summary>
        /// "Раздел[2]" gives 1: the XPath position counted from 1, as an index counted from 0.
        /// </summary>
        public static int getInd(string s) {
            string inner = s.Substring(s.IndexOf("[")).Trim("[] ".ToCharArray());
            return int.Parse(inner) - 1;
        }

        /// <summary>
        /// Number of the included sections on a path such as *\ЕФС-1\СЗВ\ЗЛ (the first segment is
        /// the model and is dropped).
        /// </summary>
        public int countRazdel(string path) {
            List<string> segs = path.Trim().Split('\\').ToList();
            if (segs[0].Trim().StartsWith("*")) segs.RemoveAt(0);
            var lst = hierarMain.Light.getPanelsByXPathFull(string.Join("\\", segs));
            return lst.Count(p => !p.Excluded);
        }

        public XmlDocument DocPrevLoad() {
            return FormInfo.getPreviosDoc();
        }

        public override Encoding getEncoding() {
            if (string.IsNullOrWhiteSpace(encoding)) return base.getEncoding();
            return Encoding.GetEncoding(encoding);
        }

        private void getAllNodesInHierar(PanelHierar h, List<PanelHierar> res) {
            res.Add(h);
            foreach (var ch in h.listChildHierarhs) getAllNodesInHierar(ch, res);
        }

        /// <summary>
        /// Tags from the root down to the section; sections without a tag have no element of their own.
        /// </summary>
        private string getFullPath(PanelHierar h) {
            var tags = h.getParents().Where(a => !string.IsNullOrWhiteSpace(a.TagName)).Select(a => a.TagName).Reverse();
            return string.Join("/", tags);
        }

        /// <summary>
        /// "/Файл[1]/Документ[1]/Раздел[2]": every step with its position among same-named siblings.
        /// </summary>
        private string FindIndexedXPath(XmlNode node) {
            var sb = new StringBuilder();
            for (XmlNode n = node; n != null && n.NodeType == XmlNodeType.Element; n = n.ParentNode) {
                int pos = 1;
                for (XmlNode s = n.PreviousSibling; s != null; s = s.PreviousSibling) {
                    if (s.NodeType == XmlNodeType.Element && s.Name == n.Name) pos++;
                }
                sb.Insert(0, "/" + n.Name + "[" + pos + "]");
            }
            return sb.ToString();
        }

        /// <summary>
        /// The section at an indexed path; a repeated section that the hierarchy does not have yet
        /// is added after its last sibling of the same tag.
        /// </summary>
        private PanelHierar getDeepHierarhByXpath(PanelHierar root, string xpath) {
            List<string> segs = xpath.Split('/').ToList();
            int ind;
            if (!string.IsNullOrWhiteSpace(root.TagName) && getRazdelWithIndex(segs[0], out ind) == root.TagName)
                segs.RemoveAt(0);
            PanelHierar cur = root;
            foreach (string seg in segs) {
                string tag = getRazdelWithIndex(seg, out ind);
                var same = getTaggedChilds(cur).Where(a => a.TagName == tag).ToList();
                if (same.Count == 0) throw new Exception("не найден раздел " + tag + " в иерархии формы (" + xpath + ")");
                while (same.Count <= ind) {
                    var last = same[same.Count - 1];
                    var copy = createHierarhFromElemNode(last.getNodeElem(), null, null);
                    last.Parent.insertChild(last.Parent.listChildHierarhs.IndexOf(last) + 1, copy);
                    same.Add(copy);
                }
                cur = same[ind];
            }
            return cur;
        }

        /// <summary>
        /// Children that have a tag; the children of a section without a tag stand in its place.
        /// </summary>
        private List<PanelHierar> getTaggedChilds(PanelHierar h) {
            var res = new List<PanelHierar>();
            foreach (var ch in h.listChildHierarhs) {
                if (string.IsNullOrWhiteSpace(ch.TagName)) res.AddRange(getTaggedChilds(ch));
                else res.Add(ch);
            }
            return res;
        }

        /// <summary>
        /// Sections that are tabs of their own (an index in the form), in tab order.
        /// </summary>
        private void getIndexedPanelsFromHierar(PanelHierar h, List<PanelLight> res) {
            var all = new List<PanelHierar>();
            getAllNodesInHierar(h, all);
            res.AddRange(all.Select(a => a.Light).Where(a => a.IndexOfVkladka != -1).OrderBy(a => a.IndexOfVkladka));
        }

        /// <summary>
        /// One panel tree for writing: a copy of the section with copies of its child sections
        /// added under it, so the sections on screen are not changed.
        /// </summary>
        public PanelLight updateLightMain(PanelHierar h, PanelLight parent) {
            var light = h.Light.getClone(listNamespaces);
            light.ZIndex = h.Light.ZIndex;
            light.Excluded = h.Light.Excluded;
            foreach (var ch in h.listChildHierarhs) updateLightMain(ch, light);
            if (parent != null) parent.addPanel(light);
            return light;
        }

        public void writeOneRazdel(string fn, PanelLight light) {
            using (var fs = new FileStream(fn, FileMode.Create)) {
                writeLight(fs, light);
            }
        }

        private void writeLight(Stream targetStream, PanelLight light) {
            light.runThruPanels();
            using (XmlTextWriter w = new XmlTextWriter(targetStream, getEncoding())) {
                w.Formatting = Formatting.Indented;
                w.Indentation = 5;
                w.IndentChar = ' ';
                w.WriteStartDocument();
                light.writeToStream(w, w1 => {
                    if (!string.IsNullOrWhiteSpace(xmlns) && !listNamespaces.Any(a => string.IsNullOrWhiteSpace(a.prefix)))
                        w1.WriteAttributeString("xmlns", xmlns);
                    foreach (var nn in listNamespaces) {
                        if (string.IsNullOrWhiteSpace(nn.prefix)) w1.WriteAttributeString("xmlns", nn.value);
                        else w1.WriteAttributeString("xmlns:" + nn.prefix, nn.value);
                    }
                }, IsDatabaseSaveLoad);
                w.WriteEndDocument();
                w.Flush();
            }
        }

        /// <summary>
        /// The shown section is saved first; the file names of attached files are made before
        /// writing (afterUpload copies the files under them).
        /// </summary>
        public override void createRes1(Stream targetStream, bool isPreview) {
            saveCurrentSpravka();
            lightMain = updateLightMain(hierarMain, null);
            processPureLightMain(lightMain);
            writeLight(targetStream, lightMain);
        }

        /// <summary>
        /// An imported file in an older layout is converted by the form's loader first. The tree
        /// is built again from the loaded sections and its first item shown.
        /// </summary>
        public override void xmlLoadFromDoc(XmlDocument doc) {
            base.xmlLoadFromDoc(doc);
            if (loader != null && IsLoadingExternal) doc = loader.convert(doc, this);
            curTreeViewItem = null;
            xmlLoadFromDoc_HierarForTreeView(hierarMain, doc, tree1, true, -1, false);
            if (tree1.Items.Count > 0) (tree1.Items[0] as TreeViewItem).IsSelected = true;
        }
    }
}
