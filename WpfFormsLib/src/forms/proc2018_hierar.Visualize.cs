/*
 * Builds and swaps the right-hand editor panel for the selected section, in either stack mode
 * (radio buttons in stackRazdels) or tree mode (curTreeViewItem), and writes edits back into
 * PanelLight objects. visualize1 rebuilds the panel for a PanelLight and configures the nabi
 * toolbar; the save methods turn the displayed PanelMul back into a new PanelLight and attach it
 * to the same parent hierarchy. createHierarhFromElemNode builds the PanelHierar/PanelLight tree
 * from elem nodes and the tab templates in doc1. procVkladkas walks every light under hierarMain
 * for runExternal and for evaluating conditional-required formulas. gridRight and stackRazdels are
 * created by getScrollWithCentralPanel and getUpperContentPanel, so those must run before any
 * visualize or save call.
 */
using CommonLib;
using CommonWpfLib.rapid2;
using CommonWpfLib.utils;
using Jint;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.panelmu;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using CommonLib.util;
using CommonWpfLib;
using Microsoft.Win32;

namespace WpfFormsLib.forms
{
    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018
    {
        /// <summary>
        /// Collects every PanelMul under uiBase with a non-blank Ref and groups them by Ref. For
        /// each group it finds, in all section lights and their nested panels, those whose NameRef
        /// equals the key. It replaces their child panels carrying that Ref with light panels built
        /// from the group's PanelMuls.
        /// </summary>
        private void runExternal(UIElement uiBase)
        {
            var lst = new List<PanelMul>();
            processPanels(uiBase, p =>
                {
                    if (!string.IsNullOrWhiteSpace(p.Ref))
                    {
                        lst.Add(p);
                    }
                });
            if (lst.Count == 0)
                return;
            // Grouping example: panels p1(Ref A), p2(Ref B), p3(Ref A) give {A: [p1, p3], B:
            // [p2]}, so each Ref is handled once with all of its panels.
            var dicPanels = new Dictionary<string, List<PanelMul>>();
            foreach (var panelMul in lst)
            {
                if (dicPanels.ContainsKey(panelMul.Ref))
                {
                    dicPanels[panelMul.Ref].Add(panelMul);
                }
                else
                {
                    var lst1 = new List<PanelMul> { panelMul };
                    dicPanels.Add(panelMul.Ref, lst1);
                }
            }

            foreach (var kvp in dicPanels)
            {
                // Passing false means lights without a tree item are processed too, so hidden
                // sections also get the replacement panels.
                procVkladkas(false, light =>
                    {
                        var lstPanLight = light.getAllPanelsDeep();
                        // The section's own light is appended so that its NameRef is checked along
                        // with the nested panels.
                        lstPanLight.Add(light);
                        foreach (var panL in lstPanLight)
                        {
                            if (!string.IsNullOrWhiteSpace(panL.NameRef) && panL.NameRef == kvp.Key)
                            {
                                // The position of the first existing link is taken before removal,
                                // so that the replacement panels go back in at that same slot. If
                                // no link matches, they are added at the end.
                                int indexOfFirstSubPanel = panL.listPanels.Count;
                                for (int i = 0; i < panL.listPanels.Count; i++)
                                {
                                    if (panL.listPanels[i].Ref == panL.NameRef)
                                    {
                                        indexOfFirstSubPanel = i;
                                        break;
                                    }
                                }

                                //removing all links with same name
                                while (true)
                                {
                                    bool bBreak = false;
                                    for (int i = 0; i < panL.listPanels.Count; i++)
                                    {
                                        if (panL.listPanels[i].Ref == panL.NameRef)
                                        {
                                            panL.listPanels.RemoveAt(i);
                                            bBreak = true;
                                            break;
                                        }
                                    }

                                    if (!bBreak)
                                    {
                                        break;
                                    }
                                } //removing all links with same name

                                // Each insert goes at the same index and pushes the earlier ones
                                // right, so the group lands in reverse order. With [p1, p3] at
                                // index 2, p1 goes to 2, then p3 goes to 2, which gives p3, p1.
                                foreach (PanelMul pm in kvp.Value)
                                {
                                    var pl = pm.getPanelLight(this);
                                    panL.listPanels.Insert(indexOfFirstSubPanel, pl);
                                }
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Hook used by saveCurrentSpravkaTreeView so derived forms can change how the displayed
        /// PanelMul becomes a PanelLight. By default it delegates to PanelMul.getPanelLight.
        /// </summary>
        protected virtual PanelLight getPanelLightFromHard(PanelMul pm)
        {
            return pm.getPanelLight(this);
        }

        /// <summary>
        /// Saves the tree-mode editor. The displayed PanelMul becomes a new PanelLight, which
        /// replaces the current one both in the parent hierarchy and in the selected tree item. The
        /// method does nothing when no item is selected or gridRight is empty.
        /// </summary>
        public void saveCurrentSpravkaTreeView()
        {
            if (curTreeViewItem == null)
                return;
            if (gridRight.Children.Count == 0)
                return;
            var pm = gridRight.Children[0] as PanelMul;
            var currentLight = (curTreeViewItem.Header as PanelTreeViewItem).Hierar.Light;
            var newPanLight = getPanelLightFromHard(pm);
            // The index among siblings is copied so the replacement light keeps the position of
            // the light it replaces.
            newPanLight.IndexInParent = currentLight.IndexInParent;
            var ph = currentLight.ParentHierar;
            ph.setNewLight(newPanLight);
            newPanLight.setParentHierar(ph);
            (curTreeViewItem.Header as PanelTreeViewItem).Hierar.setNewLight(newPanLight);
            // Runs after the new light is in place, so text box events see the saved state.
            processEventsOfTextBoxes();
        }

        /// <summary>
        /// Stack-mode counterpart of saveCurrentSpravkaTreeView. The new light is stored in the
        /// current radio button's Tag, which getCurPanelLight reads. It expects gridRight's first
        /// child to be the panel of the current section.
        /// </summary>
        private void saveCurrentSpravkaStack()
        {
            if (curRazdelIndex == -1)
                return;
            var pm = gridRight.Children[0] as PanelMul;
            var currentLight = ((RadioButton) stackRazdels.Children[curRazdelIndex]).Tag as PanelLight;
            var newPanLight = pm.getPanelLight(this);
            newPanLight.IndexInParent = currentLight.IndexInParent;
            var ph = currentLight.ParentHierar;
            ph.setNewLight(newPanLight);
            newPanLight.setParentHierar(ph);
            ((RadioButton) stackRazdels.Children[curRazdelIndex]).Tag = newPanLight;
        }

        /// <summary>
        /// Selects a section from its radio button. It records the button's position in
        /// stackRazdels as curRazdelIndex and then rebuilds the right panel for it.
        /// </summary>
        private void activatePersonByRadio(RadioButton rb)
        {
            rb.BringIntoView();
            rb.IsChecked = true;
            curRazdelIndex = stackRazdels.Children.IndexOf(rb);
            visualizeViaStack();
        }

        /// <summary>
        /// Returns the light being edited in the current mode. In stack mode that is the Tag of the
        /// selected radio button; in tree mode it is the selected item's hierarchy light. Returns
        /// null when nothing is selected.
        /// </summary>
        public PanelLight getCurPanelLight()
        {
            if (mode == ModePanels.stack)
            {
                if (curRazdelIndex == -1)
                    return null;
                return ((RadioButton)stackRazdels.Children[curRazdelIndex]).Tag as PanelLight;
            }
            else
            {
                if (curTreeViewItem == null)
                    return null;
                return (curTreeViewItem.Header as PanelTreeViewItem).Hierar.Light;
            }
        }

        /// <summary>
        /// Adds column and row definitions from cols/col and rows/row. Every col needs a w
        /// attribute and every row an h attribute. The mw attribute on a col is optional and sets
        /// MinWidth.
        /// </summary>
        private void colsAndRows(XmlNode n, Grid g)
        {
            XmlNodeList lstCol = n.SelectNodes("cols/col");
            XmlNodeList lstRow = n.SelectNodes("rows/row");
            foreach (XmlNode nodeCol in lstCol)
            {
                var cd = new ColumnDefinition();
                string val = nodeCol.Attributes["w"].Value;
                cd.Width = CommonWpfLib.rapid2.Grid2.getGridLengthValue(val);
                var attr = nodeCol.Attributes["mw"];
                if (attr != null)
                    cd.MinWidth = CommonUtils.getDoubleFromAnyCulture(attr.Value);

                g.ColumnDefinitions.Add(cd);
            }
            foreach (XmlNode nodeRow in lstRow)
            {
                var rd = new RowDefinition();
                string val = nodeRow.Attributes["h"].Value;
                rd.Height = CommonWpfLib.rapid2.Grid2.getGridLengthValue(val);
                g.RowDefinitions.Add(rd);
            }
        }

        /// <summary>
        /// Maps an XML element name to a new panel by comparing it with the WPF type names. Any
        /// name other than WrapPanel, StackPanel or Grid throws.
        /// </summary>
        private Panel getPanelByName(string s)
        {
            if (s == typeof(WrapPanel).Name)
            {
                return new WrapPanel();
            }
            else if (s == typeof(StackPanel).Name)
            {
                return new StackPanel();
            }
            else if (s == typeof(Grid).Name)
            {
                return new Grid();
            }
            else throw new Exception("неизвестный тип панели: " + s);
        }

        /// <summary>
        /// Returns the attribute value, or null when the attribute is absent.
        /// </summary>
        private static string getVal(XmlNode n, string v)
        {
            if (n.Attributes[v] != null)
            {
                return n.Attributes[v].Value;
            }
            else return null;
        }


        /// <summary>
        /// The long attribute name wins over its short form (HorizontalAlignment over ha,
        /// VerticalAlignment over va). When neither is present, the panel keeps its default
        /// alignment.
        /// </summary>
        public static void readPanelAlignment(XmlNode n, Panel p)
        {
            string hridroza = getVal(n, "HorizontalAlignment");
            if (hridroza == null)
                hridroza = getVal(n, "ha");
            if (hridroza != null)
            {
                HorizontalAlignment oHA = CommonWpfLib.utils.CommonHelper.horizontalAlignmentParse(hridroza);
                p.HorizontalAlignment = oHA;
            }
            string svridroza = getVal(n, "VerticalAlignment");
            if (svridroza == null)
                svridroza = getVal(n, "va");
            if (svridroza != null)
            {
                VerticalAlignment oVA = CommonWpfLib.utils.CommonHelper.verticalAlignmentParse(svridroza);
                p.VerticalAlignment = oVA;
            }
        }

        /// <summary>
        /// Builds a Grid from a layout node and returns null for a null node. The node must have an
        /// elems child. For each element, its first child names the panel type and supplies its
        /// alignment, and the children of that child become the controls. Nested GridSplittered2
        /// nodes recurse, ComboBoxFake nodes add nothing, and any other name is created through
        /// engineEdit.getIFake and initialised from its XML.
        /// </summary>
        private Grid getGrid(XmlNode n)
        {

            if (n == null)
                return null;

            var gr = new Grid();

            colsAndRows(n, gr);

            XmlNode nElems = n.SelectSingleNode("elems");
            foreach (XmlNode nodeElem in nElems.ChildNodes)
            {
                var b = new Border();
                XmlNode nStackF = nodeElem.ChildNodes[0];
                Panel el = getPanelByName(nStackF.Name);
                readPanelAlignment(nStackF, el);
                b.Child = el;
                foreach (XmlNode ntb in nStackF.ChildNodes)
                {
                    if (ntb.Name == "ComboBoxFake")
                    {
                    }
                    else
                    {
                        FrameworkElement el_ntb = null;
                        if (ntb.Name == typeof(GridSplittered2).Name)
                        {
                            el_ntb = getGrid(ntb);
                        }
                        else
                        {
                            IFake ifk = engineEdit.getIFake(ntb.Name);
                            ifk.initFromXml(ntb);
                            el_ntb = ifk as FrameworkElement;
                        }
                        el.Children.Add(el_ntb);
                    }
                }

                // Cell coordinates c and r are required integers; the spans rs and cs default to 1
                // when absent.
                int c = int.Parse(nodeElem.Attributes["c"].Value);
                int r = int.Parse(nodeElem.Attributes["r"].Value);
                int cs = 1;
                int rs = 1;
                if (nodeElem.Attributes["rs"] != null)
                    rs = int.Parse(nodeElem.Attributes["rs"].Value);
                if (nodeElem.Attributes["cs"] != null)
                    cs = int.Parse(nodeElem.Attributes["cs"].Value);
            }

            return gr;

        }

        /// <summary>
        /// Converts with the invariant culture, so the result does not depend on the user's locale.
        /// For example, "Auto" becomes an auto length, "2*" becomes 2 star and "100" becomes 100
        /// pixels.
        /// </summary>
        private GridLength getLength(XmlAttribute a)
        {
            string s = a.Value;
            var converter = new GridLengthConverter();
            object ob = converter.ConvertFromInvariantString(s);
            return (GridLength)ob;
        }

        /// <summary>
        /// Same mapping as getPanelByName, but compared against literal tag names.
        /// </summary>
        private Panel getPanelByTagName(string n)
        {
            if (n == "WrapPanel")
                return new WrapPanel();
            else if (n == "StackPanel")
                return new StackPanel();
            else if (n == "Grid")
                return new Grid();
            else throw new Exception("неизвестный тип панели: " + n);
        }

        /// <summary>
        /// Builds the 2021-style panel: a Grid with rows from h and columns from w. Every col must
        /// also carry mw, because it is parsed unconditionally. Each elems/Border must contain an
        /// element child with a known panel name, or getPanelByTagName throws. The grid is wrapped
        /// in a PanelMul.
        /// </summary>
        private Border getPanelMul2021(XmlNode nodeGrid2)
        {
            Grid gr = new Grid();
            XmlNodeList lstCols = nodeGrid2.SelectNodes("cols/col");
            XmlNodeList lstRows = nodeGrid2.SelectNodes("rows/row");
            foreach (XmlNode nr in lstRows)
            {
                XmlAttribute hh = nr.Attributes["h"];
                GridLength gl = getLength(hh);
                gr.RowDefinitions.Add(new RowDefinition { Height = gl });
            }
            foreach (XmlNode nc in lstCols)
            {
                XmlAttribute ww = nc.Attributes["w"];
                GridLength gl = getLength(ww);
                XmlAttribute mw = nc.Attributes["mw"];
                double minw = CommonUtils.getDoubleFromAnyCulture(mw.Value);
                gr.ColumnDefinitions.Add(new ColumnDefinition { Width = gl, MinWidth = minw });
            }
            XmlNodeList lstBorders = nodeGrid2.SelectNodes("elems/Border");
            foreach (XmlNode nBorder in lstBorders)
            {
                XmlNode nWrapPan = null;
                foreach (XmlNode nd in nBorder.ChildNodes)
                {
                    if (nd.NodeType == XmlNodeType.Element)
                    {
                        nWrapPan = nd;
                        break;
                    }
                }
                Panel pan = getPanelByTagName(nWrapPan.Name);
            }

            Border BottomTempl;

            XmlAttribute tagNameAttrib = nodeGrid2.Attributes["TagName"];
            // Without a TagName, the result is a PanelMul that is not given the grid node.
            if (tagNameAttrib == null)
            {
                BottomTempl = new PanelMul();
            }
            else
            {
                PanelMul uc = new PanelMul();
                uc.setGridNode(nodeGrid2);
                BottomTempl = uc;
            }

            BottomTempl.Child = gr;
            return BottomTempl;
        }

        /// <summary>
        /// Replaces gridRight's content with a fresh PanelMul built from the current light's CU
        /// node, and returns it. It uses addClearSpravka1 unless IsVisualize2021 is set. A current
        /// light must exist.
        /// </summary>
        protected PanelMul addClearSpravka()
        {
            if (!IsVisualize2021)
            {
                return addClearSpravka1();
            }
            var lp = getCurPanelLight();
            var gr2 = lp.getCUnode();
            var p1 = getPanelMul2021(gr2);
            var pm = p1 as PanelMul;

            gridRight.Children.Clear();
            gridRight.Children.Add(pm);
            return pm;
        }

        /// <summary>
        /// A blank TagName is set to "1" so getElement runs with a non-blank one. The resulting
        /// PanelMul's TagName is then reset to null, so it matches the blank source.
        /// </summary>
        private PanelMul addClearSpravka1()
        {
            var f1 = new GridSplittered2();
            var l1 = getCurPanelLight();
            var x1 = l1.getCUnode();
            f1.initFromXml(x1);
            bool bEmptyTagName = false;
            if (string.IsNullOrWhiteSpace(f1.TagName))
            {
                bEmptyTagName = true;
                f1.TagName = "1";
            }
            var fe = f1.getElement(this);
            PanelMul uc = fe as PanelMul;
            if (bEmptyTagName)
                uc.TagName = null;

            gridRight.Children.Clear();
            gridRight.Children.Add(uc);
            return uc;
        }

        /// <summary>
        /// Returns gridRight's first child as a PanelMul. It expects gridRight to hold at least one
        /// child.
        /// </summary>
        protected PanelMul getCurrentPanelMul()
        {
            return gridRight.Children[0] as PanelMul;
        }

        /// <summary>
        /// Returns true for every panel, so the section delete button depends only on IsClonable.
        /// </summary>
        private bool isPanelNotLast(PanelLight current)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the editor through the path that matches the current mode.
        /// </summary>
        private PanelMul visualize()
        {
            if (mode == ModePanels.stack)
                return visualizeViaStack();
            else
                return visualizeViaTree();
        }

        /// <summary>
        /// Returns null when no radio button is selected.
        /// </summary>
        private PanelMul visualizeViaStack()
        {
            if (curRazdelIndex == -1)
                return null;
            var curPan = getCurPanelLight();
            return visualize1(curPan);

        }

        /// <summary>
        /// Sets the editor width before building the panel. The default is 800, and a hierarchy's
        /// PageWidth overrides it only if it parses (current culture) and is at least 500. For
        /// example, "650" gives 650, while "300" or "abc" gives 800.
        /// </summary>
        protected PanelMul visualizeViaTree()
        {
            if (curTreeViewItem == null)
                return null;
            PanelHierar curHierar = (curTreeViewItem.Header as PanelTreeViewItem).Hierar;
			gridRight.Width = 800;
			double width;
			if (!string.IsNullOrWhiteSpace(curHierar.PageWidth) && double.TryParse(curHierar.PageWidth, out width))
			{
				if (width >= 500)
					gridRight.Width = width;
			}
            PanelLight curPan = curHierar.Light;
            return visualize1(curPan);
        }

        private void visualize2018(PanelLight current)
        {
        }

		/// <summary>
		/// Rebuilds the editor for a light. It clears gridRight, resets the scroll position, sets
		/// the toolbar buttons from the light's flags, wires handlers, fills the panel from the
		/// light, then adds barcodes and tab order. Any exception is shown through engineLib.tell,
		/// and the method then returns null.
		/// </summary>
		protected virtual PanelMul visualize1(PanelLight current)
		{
			try
			{
				// The modified flag is read before the rebuild. If it was false, it is cleared at
				// the end, so changes made while building the controls do not count as user edits.
				bool isMody0 = nabi.IsMody;
				beforeVisualize(current);
				visualize2018(current);
				PanelMul uc = addClearSpravka();
				(scroll1 as ScrollViewer).ScrollToHome();
				dock.setPanelMul(uc);
				var lstAtribs = current.getAllAtribsDeep();
				nabi.setEnableRazdelCopy(current.IsClonable);
				nabi.setEnableRazdelAdd(current.IsClonable);
				nabi.setEnableRazdelDelete(current.IsClonable && isPanelNotLast(current));
				nabi.setRazdelExcludeButtVisible(true);
				nabi.setRazdelExcludeButtEnabled(current.IsExcludable);
				nabi.setRazdelExcludeButtPressed(current.Excluded);
				var isSortButtVisible = this.isSortButtVisible(current);
				var sortTip = getTooltipForSortButton();
				nabi.setSortButtVisible(isSortButtVisible, sortTip);
				// In stack mode, the exclude button's visibility follows IsExcludable, overriding
				// the earlier true.
				if (mode == ModePanels.stack)
					nabi.setRazdelExcludeButtVisible(current.IsExcludable);
				// Block-level buttons are disabled each time a section is shown.
				nabi.setEnableBlockAdd(false);
				nabi.setEnableBlockCopy(false);
				nabi.setEnableBlockDelete(false);
				nabi.setEnableBlockDisable(false);
				setHandlers(uc);

				uc.initFromPanelLight(current, this);

				TextBox1 tb100 = null;
				var lstChildren = uc.getAllChild(false);
				var lstTextBoxes = lstChildren.Where(aa => aa is TextBox1).ToList();
				// Each text box gets its handlers and an immediate checkAndRed pass. Each nested
				// PanelMul is un-highlighted and wired to the toolbar click handler, as the root
				// panel is below.
				processElements(uc, u =>
					{
						if (u is TextBox1)
						{
							var tb = u as TextBox1;
							if (tb.Id == "СуммаВыплат100")
								tb100 = tb;
							setHandlersTextBox(u as TextBox1);
							tb.checkAndRed();
						}
						if (u is PanelMul)
						{
							(u as PanelMul).highlight(false);
							nabi.setClickHandler(u as PanelMul);
						}
					});
				createBarcodes(uc);
				nabi.setClickHandler(uc);

				var grid = uc.Child as Grid;
				setTabIndicesToGrid(grid); 
				// A navigation queued in peLate runs once the panel exists. It is then cleared so
				// it does not repeat on the next rebuild.
				if (peLate != null)
				{
					navi(peLate, pathExtLate);
					peLate = null;
					pathExtLate = null;
				}
				if (!isMody0)
					nabi.setMody(false);
				nabi.resetJsFields();
				afterVisualize(current);
				return uc;
			}
			catch (Exception e)
			{
				engineLib.tell(e.ToString());
				return null;
			}
		}

        /// <summary>
        /// Hook run before the panel is rebuilt; it does nothing by default.
        /// </summary>
        protected virtual void beforeVisualize(PanelLight current)
        {
        }

        /// <summary>
        /// Hook for the sort button tooltip; the default is null.
        /// </summary>
        protected virtual string getTooltipForSortButton()
        {
            return null;
        }

        /// <summary>
        /// Hook for the sort button visibility; by default the button is hidden.
        /// </summary>
        protected virtual bool isSortButtVisible(PanelLight light)
        {
            return false;
        }

        /// <summary>
        /// Creates a section tab: a radio button showing the text plus a 15x15 icon. The icon is
        /// visible only when the light is excluded. The light goes into Tag, which getCurPanelLight
        /// and saveCurrentSpravkaStack read, and clicks go to person_Click.
        /// </summary>
        private RadioButton getNewRadio(PanelLight light, string text1)
        {
            var arrS = text1;
            var lbl = new RadioButton();
            var img = PanelNabivalka.getImagePng("agt_action_fail");
            img.Width = 15;
            img.Height = 15;
            img.Visibility = System.Windows.Visibility.Hidden;
            img.Margin = new Thickness(3, 0, 0, 0);
            var wrapPan = new WrapPanel();
            wrapPan.Children.Add(new TextBlock { Text = arrS });
            wrapPan.Children.Add(img);
            lbl.Content = wrapPan;
            object x = engineLib.getResource("radio_tab");
            lbl.Template = x as ControlTemplate;
            lbl.Click += person_Click;
            if (light.Excluded)
                img.Visibility = System.Windows.Visibility.Visible;
            lbl.Tag = light;
            return lbl;
        }

        /// <summary>
        /// Recursively builds a PanelHierar for an elem node. Every light is added to list1 when it
        /// is given. Lights whose index attribute is present and not "-1" get a tab index and are
        /// also added to listInd. The guid attribute is required and must match a tabs/tab in doc1,
        /// whose GridSplittered2 node becomes the light's template and CU node.
        /// </summary>
        protected PanelHierar createHierarhFromElemNode(XmlNode nElem, List<PanelLight> list1 = null, List<PanelLight> listInd = null)
        {
            var pl = new PanelLight(this);
            if (list1 != null)
                list1.Add(pl);
            if (nElem.Attributes["index"] != null && nElem.Attributes["index"].Value != "-1")
            {
                pl.setIndexOfVkladka(nElem.Attributes["index"].Value);
                if (listInd != null)
                    listInd.Add(pl);
            }
            string guidPath = nElem.Attributes["guid"].Value;
            // A non-blank refmarkup overrides the guid attribute with the guid of the element it
            // points to.
            if (nElem.Attributes["refmarkup"] != null && !string.IsNullOrWhiteSpace(nElem.Attributes["refmarkup"].Value))
            {
                guidPath = findGuidByRefmarkup(nElem, nElem.Attributes["refmarkup"].Value);
            }
            var tagAttrib = nElem.Attributes["tag"];
            string tag = null;
            // A missing or blank tag attribute both become a null tag.
            if (tagAttrib != null)
            {
                tag = tagAttrib.Value;
                if (string.IsNullOrWhiteSpace(tag))
                    tag = null;
            }
            var hi = new PanelHierar(pl, tag, nElem);
            hi.setGuid(guidPath);
            var pathDoc2 = $"tabs/tab[@guid='{guidPath}']";
            var n77 = doc1.DocumentElement.SelectSingleNode(pathDoc2);
			var gr21 = n77.SelectSingleNode("GridSplittered2");
            pl.loadStructureCuTemplate(gr21);
			if (!string.IsNullOrWhiteSpace(pl.CondiExcludePath))
			{
				var descedant = pl.getDescedant();
			}
            pl.setCUnode(gr21);

            // Child elem nodes become child hierarchies in document order, and they share the same
            // lists.
            var lstE = nElem.SelectNodes("elem");
            for (int i = 0; i < lstE.Count; i++)
            {
                var nn = lstE[i];
				var ph = createHierarhFromElemNode(nn, list1, listInd);
				hi.addChildHier(ph);
			}

            return hi;
        }

	

        private string findGuidByRefmarkup(XmlNode nElem, string textOfRef)
        {
            var descedant = nElem.OwnerDocument.DocumentElement.SelectSingleNode("editor2/elem");
            string[] arrS = textOfRef.Split('\\');
            var lstRef = arrS.Select(a => a.Trim()).ToList();
            lstRef.RemoveAt(0); //удаляем класс модели
            while (lstRef.Count > 0)
            {
                descedant = descedant.SelectSingleNode(string.Format("elem[@tag='{0}']", lstRef[0]));
                lstRef.RemoveAt(0);
            }
            return descedant.Attributes["guid"].Value;
        }

		/// <summary>
		/// Flat variant of createHierarhFromElemNode. It builds only nested PanelLights, with no
		/// PanelHierar, tag or refmarkup handling. Both lists must be non-null.
		/// </summary>
		private PanelLight getLightPanelFromElem1(XmlNode nElem, List<PanelLight> list1, List<PanelLight> listInd)
		{
		    var pl = new PanelLight(this);
		    list1.Add(pl);
		    if (nElem.Attributes["index"] != null && nElem.Attributes["index"].Value != "-1")
		    {
		        pl.setIndexOfVkladka(nElem.Attributes["index"].Value);
		        listInd.Add(pl);
		    }
		    string guid = nElem.Attributes["guid"].Value;
		    var pathDoc2 = $"tabs/tab[@guid='{guid}']";
		    var n77 = doc1.DocumentElement.SelectSingleNode(pathDoc2);
		    var gr21 = n77.SelectSingleNode("GridSplittered2");
		    pl.loadStructureCuTemplate(gr21);
		    pl.setCUnode(gr21);
		    var lstE = nElem.SelectNodes("elem");
		    foreach (XmlNode nn in lstE)
		    {
		        var ph = getLightPanelFromElem1(nn, list1, listInd);
		        pl.addPanel(ph);
		    }

		    return pl;
		}

        /// <summary>
        /// Creates gridRight inside a ScrollViewer with automatic horizontal scrolling. It must run
        /// before any visualize or save call, since those read gridRight.
        /// </summary>
        private FrameworkElement getScrollWithCentralPanel()
        {
            gridRight = new Grid();
            gridRight.Background = Brushes.White;
            var sv1 = new ScrollViewer();
            sv1.Content = gridRight;
            sv1.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto;
            gridRight.Margin = new Thickness(0, 5, 0, 5);
            return sv1;
        }

        /// <summary>
        /// Creates stackRazdels as a horizontal strip of tabs. The strip cannot scroll vertically,
        /// and its horizontal scroll bar is hidden.
        /// </summary>
        private FrameworkElement getUpperContentPanel()
        {
            var scv = new ScrollViewer();
            scv.VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Disabled;
            scv.HorizontalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Hidden;
            stackRazdels = new StackPanel();
            stackRazdels.Orientation = System.Windows.Controls.Orientation.Horizontal;
            scv.Content = stackRazdels;
            {
                // Two columns and two rows: the bottom-line border and the tab scroller share cell
                // 0,0. The WrapPanel sits in the auto-width second column.
                var gr = new Grid();
                gr.ColumnDefinitions.Add(new ColumnDefinition());
                gr.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto), });
                gr.RowDefinitions.Add(new RowDefinition());
                gr.RowDefinitions.Add(new RowDefinition());

                var border1 = new Border();
                border1.BorderBrush = System.Windows.Media.Brushes.Black;
                border1.BorderThickness = new Thickness(0, 0, 0, 1);
                gr.Children.Add(border1);
                gr.Children.Add(scv);
                var wr = new WrapPanel();
                Grid.SetColumn(wr, 1);
                gr.Children.Add(wr);
                return gr;
            }
        }

        /// <summary>
        /// Returns the light of the first tree item, or null when the tree is empty.
        /// </summary>
        public PanelLight getFirstPanel()
        {
            if (tree1.Items.Count == 0)
                return null;
            var p = tree1.Items[0] as TreeViewItem;
            var ln = (p.Header as PanelTreeViewItem).Hierar.Light;
            return ln;
        }

        /// <summary>
        /// Collects lights in pre-order (parent before children). As a side effect, it resets each
        /// light's manual pass condition to false.
        /// </summary>
        private void getLights(PanelHierar h, List<PanelLight> lst)
        {
            lst.Add(h.Light);
            h.Light.setManualPassCondition(false);
            foreach (PanelHierar ph in h.listChildHierarhs)
            {
                getLights(ph, lst);
            }
        }

        /// <summary>
        /// This overload passes true, so sections without a tree item are skipped.
        /// </summary>
        protected void procVkladkas(Action<PanelLight> act)
        {
            procVkladkas(true, act);
        }

		/// <summary>
		/// Runs act on every light under hierarMain. When passHiddenRazdels is true, lights whose
		/// hierarchy has no ParentTreeViewItem are skipped.
		/// </summary>
		protected void procVkladkas(bool passHiddenRazdels, Action<PanelLight> act)
		{
			var lstPanels = new List<PanelLight>();
			getLights(hierarMain, lstPanels);
			for (int i = 0; i < lstPanels.Count; i++)
			{
				var pl = lstPanels[i];
                var tvi = pl.ParentHierar.ParentTreeViewItem;
			    if (tvi==null && passHiddenRazdels)
			    {
			        continue;
			    }
				act.Invoke(lstPanels[i]);
			}
		}

		/// <summary>
		/// Recomputes conditional-required flags for visible sections. A light that reports errors
		/// adds them to res, and its conditions are left out. Conditions of sharp type are queued
		/// on an Evaluator2018 and evaluated together at the end. The others are JavaScript, run in
		/// one shared Jint engine.
		/// </summary>
		private void setCondiReqPanelsAndAtribs(List<PanelError> res, string prev)
        {
            var listTotalCondiReq = new List<CondiReqWrapper>();
            procVkladkas(light =>
            {
                List<PanelError> lstErr;
                var oth = light.getOpenCondiReqPanelsAndAtribs(out lstErr);
                if (lstErr != null && lstErr.Count > 0)
                {
                    res.AddRange(lstErr);
                }
                else
                    listTotalCondiReq.AddRange(oth);
            });
            var engine = new Engine();
            var ev = new Evaluator2018(this);
            foreach (var item in listTotalCondiReq)
            {
                if (item.codeType == CondiReqType.sharp)
                {
                    ev.addExpression2018CR(item.condiReq, item.condiReq.FormulaOpenCR);
                }
                else
                {
                    // A formula carrying the hasExcludedParent marker (including its leading
                    // space) is not evaluated; the item becomes not required.
                    if (item.condiReq.FormulaOpenCR.Contains(" /*hasExcludedParent*/"))
                    {
                        item.condiReq.Required = false;
                        if (item.condiReq is PanelLight)
                        {
                            (item.condiReq as PanelLight).CondiReqNeed = false;
                        }
                    }
                    else
                    {
                        // The prev script is prepended with no separator. For example, prev "var
                        // x=1;" and formula "x==1" give "var x=1;x==1", so prev must end in a way
                        // that keeps the joined text valid.
                        bool r = getJintBool(engine, prev + item.condiReq.FormulaOpenCR);
                        item.condiReq.Required = r;
                        if (item.condiReq is PanelLight)
                        {
                            (item.condiReq as PanelLight).CondiReqNeed = r;
                        }
                        
                    }
                }
            }
            // The queued C# conditions are evaluated here, with results and errors going to res
            // under the "condiReq" label.
            eval(ev, res, "condiReq");
        }
    }
}
