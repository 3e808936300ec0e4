/*
 * Builds and edits table layouts made of split cells (BorderSplit), for a form designer, and turns
 * them into runtime form controls. A table can be built from a GridXsl, which converts its text
 * blocks and text boxes into fake elements and resolves XSD restrictions. It can also be loaded
 * from XML with initFromXml and saved back with writeXml, which round-trip the columns, rows, cell
 * attributes, nested tables and checker formulas. getElement copies the definitions into a plain
 * Grid, moves each cell's inner Border into it and asks every IFake child for its runtime element.
 * It then wraps the result either in a PanelMul, when TagName is set, or in a plain Border. Rows
 * marked as duplicable get "+"/"-" buttons whose static handlers clone or delete grid rows at
 * runtime. Selection state lives in the inherited listSelectedBorders, and nodeGrid, set by
 * initFromXml, is read again by getElement.
 */
using System;
using CommonLib.XSD;
using CommonWpfLib.components;
using CommonWpfLib.rapid2;
using CommonWpfLib.utils;
using CommonWpfLib.xsl;
using CommonWpfLib.XSD;
using System.Collections.Generic;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml.Schema;
using System.Linq;
using CommonLib.util;
using WpfFormsEditor.classes;
using WpfFormsLib.forms;
using WpfFormsLib.classes.editor;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using WpfFormsLib.classes.fake.boxes;
using System.Text;

namespace WpfFormsLib.classes.fake {
  /// <summary>
  /// Each cell is a BorderSplit whose Child is an inner Border, which in turn holds a Panel with
  /// the cell's elements; most methods below rely on this three-level nesting.
  /// </summary>
  public class GridSplittered2 : GridSplittered, IFake, IElement, ITagablePanel {

    /// <summary>
    /// Grey level shared by all three channels of bNorm, the border brush that getBorder gives
    /// every new cell.
    /// </summary>
    private static byte aa = 165;
    public static Brush bNorm = new SolidColorBrush(Color.FromRgb(aa, aa, aa));

    /// <summary>
    /// XML node passed to initFromXml; getElement reads its Id attribute and may add one, so a
    /// tagged table must be loaded from XML before getElement is called.
    /// </summary>
    private XmlNode nodeGrid;

    /// <summary>
    /// Short attribute names that writePanelAlignment emits; readPanelAlignment accepts these as
    /// well as the full property names.
    /// </summary>
    private const string ALIGN_HOR = "ha";
    private const string ALIGN_VER = "va";
    private const string STYLE_TAG = "StyleName";

    /// <summary>
    /// Checkers parsed from "js/j" nodes; writeXml writes them back through each checker's formula.
    /// </summary>
    public List<ITextBoxChecker> listJSCheckers = new List<ITextBoxChecker>();
    /// <summary>
    /// Conditions parsed from "cr/j" nodes, saved under "cr" in the same way as listJSCheckers.
    /// </summary>
    public List<ITextBoxChecker> listJSCondi = new List<ITextBoxChecker>();



    public bool IsUploadEmpty { get; set; }
    public bool IsCopyDisable { get; set; }

    Brush bSel = Brushes.Red;
    public string group { get; set; }
    public string subgroup { get; set; }
    public string TagNameAtribCondi { get; set; }
    public string CondiExcludePath { get; set; }
    public bool IsWriteEvenEmpty { get; set; }
    public bool IsHidden { get; set; }
    public string Params { get; set; }
    public string CondiPass { get; set; }
    public string Test { get; set; }
    /// <summary>
    /// Reports the type name and the row count of Map, or "NULL" when Map has not been assigned.
    /// </summary>
    public override string ToString() {
      string cnt = Map==null? "NULL" : Map.Count.ToString();
      return string.Format(GetType().Name+"; rows: "+cnt);
    }

    bool selected = false;
    public bool IsRadio { get; set; }

    public string MyType {
      get { return GetType().Name; }
    }

    public string CheckFormula { get; set; }
    public string CondiReq { get; set; }

    public string PanelClass { get; set; }
    public int MaxCount { get; set; }
    public string AdrPanel { get; set; }
    public string PanelAlter { get; set; }
    public string DependParent { get; set; }

    public string ZIndex { get; set; }


    public bool Excluded { get; set; }


    List<string> listAtribs = new List<string>() { "IsClonable", "Ref", "NameRef", "Id", "Pass", "NumLblName","NumPrefix","AutoCloneId","TagName" };

    /// <summary>
    /// Raw checker strings read from "checkers/checker"; getElement joins them with '☺' into the
    /// PanelMul's checkers.
    /// </summary>
    public List<string> checkers = new List<string>();


    /// <summary>
    /// Scans every child and returns the BorderSplit whose row and column equal r1/c1; if several
    /// match, the last one visited wins, and null is returned when none match.
    /// </summary>
    public BorderSplit findBorderSplit(int r1, int c1) {
      BorderSplit bs = null;
      processChildren((ui, r, c) => {
        if (ui is BorderSplit && r == r1 & c == c1) {
          bs = ui as BorderSplit;
        }
      });
      return bs;
    }

    /// <summary>
    /// Appends matches to the current selection without clearing it first.
    /// </summary>
    public void selectBorderSplit(int r1, int c1) {
      processChildren((ui, r, c) => {
        if (ui is BorderSplit && r == r1 & c == c1) {
          listSelectedBorders.Add(ui as BorderSplit);
        }
      });
    }

    /// <summary>
    /// Same as selectBorderSplit but returns how many borders were appended;
    /// getBorderSplitAndSelect relies on this count being exactly 1.
    /// </summary>
    public int selectBorderSplitExt(int r1, int c1) {
      int added = 0;
      processChildren((ui, r, c) => {
        if (ui is BorderSplit && r == r1 & c == c1) {
          listSelectedBorders.Add(ui as BorderSplit);
          added++;
        }
      });
      return added;
    }

    
    /// <summary>
    /// Copies the panel's children into a list so callers can filter them with LINQ.
    /// </summary>
    private static List<FrameworkElement> getChildren(Panel p) {
      List<FrameworkElement> listOut = new List<FrameworkElement>();
      foreach (FrameworkElement fe in p.Children) listOut.Add(fe);
      return listOut;
    }

    /// <summary>
    /// True when at least one direct child of the panel is a Grid or a Grid subclass.
    /// </summary>
    private static bool isHasGrid(Panel p) {
      List<FrameworkElement> list1 = getChildren(p);
      List<FrameworkElement> list2 = list1.Where(b => b is Grid).ToList();
      return list2.Count > 0;

    }

    public GridSplittered2() {
      init();
    }

    

    /// <summary>
    /// An XSD parser is created only when the path is non-null and the file exists; otherwise null
    /// is passed on and the XSD lookups in createFromXsltGrid are skipped.
    /// </summary>
    public static GridSplittered2 createFromXsltGrid1(GridXsl gridXsl, string xsdPath,Action<GridSplittered2> setHand) {
      Parser parser1 = null;
      if(xsdPath != null && File.Exists(xsdPath)) {
        parser1 = new Parser(xsdPath);
      }
      return createFromXsltGrid(gridXsl, parser1, setHand);
    }

    /// <summary>
    /// setHand is called on the new table before any cells exist, so handlers are attached before
    /// content is added; it is passed on to every nested table created recursively.
    /// </summary>
    public static GridSplittered2 createFromXsltGrid(GridXsl gridXsl, Parser parser1,Action<GridSplittered2> setHand) {
      GridSplittered2 gs = new GridSplittered2();
            setHand(gs);
      
      // The definitions are only counted here; column widths are copied later, after the cells are
      // inserted.
      for(int i = 0; i < gridXsl.ColumnDefinitions.Count; i++) {
        gs.ColumnDefinitions.Add(new ColumnDefinition());
      }
      for(int i = 0; i < gridXsl.RowDefinitions.Count; i++) {
        gs.RowDefinitions.Add(new RowDefinition());
      }

      // First pass: every child of the source grid gets a default-content cell at the same row and
      // column, with the same row and column spans.
      foreach(FrameworkElement fe in gridXsl.Children) {
        int r = Grid.GetRow(fe);
        int c = Grid.GetColumn(fe);
        Border b = gs.insertBorderWithDefaultContent(r, c);
        int rspan = Grid.GetRowSpan(fe);
        int cspan = Grid.GetColumnSpan(fe);
        Grid.SetRowSpan(b, rspan);
        Grid.SetColumnSpan(b, cspan);
      }
      // Rows that already hold content switch to Auto height here; empty rows keep their fixed
      // height.
      gs.resetAllRowsHeigh();

      for(int i = 0; i < gridXsl.ColumnDefinitions.Count; i++) {
        gs.ColumnDefinitions[i].Width = gridXsl.ColumnDefinitions[i].Width;
      }
      // Second pass: each source Border whose Child is a Panel has its content rebuilt inside the
      // matching BorderSplit.
      for(int i = 0; i < gridXsl.Children.Count; i++) {
        Border b = gridXsl.Children[i] as Border;
        Panel panelWithCont = b.Child as Panel;
        if(panelWithCont == null) continue;
        int row1 = Grid.GetRow(b);
        int col1 = Grid.GetColumn(b);
        BorderSplit bs = gs.getBorder1(row1, col1) as BorderSplit;
        (bs.Child as Border).Child = new WrapPanel();

        if(bs == null) continue;
        if(panelWithCont.Children.Count > 0) {
          UIElement firstChild = null;
          // When the source cell contains a nested grid, a StackPanel is used instead so that the
          // nested tables stack vertically.
          bool isHasG = isHasGrid(panelWithCont);
          if(isHasG) {
            (bs.Child as Border).Child = new StackPanel();
          }
          // Each child panel is handled by type: a WrapPanel yields text and input fakes, a
          // GridXsl yields a recursively built nested table, and any other type throws
          // NotSupportedException.
          foreach(Panel p1 in panelWithCont.Children) {
            if(p1 is WrapPanel) {
              foreach(UIElement uiChild in p1.Children) {
                TextBlock tb = uiChild as TextBlock;
                if(tb != null) {
                  firstChild = new TextBlockFake();
                  TextBlockFake ff = firstChild as TextBlockFake;
                  // Each Inline is serialized to XAML and parsed back, giving a new instance that
                  // can join the new TextBlockFake while the original stays owned by the source
                  // TextBlock.
                  foreach(Inline inl in tb.Inlines) {
                    string str = CommonHelper.getXamlFromElement(inl);
                    Inline inl2 = CommonHelper.getInlineFromXaml(str);
                    ff.Inlines.Add(inl2);
                  }
                  bs.Panel.Children.Add(ff);
                } else {
                  TextBox tb2 = uiChild as TextBox;
                  if(tb2 != null) {
                    string txt = tb2.Text;
                    // The bound path is split on backslashes and its last segment names the
                    // attribute. Example: "sum(@code1, 2)" contains '(' and so goes through
                    // getAtribFromFormula, which returns "@code1"; the Trim then gives the TagName
                    // and Id "code1".
                    string[] arr11 = txt.Split(new char[] { '\\' });
                    if(arr11.Length > 0) {
                      TextBoxFake tFake = new TextBoxFake();
                      int len = arr11.Length - 1;
                      string atr = arr11[len];
                      if(atr.Contains(" ") || atr.Contains(")") || atr.Contains("(") || atr.Contains(",")) {
                        atr = getAtribFromFormula(atr);
                      }
                      tFake.TagName = atr.Trim(new char[] { '@' });
                      tFake.Id = tFake.TagName;
                      // With a parser and a known attribute name, the fake gets the XSD
                      // restriction text from PanelCreateRestrict and is marked Required when the
                      // attribute's use is Required.
                      if(parser1 != null && !string.IsNullOrWhiteSpace(tFake.Id)) {
                        Dictionary<string, XmlSchemaAttribute> dict = parser1.getMapAtribs();
                        if(dict.ContainsKey(tFake.Id)) {
                          XsdNodeInfo xni = new XsdNodeInfo(dict[tFake.Id], parser1);
                          string stres = PanelCreateRestrict.getWhole(xni);
                          tFake.restr = stres;
                          tFake.Required = (xni.Use == XmlSchemaUse.Required);
                        }
                      }
                      bs.Panel.Children.Add(tFake);
                    }
                  }

                }
              }
            } else if(p1 is GridXsl) {
              GridXsl gridXsl1 = p1 as GridXsl;
              // Nested tables share the same parser and handler, and GridWrapper is the form in
              // which nested tables are stored in cell panels throughout this class.
              GridSplittered2 gs2 = createFromXsltGrid(gridXsl1, parser1, setHand);
              GridWrapper gw2 = new GridWrapper(gs2);
              bs.Panel.Children.Add(gw2);

            } else {
              Type tt = p1.GetType();
              throw new NotSupportedException(tt.Name);
            }
          }
        }

      }
      // Row heights are recalculated again because the second pass filled cells that were empty
      // during the first reset.
      gs.resetAllRowsHeigh();
      return gs;
    }

    /// <summary>
    /// Returns the smallest value that is not -1, or -1 when all are -1. Example: {7, -1, 3, -1}
    /// gives 3.
    /// </summary>
    private static int getMin(int[] arr) {
      int[] arr1 = arr.Where(a => a != -1).OrderBy(a => a).ToArray();
      if(arr1.Length == 0) return -1;
      return arr1[0];
    }

    private static string getAtribFromFormula(string tag) {
      if(!tag.Contains("@")) return tag;
      int idx = tag.IndexOf("@");
      int idx1 = tag.IndexOf(" ", idx);
      int idx2 = tag.IndexOf(")", idx);
      int idx3 = tag.IndexOf(",", idx);
      int idx4 = tag.IndexOf("(", idx);
      int min1 = getMin(new int[] { idx1, idx2, idx3, idx4 });
      string funactual = tag;
      if(min1 != -1) {
        funactual = tag.Substring(idx, min1 - idx);
      } else {
        funactual = tag.Substring(idx);
      }
      return funactual;
    }

    /// <summary>
    /// Margin1 is applied as the grid margin inside a PanelMul or as the padding of a plain wrapper
    /// Border; Margin2 is the outer margin of that plain Border.
    /// </summary>
    private Thickness marg1, marg2;

    public Thickness Margin1 {
      get {
        return this.marg1;
      }
      set {
        this.marg1 = value;
      }
    }

    public Thickness Margin2 {
      get {
        return this.marg2;
      }
      set {
        this.marg2 = value;
      }
    }

    public bool Bordered { get; set; }

    public bool PassHalf { get; set; }
    public string Id1 { get; set; }

    public string PartName { get; set; }

    public bool IsDeletable { get; set; }

    public bool IsMainPanel { get; set; }

    public bool Invisible { get; set; }

    public bool IsWhiteAlways { get; set; }

    public bool IsSelectable { get; set; }

    /// <summary>
    /// Matches only elements whose runtime type equals getBorderType() exactly, so subclasses of
    /// BorderSplit and the splitters are skipped.
    /// </summary>
    public void processBordersElems(Action<UIElement,int,int> act) {
      Type tp = getBorderType();
      processChildren((ui,r,c) => {
        if(ui.GetType() == tp) {
          act(ui,r,c);
        }
      });
    }

    /// <summary>
    /// Moves the inner Border of each BorderSplit into gridToReturn, copying its row, column, spans
    /// and the BorderSplit's padding, and converting its content to runtime elements on the way.
    /// </summary>
    private void fillTable(FormProcGeneric proc, Grid gridToReturn,List<UIElement> list1,List<int> listDupRows,bool rs) {
      foreach(UIElement ui in list1) {
        BorderSplit bs = ui as BorderSplit;
        Border bForCell = bs.Child as Border;
        int col = Grid.GetColumn(bs);
        Grid.SetColumn(bForCell, col);
        int row = Grid.GetRow(bs);
        Grid.SetRow(bForCell, row);
        bForCell.Padding = bs.Padding;
        processInnerBorder(proc,bForCell, row, col,listDupRows);
        // rs is true only for the table whose Id is "section_rs". Its cells that are empty or that
        // start with a TextBlock get the engineLib.brushRosstatGrid background.
        if(rs) {
          Panel p1 = bForCell.Child as Panel;
          if((p1.Children.Count > 0 && 
            p1.Children[0] is TextBlock) || p1.Children.Count ==0) {
            bForCell.Background = engineLib.brushRosstatGrid;
          }
        }

        Grid.SetColumnSpan(bForCell, Grid.GetColumnSpan(bs));
        Grid.SetRowSpan(bForCell, Grid.GetRowSpan(bs));
        // The inner Border is detached from the BorderSplit before it is added to the new grid,
        // because a WPF element cannot have two parents and adding it while still attached throws.
        bs.Child = null;
        gridToReturn.Children.Add(bForCell);
        x++;
      }
    }

    private FrameworkElement getToolbar() {
      PanelMultyConrol pmc = new PanelMultyConrol();
      return pmc;
    }

    /// <summary>
    /// The children are copied out first because the panel is cleared and then refilled with
    /// runtime elements. A GridWrapper is unwrapped to its table so that the table's own getElement
    /// is used, and a null result drops the element.
    /// </summary>
    protected virtual void processInnerBorder(FormProcGeneric proc,Border bForCell, int row1, int col1,List<int> listDupRows) {
      Panel panelWithCont = bForCell.Child as Panel;

      List<UIElement> listWithElems = new List<UIElement>();
      foreach(UIElement el in panelWithCont.Children) {
        listWithElems.Add(el);
      }
      panelWithCont.Children.Clear();
      foreach(UIElement ui in listWithElems) {
        IFake ifake;

        if(ui is GridWrapper) {
          GridWrapper gw = ui as GridWrapper;
          GridSplittered2 gs2 = gw.getTable();
          ifake = gs2;
        } else ifake = ui as IFake;
        UIElement uiElem = ifake.getElement(proc);
        if(uiElem == null) continue;
        UIElement elem1 = uiElem;

        (elem1 as FrameworkElement).SnapsToDevicePixels = true;

        panelWithCont.Children.Add(elem1);

        // Rows holding at least one element with IsDup are recorded once in listDupRows;
        // getElement later puts the +/- buttons in column 0 of those rows.
        if(ui is ICheckAttrib && (ui as ICheckAttrib).IsDup) {
          int l1 = row1;
          if(!listDupRows.Contains(l1)) listDupRows.Add(l1);
        }
      }

      // The editor border lines are removed first; setBorderIfNeeded then adds black lines only
      // when Bordered is set.
      bForCell.BorderBrush = Brushes.Transparent;
      bForCell.BorderThickness = new Thickness(0);
      setBorderIfNeeded(Bordered,bForCell, col1, row1);
    }

    /// <summary>
    /// Each cell draws its right and bottom lines, while left and top lines are drawn only in
    /// column 0 and row 0, so adjacent cells never double a line. Example: a cell at row 0, column
    /// 2 gets Thickness(0,1,1,1).
    /// </summary>
    private static void setBorderIfNeeded(bool Bordered, Border bForCell, int col1, int row1) {
      if(Bordered) {
        bForCell.BorderBrush = Brushes.Black;
        double i1 = 0;
        double j1 = 0;
        if(col1 ==0) j1 = 1;
        if(row1 == 0) i1 = 1;
        bForCell.BorderThickness = new Thickness(j1, i1, 1, 1);
      }
    }

    /// <summary>
    /// Creates an empty Grid with the same row heights, column widths and minimum widths as this
    /// table; cells are added later by fillTable.
    /// </summary>
    protected Grid getGridToReturn() {
      Grid gridToReturn = new Grid();
      gridToReturn.SnapsToDevicePixels = true;
      foreach (RowDefinition rd in RowDefinitions) {
        gridToReturn.RowDefinitions.Add(new RowDefinition() { Height = rd.Height });
      }
      foreach (ColumnDefinition cd in ColumnDefinitions)
        gridToReturn.ColumnDefinitions.Add(new ColumnDefinition() { Width = cd.Width,MinWidth=cd.MinWidth});
      return gridToReturn;
    }

    /// <summary>
    /// Returns null when CondiPass is set and the processor reports a match, so the whole table is
    /// left out of the form.
    /// </summary>
    public FrameworkElement getElement(FormProcGeneric proc) {
      if(!string.IsNullOrWhiteSpace(CondiPass) && proc.matchCondiPass(CondiPass))  {
        return null;
      }
      Grid gridToReturn = getGridToReturn();

      List<UIElement> list1 = new List<UIElement>();
      

      processBordersElems((ui, r,c) => {
        list1.Add(ui);
      });
      // Cells are moved into the runtime grid in ascending BorderSplit.ZIndex order.
      list1.Sort((u1,u2) => {
        BorderSplit b1 = u1 as BorderSplit;
        BorderSplit b2 = u2 as BorderSplit;
        return b1.ZIndex.CompareTo(b2.ZIndex);
      });

      List<int> listDupRows = new List<int>();
      fillTable(proc,gridToReturn,list1,listDupRows,Id == "section_rs");
      setTabOrder(gridToReturn);

      // For each duplicable row, the cell found first in column 0 has its content replaced with
      // the +/- button panel. It is tagged BTN_BORDER so that isBtnBorder can recognise it.
      foreach(int row in listDupRows) {
        Panel p1 = getTwoButtonsPanel(Bordered);
        Grid.SetRow(p1, row);
        Grid.SetColumn(p1, 0);
        procCells(gridToReturn, row, 0, uu => {
          Border bb = uu as Border;
          bb.Tag = BTN_BORDER;
          bb.Child = p1;
        });
      }

      // A table with a TagName becomes a PanelMul, either the default from getPanelMul or a custom
      // class that the processor resolves from PanelClass.
      if(!string.IsNullOrWhiteSpace(TagName)) {
        PanelMul panelMulRes;
        if(string.IsNullOrWhiteSpace(PanelClass)) {
          panelMulRes = getPanelMul();
        } else {
          panelMulRes = proc.getCustomPanelMul(PanelClass);
        }
        if(this.checkers.Count > 0) panelMulRes.checkers = string.Join("☺", this.checkers);
        // When the XML node has no Id, a new GUID in "N" format (32 hex digits, no hyphens) is
        // written to the node and to this.Id, so later saves keep the same identifier.
        XmlAttribute xat = nodeGrid.Attributes["Id"];
        if(xat == null) {
          xat = nodeGrid.OwnerDocument.CreateAttribute("Id");
          xat.Value = Guid.NewGuid().ToString("N");
          this.Id = xat.Value;
          nodeGrid.Attributes.Append(xat);
        }

        panelMulRes.setGridNode(nodeGrid);
        // The ITagablePanel properties are copied onto the PanelMul before afterSetCommonProps
        // runs. A clonable panel is then made deletable as well.
        setCommonProps(panelMulRes);
        panelMulRes.afterSetCommonProps();
        if(panelMulRes.IsClonable) panelMulRes.IsDeletable = true;
        panelMulRes.refreshBorder();

        gridToReturn.Margin = Margin1;

        panelMulRes.Child = gridToReturn;
        panelMulRes.afterSetChild();
        return panelMulRes;
      } else {
        // A table without a TagName is wrapped in a transparent Border tagged with its Id.
        Border b = new Border();
        b.Margin = Margin2;
        b.Padding = Margin1;
        b.Tag = this.Id;
        b.BorderThickness = PanelMul.THICK_DEF;
        b.BorderBrush = Brushes.Transparent;
        b.Child = gridToReturn;
        return b;
      }
    }

    /// <summary>
    /// Factory hook that lets subclasses supply a PanelMul subclass.
    /// </summary>
    protected virtual PanelMul getPanelMul() {
      return new PanelMul();
    }

    /// <summary>
    /// By default every child of the cell's panel takes part in tab ordering; subclasses may narrow
    /// this.
    /// </summary>
    protected virtual List<UIElement> getElementsToSetTabOrder(Border bb) {
      Panel p1 = bb.Child as Panel;
      List<UIElement> listOut = new List<UIElement>();
      for(int i = 0; i < p1.Children.Count;i++)listOut.Add(p1.Children[i]);
      return listOut;
    }

    /// <summary>
    /// Walks the row keys 0..map.Count-1 in order and the cells of each row in sorted order, giving
    /// every cell the next value of engineLib.tab_order_index. All TextBox1 controls in one cell
    /// share that index, and those with AC set are removed from tab navigation.
    /// </summary>
    private void setTabOrder(Grid g1) {
      Dictionary<int,List<UIElement>> map = generic_rosstat.getMapOfRows(g1);
      for(int i = 0; i < map.Count; i++) {
        if(!map.ContainsKey(i)) continue;
        List<UIElement> list1 = generic_rosstat.getCellsSorted(map[i]);
        for(int j = 0; j < list1.Count;j++) {
          Border bb = list1[j] as Border;
          List<UIElement> listTextBlocksElements = getElementsToSetTabOrder(bb);
          foreach(UIElement tuu in listTextBlocksElements) {
            if(tuu is TextBox1) {
              TextBox1 tb1 = tuu as TextBox1;
              tb1.IsTabStop = !tb1.AC;
              KeyboardNavigation.SetTabIndex(tb1, engineLib.tab_order_index);
            }
          }
          // The counter advances once per cell, even when the cell has no TextBox1.
          engineLib.tab_order_index++;
        }
      }
    }

    /// <summary>
    /// Applies the action to the first child found at (r, c) and stops there.
    /// </summary>
    private void procCells(Grid g, int r, int c, Action<UIElement> act) {
      for(int i = 0; i < g.Children.Count; i++) {
        if(Grid.GetColumn(g.Children[i]) == c &&
        Grid.GetRow(g.Children[i]) == r) {
          act(g.Children[i]);
          return;
        }
      }
    }

    /// <summary>
    /// Builds the "+"/"-" pair for a duplicable row. The "+" button's Tag carries the bordered flag
    /// that bplus_Click reads back when cloning the row.
    /// </summary>
    private static Panel getTwoButtonsPanel(bool brd) {
      WrapPanel wp = new WrapPanel();

      wp.VerticalAlignment = System.Windows.VerticalAlignment.Center;

      Button bplus = new Button() { Content = "+" };
      bplus.Tag = brd;
      
      setPropsToBtn(bplus);
      bplus.Click += bplus_Click;
      wp.Children.Add(bplus);

      Button bminus = new Button() { Content = "-" };
            setPropsToBtn(bminus);
      bminus.Click += minus_Click;
      wp.Children.Add(bminus);

      return wp;
    }

    private static void setPropsToBtn(Button b) {
      // Buttons are as wide as the default row height, 20.
      b.Width = ROW_DEF_HEIGHT;
    }

    /// <summary>
    /// Walks from the button up through its WrapPanel and cell Border to the Grid, which is the
    /// nesting built by getElement and cloneRow. r receives the grid row of the cell Border.
    /// </summary>
    private static Grid getGridForPlusMinusButtons(object sender, out int r) {
      Button btn = sender as Button;
      Border border = (btn.Parent as Panel).Parent as Border;
      r = Grid.GetRow(border);
      Grid g = border.Parent as Grid;
      return g;
    }


        /// <summary>
        /// Fixed pixel height for empty rows, used by getRowDef and resetRowIfNeeded, and also as
        /// the width of the +/- buttons.
        /// </summary>
        public const double ROW_DEF_HEIGHT = 20;
        /// <summary>
        /// Shared by both constructors: the table starts unselectable, with a margin of 10, and
        /// with the background that matches its TagName.
        /// </summary>
        private void init() {
      IsSelectable = false;
      Margin = new Thickness(10);
      paintBordersByTagName();
    }

    public string name { get; set; }

    protected override Type getBorderType() {
      return typeof(BorderSplit);
    }

    public void testSplitHand() {


    }

    /// <summary>
    /// Selects only the first element in the list whose type is exactly BorderSplit.
    /// </summary>
    protected override void findBorder(List<object> list) {
      for(int i = 0; i < list.Count; i++) {
        if(list[i].GetType() == getBorderType()) {
          listSelectedBorders.Add(list[i] as Border);
          return;
        }
      }
    }

    /// <summary>
    /// A new column copies the width of the selected column when exactly one border is selected;
    /// otherwise getCurrCol returns -117 and the column defaults to 1*.
    /// </summary>
    protected override ColumnDefinition getColDef() {
      int curCol = getCurrCol();
      ColumnDefinition columnDefinition = new ColumnDefinition();
      columnDefinition.Width = new GridLength(1, GridUnitType.Star);
      if (curCol >= 0) columnDefinition.Width = ColumnDefinitions[curCol].Width;
      
      return columnDefinition;
    }

    protected override string getInitText() {
      return "bbbb_";
    }

    /// <summary>
    /// New rows start 20 px high and switch to Auto once content is added and the row is reset.
    /// </summary>
    protected override RowDefinition getRowDef() {
      RowDefinition rd = base.getRowDef();
      rd.Height = new GridLength(ROW_DEF_HEIGHT, GridUnitType.Pixel);

      return rd;
    }

        /// <summary>
        /// Adds a TextBlockFake numbered from the counter x, and advances the counter.
        /// </summary>
        private void getDefaultContent(Panel w) {
      TextBlockFake tb1 = new TextBlockFake();
      tb1.Text = "abc_" + x;
      x++;
            w.Children.Add(tb1);
    }

    /// <summary>
    /// Builds the inner content of a cell: a Border wrapping a white WrapPanel aligned left and
    /// centred vertically. This Border→Panel pair is the nesting that resetRowHeight and
    /// writeChildren read.
    /// </summary>
    protected override UIElement getElementForContent() {
      WrapPanel w = new WrapPanel();
      w.HorizontalAlignment = HorizontalAlignment.Left;
      w.VerticalAlignment = System.Windows.VerticalAlignment.Center;
      Border b = new Border();
      w.Background = Brushes.White;
      b.Child = w;
      return b;
    }

    /// <summary>
    /// Every cell is a BorderSplit with a 1 px grey border; the light green background is cleared
    /// to transparent by paintBordersByTagName.
    /// </summary>
    protected override Border getBorder(int r, int c) {
      BorderSplit b = new BorderSplit();
      b.BorderThickness = new Thickness(1);
      b.BorderBrush = bNorm;
      b.Background = Brushes.LightGreen;
      return b;
    }

    /// <summary>
    /// Menu for a cell that inserts the clipboard text as a new TextBlockFake; empty or
    /// whitespace-only clipboard text is ignored.
    /// </summary>
    private ContextMenu getMenuForBorderSplit(BorderSplit b) {
      ContextMenu cm = new ContextMenu();

      MenuItem mi = new MenuItem();
      mi.Header = "Добавить из буфера";
      mi.Click += (s, e) => {
        string txt = Clipboard.GetText();
        if(!string.IsNullOrWhiteSpace(txt)) {
          TextBlockFake tb = new TextBlockFake();
          tb.Text = txt;
          b.InsertElem(tb);
        }
      };
      cm.Items.Add(mi);
      return cm;
    }


    public new string XsdPath { get; set; }

    private string tagName;

    /// <summary>
    /// Setting TagName repaints immediately, so the table background turns light green when a tag
    /// is set and pink when it is not.
    /// </summary>
    public new string TagName {
      get { return this.tagName; }
      set {
        tagName = value;
        paintBordersByTagName();
      }
    }

    /// <summary>
    /// Empty ZIndex means 0; any other value goes through int.Parse, which throws on non-numeric
    /// text.
    /// </summary>
    public int getZ() {
      if(string.IsNullOrWhiteSpace(ZIndex)) return 0;
      return int.Parse(ZIndex);
    }



    /// <summary>
    /// Returns the nearest GridWrapper ancestor found by CommonHelper.getAncestor, or null when the
    /// table is not nested in one.
    /// </summary>
    public GridWrapper getParentalWrapper() {
      DependencyObject dpo = CommonHelper.getAncestor(typeof(GridWrapper), this);
      if(dpo != null) {
        return dpo as GridWrapper;
      }
      return null;
    }

    public void updateInfoInParentWrapper() {
      GridWrapper gw = getParentalWrapper();
      if(gw != null) {
        gw.updateInfo();
      }
    }

    public void lightParentWrapper() {
      GridWrapper gw = getParentalWrapper();
      if(gw != null) {
        gw.light(true);
      }
    }

    /// <summary>
    /// Clears every cell background to transparent, reapplies styled backgrounds to cells that have
    /// a style, and then colours the table itself according to its TagName.
    /// </summary>
    public void paintBordersByTagName() {
      processChildren((ui, r, c) => {
        if(ui is Border) {
          Border b = ui as Border;
          b.Background = Brushes.Transparent;
          BorderSplit bs = b as BorderSplit;
          if(bs != null && bs.IsHasStyle) {
            bs.SetStyledBack();
          }
        }
      });
      Brush br = getBrushForTable();
      Background = br;
    }

    public void resetAllRowsHeigh() {
      for(int i = 0; i < RowDefinitions.Count;i++) {
        resetRowHeight(i);
      }
    }

    /// <summary>
    /// Adds up the elements in the cell panels of row i. An empty row keeps its height and the
    /// method returns a message; otherwise the row becomes Auto and null is returned. Only Border
    /// children are counted, so the splitters are skipped.
    /// </summary>
    public string resetRowHeight(int i) {
      int cnt = 0;
      processChildren((ui,r,c) => {
        if(r == i && ui is Border) {
          Border b3 = ui as Border;
          Panel pCont = ((b3.Child as Border).Child as Panel);
          cnt += pCont.Children.Count;
        }
      });
      if(cnt == 0) {
        return "Нельзя сбросить ряд, в котором нет ни одного элемента!";
      }
      RowDefinition rd = RowDefinitions[i];
      rd.Height = new GridLength(1,GridUnitType.Auto);
      return null;
    }

    

    /// <summary>
    /// One line per row, joined with CRLF, in GridLength text form such as "Auto", "20" or "1*".
    /// </summary>
    public string getRowsHeightAsString() {
      List<string> l = new List<string>();
      foreach (RowDefinition rd in RowDefinitions) {
        l.Add(rd.Height.ToString());
      }
      string res = string.Join("\r\n",l.ToArray());
      return res;
    }

    /// <summary>
    /// Reports the spans of the first element at (r, c), or 1×1 when there is none, and then resets
    /// every element at that cell to span 1×1.
    /// </summary>
    public void restorePureExt(int r, int c,out int rSpan,out int cSpan,out UIElement [] elems1) {
      UIElement [] elemss = findElements(r,c);
      elems1 = elemss;
      if(elemss.Length == 0) {
        rSpan = cSpan = 1;
      } else {
        rSpan = Grid.GetRowSpan(elemss[0]);
        cSpan = Grid.GetColumnSpan(elemss[0]);
      }
      for(int i = 0; i < elemss.Length; i++) {
        Grid.SetColumnSpan(elemss[i],1);
        Grid.SetRowSpan(elemss[i], 1);
      }
    }


    /// <summary>
    /// Returns -117 unless exactly one border is selected.
    /// </summary>
    public int getCurrRow() {
      if(SelectedBorders.Count != 1) return -117;
      return Grid.GetRow(SelectedBorders[0]);
    }

    /// <summary>
    /// Returns the row of the first BorderSplit whose IsSelected flag is set, in processChildren
    /// order, or -1 when none is set.
    /// </summary>
    public int getCurrRow1() {
      int x = -1;
      processBordersElems((u,r,c) => {
        BorderSplit bs2 = u as BorderSplit;
        if(bs2.IsSelected && x == -1) {
          x = Grid.GetRow(bs2);
        }
      });
      return x;
    }

    public int getCurrCol() {
      if(SelectedBorders.Count != 1) return -117;
      return Grid.GetColumn(SelectedBorders[0]);
    }

    public void paintAll(Brush b) {
      processBordersElems((u,r,c) => {
        if(u is Border) {
          (u as Border).Background = b;
        }
      });
    }


    /// <summary>
    /// Stores the highlight flag and repaints the table.
    /// </summary>
    public void light(bool en) {
      selected = en;
      paintBordersByTagName();
    }

    /// <summary>
    /// Menu for a fake element whose only item reports the element's type name through
    /// engineLib.tell.
    /// </summary>
    private ContextMenu getMenuForIFake(FrameworkElement fe) {
      ContextMenu cm = new ContextMenu();

      MenuItem mi = new MenuItem();
      mi.Header = "Кликнуть в метку описания";
      mi.Click += (s, e) => {
        engineLib.tell(fe.GetType().Name);
      };
      cm.Items.Add(mi);

      return cm;
    }



    /// <summary>
    /// Expects "cols/col" with a required "w" and an optional "mw", "rows/row" with a required "h",
    /// and "elems". Each child of "elems" holds one panel node (WrapPanel, StackPanel or Grid)
    /// containing fake nodes, plus the cell attributes c, r and the optional cs, rs, z, s and
    /// HtmlData.
    /// </summary>
    public void initFromXml(XmlNode n) {
      nodeGrid = n;
      XmlNodeList xlCol = n.SelectNodes("cols/col");
      XmlNodeList xlRow = n.SelectNodes("rows/row");
      foreach (XmlNode x in xlCol) {
        ColumnDefinition cd = new ColumnDefinition();
        string text = x.Attributes["w"].Value;
        cd.Width = Grid2.getGridLengthValue(text);
        XmlAttribute xa = x.Attributes["mw"];
        if (xa != null) cd.MinWidth = CommonUtils.getDoubleFromAnyCulture(xa.Value);
        ColumnDefinitions.Add(cd);
      }
      foreach (XmlNode x in xlRow) {
        RowDefinition rd = new RowDefinition();
        string text = x.Attributes["h"].Value;
        rd.Height = Grid2.getGridLengthValue(text);
        RowDefinitions.Add(rd);
      }
      XmlNode xn = n.SelectSingleNode("elems");
      foreach(XmlNode x in xn.ChildNodes) {
        Border bb = new Border();
        XmlNode n2 = x.ChildNodes[0];
        Panel panel = getPanelByName(n2.Name);
        readPanelAlignment(n2, panel);
        bb.Child = panel;
        foreach (XmlNode x2 in n2.ChildNodes) {
          // ComboBoxFake nodes are not recreated on load.
          if (x2.Name == "ComboBoxFake") continue;
          IFake child = engineEdit.getIFake(x2.Name);
          child.initFromXml(x2);
          FrameworkElement fe = child as FrameworkElement;
          // Nested tables are stored wrapped in a GridWrapper, matching createFromXsltGrid;
          // writeChildren unwraps them again through getIFake.
          if(fe is GridSplittered2) {
            GridWrapper w = new GridWrapper(fe as GridSplittered2);
            panel.Children.Add(w);
          } else panel.Children.Add(fe);
        }
        int col = int.Parse(x.Attributes["c"].Value);
        int row = int.Parse(x.Attributes["r"].Value);
        int cs = 1;
        int rs = 1;
        if (x.Attributes["rs"] != null) rs = int.Parse(x.Attributes["rs"].Value);
        if (x.Attributes["cs"] != null) cs = int.Parse(x.Attributes["cs"].Value);
        this.insertToCell(bb, row, col);
        // The BorderSplit for this cell is read as the third-from-last child, which assumes
        // insertToCell appends it followed by exactly two more children.
        BorderSplit bGrid = (Children[Children.Count - 3] as BorderSplit);

        if(x.Attributes["z"] != null) {
          int z = int.Parse(x.Attributes["z"].Value);
          bGrid.ZIndex = z;
        }

        if(x.Attributes["s"] != null) {
          bGrid.StyleName = x.Attributes["s"].Value;
        }
        if(x.Attributes["HtmlData"] != null) {
          bGrid.HtmlData = x.Attributes["HtmlData"].Value;
        }
        // Spans are applied to every element located at the cell, not only to the BorderSplit.
        UIElement [] arr = findElements(row, col);
        if(cs > 1) {
          for(int i = 0; i < arr.Length; i++) {
            Grid.SetColumnSpan(arr[i],cs);
          }
        }
        if(rs > 1) {
          for(int i = 0; i < arr.Length; i++) {
            Grid.SetRowSpan(arr[i], rs);
          }
        }
      }
      // The table attributes are read after the cells exist, and readAttribs repaints, so the
      // backgrounds match the loaded TagName.
      readAttribs(n);
      XmlNodeList xlChecker = n.SelectNodes("checkers/checker");
      foreach(XmlNode xChecker in xlChecker) {
        checkers.Add(xChecker.InnerText);
      }
      xlChecker = n.SelectNodes("js/j");
      foreach(XmlNode xChecker in xlChecker) {
        if(string.IsNullOrWhiteSpace(xChecker.InnerText)) continue;
        ITextBoxChecker itb = AttribFakeGeneric.getTextBoxChecker(xChecker.InnerText);
        listJSCheckers.Add(itb);
      }

      xlChecker = n.SelectNodes("cr/j");
      foreach(XmlNode xChecker in xlChecker) {
        if(string.IsNullOrWhiteSpace(xChecker.InnerText)) continue;
        ITextBoxChecker itb = AttribFakeGeneric.getTextBoxChecker(xChecker.InnerText);
        listJSCondi.Add(itb);
      }
    }

    public Border getBorder1(int r, int c) {
      return findBorder(r, c);
    }



    public string getInfo() {
      return "детей: " + Children.Count;
    }

    /// <summary>
    /// Only WrapPanel, StackPanel and Grid are recognised; any other name throws.
    /// </summary>
    private Panel getPanelByName(string s) {

      if(s == typeof(WrapPanel).Name) {
        WrapPanel wp = new WrapPanel();
        return wp;
      } else if(s == typeof(StackPanel).Name) {
        return new StackPanel();
      } else if(s == typeof(Grid).Name) {
        return new Grid();
      } else throw new Exception("неизвестный тип панели: " + s);
    }

    /// <summary>
    /// The element and attribute names are passed in by the caller. "mw" is written for every
    /// column, including a minimum width of 0.
    /// </summary>
    private void writeColsAndRows(XmlTextWriter w, string cols, string col, string rows, string row, string w1, string h) {
      w.WriteStartElement(cols);
      foreach (ColumnDefinition cd in ColumnDefinitions) {
        w.WriteStartElement(col);
        w.WriteAttributeString(w1, cd.Width.ToString());
        w.WriteAttributeString("mw", cd.MinWidth.ToString());
        w.WriteEndElement();
      }
      w.WriteEndElement();

      w.WriteStartElement(rows);
      foreach (RowDefinition rd in RowDefinitions) {
        w.WriteStartElement(row);
        w.WriteAttributeString(h, rd.Height.ToString());
        w.WriteEndElement();
      }
      w.WriteEndElement();
    }

    private void writeBorderThickmess(Border b, XmlTextWriter w) {
      w.WriteAttributeString("BorderThickness", b.BorderThickness.ToString());
    }

    /// <summary>
    /// Returns the attribute value, or null when the attribute is absent.
    /// </summary>
    private static string getVal(XmlNode n, string v) {
      XmlAttribute xa = n.Attributes[v];
      if(xa != null) return xa.Value;
      return null;
    }
    
    /// <summary>
    /// The full names HorizontalAlignment and VerticalAlignment take precedence over "ha"/"va";
    /// when neither is present, the panel keeps its current alignment.
    /// </summary>
    public static void readPanelAlignment(XmlNode n, Panel p) {
       string aa = getVal(n, "HorizontalAlignment");
      if(aa == null) aa = getVal(n, ALIGN_HOR);
      string bb;
      if(aa != null) {
        HorizontalAlignment alignHor = CommonHelper.horizontalAlignmentParse(aa);
        p.HorizontalAlignment = alignHor;
      }
      bb = getVal(n, "VerticalAlignment");
      if(bb == null) bb = getVal(n, ALIGN_VER);
      if(bb != null) {
        VerticalAlignment alignVert = CommonHelper.verticalAlignmentParse(bb);
        p.VerticalAlignment = alignVert;
      }

    }
    
    /// <summary>
    /// XmlResolver is set to null so that no external entities or DTDs are fetched while parsing;
    /// only the root element's attributes are read.
    /// </summary>
    public static void readPanelAlignmentFromString(string s, Panel p) {
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.LoadXml(s);

      readPanelAlignment(doc.DocumentElement, p);
    }

    /// <summary>
    /// Writes an element named after the panel type with its alignment attributes, using
    /// Windows-1251. The bytes are decoded with the same encoding, so the returned text includes
    /// the XML declaration.
    /// </summary>
    public static string writePanelToString(Panel p) {
      MemoryStream memoryStream = new MemoryStream();
      Encoding enc = Encoding.GetEncoding(1251);
      using(XmlTextWriter w = new System.Xml.XmlTextWriter(memoryStream, enc)) {
        w.WriteStartDocument();
        w.WriteStartElement(p.GetType().Name);
        writePanelAlignment(w, p);
        w.WriteEndElement();
        w.WriteEndDocument();
        w.Flush();
        w.Close();
      }
      string res = enc.GetString(memoryStream.ToArray());
      return res;

    }

    /// <summary>
    /// Stretch, the WPF default, is not written; only other values are stored, under the short
    /// names.
    /// </summary>
    private static void writePanelAlignment(XmlTextWriter w, Panel p) {
      HorizontalAlignment h1 = p.HorizontalAlignment;
      VerticalAlignment v1 = p.VerticalAlignment;
      if (h1 != HorizontalAlignment.Stretch) {
        w.WriteAttributeString(ALIGN_HOR, h1.ToString());
      }
      if (v1 != VerticalAlignment.Stretch) {
        w.WriteAttributeString(ALIGN_VER, v1.ToString());
      }
    }

    private bool isAllZeroes(Thickness t) {
      bool b11 = t.Left == 0 && t.Top == 0 && t.Right == 0 && t.Bottom == 0;
      return b11;
    }

    /// <summary>
    /// For each BorderSplit, writes an element named after the inner Border's type with c, r and z,
    /// with s and HtmlData only when non-blank, and with cs and rs only when greater than 1. It
    /// then writes the panel element, its alignment and every child's XML. Nested tables are
    /// reached through GridWrapper.getIFake.
    /// </summary>
    private void writeChildren(XmlTextWriter w, bool elems, string c1, string r1,string cs,string rs) {
      Type tp = getBorderType();
      if(elems) w.WriteStartElement("elems");
      processChildren((UIElement ui, int r, int c) => {
        if(ui.GetType() == tp) {
          int cspan = Grid.GetColumnSpan(ui);
          int rspan = Grid.GetRowSpan(ui);
          int col = Grid.GetColumn(ui);
          int row = Grid.GetRow(ui);
          Border b1 = (ui as Border).Child as Border;
          w.WriteStartElement(b1.GetType().Name);
          w.WriteAttributeString(c1, col.ToString());
          w.WriteAttributeString(r1, row.ToString());

          BorderSplit bs = ui as BorderSplit;
          w.WriteAttributeString("z", bs.ZIndex.ToString());
          if(!string.IsNullOrWhiteSpace(bs.StyleName)) {
            w.WriteAttributeString("s", bs.StyleName);
          }
          if(!string.IsNullOrWhiteSpace(bs.HtmlData)) {
            w.WriteAttributeString("HtmlData", bs.HtmlData);
          }

          Thickness th1 = bs.Padding;
          if (cspan > 1) w.WriteAttributeString(cs, cspan.ToString());
          if (rspan > 1) w.WriteAttributeString(rs, rspan.ToString());

          Panel panelInBorder = b1.Child as Panel;
          w.WriteStartElement(panelInBorder.GetType().Name);
          writePanelAlignment(w, panelInBorder);
          foreach(UIElement uit1 in panelInBorder.Children) {
            IFake iff;
            if (uit1 is GridWrapper) {
              iff = (uit1 as GridWrapper).getIFake();
            } else iff = uit1 as IFake;

            iff.writeXml(w);
          }
          w.WriteEndElement();
          w.WriteEndElement();
        }
      });
      if(elems) w.WriteEndElement();
    }

    /// <summary>
    /// Runs the writer action against a UTF-8 XmlTextWriter over a MemoryStream and returns the
    /// bytes decoded as UTF-8; the writer is closed before the buffer is read.
    /// </summary>
    public static string getSer(Action<XmlTextWriter> act) {
      MemoryStream m = new System.IO.MemoryStream();
      XmlTextWriter w = new System.Xml.XmlTextWriter(m, System.Text.Encoding.UTF8);
      act(w);
      w.Flush();
      w.Close();
      return System.Text.Encoding.UTF8.GetString(m.ToArray());
    }

    public string getSerialized() {
      string res = getSer((w) => {
        writeXml(w);
      });
      return res;
    }

    public bool Pass { get; set; }

    /// <summary>
    /// The attribute list is the set of ITagablePanel property names found by reflection. Adding a
    /// property to that interface therefore makes it saved, loaded and copied to PanelMul
    /// automatically.
    /// </summary>
    public static List<string> getAtribsToReadAndWrite() {
      PropertyInfo[] arr = PropHelper.GetAllPropsOfInterface(typeof(ITagablePanel));
      List<string> l = new List<string>();

      foreach(PropertyInfo pi in arr) {
        l.Add(pi.Name);
      }
      
      
      return l;
    }

    private void writeAtribs(XmlTextWriter w) {
      List<string> atribList = getAtribsToReadAndWrite();
      AttribFakeGeneric.writeAttribs(w, atribList, this);
    }

    private void readAttribs(XmlNode n) {
      List<string> atribList = getAtribsToReadAndWrite();
      AttribFakeGeneric.initFrom(atribList, this, n);
      paintBordersByTagName();
    }

    /// <summary>
    /// Saves in the order attributes, cols/rows, elems, checkers. The "js" and "cr" sections are
    /// written only when non-empty, and initFromXml reads each section by its path.
    /// </summary>
    public void writeXml(XmlTextWriter w) {
      w.WriteStartElement(GetType().Name);
      writeAtribs(w);
      writeColsAndRows(w, "cols", "col", "rows", "row", "w", "h");
      writeChildren(w, true, "c", "r", "cs", "rs");
      w.WriteStartElement("checkers");
      foreach(string checker in checkers) {
        w.WriteStartElement("checker");
        w.WriteString(checker);
        w.WriteEndElement();
      }
      w.WriteEndElement();
      if(listJSCheckers.Count > 0) {
        w.WriteStartElement("js");
        foreach(ITextBoxChecker itb in listJSCheckers) {
          w.WriteStartElement("j");
          w.WriteString(itb.formula);
          w.WriteEndElement();
        }
        w.WriteEndElement();
      }
      if(listJSCondi.Count > 0) {
        w.WriteStartElement("cr");
        foreach(ITextBoxChecker itb in listJSCondi) {
          w.WriteStartElement("j");
          w.WriteString(itb.formula);
          w.WriteEndElement();
        }
        w.WriteEndElement();
      }
      w.WriteEndElement();
    }

    /// <summary>
    /// Passes the ITagablePanel property list to AttribFakeGeneric.ExchangeProps with dst before
    /// src; setCommonProps uses it with this table as src and the PanelMul as dst.
    /// </summary>
    public static void ExchangePropsOfPanels(object src,object dst) {
      List<string> atribListL = getAtribsToReadAndWrite();

      
      AttribFakeGeneric.ExchangeProps(atribListL,dst, src, false);
    }

    private void setCommonProps(PanelMul panelMul) {
      ExchangePropsOfPanels(this, panelMul);
    }

    public string StyleName { get; set; }
    public bool Required { get; set; }



    public GridSplittered2(int r ,int c):base(r,c) {
      init();
    }

    /// <summary>
    /// Finds the grid row of the clicked button and reads the table's rows. The value in cell 1 of
    /// the entry at rs - 2 selects all rows sharing that value. The last such row cannot be
    /// removed: after confirmation its text boxes are cleared instead. Otherwise the grid row is
    /// deleted, and either way the form is marked modified.
    /// </summary>
    private static void minus_Click(object sender, RoutedEventArgs e) {
      int rs;
      Grid g = getGridForPlusMinusButtons(sender, out rs);
      string res;
      List<RowRosstat> listAll = generic_rosstat.getRosstatRows1(g,out res,false);
      // соответствующий множественный ряд
      string tag = listAll[rs - 2].ListCells[1].Value;
      RowRosstat[] arrRowsMul = listAll.Where(a => a.ListCells[1].Value == tag).ToArray();
      FormProcGeneric proc = PanelNabivalka.getPanelsCurrentProcessor(sender as Button);
      if(arrRowsMul.Length == 1) {
        bool yes = engineLib.ask("Нельзя удалить последний множественный ряд. Хотите удалить из него данные?");
        if(yes) {
          arrRowsMul[0].processCells((cell) => {
            if(cell.elem is TextBox) (cell.elem as TextBox).Text = "";
          });
          if (arrRowsMul[0].HasButtons) arrRowsMul[0].clearSubscr();

          proc.setMody(true);
        }
      } else {
        CommonHelper.deleteRowInGrid(g, rs);

        proc.setMody(true);
      }
    }

    private static void afterRefPressed1(TextBox1 tb, Button b, string textNew, string textOld) {

    }

    /// <summary>
    /// True only for a Border whose Tag is the BTN_BORDER string set by getElement and cloneRow.
    /// </summary>
    public static bool isBtnBorder(Border b) {
      bool b1 = (b.Tag != null && b.Tag is string && ((string)b.Tag) == BTN_BORDER);
      return b1;
    }

    private const string BTN_BORDER = "BTN_BORDER";

    /// <summary>
    /// Inserts an Auto row below r, puts a new button cell in column 0 and recreates the elements
    /// of row r from column 1 onward through a XAML round trip. Each copy goes to the column equal
    /// to its position in the column-sorted list, which matches the source when row r holds one
    /// element per column. Returns the button border followed by the copies.
    /// </summary>
    public static List<UIElement> cloneRow(Grid g, int r, bool bordered, FormProcGeneric proc) {
      CommonHelper.addRowInGrid(g, r + 1, new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
      List<UIElement> listElems = new List<UIElement>();
      foreach (UIElement ui in g.Children) {
        if(Grid.GetRow(ui) == r)listElems.Add(ui);
      }
      listElems.Sort((u1,u2) => {
        int col1 = Grid.GetColumn(u1);
        int col2 = Grid.GetColumn(u2);
        return col1.CompareTo(col2);
      });
      Panel page1 = getTwoButtonsPanel(bordered);
      Border border1 = new Border();
      border1.Tag = BTN_BORDER;
      setBorderIfNeeded(bordered,border1, 0, r + 1);
      border1.Child = page1;
      Grid.SetColumn(border1, 0);
      Grid.SetRow(border1, r + 1);
      g.Children.Add(border1);
      List<UIElement> listRes = new List<UIElement>();
      listRes.Add(border1);
      for (int i = 1; i < listElems.Count; i++) {
        // A XAML round trip does not carry event handlers, so reference buttons and TextBox1 key
        // and text-changed handling are reattached below, and copied text boxes start empty.
        string xaml = CommonWpfLib.utils.CommonHelper.getXamlFromElement(listElems[i]);
        FrameworkElement fe = CommonWpfLib.utils.CommonHelper.GetObjectFromXaml(xaml) as FrameworkElement;
        proc.processCellAfterTableClone(fe,i);
        CommonHelper.processAllChild<FrameworkElement>(fe, f => {
          if(f is Button) {
            engineLib.setReferenceButton(f, proc.getAfterRefPressedDel());
          }
          if(f is TextBox1) {
            (f as TextBox1).Text = "";
            (f as TextBox1).setKeyUp();
            proc.setTextChanged(f as TextBox1);
          }
        },false);
        int row = Grid.GetRow(fe);
        Grid.SetColumn(fe, i);
        Grid.SetRow(fe, row + 1);
        g.Children.Add(fe);
        listRes.Add(fe);
      }

      return listRes;
    }

    /// <summary>
    /// Reads the bordered flag from the "+" button's Tag, clones the row under the clicked one and
    /// marks the form modified.
    /// </summary>
    private static void bplus_Click(object sender, RoutedEventArgs e) {
      int r;
      Grid g = getGridForPlusMinusButtons(sender, out r);
      Button b = sender as Button;
      bool bordered = (bool)b.Tag;
      FormProcGeneric proc = PanelNabivalka.getPanelsCurrentProcessor(b);
      cloneRow(g,r,bordered,proc);
      proc.setMody(true);
    }

    public string Ref { get; set; }

    public string NameRef { get; set; }

    public string NumLblName { get; set; }
    public string NumPrefix { get; set; }

    public string Id { get; set; }

    public string AutoCloneId { get; set; }

    public bool IsClonable { get; set; }

    public bool IsExcludable { get; set; }

    /// <summary>
    /// Draws an "A" on a 50×20 bitmap filled light green when tag is true and pink otherwise, and
    /// returns it as an ImageBrush.
    /// </summary>
    private Brush getBrushWithText(bool tag) {
      System.Drawing.Bitmap bbb = new System.Drawing.Bitmap(50, 20);
      System.Drawing.Graphics gg = System.Drawing.Graphics.FromImage(bbb);
      System.Drawing.Brush br;
      if(tag) br = System.Drawing.Brushes.LightGreen;
      else br = System.Drawing.Brushes.Pink;
      gg.FillRectangle(br, new System.Drawing.Rectangle(0, 0, bbb.Width, bbb.Height));
      gg.DrawString(string.Format("A"), new System.Drawing.Font("Arial", 10),
        System.Drawing.Brushes.Black, new System.Drawing.PointF(0, 0));
      ImageBrush ib = CommonHelper.getImageBrushFromBitmap(bbb);
      return ib;
    }

    /// <summary>
    /// Overridable colour choice: light green for tagable tables and pink otherwise.
    /// </summary>
    protected virtual Brush getBackForTable(bool tagable) {
      if(tagable) {
        return Brushes.LightGreen;
      } else {
        return Brushes.Pink;
      }
    }

    /// <summary>
    /// Replaces the whole selection with the single given border.
    /// </summary>
    public void selectOneBorder(BorderSplit bs) {
      listSelectedBorders.Clear();
      listSelectedBorders.Add(bs);
    }

    /// <summary>
    /// Restores the spans of every BorderSplit cell through the base spanRestore.
    /// </summary>
    public void resetSpans() {
      processBordersElems((u,r, c) => {
        spanRestore(r, c);
      });
    }

    private Brush getBrushForTable() {
      if(string.IsNullOrWhiteSpace(TagName)) return Brushes.Pink;
      return Brushes.LightGreen;
    }

    /// <summary>
    /// Snapshots the children by row before clearing, then rebuilds this table as one Auto-height
    /// cell holding a StackPanel. Each former row becomes its own one-row GridSplittered2 with the
    /// original column count, wrapped in a GridWrapper that is registered with the parent wrapper,
    /// so the table must sit inside a GridWrapper.
    /// </summary>
    internal void breakRowsToTables() {
      Dictionary<int, List<UIElement>> map = CommonWpfLib.utils.CommonHelper.getMapOfRowsSorted(this);
      int cnt = ColumnDefinitions.Count;
      RowDefinitions.Clear();
      ColumnDefinitions.Clear();
      listSelectedBorders.Clear();
      Children.Clear();
      this.createCells(1,1);
      RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
      BorderSplit bs = findBorderSplit(0,0);
      StackPanel sp1 = new StackPanel();
      bs.SetAnotherPanel(sp1);
      GridWrapper gw = getParentalWrapper();
      foreach (int i in map.Keys.OrderBy(k => k).ToList()) {
        List<UIElement> list1 = map[i];
        GridSplittered2 gs = new GridSplittered2();
        gs.createColumns(cnt);
        RowDefinitionCollection rdc = gs.createRows(1);
        // Children.Clear above detached these elements, which lets them be added to the new table;
        // they are moved to row 0 with a row span of 1.
        foreach (UIElement u in list1) {
          Grid.SetRow(u, 0);
          Grid.SetRowSpan(u, 1);
          gs.Children.Add(u);
        }
        GridWrapper gw2 = new GridWrapper(gs);
        gw.setHandler1(gw2);
        bs.InsertElem(gw2);

      }
    }

    public bool IsHasNameRef {
      get { return !string.IsNullOrWhiteSpace(NameRef); }
    }

    public bool IsHasRef {
      get { return !string.IsNullOrWhiteSpace(Ref); }
    }

    public bool IsHasTagName {
      get { return !string.IsNullOrWhiteSpace(TagName); }
    }

    /// <summary>
    /// Applies the style's Margin as padding only when the cell has a style whose name is in the
    /// map.
    /// </summary>
    private void setPadding(BorderSplit bs, Dictionary<string, StyleInfo> map) {
      if(bs.IsHasStyle) {
        if(map.ContainsKey(bs.StyleName)) {
          StyleInfo st = map[bs.StyleName];
          bs.Padding = st.Margin;
        }
      }
    }

    /// <summary>
    /// Does nothing for a null or empty map; otherwise it recurses into nested tables held in
    /// GridWrappers.
    /// </summary>
    public void setPaddingsFromStyles(Dictionary<string, StyleInfo> map) {
      if(map == null || map.Count == 0) return;
      for (int i = 0; i < Children.Count; i++) {
        UIElement u = Children[i];
        if(u is BorderSplit) {
          BorderSplit bs = u as BorderSplit;
          setPadding(bs, map);
          foreach (UIElement u1 in bs.Panel.Children) {
            if (u1 is GridWrapper) (u1 as GridWrapper).getTable().setPaddingsFromStyles(map);
          }
        }
      }
    }

    public Dictionary<int, List<UIElement>> Map { get; set; }


    public string titleForHtml { get; set; }

    internal void clearSelectedBorders() {
      listSelectedBorders.Clear();
    }

    internal void addSelectedBorder(BorderSplit borderSplit) {
      listSelectedBorders.Add(borderSplit);
    }

    /// <summary>
    /// Walks from a cell panel up through its inner Border and BorderSplit to the owning table,
    /// then resets that row.
    /// </summary>
    public static void resetRowIfNeeded(Panel par1) {
      Border b = par1.Parent as Border;
      BorderSplit bs = b.Parent as BorderSplit;
      int row = Grid.GetRow(bs);

      GridSplittered2 gs2 = bs.Parent as GridSplittered2;
      resetRowIfNeeded(row, gs2);
    }

    /// <summary>
    /// Unlike resetRowHeight, an empty row is set back to the fixed 20 px rather than left
    /// unchanged; a row with any element in a cell panel becomes Auto.
    /// </summary>
    public static void resetRowIfNeeded(int r,GridSplittered2 gs2) {
      bool hasPanel = false;
      foreach (UIElement u in gs2.Children) {
        if (u is BorderSplit && Grid.GetRow(u as BorderSplit) == r) {
          BorderSplit bb2 = u as BorderSplit;
          Panel panelIn1 = bb2.Panel;
          if (panelIn1.Children.Count > 0) {
            hasPanel = true;
            break;
          }
        }
      }
      if (hasPanel) {
        gs2.RowDefinitions[r].Height = new GridLength(1, GridUnitType.Auto);
      } else {
        gs2.RowDefinitions[r].Height = new GridLength(ROW_DEF_HEIGHT, GridUnitType.Pixel);
      }
    }

    /// <summary>
    /// Inserts a default-content cell and also returns the two splitters that insertToCellExt
    /// creates with it.
    /// </summary>
    public Border insertBorderWithDefaultContentPublic(int r,int c,out GridSplitter gs1, out GridSplitter gs2) {
      UIElement ww = getElementForContent();
      Border border1 = insertToCellExt(ww, r, c, out gs1, out gs2);
      return border1;
    }

    /// <summary>
    /// Appends the column-0 BorderSplit of the row to the selection. Only when exactly one border
    /// matched does it simulate a mouse-down on it and return it; otherwise it returns null.
    /// </summary>
    public BorderSplit getBorderSplitAndSelect(int rowNumber) {
      int rescnt = selectBorderSplitExt(rowNumber,0);
      if(rescnt == 1 && listSelectedBorders != null && listSelectedBorders.Count > 0 && listSelectedBorders.Last() is BorderSplit) {
        BorderSplit b = listSelectedBorders.Last() as BorderSplit;
        GridExGeneric_MouseDown1(b, b);
        return b;
      }
      return null;
    }
  }
}
