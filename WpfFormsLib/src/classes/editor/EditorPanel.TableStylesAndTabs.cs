/*
 * Part of the form-layout editor panel that manages table styles, tabs and the link between tables
 * and an XSD schema. Table styles live in listTableStyles and are edited through the style panel;
 * reloadTableStyles refreshes the list box after a change, and most edits call setMody(true) to
 * mark the form as modified. For the schema, getAllNodesFromScheme turns every xs:element into a
 * slash path and caches the result in mapNodes. getNameRefsMap and getParentsOfGrid build a grid's
 * own path from its tagged ancestors, following Ref jumps between grids. getPropsOfOneTableFromXsd
 * then matches that path against the schema keys by suffix.
 */
using CommonLib;
using CommonLib.SmartEnum;
using CommonLib.XSD.classes;
using CommonLib.XSD.forms;
using CommonWpfLib;
using CommonWpfLib.compo;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using CommonWpfLib.xsl;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;
using WpfFormsEditor.classes;
using WpfFormsEditor.compo;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Панель с функционалом редактирования макета формы
    /// </summary>
    public partial class EditorPanel : System.Windows.Controls.UserControl, IEditorPanel
	{
        /// <summary>
        /// For each excludable GridSplittered2, a grid that sits directly in a StackPanel whose
        /// parent is a ScrollViewer becomes non-selectable, and any other becomes selectable. x
        /// counts the grids made selectable and y the others. Only x decides whether the form is
        /// marked modified, and both counts are shown.
        /// </summary>
        private void btnSetSelectabling_Click(object sender, RoutedEventArgs e)
		{
			int x = 0;
            int y = 0;
            processElements((UIElement u) =>
            {
                if (u is GridSplittered2)
                {
                    GridSplittered2 b = (u as GridSplittered2);
                    if (b.IsExcludable)
                    {
                        if (b.Parent is StackPanel && ((b.Parent as StackPanel).Parent is ScrollViewer))
                        {
                            b.IsSelectable = false;
                            y++;
                        }
                        else
                        {
                            b.IsSelectable = true;
                            x++;
                        }
                    }
                }
            });
			if(x > 0) setMody(true);
			engineLib.tell("проставлено: " + x + ", " + y);
		}

        /// <summary>
        /// Single access point to the style editor panel, used by every readDataFromPanel call
        /// below.
        /// </summary>
        private TableStylePanel getTableStylePanel()
        { return pTabStyle1; }

        /// <summary>
        /// With no style selected this falls through to the save-as dialog, which creates a new
        /// style. Otherwise the selected style is overwritten from the panel. readDataFromPanel
        /// returns null on success or error text on failure.
        /// </summary>
        private void saveTableStyle_Click(object sender, RoutedEventArgs e)
		{
			if (listBoxTableStyle.SelectedItem == null)
			{
				saveAsTableStyle(null, null);
				return;
			}

			TableStyle ts = listBoxTableStyle.SelectedItem as TableStyle;
			string err = ts.readDataFromPanel(getTableStylePanel());
			if (err == null)
			{
				reloadTableStyles();
				// Selects the same style object again after the list has been rebuilt, so the
				// editor stays on it.
				listBoxTableStyle.SelectedItem = ts;
				setMody(true);
			}
			else engineLib.tell(err);
		}

		#region TableStyle

		private void setTS(TableStyle ts)
		{
		}

		/// <summary>
		/// The style is added only when the panel data reads without error. The list box is not
		/// refreshed here, so callers follow up with reloadTableStyles.
		/// </summary>
		private void addTableStyle(string s)
		{
			TableStyle ts = new TableStyle(s);
			string err = ts.readDataFromPanel(getTableStylePanel());
			if (err == null)
			{
				listTableStyles.Add(ts);
				setMody(true);
			}
			else engineLib.tell(err);
		}

		/// <summary>
		/// Unlike getStyleName, the name typed here is not checked against existing styles.
		/// </summary>
		private void saveAsTableStyle(object sender, RoutedEventArgs e)
		{
			FormAskString f = new FormAskString();
			f.Title = "Введите имя для нового стиля таблицы";
			if (f.ShowDialog() == true)
			{
				addTableStyle(f.Text);
				reloadTableStyles();
			}
		}
		#endregion

		#region autoId

		/// <summary>
		/// For every selected fake, asks createFreeIdForLabelIfNeeded for an id, assigns it, writes
		/// the attribute values back and highlights the element. The form is marked modified only
		/// when at least one fake was processed.
		/// </summary>
		private void autoId_Click(object sender, RoutedEventArgs e)
		{
			int x = 0;
			procSelFakesExt((IFakeAttrib ifa, FrameworkElement fe) =>
				{
					string s1 = createFreeIdForLabelIfNeeded(ifa);
					ifa.Id = s1;
					setAtribValues(ifa);
					ifa.light(true);
					x++;
				}
			);

            if (x > 0) setMody(true);
        }
		#endregion

		#region table styles

		/// <summary>
		/// The comparison ignores case and surrounding spaces, so " Main " matches an existing
		/// "main". Blank names count as existing so that the dialog validator rejects them.
		/// </summary>
		private bool isTableStyleExist(string s)
		{
			if (String.IsNullOrWhiteSpace(s))
				return true;
			
			List<TableStyle> l = listTableStyles.Where(a => a.Name.ToLower().Trim() == s.ToLower().Trim()).ToList();
			return l.Count > 0;
		}

		/// <summary>
		/// The IsTextGood validator rejects blank or already used names, and runCheck applies it
		/// once to the initial text. The dialog is prefilled with the current grid's style name,
		/// which normally exists already and so must be changed before OK is accepted. Returns null
		/// on cancel.
		/// </summary>
		string getStyleName()
		{
            FormAskString faf = new FormAskString(); faf.IsTextGood += (string s)=>!isTableStyleExist(s); faf.runCheck();
            faf.Owner = getWindowOfThisPanel();
			if (currGrid != null && !String.IsNullOrWhiteSpace(currGrid.StyleName))
				faf.Text = currGrid.StyleName;
			if (faf.ShowDialog() == true)
			{
				return faf.Text;
			}
			return null;
		}

		/// <summary>
		/// Creates a style that holds only its name; its settings are filled in later through the
		/// panel.
		/// </summary>
		private void addNewTableStyle_Click(object sender, RoutedEventArgs e)
		{
			string name = getStyleName();
			if (String.IsNullOrWhiteSpace(name)) return;
			
			TableStyle ts = new TableStyle(name);
			listTableStyles.Add(ts);
			reloadTableStyles();
			setMody(true);
        }
		#endregion

		/// <summary>
		/// In the formulas of text-box fakes inside tab1, curly braces are replaced with square
		/// brackets, so "{a}+{b}" becomes "[a]+[b]". The number of changed formulas is reported.
		/// </summary>
		private void Button_Click_27(object sender, RoutedEventArgs e)
		{
			int x = 0;
			processElements(p =>
				{
					if (p is TextBoxFake && !String.IsNullOrWhiteSpace((p as TextBoxFake).Formula))
					{
						(p as TextBoxFake).Formula = (p as TextBoxFake).Formula.Replace("{", "[").Replace("}", "]");
						x++;
					}
				}, tab1);
			if (x > 0) setMody(true);
			engineLib.tell("заменено: " + x.ToString());
        }

		/// <summary>
		/// The checkbox state is persisted immediately on every click.
		/// </summary>
		private void cbRunAtStart_Click(object sender, RoutedEventArgs e)
		{
            saveSettings();
		}

		/// <summary>
		/// Works only on the currently selected top-level tab and paints each required grid maroon.
		/// </summary>
		private void lightReqTables_Click(object sender, RoutedEventArgs e)
		{
            processElements(tab1.SelectedItem as TabItem, u =>
            {
                if (u is GridSplittered2 && (u as GridSplittered2).Required)
                {
                    GridSplittered2 gs = u as GridSplittered2;
                    gs.paintAll(System.Windows.Media.Brushes.Maroon);
                }
		    });
		}


		/// <summary>
		/// Every text block that findOnLineSomething hands to the callback overwrites the id with
		/// that block's joined inline text, so when several are found the last one wins. Returns
		/// the count reported by findOnLineSomething.
		/// </summary>
		private int setIdFromLineCode(IFakeAttrib textBoxFake)
		{
			int n = 0;
			n += findOnLineSomething(textBoxFake as FrameworkElement, textBlockFake =>
            { 
				textBoxFake.Id = CommonHelper.getInlinesTextsOneString(textBlockFake, "");
				textBoxFake.light(true);
            });
			return n;
		}

        /// <summary>
        /// Sets ids for all selected fakes. Exceptions are routed to runEx, and the form is marked
        /// modified only when at least one id was set.
        /// </summary>
        private void setIdFromCodeString_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				int x = 0;
                procSelFakesExt((IFakeAttrib textBoxFake, FrameworkElement fe) =>
                {
                    x += setIdFromLineCode(textBoxFake);
                });
                if (x > 0) setMody(true);

            }
			catch (Exception ex)
			{
				runEx(ex);
			}
		}

		/// <summary>
		/// Shows the new width of the left column after the splitter has been dragged.
		/// </summary>
		private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
		{
			var ww = gridMain.ColumnDefinitions[0].Width;
			tbViewSize.Text = ww.ToString();
		}

		#region context menu

		/// <summary>
		/// Acts on a single selected fake. The formula window is opened modeless with Show, so
		/// nothing is read back from it here.
		/// </summary>
		private void editFormula_Click(object sender, RoutedEventArgs e)
		{
            processOnlyOneSelectedFake1(f=>
            {
            String s1 = f.Formula;
			WinEditFormula w = new WinEditFormula(s1);
			CommonHelper.setOwnerAndLoadPosition(w, this);
			w.Show();
            });
		}

		/// <summary>
		/// Replaces the current selection with every AttribFakeGeneric on the selected tab,
		/// highlighting each one, and then passes the list to runSelFakes.
		/// </summary>
		private void MenuItem_Click_2(object sender, RoutedEventArgs e)
		{
			TabItem tab = tab1.SelectedItem as TabItem;
			listSelectedFakes.Clear();
			processElements(tab, u => {
				if (u is AttribFakeGeneric)
				{
					AttribFakeGeneric a = u as AttribFakeGeneric;
					a.light(true);
					listSelectedFakes.Add(a);
				}
			});
            runSelFakes();
		}
		#endregion

		private void Button_Click_25(object sender, RoutedEventArgs e)
		{
			openFromXslByName(@"d:\doc\ФНС\1151099.5.01\11.xslt");
		}

		/// <summary>
		/// Collects every GridWrapper whose IsSelected flag is set, within the default scope of
		/// processElements.
		/// </summary>
		private List<GridWrapper> getSelectedWrappers()
		{
			List<GridWrapper> li = new List<GridWrapper>();
			processElements(p => {
				if (p is GridWrapper && (p as GridWrapper).IsSelected)
				{
					li.Add(p as GridWrapper);
				}
			});
			return li;
		}

		
		/// <summary>
		/// Each top-level tab is wrapped in a TabHolder so it can be listed in the multi-select
		/// window. The chosen tabs are removed only after confirmation, and errors go to
		/// engineLib.runEx.
		/// </summary>
		private void mnuTabsControl_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				List<TabHolder> li = new List<TabHolder>();
				foreach (TabItem t1 in tab1.Items)
				{
					li.Add(new TabHolder() { tab = t1 });
				}
				WindowSelectFromList w = new WindowSelectFromList(li, null);
				w.SetSelectionMode(SelectionMode.Multiple);
				if (w.ShowDialog() == true)
				{
					System.Collections.IList l = w.getSelectedEnumerables();
					if (engineLib.ask(String.Format("удалить вкладки ({0})?", l.Count)))
					{
						foreach (TabHolder th in l)
						{
							tab1.Items.Remove(th.tab);
						}
					}
				}
			}
			catch (Exception ex)
			{
				engineLib.runEx(ex);
			}
		}

		/// <summary>
		/// Showing the XSLT panel widens the left column to 1400 px and sets the panel to 800 px.
		/// It also reloads the XSLT when a remembered path points to an existing file. Hiding the
		/// panel sets the column back to 800 px.
		/// </summary>
		private void CheckBox_Click_1(object sender, RoutedEventArgs e)
		{
			if (cbPanelXslt.IsChecked == true)
			{
				panelXslt.Visibility = Visibility.Visible;
				gridMain.ColumnDefinitions[0].Width = new GridLength(1400, GridUnitType.Pixel);
				panelXslt.Width = 800;
                if (xsltWay != null)
                {
                    if (File.Exists(xsltWay))
                        loadXslt_Click(null, null);
                }
			}
			else
			{
				panelXslt.Visibility = Visibility.Collapsed;
				gridMain.ColumnDefinitions[0].Width = new GridLength(800, GridUnitType.Pixel);
			}
		}
        /// <summary>
        /// Asks for a file only when no path is remembered; otherwise it reloads the same file.
        /// </summary>
        private void loadXslt_Click(object sender, RoutedEventArgs e)
		{
			if (xsltWay == null) xsltWay = getXsltFileName();
            if (xsltWay != null)
                xslLoader1.readXslt(xsltWay);
        }

        /// <summary>
        /// Always asks for a file. Choosing one replaces the remembered path and marks the form
        /// modified, while cancelling leaves xsltWay null.
        /// </summary>
        private void loadXsltWithAsk_Click(object sender, RoutedEventArgs e)
		{
			xsltWay = getXsltFileName();
            if (xsltWay != null)
            {
                xslLoader1.readXslt(xsltWay);
                setMody(true);
            }
        }

        /// <summary>
        /// Builds a grid from the table selected in the XSLT view. The schema path is the XSLT path
        /// with ".xsd" appended, so "form.xslt" becomes "form.xslt.xsd". setDefValuesToNewGrid is
        /// passed as a callback and is also applied to the finished grid, which processInsert
        /// places and returns so it can be scrolled into view.
        /// </summary>
        private void addTableFromXslt(object sender, RoutedEventArgs e)
		{
			GridXsl xe = xslLoader1.getGridXsl();
			if (xe == null) { engineLib.tell("Не выбрана таблица слева!",this); return; }

			GridSplittered2 gs = GridSplittered2.createFromXsltGrid1(xe, xsltWay+".xsd", setDefValuesToNewGrid); // здесь формируется визуал таблицы
				setDefValuesToNewGrid(gs);

			UIElement uiE = processInsert(() => gs);
            (uiE as FrameworkElement).BringIntoView();
		}

		/// <summary>
		/// Applies the bold style to each selected fake and vertically centres the panel of its
		/// enclosing border.
		/// </summary>
		private void Button_Click_29(object sender, RoutedEventArgs e)
		{
            if (listSelectedFakes.Count > 0)
            {
                string s = STYLE_BOLD1;
                foreach (IFake i in listSelectedFakes)
                {
                    setStyleToElementAndApply(i as IFakeAttrib, s);
                    var bb = getParentalBorderOfIFake(i as UIElement);
                    bb.Panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                }
                setMody(true);
            }
		}

		private void Button_Click_30(object sender, RoutedEventArgs e)
		{
			if (listBoxRows.SelectedItem == null)
				return;

			RowDefinition rd = listBoxRows.SelectedItem as RowDefinition;
        }

		private void listBoxRows_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listBoxRows.SelectedItem == null)
				return;

			int index = listBoxRows.SelectedIndex;

            foreach (UIElement u in currGrid.Children)
            {
            }

		}

		/// <summary>
		/// Any edit in the style panel marks the form as modified.
		/// </summary>
		private void pTabStyle1_OnTextChanging1(TableStylePanel p)
		{
			setMody(true);
		}

		/// <summary>
		/// The new style takes its columns from the current grid, and the grid is then bound to the
		/// style by name. updateInfoInParentWrapper refreshes the wrapper's display. The last list
		/// entry, where the appended style is expected, is selected and the selection handler is
		/// run directly.
		/// </summary>
		private void createStyleFromCurrTable_Click(object sender, RoutedEventArgs e)
		{
			if (currGrid != null)
			{
                string name = getStyleName();
                if (String.IsNullOrWhiteSpace(name)) return;
                string s = getColumnsValues(currGrid);
                TableStyle ts = new TableStyle(name);
                ts.setCols(s);
                listTableStyles.Add(ts);
                reloadTableStyles();
				currGrid.StyleName = name;
				currGrid.updateInfoInParentWrapper();
                if (listBoxTableStyle.Items.Count > 0)
                {
                    listBoxTableStyle.SelectedIndex = listBoxTableStyle.Items.Count - 1;
                    listBoxTableStyle_SelectionChanged(null, null);
                }
                setMody(true);

			}
		}

		/// <summary>
		/// Pressing Enter applies the style to the tables only when the panel reports its data as
		/// valid.
		/// </summary>
		private void pTabStyle1_OnEnterPress(TableStylePanel p)
		{
			if (p.IsGood)
				updateTablesStyles_click(null,null);
		}

		/// <summary>
		/// Copies only the selected style's name to the clipboard.
		/// </summary>
		private void btnCopyStyle_Click(object sender, RoutedEventArgs e)
		{
			object o = listBoxTableStyle.SelectedItem;
			if (o == null) { engineLib.tell("не выбран стиль"); return; }
			TableStyle ts = o as TableStyle;
			System.Windows.Clipboard.SetText(ts.Name);
		}

		/// <summary>
		/// Adds a tooltip helper to each selected border, and qq keeps the last one created. When
		/// exactly one border was processed and succeeded, the new helper is selected and tab2
		/// switches to its second page.
		/// </summary>
		private void addToolTip()
		{
			int n = listSelectedBorders.Count;
            HelperFake qq = null;
            for (int i=0; i<n; i++)
			{
				qq = addToolTipOne(listSelectedBorders[i]);
			}
			if (n == 1 && qq != null)
			{
				selectFake(qq);
				tab2.SelectedIndex = 1;
			}
			setMody(true);
		}

		/// <summary>
		/// Only borders whose panel holds exactly one child are handled; otherwise the method
		/// returns null. The existing child gets the wide-with-tip style before setExchangeToBorder
		/// swaps in a new Grid. The helper is then added to bs.Panel as it stands after that call.
		/// </summary>
		private HelperFake addToolTipOne(Border b)
		{
			BorderSplit bs = b as BorderSplit;
			if (bs.Panel.Children.Count != 1) return null;
			IFakeAttrib qq = bs.Panel.Children[0] as IFakeAttrib;
			setStyleToElementAndApply(qq, STYLE_WIDE_FULL_TIP);
			Grid g = new Grid();
			setExchangeToBorder(b, g);

			Panel pp = bs.Panel;
            HelperFake hf = new HelperFake();
            setStyleToElementAndApply(hf, STYLE_TIP);
            bs.Panel.Children.Add(hf);
			bs.Panel.VerticalAlignment = System.Windows.VerticalAlignment.Center;

			return hf;
		}

		/// <summary>
		/// Opens a modal window listing the elements under tab1, owned by this panel's window.
		/// </summary>
		private void allElemsWin()
		{
            WinAllElems wa = new WinAllElems(tab1);
			wa.Owner = getWindowOfThisPanel();
			if (wa.ShowDialog() == true)
			{
			}
            return;
        }

        private void test_Click(object sender, RoutedEventArgs e)
		{
            allElemsWin();
		}

        /// <summary>
        /// Inserts a TabControlFake that holds one freshly created tab at the current insertion
        /// point.
        /// </summary>
        private void insertTab_Click(object sender, RoutedEventArgs e)
        {


            processInsert(() =>
            {
                TabControlFake tabControl = new TabControlFake();
                TabItem tabItem = createTab(ti => { });
                tabControl.Items.Add(tabItem);
                return tabControl;
            });
        }

        /// <summary>
        /// Builds a top-level tab with the header "11" whose content is a nested TabControlFake
        /// holding one tab. The nested control's setMody1 event is forwarded to setMody, so edits
        /// inside it mark the form modified.
        /// </summary>
        private TabItem getTabItemWithSubTab()
        {
            TabItem tabItem1 = new TabItem();
            tabItem1.Header = createTabHeader("11");

            TabControlFake tabFake = new TabControlFake();
            tabFake.SelectionChanged += tabFake_SelectionChanged;
            tabFake.setMody1 += setMody;

            TabItem tabItem = createTab(ti => { });
            tabFake.Items.Add(tabItem);
            tabItem1.Content = tabFake;
            return tabItem1;
        }

        /// <summary>
        /// Inserts the new page before the currently selected top-level tab and selects it.
        /// </summary>
        private void addNewPageWithFakeTab_Click1(object sender, RoutedEventArgs e)
        {
            TabItem tabItem1 = getTabItemWithSubTab();
            int iii = tab1.Items.IndexOf(tab1.SelectedItem as TabItem);
            tab1.Items.Insert(iii, tabItem1);
            tab1.SelectedItem = tabItem1;
        }

        /// <summary>
        /// Appends the new page after all other tabs without selecting it.
        /// </summary>
        private void addNewPageWithFakeTab_Click(object sender, RoutedEventArgs e)
        {
            TabItem tabItem1 = getTabItemWithSubTab();
            tab1.Items.Add(tabItem1);
        }

        /// <summary>
        /// Builds an element from the first clipboard block, then styles it, wires its handlers and
        /// wraps it in a GridWrapper, all before asking for confirmation. On confirmation it
        /// becomes the new root of the current tab's nested TabControlFake.
        /// </summary>
        private void replaceInTabFake_Click(object sender, RoutedEventArgs e)
        {
            bool atbs;
            var l0 = getDataToPaste(out atbs);
            UIElement u = getElementFromClipboardBlock(l0[0]);
            setStylesAndClickHandlers(u);
            GridSplittered2 gs = u as GridSplittered2;
            GridWrapper gw = new GridWrapper(gs);

            setHandlerToWrapper(gw);

            if (!engineLib.ask("заменить?")) return;

            TabItem tt = tab1.SelectedItem as TabItem;
            TabControlFake tabFake = tt.Content as TabControlFake;
            if (tabFake == null)
            {
                engineLib.tell("на текущей вкладке нет вложенного табконтрола!");
                return;
            }
            tabFake.ReplaceRootFromClipboard(gw);

            setMody(true);
        }

        /// <summary>
        /// Runs resetPages on the nested tab control of the current tab and reports the result, or
        /// reports that the current tab has none.
        /// </summary>
        private void Button_Click_34(object sender, RoutedEventArgs e)
        {
            TabControlFake tabFake = getCurrentTabFake();
            if (tabFake != null)
            {
                tabFake.resetPages();
                setMody(true);
                engineLib.tell("Зависимости на вложенном табконтроле обновлены");
            }
            else
            {
                engineLib.tell("на текущей вкладке нет вложенного табконтрола!");
            }
        }

        private void Button_Click_35(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Collapses every top-level tab before the selected one. The loop stops at the selected
        /// tab, so later tabs keep their visibility.
        /// </summary>
        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            foreach (TabItem tab in tab1.Items)
            {
                if (tab == tab1.SelectedItem as TabItem)
                {
                    break;
                }
                else tab.Visibility = Visibility.Collapsed;
            }
        }
        #region xsd parser here

        /// <summary>
        /// Maps NameRef to grid for every grid that has both a tag name and a NameRef, and the
        /// first grid seen always stays in the map. A repeated NameRef is ignored for one specific
        /// value, and also when the current file name is one of two specific names. Any other
        /// repeat throws.
        /// </summary>
        private Dictionary<string, GridSplittered2> getNameRefsMap()
        {
            var map = new Dictionary<string, GridSplittered2>();
            string pure = null;
            if (currFilename != null)
            {
                 pure = Path.GetFileNameWithoutExtension(currFilename);
            }
            string sssss = currFilename;
            processTables(g =>
            {
                if (g.IsHasTagName && g.IsHasNameRef)
                {
                    if (map.ContainsKey(g.NameRef))
                    {
                        if (g.NameRef == "nrNpUl")
                        { }
                        else
                        {
                            if (pure != null)
                                if ((pure == "NoBuhotch506")||(pure == "NoBoUpr501"))
                                    return;
                            throw new Exception("NameRef встретился второй раз: " + g.NameRef);
                        }
                    }
                    else map.Add(g.NameRef, g);
                }
            });
            return map;
        }

        /// <summary>
        /// Walks up from the grid, collecting each GridSplittered2 that has a tag name and is not
        /// PassHalf. When a grid has a Ref found in the map, the walk jumps to the referenced grid
        /// instead of the visual parent, and that grid is considered in turn. Example: C inside B,
        /// where B has Ref r1 mapped to root grid A, collects C, B, A; reversing gives A, B, C. The
        /// walk ends when GetParent returns null.
        /// </summary>
        private List<GridSplittered2> getParentsOfGrid(Dictionary<string, GridSplittered2> map, GridSplittered2 grid1)
        {
            List<GridSplittered2> li = new List<GridSplittered2>();
            DependencyObject d = grid1;
            while (d != null)
            {
                if (d is GridSplittered2 && (d as GridSplittered2).IsHasTagName && !(d as GridSplittered2).PassHalf)
                    li.Add(d as GridSplittered2);
                if (d is GridSplittered2 && (d as GridSplittered2).IsHasRef)
                {
                    if (map.ContainsKey((d as GridSplittered2).Ref))
                    {
                        d = map[(d as GridSplittered2).Ref];
                    }
                    else d = CommonHelper.GetParent(d);
                }
                else d = CommonHelper.GetParent(d);
            }
            li.Reverse();
            return li;
        }

        /// <summary>
        /// Joins the collected tag names with "/". If the TabControlFake around the outermost grid
        /// has non-blank tbUnion text, that text goes first, so union "Doc" with tags A, B gives
        /// "Doc/A/B". With no tagged grids the result is an empty string.
        /// </summary>
        private string getParentsOfGridAsString(GridSplittered2 gs,
            Dictionary<string, GridSplittered2> map)
        {
            var li = getParentsOfGrid(map, gs);
            var l2 = li.Select(z => z.TagName).ToList();
            if (li.Count > 0)
            {
                var g1 = CommonHelper.getAncestor(typeof(TabControlFake), li[0]);
                if (g1 != null)
                {
                    if (!String.IsNullOrWhiteSpace((g1 as TabControlFake).tbUnion.Text))
                    {
                        l2.Insert(0, (g1 as TabControlFake).tbUnion.Text);
                    }
                }
            }
            string xPath = String.Join("/", l2);
            return xPath;
        }
        /// <summary>
        /// Shows the current grid's matched path and the requirement string of its schema node. The
        /// same fixed message appears when no schema is loaded and when no schema path matches.
        /// </summary>
        private void updateGridXPath()
        {
            var map = getNameRefsMap();
            PairXpath pp = getPropsOfOneTableFromXsd(currGrid, map);
            if (pp != null)
            {
                string xPath = pp.GridPath;
                tbGridXPath.Text = xPath;
                tbGridXPath1.Text = pp.NodeInfo1.ReqString;
            }
            else tbGridXPath.Text = tbGridXPath1.Text = "не задана схема";
        }

        /// <summary>
        /// Tab index 0 is skipped, and only tabs from index 1 onwards are searched for tagged
        /// grids.
        /// </summary>
        private List<GridSplittered2> getTablesWithTagName()
        {
            List<GridSplittered2> res = new List<GridSplittered2>();
            if (tab1.Items.Count <= 1) return res;
            for (int j = 1; j < tab1.Items.Count; j++)
            {
                TabItem ti = tab1.Items[j] as TabItem;
                List<DependencyObject> li = CommonHelper.getChildren3(ti);
                List<GridSplittered2> li2 = li.Where(b => b is GridSplittered2 && (b as GridSplittered2).IsHasTagName)
                    .Select(b => b as GridSplittered2).ToList();
                res.AddRange(li2);
            }
            return res;
        }

        /// <summary>
        /// The XSD is loaded with XmlResolver set to null, so external references are not fetched.
        /// Only nodes literally named "xs:element" are found. For each one, the xs:element nodes in
        /// its parent chain are named and joined with "/" in the order XmlUtils.GetFullParentPath1
        /// returns them. When two declarations give the same path, the first one is kept.
        /// </summary>
        private Dictionary<string, NodeInfo> getAllNodesFromScheme(bool silent)
        {
            string s = getXsdFullName(silent);
            if (s == null) return null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(s);
            XmlNodeList nl = doc.GetElementsByTagName("xs:element");
            Dictionary<string, NodeInfo> map = new Dictionary<string, NodeInfo>();
            foreach (XmlNode xn in nl)
            {
                List<XmlNode> li = XmlUtils.GetFullParentPath1(xn);
                XmlNode[] li2 = li.Where(nn => nn.Name == "xs:element").ToArray();
                // An element declared by reference is named by its ref, without the prefix.
                string[] li3 = li2.Select(nn => getElementName(nn)).ToArray();
                string sss = (String.Join("/", li3));
                NodeInfo ni = new NodeInfo(xn, li2);
                if (!map.ContainsKey(sss)) map.Add(sss, ni);
            }
            return map;
        }

        /// <summary>
        /// "name" takes precedence over "ref", and the text up to the first colon is removed.
        /// "xs:Doc" gives "Doc", and "Doc" stays "Doc" because IndexOf returns -1 and the substring
        /// starts at 0. A node with neither attribute gives an empty string.
        /// </summary>
        private static string getElementName(XmlNode n)
        {
            var a = n.Attributes["name"] ?? n.Attributes["ref"];
            if (a == null) return "";
            var v = a.Value;
            return v.Substring(v.IndexOf(':') + 1);
        }
        /// <summary>
        /// Loads the schema with messages if it is not cached yet, then asks for confirmation. Each
        /// tagged table outside the first tab is passed to setPropsToOneTableFromXsd, progress is
        /// updated, and the matches are counted. setProgress(0, 100) resets the bar afterwards.
        /// Exceptions, including a duplicate NameRef thrown by getNameRefsMap, go to runEx.
        /// </summary>
        private void setAllPanelsProps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (mapNodes == null)
                {
                    mapNodes = getAllNodesFromScheme(false);
                    if (mapNodes == null) return;
                }
                if (!engineLib.ask("Проставить всем таблицам формы свойства из схемы автоматически?")) return;
                List<GridSplittered2> li = getTablesWithTagName();
                var map = getNameRefsMap();
                int n = 0;
                for (int i = 0; i < li.Count; i++)
                {
                    GridSplittered2 gs = li[i];
                    PairXpath PP = setPropsToOneTableFromXsd(gs, map, false);
                    setProgress(i, li.Count - 1);
                    if (PP != null)
                    {
                        n++;
                    }
                }
                setProgress(0, 100);
                setMody(true);
                engineLib.tell("Обработано таблиц: " + n.ToString());
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }


        /// <summary>
        /// Finds the first schema path that equals the grid's relative path or ends with it after a
        /// "/", so "A/B" matches "X/A/B" but not "XA/B". The iteration order of the dictionary
        /// decides which hit is used when several paths match.
        /// </summary>
        PairXpath getPropsOfOneTableFromXsd(GridSplittered2 gs, Dictionary<string, GridSplittered2> mapNamesRef)
        {
            // The schema map is loaded silently and only when mapNodes is null, so these methods
            // reuse a map once it has been loaded.
            if (mapNodes == null) mapNodes = getAllNodesFromScheme(true);
            if (mapNodes == null) return null;
            string xPath = getParentsOfGridAsString(gs, mapNamesRef);
            if (String.IsNullOrWhiteSpace(xPath)) return null;

            PairXpath PP = null;
            foreach (string s in mapNodes.Keys)
            {
                if (s == xPath || s.EndsWith("/" + xPath))
                {
                    string dependParent = gs.DependParent;
                    NodeInfo ni = mapNodes[s];
                    PP = new PairXpath() { GridPath = xPath, XsdPath = s, NodeInfo1 = ni };
                    break;
                }
            }
            return PP;

        }

        /// <summary>
        /// Uses reflection to set every bool property named in getAtribsToReadAndWrite to false.
        /// Names that are missing on GridSplittered2 or that are not bool are skipped.
        /// </summary>
        private void clearTableProps(GridSplittered2 gs)
        {
            List<string> li = GridSplittered2.getAtribsToReadAndWrite();
            foreach (string s in li)
            {
                PropertyInfo pi = typeof(GridSplittered2).GetProperty(s);
                if (pi != null && pi.PropertyType == typeof(bool))
                {
                    pi.SetValue(gs, false, null);
                }
            }
        }



        #endregion
    }

}
