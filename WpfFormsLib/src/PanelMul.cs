/*
 * PanelMul is a WPF Border whose Grid child holds form fields and nested PanelMul panels. It finds
 * fields and panels in that tree, loads values from XML or from a PanelLight copy, grays out
 * excluded parts, runs checks, and writes the tree back to XML. Most lookups walk the descendants
 * through processElements or getAllAtribs. refreshOwnDescedants and refreshOwnDescedants2018
 * rebuild listOwnAtribs and mapOwnPanels, so procTags, getPanelLight, findChildPanelByTagName,
 * restoreInnerNodes, loadPfr and initFromPanelLight refresh before they read them. Referenced
 * children registered through addChildRefPanel and addChildAttrib are merged with the panel's own
 * children. When a tag repeats, the loaders clone clonable panels so that each XML node or light
 * panel gets its own PanelMul.
 */
using CommonLib;
using CommonWpfLib;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using MelveLin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor.shematron;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka.shematron;
using WpfFormsLib.forms;
using WpfFormsLib.forms.calc;

namespace WpfFormsLib
{
  public class PanelMul : Border, ITagablePanel, IElement
  {
    /// <summary>
    /// Separator for packing several checker or condition formulas into one string.
    /// getListCheckersFromOneLine splits on it, and saveJsCheckersFromLight and initFromPanelLight
    /// join on it, so a formula that contains this character is cut in two on the round trip.
    /// </summary>
    public const char CHECK_SPLIT = '♥';

    bool autoAct = false;
    bool brd1 = false;

    /// <summary>
    /// Applied by the constructor and by both branches of the IsSelectable setter.
    /// </summary>
    public const double PADDING_VALUE = 0;
    /// <summary>
    /// Starting value of th1, which the constructor assigns to BorderThickness.
    /// </summary>
    public static Thickness THICK_DEF = new Thickness(2);

    private bool selectable;

    bool isWhiteAlways = false;

    /// <summary>
    /// getNormal returns this brush for selectable panels that are neither excluded nor grayed.
    /// </summary>
    public static Brush BrushSelectable = System.Windows.Media.Brushes.LightCyan;

    /// <summary>
    /// XML definition of this panel, set through setGridNode. getInitialPanel rebuilds a fresh
    /// panel from it, getInitialZindex and IsInitiallyExcluded read its attributes, and
    /// setPropsFromHardToLight passes it on. Those members dereference it without a null check, so
    /// it must be set before they run.
    /// </summary>
    XmlNode nodeGrid;
    /// <summary>
    /// Fields that belong directly to this panel and not to a nested child panel. It is null until
    /// one of the refresh methods first runs, and each refresh replaces the whole list.
    /// </summary>
    List<IEditableAtrib> listOwnAtribs;
    /// <summary>
    /// Direct child panels that contain fields. The key format depends on which method built the
    /// map: refreshOwnDescedants uses "Id_index" and refreshOwnDescedants2018 uses "TagName[index]"
    /// with a zero-based index. Most readers therefore only iterate the values or compare TagName.
    /// </summary>
    Dictionary<string, PanelMul> mapOwnPanels;
    /// <summary>
    /// Filled only by refreshOwnDescedants and keyed by TagName. When several child panels share a
    /// tag, the first one found is kept.
    /// </summary>
    Dictionary<string, PanelMul> mapOwnPanelsTags;
    /// <summary>
    /// The last PanelLight that setPropsFromHardToLight filled from this panel.
    /// </summary>
    PanelLight lightLast = null;
    Thickness th1 = THICK_DEF;
    /// <summary>
    /// Field tag names that procTags skips in addition to fields flagged Pass. setAtribsToPass
    /// appends to it and clearExtraAtribs empties it.
    /// </summary>
    List<string> listExtraAtribsToPass = new List<string>();

    /// <summary>
    /// Setting TagName runs refreshBorder. With a non-blank tag and the panel neither selected nor
    /// selectable, that resolves to getNormal, which returns Transparent.
    /// </summary>
    public PanelMul()
    {
      IsClonable = true;
      Padding = new Thickness(PADDING_VALUE);
      BorderBrush = Brushes.Transparent;
      BorderThickness = th1;
      TagName = "tag1";
      Pass = false;
      // handledEventsToo is true, so the handler still runs when a child control has already
      // handled the mouse-down. That keeps TextBoxLastClicked and OnPanelClick working when the
      // click lands inside a field.
      this.AddHandler(UIElement.PreviewMouseDownEvent, new System.Windows.Input.MouseButtonEventHandler(PanelMul_MouseDown), true);
      // The diagnostic context menu is built only in dev mode. Its three items run the
      // CheckFormula check, the CondiReq check and the AutoActive chain display.
      if (engineLib.IsDevMode)
      {
        ContextMenu cm = new ContextMenu();
        MenuItem mi = new MenuItem();
        mi.Header = "Проверить";
        mi.Click += checkWithFormula_Click;
        cm.Items.Add(mi);
        mi = new MenuItem();
        mi.Header = "CondiReq";
        mi.Click += checkCondiReq_Click;
        cm.Items.Add(mi);
        mi = new MenuItem();
        mi.Header = "цепочка AutoActive";
        mi.Click += showAutoActiveChain_Click;
        cm.Items.Add(mi);
        this.ContextMenu = cm;
      }
    }

    public string group { get; set; }

    public string subgroup { get; set; }

    public bool IsUploadEmpty { get; set; }
    public bool IsCopyDisable { get; set; }
    public string TagNameAtribCondi { get; set; }
    public string CondiExcludePath { get; set; }
    /// <summary>
    /// Raw string copied to PanelLight.Checkers on export and back from it in initFromPanelLight.
    /// </summary>
    public string checkers = null;

    public bool IsWriteEvenEmpty { get; set; }

    /// <summary>
    /// When set, initFromPanelLight collapses the panel whatever the light copy says.
    /// setPropsFromHardToLight also keeps the light copy visible when the panel is not Visible.
    /// </summary>
    public bool IsHidden { get; set; }

    /// <summary>
    /// A value that starts with "CHILDS_" makes initFromPanelLight render this panel as a table of
    /// child sections. See fillDataFromChildRazdels.
    /// </summary>
    public string Params { get; set; }
    /// <summary>
    /// Passed to proc.matchCondiPass. When that returns true, getPanelLight leaves the panel and
    /// its whole subtree out of the light tree.
    /// </summary>
    public string CondiPass { get; set; }

    /// <summary>
    /// Finds the Border in row 1 of this panel's Grid and takes the first child of its inner Panel
    /// as the nested PanelMul. The foreach casts every Grid child to Border, so any other child
    /// type throws InvalidCastException. A layout with no row-1 Border leaves pmInner null and
    /// fails at the next line.
    /// </summary>
    public PanelLight getPanelLight_RS_new(FormProcGeneric proc)
    {
      PanelLight pl = new PanelLight(proc);

      Grid g = this.Child as Grid;

      PanelMul pmInner = null;
      foreach (Border b in g.Children)
      {
        if (Grid.GetRow(b) == 1)
        {
          pmInner = (b.Child as Panel).Children[0] as PanelMul;
          break;
        }
      }

      Grid g1 = pmInner.Child as Grid;
      int cols = g1.ColumnDefinitions.Count;
      int rows = g1.RowDefinitions.Count;
      return pl;
    }
    /// <summary>
    /// Builds a PanelLight that mirrors this panel. The one-line JS checker and condition strings
    /// are converted first. The panel's own and referenced fields then become PanelAtrib objects,
    /// and its own and referenced child panels are converted recursively in ZIndexInt order.
    /// Finally the panel's scalar properties are copied over.
    /// </summary>
    public PanelLight getPanelLight(FormProcGeneric proc)
    {
      PanelLight pl = new PanelLight(proc);
      if (!string.IsNullOrWhiteSpace(this.listCheckersJSOneLine))
      {
        pl.listCheckersJS = getListCheckersFromOneLine(this.listCheckersJSOneLine);
      }
      if (!string.IsNullOrWhiteSpace(this.listCondiJSOneLine))
      {
        pl.listCondiJS = getListCheckersFromOneLine(this.listCondiJSOneLine);
      }

      // This must run before listOwnAtribs and mapOwnPanels are read below. The 2018 variant also
      // fills panelsParametred.
      refreshOwnDescedants2018(proc);

      List<ITagableAttrib> atribList = new List<ITagableAttrib>();

      // Referenced fields that are Collapsed are skipped. The panel's own fields in the next loop
      // are added whatever their visibility.
      foreach (ITagableAttrib k in this.listAtribRefChild)
      {
        UIElement ui = (UIElement)k;
        if (ui.Visibility == Visibility.Collapsed)
        {
          continue;
        }
        atribList.Add(k);
      }

      foreach (IEditableAtrib k in this.listOwnAtribs)
      {
        atribList.Add(k);
      }

      // The foreach casts each ITagableAttrib to IEditableAtrib, so a referenced field that does
      // not implement it throws InvalidCastException.
      foreach (IEditableAtrib k in atribList)
      {
        if (k is TextBox1)
        {
          PanelAtrib pa;
          // FileName1 is tested only inside the TextBox1 branch, so it is told apart only when it
          // is also a TextBox1.
          if (k is FileName1)
          {
            pa = new PanelAtribFilename(k, proc);
          }
          else
          {
            pa = new PanelAtribText(k, proc);
          }
          setListCheckersFromHardToLight(k, pa);
          pa.IsAlwaysAC = ((TextBox1)k).IsAlwaysAC;

          pl.addAtrib(pa);
        }
        else if (k is DatePicker1)
        {
          PanelAtribDate pa = new PanelAtribDate(k, proc);
          setListCheckersFromHardToLight(k, pa);
          pl.addAtrib(pa);
        }
        else
          throw new NotImplementedException("неизвестный тип атрибута в панели: " + k.GetType().Name);
      }

      List<PanelMul> pan = new List<PanelMul>();

      foreach (var v in this.mapOwnPanels)
      {
        pan.Add(v.Value);
      }
      foreach (PanelMul pm1 in this.listPanelsRefChild)
        pan.Add(pm1);

      // List.Sort is not stable. Panels with equal ZIndexInt, including those whose ZIndex is
      // blank or non-numeric and so count as 0, may come out in any order.
      pan.Sort((p1, p2) => p1.ZIndexInt.CompareTo(p2.ZIndexInt));

      foreach (PanelMul pm in pan)
      {
        // A true result drops the whole child subtree from the light tree.
        if (proc.matchCondiPass(pm.CondiPass))
        {
          continue;
        }
        PanelLight ppp = pm.getPanelLight(proc);
        pl.addPanel(ppp);
      }
      setPropsFromHardToLight(pl);

      return pl;
    }

    /// <summary>
    /// Copies the three one-line formula strings of a field onto its light counterpart. Only null
    /// strings are skipped here, whereas getPanelLight skips blank strings for the panel's own
    /// lists.
    /// </summary>
    private void setListCheckersFromHardToLight(IEditableAtrib atrHard, PanelAtrib atribLightText)
    {
      if (atrHard.listCheckers != null)
      {
        atribLightText.listCheckers = getListCheckersFromOneLine(atrHard.listCheckers);
      }
      if (atrHard.listCheckersJS != null)
      {
        atribLightText.listCheckersJS = getListCheckersFromOneLine(atrHard.listCheckersJS);
      }
      if (atrHard.listCondiJSOneLine != null)
      {
        atribLightText.listCondiJS = getListCheckersFromOneLine(atrHard.listCondiJSOneLine);
      }
    }

    /// <summary>
    /// Splits on CHECK_SPLIT and makes one checker per piece, in order. For example, "a♥b" gives
    /// two checkers built from "a" and "b". Two separators in a row produce an empty piece that is
    /// still passed on. A null argument throws NullReferenceException.
    /// </summary>
    public static List<ITextBoxChecker> getListCheckersFromOneLine(string listCheckersJS)
    {
      List<ITextBoxChecker> ltbc = new List<ITextBoxChecker>();
      string[] sarrLines = listCheckersJS.Split(CHECK_SPLIT);
      foreach (string s in sarrLines)
        ltbc.Add(WpfFormsEditor.classes.AttribFakeGeneric.getTextBoxChecker(s));
      return ltbc;
    }

    /// <summary>
    /// Copies the scalar properties of this panel onto the light copy and remembers that copy in
    /// lightLast.
    /// </summary>
    private void setPropsFromHardToLight(PanelLight pl)
    {
      pl.IsClonable = IsClonable;
      pl.Excluded = Excluded;
      pl.IsExcludable = IsExcludable;
      pl.TagName = TagName;
      pl.DependParent = DependParent;
      pl.setCUnode(this.nodeGrid);
      pl.Pass = Pass;
      pl.CondiReq = CondiReq;
      pl.Test = Test;
      pl.Id = Id;
      pl.ZIndex = ZIndex;
      pl.NameRef = NameRef;
      pl.Ref = Ref;
      pl.Required = Required;
      pl.Check = CheckFormula;
      pl.IsWriteEvenEmpty = IsWriteEvenEmpty;
      pl.IsRadio = IsRadio;
      pl.PartName = PartName;
      pl.Checkers = checkers;
      pl.CondiExcludePath = CondiExcludePath;
      pl.TagNameAtribCondi = TagNameAtribCondi;
      pl.Params = Params;
      pl.PanelAlter = PanelAlter;
      pl.IsUploadEmpty = IsUploadEmpty;
      pl.MaxCount = MaxCount;
      pl.group = group;
      pl.subgroup = subgroup;
      pl.IsSelectable = IsSelectable;
      // The light copy is marked invisible only when this panel is not Visible and is not flagged
      // IsHidden. Otherwise the Visible value PanelLight already holds is left as it is.
      if (this.Visibility != Visibility.Visible && !IsHidden)
      {
        pl.Visible = false;
      }
      lightLast = pl;
    }

    public string Test { get; set; }
    /// <summary>
    /// When JS condition formulas exist, only the first one is checked. For example, "x&gt;1♥y"
    /// checks "x&gt;1". Otherwise the CondiReq text is used.
    /// </summary>
    private void checkCondiReq_Click(object sender, RoutedEventArgs e)
    {
      string allJs = null;
      if (!string.IsNullOrWhiteSpace(listCondiJSOneLine))
      {
        string[] sarr = listCondiJSOneLine.Split(CHECK_SPLIT);
        allJs = sarr[0];
      }
      else allJs = CondiReq;
      CalcedItem2.checkOrCalcThisField(CalcType.CONDIREQ, this, null, null, allJs);
    }
    /// <summary>
    /// Lists the TagName and AutoActive of this panel's light counterpart, then of each light
    /// ancestor up to the root, and shows them one per line. pl0.runThruPanels runs before the
    /// parents are walked. Any exception is shown in place of the list, including the one raised
    /// when getProc is not a proc2018_hierar.
    /// </summary>
    private void showAutoActiveChain_Click(object sender, RoutedEventArgs e)
    {
      PanelNabivalka pn = PanelNabivalka.getPanelNabivalka(this);
      try
      {
        proc2018_hierar proc = pn.getProc() as proc2018_hierar;
        List<string> ls = new List<string>();
        PanelLight pl0;
        PanelLight pl = proc.getAtribLightFromAtribHard1(this, out pl0);

        ls.Add(string.Format("{0}, AA={1}", pl.TagName, pl.AutoActive));

        PanelLight li = pl.Parent;

        pl0.runThruPanels();
        for (; li != null; li = li.Parent)
        {
          ls.Add(string.Format("{0}, AA={1}", li.TagName, li.AutoActive));
        }
        pn.showInfo(string.Join("\r\n", ls));
      }
      catch (Exception ex)
      {
        pn.showInfo(ex.ToString());
      }
    }
    /// <summary>
    /// Runs CheckFormula through CalcedItem2 in CHECK mode and passes this panel as the context.
    /// </summary>
    private void checkWithFormula_Click(object sender, RoutedEventArgs e)
    {
      CalcedItem2.checkOrCalcThisField(CalcType.CHECK, this, CheckFormula, null, null);
    }

    public bool IsRadio { get; set; }
    /// <summary>
    /// True when PanelAlter or group is non-blank. getPanelByXpath uses this to keep such panels
    /// reachable even when they are excluded or hidden.
    /// </summary>
    public bool IsRadio2
    {
      get
      {
        return !string.IsNullOrWhiteSpace(PanelAlter) || !string.IsNullOrWhiteSpace(group);
      }
    }
    public string CheckFormula { get; set; }
    /// <summary>
    /// Adds validation errors for this panel to res in three stages. Each stage appends its own
    /// errors and does not stop the others.
    /// </summary>
    public virtual void check(List<ErrorItem> res, FormProcGeneric proc)
    {
      // The "block is required" error fires only when CondiReq is non-blank, Required is set, and
      // every non-skipped field is empty according to IsEmptyText.
      if (!string.IsNullOrWhiteSpace(CondiReq) && Required && this.IsEmptyText)
      {
        ErrorItem.addError(res, this, "Блок обязателен к заполнению");
      }
      if (!string.IsNullOrWhiteSpace(this.Test))
      {
        // Rule tests are skipped when this panel or any ancestor PanelMul or TabControl1 is
        // excluded.
        if (!Excluded)
        {
          FrameworkElement fe = this.getExcludedParent();
          if (fe == null)
          {
            // Test holds comma-separated rule numbers. A number with no rule in proc is skipped
            // silently.
            string[] sarr = this.Test.Split(',');
            foreach (string s in sarr)
            {
              ShematronItemEdit r = proc.getShematronRuleByNumber(s);
              if (r == null)
              {
                continue;
              }
              Tester ter = new Tester();
              // Placeholders in the rule are resolved relative to this panel before the rule runs.
              // Values that cannot be found are replaced by a visible "not found" marker. The cast
              // to string throws InvalidCastException if getValueByLink returns any other type.
              for (int i = 0; i < r.listErrors.Count; i++)
              {
                object ob = r.listErrors[i];
                if (ob is ElementValue)
                {
                  ElementValue ele = ob as ElementValue;
                  object value = ter.getValueByLink(ele.Text, proc, this);
                  if (value == null)
                  {
                    value = "<не найдено: " + ele.Text + " >";
                  }
                  ele.CalcedValue = (string)value;
                }
                if (ob is ElementLink)
                {
                  ElementLink ell = ob as ElementLink;
                  object value = ter.getElementByLink(ell.Link, proc, this);
                  ell.LinkFounded = value;
                }
              }
              r.calcFullDescr();
              ErrorItem ei = ter.run(r.Converted, r.DescrExt, this, proc);
              if (ei != null)
                res.Add(ei);
            }
          }
        }
      }
      if (!string.IsNullOrWhiteSpace(this.CheckFormula))
      {
        if (!this.Excluded)
        {
          FrameworkElement fe = getExcludedParent();
          if (fe == null)
          {
            TabItem tiCur = FormProcGeneric.getTabItemByElement(this);
            FrameworkElement feTabBase = proc.getMainElementOfTabItem(tiCur);
            // Each '☺'-separated line is checked separately against the tab's main element, so a
            // single formula string can report several errors.
            string[] sarrLines = CheckFormula.Split('☺');
            int ix = 0;
            foreach (string s in sarrLines)
            {
              CalcedItemPanelCheck cip = new CalcedItemPanelCheck(this, feTabBase, proc, proc.getTabControl(), s);
              cip.init(CalcType.CHECK);
              ErrorItem er = cip.check();
              if (er != null)
                res.Add(er);
              ix++;
            }

          }
        }
      }
    }

    /// <summary>
    /// Returns the first excluded PanelMul or TabControl1 in getAncestors order, or null when there
    /// is none.
    /// </summary>
    FrameworkElement getExcludedParent()
    {
      List<DependencyObject> ales = CommonHelper.getAncestors(this);
      foreach (DependencyObject db in ales)
      {
        if (db is PanelMul && (db as PanelMul).Excluded)
          return (db as PanelMul);
        if (db is TabControl1 && (db as TabControl1).Excluded)
          return (db as TabControl1);
      }
      return null;
    }

    public string CondiReq { get; set; }
    public string PanelClass { get; set; }
    public string PanelAlter { get; set; }
    public string AdrPanel { get; set; }
    public string DependParent { get; set; }
    public virtual bool AutoActive
    {
      get
      {
        return autoAct;
      }
      set
      {
        autoAct = value;
      }
    }
    /// <summary>
    /// Marks every depend-child AutoActive and recurses into it. The recursion only follows
    /// children that were not yet AutoActive, so each panel is switched at most once and a cycle
    /// such as A→B→A ends after two steps.
    /// </summary>
    public void setDependAutos()
    {
      if (this.listDependChilds.Count > 0)
      {
        for (int i = 0; i < this.listDependChilds.Count; i++)
        {
          if (!this.listDependChilds[i].AutoActive)
          {
            this.listDependChilds[i].AutoActive = true;
            this.listDependChilds[i].setDependAutos();
          }
        }
      }
    }

    /// <summary>
    /// Used by ToString. It reports the node name and the length of its OuterXml, which means
    /// building the full XML text of the node.
    /// </summary>
    string getNodeGridInfo()
    {
      if (this.nodeGrid == null)
        return "nodeGrid: NULL";
      return string.Format("nodeGrid: {0} ({1})", nodeGrid.Name, nodeGrid.OuterXml.Length);
    }
    public string ZIndex { get; set; }
    public string StyleName { get; set; }

    public event Action<PanelMul> OnPanelClick = null;

    public void ClickMe()
    {
      if (OnPanelClick != null)
      {
        OnPanelClick(this);
      }
    }

    /// <summary>
    /// The TextBox1 that was the Source of the most recent mouse-down, or null when the click was
    /// elsewhere.
    /// </summary>
    private TextBox1 tbLast = null;

    public TextBox1 TextBoxLastClicked
    {
      get
      {
        return tbLast;
      }
    }

    private void PanelMul_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      // This is reset on every press, so a click outside any TextBox1 clears the previous value
      // before OnPanelClick fires.
      this.tbLast = null;
      Object src = e.Source;
      if (src is TextBox1)
      {
        tbLast = src as TextBox1;
      }
      ClickMe();

    }

    /// <summary>
    /// A plain stored value. Only Margin2 forwards to the framework Margin.
    /// </summary>
    public Thickness Margin1 { get; set; }
    public Thickness Margin2
    {
      get
      {
        return Margin;
      }
      set
      {
        Margin = value;
      }
    }
    /// <summary>
    /// true stores a thickness of 0 in th1 and false stores 1. The refreshBorder call that follows
    /// recolors the border.
    /// </summary>
    public bool Bordered
    {
      get
      {
        return brd1;
      }
      set
      {
        brd1 = value;
        if (brd1)
        {
          th1 = new Thickness(0);
          refreshBorder();
        }
        else
        {
          th1 = new Thickness(1);
          refreshBorder();
        }
      }
    }

    public bool Invisible { get; set; }

    public string PartName { get; set; }

    public bool PassHalf { get; set; }
    public bool IsDeletable { get; set; }
    public string Id1 { get; set; }

    public bool IsMainPanel { get; set; }

    /// <summary>
    /// Acts only when the panel is hosted as a tab page, that is, when entries 1 to 3 of its
    /// parentals chain are a Grid, a ScrollViewer and a TabItem. The Count &gt; 3 test guarantees
    /// index 3 exists. It passes the excluded flag to the tab's activity marker.
    /// </summary>
    private void setExcludedIconOnTabIfWeArePage(bool disact)
    {
      List<object> ale = CommonHelper.getParentalsChain(this, true);
      if (ale.Count > 3)
      {
        if (ale[1] is Grid && ale[2] is ScrollViewer && ale[3] is TabItem)
        {
          TabItem ti = ale[3] as TabItem;
          FormProcGeneric.setActivityToTab(ti, disact);
        }
      }
    }

    /// <summary>
    /// Returns a new brush on every call. brPassGray does the same, so comparing a brush reference
    /// against brPassGray never matches.
    /// </summary>
    public static Brush getLightGrey()
    {
      return new SolidColorBrush(Color.FromRgb(225, 225, 225));
    }

    public static Brush brPassGray
    {
      get
      {
        return getLightGrey();
      }
    }

    /// <summary>
    /// The setter does not call refreshBorder. A caller has to refresh the border for getNormal and
    /// getBrushForBorder to reflect the change.
    /// </summary>
    public bool IsSelectable
    {
      get
      {
        return selectable;
      }
      set
      {
        selectable = value;
        if (selectable)
          Padding = new Thickness(PADDING_VALUE);
        else
          Padding = new Thickness(PADDING_VALUE);
      }
    }


    public string XsdPath { get; set; }

    public bool IsWhiteAlways
    {
      get
      {
        return isWhiteAlways;
      }
      set
      {
        isWhiteAlways = value;
      }
    }

    /// <summary>
    /// Returns the first Grid child in column 1, cast with as. If that child is not a Button, the
    /// result is null even when a Button sits later in column 1.
    /// </summary>
    public Button findButton()
    {
      Grid g = this.Child as Grid;
      foreach (var v1 in g.Children)
        if (Grid.GetColumn(v1 as UIElement) == 1)
          return v1 as Button;

      return null;
    }

    public override string ToString()
    {
      // The Childs count is the number of referenced child panels. getNodeGridInfo serializes
      // nodeGrid to measure it.
      return string.Format("{0}, Id: {1}, Guid1: {2}, TagName: {3}, Childs: {4}, {5}, AA: {6}, Z: {7},Excl:{8}", this.GetType().Name, this.Id, this.Guid1, TagName
        , listPanelsRefChild.Count, getNodeGridInfo(), this.AutoActive, this.ZIndex, this.Excluded);
    }
    public bool Required { get; set; }
    string tagName = null;

    /// <summary>
    /// Every assignment recolors the border. A blank tag always gets the normal brush, and a
    /// non-blank tag gets red while the panel is selected.
    /// </summary>
    public string TagName
    {
      get
      {
        return tagName;
      }
      set
      {
        tagName = value;
        refreshBorder();
      }
    }

    public void refreshBorder()
    {
      if (string.IsNullOrWhiteSpace(TagName))
      {
        BorderBrush = getNormal();
      }
      else
      {
        BorderBrush = getBrushForBorder();
      }
    }

    /// <summary>
    /// Priority order: selected gives red, then selectable gives white, and anything else gets
    /// getNormal.
    /// </summary>
    private Brush getBrushForBorder()
    {
      Brush br;

      if (selected)
      {
        br = Brushes.Red;
      }
      else
      {
        if (IsSelectable)
          br = Brushes.White;
        else
          br = getNormal();
      }
      return br;
    }

    public bool IsClonable { get; set; }
    bool pass = false;
    public bool Pass
    {
      get
      {
        return pass;
      }
      set
      {
        pass = value;
      }
    }
    /// <summary>
    /// LblName of the descendant field that updateNumber writes the panel number into.
    /// </summary>
    public string NumLblName { get; set; }
    public string NumPrefix { get; set; }
    const byte gr = 225;
    /// <summary>
    /// Duration of the last XamlWriter.Save call made in getXaml.
    /// </summary>
    public TimeSpan span;
    /// <summary>
    /// Writes Number into every descendant field whose LblName equals NumLblName. With no NumPrefix
    /// the text is Number + 1, so 0 shows "1". A prefix without a comma is put in front, so "N"
    /// with Number 2 gives "N3". A prefix with commas that does not start with "pad" uses the text
    /// before the first comma and no +1 offset, so "A,1,2" with Number 4 gives "A4".
    /// </summary>
    public virtual void updateNumber()
    {
      if (NumLblName != null)
      {
        UIElement ui = this;
        List<UIElement> lstudFind = CommonHelper.getAllChild(ui, false);
        foreach (UIElement uiFind in lstudFind)
        {
          ITagableAttrib tb = uiFind as ITagableAttrib;
          if (tb != null && tb.LblName == NumLblName)
          {
            string pre = "";
            int ofsAdd = 1;
            if (NumPrefix != null)
            {
              string pref = NumPrefix;
              if (pref.Contains(","))
              {
                // Pad form: the first segment is split on '_' into a width and a pad character.
                // For example, "pad_3_0,x" with Number 7 writes "007", without the +1 offset. It
                // returns after the first matching field.
                if (pref.StartsWith("pad"))
                {
                  string[] sarr = pref.Split(',');
                  int len = int.Parse(sarr[0].Split('_')[1]);
                  char chPad = sarr[0].Split('_')[2][0];
                  string ss = this.Number.ToString().PadLeft(len, chPad);
                  tb.setText(ss);
                  return;
                }
                else
                {
                  pref = pref.Split(',').First();
                  ofsAdd = 0;
                }
              }
              pre = pref;
            }
            // The parentheses make the addition numeric before the concatenation. With prefix "N",
            // Number 2 and offset 1, the result is "N3", not "N21".
            string s = pre + (this.Number + ofsAdd);
            tb.setText(s);
          }
        }
      }
    }
    /// <summary>
    /// Display number used by updateNumber. getNumber maps indices through NumPrefix separately.
    /// </summary>
    public int Number { get; set; }

    public bool NameRefExists
    {
      get
      {
        return !string.IsNullOrWhiteSpace(NameRef);
      }
    }
    public bool RefExists
    {
      get
      {
        return !string.IsNullOrWhiteSpace(Ref);
      }
    }
    /// <summary>
    /// Serializes the current Child to XAML bytes. Barcode images in the live tree are cleared
    /// first, as in every getXaml call.
    /// </summary>
    public byte[] getXamlFull()
    {
      byte[] barr = getXaml(this.Child);
      return barr;
    }
    /// <summary>
    /// Key under which createXamlInitialFromMap looks up this panel's saved XAML.
    /// </summary>
    public string Guid1 { get; set; }
    public int IndexInParent { get; set; }
    /// <summary>
    /// Id1 and IndexInParent joined by '_'. For example, "row" and 2 give "row_2".
    /// </summary>
    public string IndexFull
    {
      get
      {
        return Id1 + "_" + IndexInParent;
      }
    }
    public string Id { get; set; }
    public string AutoCloneId { get; set; }


    /// <summary>
    /// Decodes the saved XAML snapshot as UTF-8. It throws when no snapshot was ever taken.
    /// </summary>
    public string getXamlInitialString()
    {
      byte[] barr = xamlInitial.ToArray();
      Encoding enc = enc1251;
      enc = Encoding.UTF8;
      string s = enc.GetString(barr);
      return s;
    }

    private Encoding enc1251 = Encoding.GetEncoding(1251);
    /// <summary>
    /// XAML snapshot set by createXamlInitial, createXamlInitialFromMap or setXamlInitial.
    /// getXamlBase64 and getXamlInitialString read it.
    /// </summary>
    byte[] xamlInitial = null;

    public string Ref { get; set; }

    public string NameRef { get; set; }


    public void setXamlInitial(byte[] barr)
    {
      xamlInitial = barr;
    }

    /// <summary>
    /// Builds a brand-new panel from nodeGrid. The definition object is looked up by the node name
    /// and initialized from the node. It must be a GridSplittered2, otherwise fr is null and the
    /// call that follows throws. The proc's style map supplies paddings before the element is
    /// created.
    /// </summary>
    public PanelMul getInitialPanel(FormProcGeneric proc)
    {
      IFake f = engineEdit.getIFake(this.nodeGrid.Name);
      f.initFromXml(nodeGrid);
      GridSplittered2 fr = f as GridSplittered2;
      var dic1 = proc.getMapStyles();
      fr.setPaddingsFromStyles(dic1);
      PanelMul pmNew = fr.getElement(proc) as PanelMul;
      return pmNew;
    }

    /// <summary>
    /// Serializes the Child of a freshly built initial panel, so the result reflects the XML
    /// definition rather than the current state of this panel.
    /// </summary>
    public byte[] getXamlInitial(FormProcGeneric proc)
    {
      PanelMul pmNew = getInitialPanel(proc);

      byte[] barr = getXaml(pmNew, pmNew.Child);

      return barr;
    }

    /// <summary>
    /// Restores the snapshot from a map of Guid1 to base64 text. A missing Guid1 throws
    /// KeyNotFoundException, and invalid base64 throws FormatException.
    /// </summary>
    public void createXamlInitialFromMap(Dictionary<string, string> map1)
    {
      string base64 = map1[this.Guid1];
      xamlInitial = Convert.FromBase64String(base64);
    }

    /// <summary>
    /// Takes the XAML snapshot of the current Child, which later serves as the template content. A
    /// panel without a Child cannot be snapshotted and throws.
    /// </summary>
    public void createXamlInitial()
    {

      if (this.Child == null)
      {
        Type t = typeof(PanelMul);
        string s = string.Format("элемент [{0}] нужен для клонирования содержимого, поместите в него что-нибудь или используйте стандартные элементы", t.Name);
        throw new Exception(s);
      }
      if (Child != null)
      {
        xamlInitial = getXaml(this.Child);
      }
    }
    /// <summary>
    /// Runs act on every descendant returned by CommonHelper.getAllChild.
    /// </summary>
    public void processElements(Action<UIElement> act)
    {
      processElements(this, act);
    }

    public void processElements(UIElement uiBase1, Action<UIElement> act)
    {
      // The list is gathered before any action runs, so actions that add or remove elements do not
      // change which elements are visited.
      List<UIElement> ls = CommonHelper.getAllChild(uiBase1, false);
      for (int i = 0; i < ls.Count; i++)
      {
        act(ls[i]);
      }
    }
    /// <summary>
    /// Compares the BorderBrush reference with brActive (Brushes.Red). refreshBorder on a selected
    /// panel and lighPanel both assign that same instance, so both make this true.
    /// </summary>
    public bool isSelected
    {
      get
      {
        return BorderBrush == brActive;
      }
    }
    /// <summary>
    /// brInactive is not read anywhere in the shown code.
    /// </summary>
    Brush brInactive = Brushes.LightGray;
    Brush brActive = Brushes.Red;
    /// <summary>
    /// ui only limits which Barcode1 sources are cleared. The bytes are always this panel's Child.
    /// </summary>
    byte[] getXaml(UIElement ui)
    {
      byte[] barr = getXaml(ui, this.Child);
      return barr;
    }
    /// <summary>
    /// Before saving, it sets Source to null on every Barcode1 under ui. This changes the live
    /// tree, and those barcodes stay without an image afterwards.
    /// </summary>
    byte[] getXaml(UIElement ui, object Child1)
    {
      processElements(ui, (u) =>
      {
        if (u is Barcode1)
        {
          (u as Barcode1).Source = null;
        }
      });

      MemoryStream ms = new MemoryStream();
      DateTime dtBegin = DateTime.Now;
      XamlWriter.Save(Child1, ms);
      span = DateTime.Now - dtBegin;
      ms.Position = 0;
      byte[] barr = ms.ToArray();
      return barr;
    }

    /// <summary>
    /// Sets selected and lets refreshBorder decide the final brush. With a blank TagName,
    /// refreshBorder overwrites the red set here with getNormal, so the panel does not look
    /// highlighted.
    /// </summary>
    public void highlight(bool light)
    {
      if (light)
      {
        BorderBrush = brActive;
        Background = getNormal();
        selected = true;
        refreshBorder();
      }
      else
      {
        Background = getNormal();
        selected = false;
        refreshBorder();
      }
    }

    /// <summary>
    /// Non-selectable panels are transparent. Selectable ones are gray when excluded or grayed and
    /// light cyan otherwise.
    /// </summary>
    private Brush getNormal()
    {
      if (IsSelectable)
      {
        if (Excluded || grayed)
          return brPassGray;
        return BrushSelectable;
      }
      return Brushes.Transparent;
    }

    /// <summary>
    /// Returns null when there is no snapshot. The result is the format createXamlInitialFromMap
    /// reads back.
    /// </summary>
    public string getXamlBase64()
    {
      if (xamlInitial == null)
        return null;
      string s = Convert.ToBase64String(xamlInitial);
      return s;
    }

    /// <summary>
    /// Set by setExclOuter. It is the grayed half of IsExcludedOrGray.
    /// </summary>
    bool grayed = false;
    bool selected = false;
    public bool IsExcludable { get; set; }
    public bool IsExcludedOrGray
    {
      get
      {
        return (this.Excluded || this.IsGrayed);
      }
    }

    /// <summary>
    /// The setter runs setExclude even when the value does not change, so every assignment recolors
    /// the whole subtree and updates the tab icon.
    /// </summary>
    public bool Excluded
    {
      get
      {
        return excl;
      }
      set
      {
        excl = value;
        setExclude();
      }
    }

    public void setExclude()
    {
      setExclude(false);
    }

    /// <summary>
    /// Applies this panel's Excluded state to its subtree. setExclOuter(false) ungrays every
    /// descendant, including child panels that are themselves excluded. The pass that follows
    /// re-applies setExclude on those children so that they go gray again. The order of the two
    /// steps matters for that reason.
    /// </summary>
    public void setExclude(bool passIcon)
    {
      if (!passIcon)
        setExcludedIconOnTabIfWeArePage(Excluded);
      setExclOuter(Excluded);
      processElements(u =>
          {
            if (u is PanelMul)
            {
              PanelMul pm = u as PanelMul;
              if (pm.Excluded)
                pm.setExclude();
            }
          });
    }

    /// <summary>
    /// Grays or ungrays this panel and every descendant. Panels get gray or normal brushes. Fields
    /// get a gray or white background. TextBox1 becomes read-only and Blocked while excluded and
    /// gets setAC when re-enabled. DatePicker1 is disabled while excluded.
    /// </summary>
    public void setExclOuter(bool excl1)
    {
      grayed = excl1;

      Brush br;

      if (excl1)//если в панели всё деактивируется, то будет серая рамка
      {
        br = brPassGray;
        BorderBrush = br;
      }
      else
      {
        br = getNormal();
        BorderBrush = getBrushForBorder();
      }
      Background = br;

      // processElements already visits every descendant, and nested panels recurse again here.
      // Deep fields are therefore updated more than once, each time to the same value.
      processElements(this, u1 =>
          {
            FrameworkElement fe = u1 as FrameworkElement;
            if (u1 is PanelMul)
            {
              PanelMul pm = u1 as PanelMul;
              pm.setExclOuter(excl1);
            }
            if (fe is IEditableAtrib)
            {
              Control c = fe as Control;
              c.Background = excl1 ? brPassGray : Brushes.White;
              if (c is TextBox1)
              {
                TextBox1 tb = c as TextBox1;
                tb.IsReadOnly = excl1;
                if (!excl1)
                {
                  tb.setAC();
                }
                tb.Blocked = excl1;
              }
              if (c is DatePicker1)
              {
                (c as DatePicker1).IsEnabled = !excl1;
              }
            }
          });
    }

    /// <summary>
    /// Sorts the stored list in place, by ZIndexInt when comparer1 is null, and returns that same
    /// instance. Callers see and share the order and any later changes.
    /// </summary>
    public List<PanelMul> getRefPanelsChild(System.Collections.Generic.IComparer<PanelMul> comparer1)
    {
      if (comparer1 == null)
      {
        listPanelsRefChild.Sort((p1, p2) => p1.ZIndexInt.CompareTo(p2.ZIndexInt));
      }
      else
        listPanelsRefChild.Sort(comparer1);
      return listPanelsRefChild;
    }
    /// <summary>
    /// Neither add method checks for duplicates. clearAllRefChilds empties both lists.
    /// </summary>
    public void addChildAttrib(ITagableAttrib a)
    {
      listAtribRefChild.Add(a);
    }
    public void addChildRefPanel(PanelMul p)
    {
      listPanelsRefChild.Add(p);
    }
    List<PanelMul> listPanelsRefChild = new List<PanelMul>();

    List<ITagableAttrib> listAtribRefChild = new List<ITagableAttrib>();
    public void clearAllRefChilds()
    {
      listPanelsRefChild.Clear();
      listAtribRefChild.Clear();
    }
    /// <summary>
    /// Filled by updatePanelsMapId. getPanelFromIdMap reads it without refreshing, so a stale map
    /// gives stale answers.
    /// </summary>
    public Dictionary<string, PanelMul> mapPanelsId = new Dictionary<string, PanelMul>();

    public void setGridNode(XmlNode nodeGrid1)
    {
      nodeGrid = nodeGrid1;
    }
    public XmlNode getGridNode()
    {
      return nodeGrid;
    }
    /// <summary>
    /// Returns "0" when the field is missing or blank, and the trimmed text otherwise.
    /// </summary>
    public string findTextBoxValueByTagNameTrimmedOrZero(string tagName)
    {
      string s = findTextBoxValueByTagNameTrimmed(tagName);
      if (string.IsNullOrWhiteSpace(s))
        return "0";
      return s;
    }
    public string findTextBoxValueByTagNameTrimmed(string tagName)
    {
      return findTextBoxValueByTagNameTrimmed(tagName, null);
    }

    /// <summary>
    /// defVal is returned only when no TextBox1 has the tag. A found but empty box returns "".
    /// </summary>
    public string findTextBoxValueByTagNameTrimmed(string tagName, string defVal)
    {
      TextBox1 tb = findTextBoxByTagName(tagName);
      if (tb == null)
      {
        return defVal;
      }
      return tb.Text.Trim();
    }
    public string findTextBoxValueByIdTrimmedOrZero(string id)
    {
      string s = findTextBoxValueTrimmed(id);
      if (string.IsNullOrWhiteSpace(s))
        return "0";
      return s;
    }
    public string findTextBoxValueByIdTrimmed(string id)
    {
      return findTextBoxValueTrimmed(id);
    }
    /// <summary>
    /// Returns null when no TextBox1 has the Id, including when the Id is blank.
    /// </summary>
    public string findTextBoxValueTrimmed(string id)
    {
      TextBox1 tb = findTextBoxById(id);
      if (tb == null)
        return null;
      return tb.Text.Trim();
    }
    /// <summary>
    /// Returns the first match in traversal order. The traversal covers fields of nested panels
    /// too, so a deeper field can win. Fields with a null TagName are never matched.
    /// </summary>
    public IEditableAtrib findAtribByTagName(string tag)
    {
      List<IEditableAtrib> al = getAllAtribs();
      foreach (IEditableAtrib ea in al)
      {
        if (ea.TagName != null)
          if (ea.TagName == tag)
            return ea;
      }
      return null;
    }
    /// <summary>
    /// Descendant fields are searched before the referenced fields.
    /// </summary>
    public IEditableAtrib findAtribByTagNameWithRefs(string tag)
    {
      IEditableAtrib ii = findAtribByTagName(tag);
      if (ii != null)
        return ii;
      List<ITagableAttrib> ta = this.listAtribRefChild.Where(x => x.TagName != null && x.TagName.Equals(tag)).ToList();
      if (ta != null && ta.Count > 0)
        return ta[0] as IEditableAtrib;
      return null;
    }
    public IEditableAtrib findAtribById(string id)
    {
      List<IEditableAtrib> al = getAllAtribs();
      foreach (IEditableAtrib ea in al)
      {
        if (ea.Id != null)
          if (ea.Id == id)
            return ea;
      }
      return null;
    }

    public void processAtribById(string id, Action<IEditableAtrib> act)
    {
      IEditableAtrib ea = findAtribById(id);
      if (ea != null)
        act(ea);
    }

    /// <summary>
    /// Returns the first Barcode1 in traversal order, or null. The traversal still visits every
    /// element after a match.
    /// </summary>
    public Barcode1 findBarcode()
    {
      Barcode1 b = null;
      processElements(u =>
        {
          if (u is Barcode1 && b == null)
            b = u as Barcode1;
        });
      return b;
    }

    public TextBox1 findTextBoxById(string id)
    {
      var lst1 = findTextBoxesById(id);
      if (lst1 == null || lst1.Count == 0)
        return null;
      return lst1[0];
    }

    /// <summary>
    /// The early return only skips the test for later elements. The whole subtree is still walked,
    /// and the first match is kept.
    /// </summary>
    public ITagableAttrib findElementByTagName(string tagName1)
    {
      ITagableAttrib tres = null;
      processElements(u =>
      {
        if (tres != null)
          return;
        if (u is ITagableAttrib)
        {
          ITagableAttrib tag = (u as ITagableAttrib);
          if (tag.TagName != null)
          {
            if (tag.TagName == tagName1)
            {
              tres = tag;
            }
          }
        }
      });
      return tres;
    }

    public TextBox1 findTextBoxByTagName(string tagName1)
    {
      TextBox1 tres = null;
      processElements(u =>
      {
        if (tres != null)
          return;
        if ((u is TextBox1))
        {
          TextBox1 tag = (u as TextBox1);
          if (tag.TagName != null)
          {
            if (tag.TagName == tagName1)
            {
              tres = tag;
            }
          }
        }
      });
      return tres;
    }

    /// <summary>
    /// Throws unless Child is a Grid. The returned collection is live.
    /// </summary>
    public virtual System.Collections.IList getChildrenList()
    {
      UIElement fe = Child;
      Grid g = Child as Grid;
      if (g == null)
        throw new Exception("Чилдреном у PanelMul должен быть Grid!");
      return g.Children;
    }

    public List<PanelMul> getChildRefPanels()
    {
      return listPanelsRefChild;
    }
    public List<ITagableAttrib> getChildRefAtribs()
    {
      return listAtribRefChild;
    }

    /// <summary>
    /// A blank or non-integer ZIndex counts as 0, so "12" gives 12 and "abc" gives 0. int.TryParse
    /// also accepts surrounding whitespace.
    /// </summary>
    public int ZIndexInt
    {
      get
      {
        if (string.IsNullOrWhiteSpace(ZIndex))
          return 0;
        int theIndex;
        if (int.TryParse(ZIndex, out theIndex))
          return theIndex;
        return 0;
      }
    }

    /// <summary>
    /// AC text boxes are left out even when they hold text.
    /// </summary>
    public List<TextBox1> getNonEmptyTextBoxes()
    {
      List<TextBox1> res = new List<TextBox1>();
      processElements(u =>
      {
        if (u is TextBox1)
        {
          TextBox1 tb = u as TextBox1;
          if (!tb.AC && !string.IsNullOrWhiteSpace(tb.Text))
            res.Add(tb);
        }
      });
      return res;
    }
    /// <summary>
    /// Tests every descendant PanelMul against the predicate, in traversal order.
    /// </summary>
    public List<PanelMul> findSomePanels(Func<PanelMul, bool> isPanelNeed)
    {
      List<PanelMul> res = new List<PanelMul>();

      processElements(this, u =>
      {
        if (u is PanelMul)
        {
          PanelMul pm = u as PanelMul;
          if (isPanelNeed(pm))
          {

            res.Add(pm);
          }
        }
      });
      return res;
    }
    public PanelMul findPanelsByRef(string ref1)
    {
      // Compares with ==, so a null ref1 matches the first panel without a Ref.
      var lst1 = findSomePanels(p => ref1 == p.Ref);
      if (lst1.Count == 0)
        return null;
      return lst1[0];
    }
    public PanelMul findPanelById(string p1)
    {
      // A panel with a null Id never matches here, while findPanelsById lets a null id match
      // panels without an Id.
      var lst1 = findSomePanels(p => p.Id != null && p.Id == p1);
      if (lst1.Count == 0)
        return null;
      return lst1[0];
    }

    public List<PanelMul> findPanelsById(string id)
    {
      var lst1 = findSomePanels(p => p.Id == id);
      return lst1;
    }
    /// <summary>
    /// Panels with a blank TagName are never returned, even when tag is blank.
    /// </summary>
    public List<PanelMul> findPanelsByTagName(string tag)
    {
      List<PanelMul> res = new List<PanelMul>();

      processElements(this, u =>
      {
        if (u is PanelMul)
        {
          PanelMul pm = u as PanelMul;
          if (!string.IsNullOrWhiteSpace(pm.TagName) && pm.TagName == tag)
          {
            res.Add(pm);
          }
        }
      });
      return res;
    }

    /// <summary>
    /// 1) '..' - родительская
    /// 2) 'НалПер[3]' - 3-я НалПер
    /// </summary>
    /// <param name="p1"></param>
    /// <returns></returns>
    public PanelMul findChildPanelByTagName(string p1, FormProcGeneric proc1)
    {
      p1 = p1.Trim();
      if (p1.Equals(".."))
      {
        PanelMul par = getParent();
        return par;
      }
      else
      {
        // Rebuilds mapOwnPanels with "Id_index" keys and mapOwnPanelsTags with tag keys. The two
        // ContainsKey checks that follow depend on that.
        refreshOwnDescedants(proc1);

        if (mapOwnPanels.ContainsKey(p1))
          return mapOwnPanels[p1];
        if (mapOwnPanelsTags.ContainsKey(p1))
          return mapOwnPanelsTags[p1];

        string tagz = p1;
        int matchz = 0;
        // For "X[2]", pz is 1, the substring between the brackets is "2", matchz becomes 1 and
        // tagz becomes "X". A non-numeric index throws FormatException.
        if (tagz.EndsWith("]"))
        {
          int pz = tagz.LastIndexOf("[");
          string tag = tagz.Substring(pz + 1, tagz.Length - pz - 2);
          matchz = int.Parse(tag);
          matchz--;
          tagz = tagz.Substring(0, pz);
        }

        PanelMul pmFound = getOwnPanel(tagz);
        if (pmFound == null && proc1 is proc2018_hierar)
        {
          refreshOwnDescedants2018(proc1);
          pmFound = getOwnPanel(tagz);
        }

        if (pmFound == null)
        {

          pmFound = getReferencePanel(tagz);
          if (pmFound == null)
            return null;
        }

        // The found panel only locates the sibling group. The answer is picked by counting
        // same-tag PanelMul siblings, so "X" without brackets returns the first X sibling. If
        // fewer siblings exist than requested, the result is null.
        Panel par = pmFound.Parent as Panel;
        PanelMul re = null;
        int countLocal = 0;
        for (int ii = 0; ii < par.Children.Count; ii++)
        {
          if (par.Children[ii] is PanelMul &&
          (par.Children[ii] as PanelMul).TagName.Equals(tagz))
          {
            if (countLocal == matchz)
            {
              re = par.Children[ii] as PanelMul;
              break;
            }
            countLocal++;
          }
        }
        return re;
      }
    }

    /// <summary>
    /// Returns the first panel with the tag in dictionary enumeration order, which Dictionary does
    /// not guarantee.
    /// </summary>
    PanelMul getOwnPanel(string p2)
    {
      foreach (var v in mapOwnPanels)
      {
        if (v.Value.TagName.Equals(p2))
        {
          return v.Value;
        }
      }
      return null;
    }
    PanelMul getReferencePanel(string p2)
    {
      foreach (PanelMul p in listPanelsRefChild)
      {
        if (p.TagName == p2)
          return p;
      }
      return null;
    }
    /// <summary>
    /// Returns the first descendant panel with that non-blank tag, or null.
    /// </summary>
    public PanelMul findPanelByTagName(string p1)
    {
      PanelMul res = null;
      processElements(this, u =>
      {
        if (res != null)
          return;
        if (u is PanelMul)
        {
          PanelMul p = u as PanelMul;
          if (!string.IsNullOrWhiteSpace(p.TagName))
          {
            if (p.TagName == p1)
            {
              res = p;
            }
          }
        }
      });
      return res;
    }

    public void processAllAtribs(Action<IEditableAtrib> act)
    {
      List<IEditableAtrib> ls = getAllAtribs();
      for (int i = 0; i < ls.Count; i++)
      {
        act(ls[i]);
      }
    }

    /// <summary>
    /// Maps tag to field for the fields whose nearest non-PassHalf PanelMul is this panel. Fields
    /// inside PassHalf children therefore count as this panel's own. When tags repeat, the first
    /// field is kept.
    /// </summary>
    public Dictionary<string, IEditableAtrib> getOwnAtribsOnly()
    {
      List<IEditableAtrib> lsall = getAllAtribs();
      Dictionary<string, IEditableAtrib> map1 = new Dictionary<string, IEditableAtrib>();
      //все атрибуты - не обязательно свои
      foreach (IEditableAtrib untoper in lsall)
      {
        PanelMul fi = getFirstParentPanelMul(untoper as UIElement);
        if (fi == null)
        {
          throw new Exception("непонятно, как у атрибута панели может не быть родителя - этой же панели (панель: " + TagName + ", атриб: " + untoper.TagName + ")");
        }
        if (fi != this)
        {
          continue;
        }
        if (map1.ContainsKey(untoper.TagName))
        {
          continue;
        }
        map1.Add(untoper.TagName, untoper);
      }
      return map1;
    }

    /// <summary>
    /// Like getOwnAtribsOnly but without the ownership test. It covers every descendant field,
    /// first per tag.
    /// </summary>
    public Dictionary<string, IEditableAtrib> getAllInnerAtribsAsMap()
    {
      List<IEditableAtrib> lsall = getAllAtribs();
      Dictionary<string, IEditableAtrib> map1 = new Dictionary<string, IEditableAtrib>();

      foreach (IEditableAtrib untoper in lsall)
      {
        if (map1.ContainsKey(untoper.TagName))
        {
          continue;
        }
        map1.Add(untoper.TagName, untoper);
      }
      return map1;
    }

    public List<IEditableAtrib> getAllAtribsByTagName(string tag)
    {
      List<IEditableAtrib> lsall = getAllAtribs();
      List<IEditableAtrib> lsFound = lsall.Where((a) => a.TagName == tag).ToList();
      return lsFound;
    }

    public List<IEditableAtrib> getAllAtribs1()
    {
      return getAllAtribs();
    }
    /// <summary>
    /// Descendant panels with non-blank Params, collected by getAllAtribsExt and read by
    /// initFromPanelLight.
    /// </summary>
    List<PanelMul> panelsParametred;

    /// <summary>
    /// Id prefix for a pair of text fields that share one XML attribute. procTags writes the first
    /// field's value, or the second field's value negated. setValsWithStates splits a loaded value
    /// back by its sign.
    /// </summary>
    public const string NALPUALTER = "nalpualter";
    /// <summary>
    /// Same traversal as getAllAtribs. It also refills panelsParametred as a side effect.
    /// </summary>
    List<IEditableAtrib> getAllAtribsExt()
    {
      panelsParametred = new List<PanelMul>();
      List<IEditableAtrib> al = new List<IEditableAtrib>();
      processElements(u =>
      {
        if (u is IEditableAtrib)
          al.Add(u as IEditableAtrib);
        if (u is PanelMul && !string.IsNullOrWhiteSpace((u as PanelMul).Params))
        {
          panelsParametred.Add(u as PanelMul);
        }

      });
      return al;
    }

    /// <summary>
    /// Every IEditableAtrib descendant, including those of nested panels, in traversal order. Most
    /// lookups in this class are built on it.
    /// </summary>
    List<IEditableAtrib> getAllAtribs()
    {
      List<IEditableAtrib> al = new List<IEditableAtrib>();
      processElements(u =>
      {
        if (u is IEditableAtrib)
          al.Add(u as IEditableAtrib);
      });
      return al;
    }

    /// <summary>
    /// Only TextBox1 and DatePicker1 receive the value. Other field types are ignored.
    /// </summary>
    private void setValToITagable(ITagableAttrib t, string val)
    {
      if (t is TextBox1)
        (t as TextBox1).setText(val);
      else if (t is DatePicker1)
      {
        (t as DatePicker1).setCustomValue(val);
      }
    }
    /// <summary>
    /// Sets a field from the node attribute named after its TagName. Only fields whose nearest
    /// ancestor of this panel's exact runtime type is this panel are touched, so nested panels of
    /// the same class keep their values.
    /// </summary>
    public void setValuesFromAtribsTopLevel(XmlNode n)
    {
      if (n == null)
        return;
      List<IEditableAtrib> la = getAllAtribs();
      foreach (ITagableAttrib a in la)
      {
        if (string.IsNullOrWhiteSpace(a.TagName))
        {
          continue;
        }
        FrameworkElement f = CommonHelper.getFirstParentByType(a as FrameworkElement, this.GetType());
        if (f == this)
        {
          XmlAttribute at = n.Attributes[a.TagName];
          if (at != null)
          {
            setValToITagable(a, at.Value);
          }
        }
      }
    }
    /// <summary>
    /// Restores the child panels of this panel from the child elements of n. Element names are
    /// counted first. For each name that matches an own child panel, a clonable panel is cloned
    /// until there is one panel per node, and every panel gets its values and is restored
    /// recursively. Names with no own child panel are ignored.
    /// </summary>
    public virtual void restoreInnerNodes(XmlNode n, Func<PanelMul, PanelMul> clonePanel,
      Action<ITagableAttrib, XmlNode> setValuesAndStates1, FormProcGeneric proc)
    {
      Dictionary<string, int> d = new Dictionary<string, int>();
      foreach (XmlNode n1 in n.ChildNodes)
      {
        if (!(n1.NodeType == XmlNodeType.Element))
          continue;
        if (d.ContainsKey(n1.Name))
          d[n1.Name]++;
        else
          d.Add(n1.Name, 1);
      }
      // mapOwnPanels must be current before pmap is built from it. Only the first panel per tag is
      // kept.
      refreshOwnDescedants(proc);

      Dictionary<string, PanelMul> pmap = new Dictionary<string, PanelMul>();
      foreach (var v in this.mapOwnPanels)
      {
        if (!pmap.ContainsKey(v.Value.TagName))
          pmap.Add(v.Value.TagName, v.Value);
      }

      foreach (KeyValuePair<string, int> kvp in d)
      {
        if (!pmap.ContainsKey(kvp.Key))
        {
          continue;
        }
        PanelMul pm = pmap[kvp.Key];
        if (pm != null)
        {
          if (pm.IsClonable)
          {
            XmlNodeList lst = n.SelectNodes(kvp.Key);
            List<PanelMul> lpm = new List<PanelMul>();
            lpm.Add(pm);
            // This assumes a single existing panel per tag. For example, three <Row> nodes always
            // produce two new clones, whatever clones already exist.
            for (int i = 1; i < lst.Count; i++)
            {

              PanelMul pmClon = clonePanel(pm);
              lpm.Add(pmClon);
            }
            for (int i = 0; i < lst.Count; i++)
            {
              lpm[i].setValsWithStates(lst[i], proc, setValuesAndStates1);
              lpm[i].restoreInnerNodes(lst[i], clonePanel, setValuesAndStates1, proc);
            }
          }
          else
          {
            XmlNode nInner = n.SelectSingleNode(kvp.Key);
            pm.setValsWithStates(nInner, proc, setValuesAndStates1);
            pm.restoreInnerNodes(nInner, clonePanel, setValuesAndStates1, proc);
          }
        }
      }
    }

    public List<IEditableAtrib> getAllAtribsOwn1(FormProcGeneric p)
    {
      return getAllAtribsOwn(p);
    }

    /// <summary>
    /// Refreshes with the non-2018 rules, then returns the rebuilt own-field list.
    /// </summary>
    private List<IEditableAtrib> getAllAtribsOwn(FormProcGeneric p)
    {
      refreshOwnDescedants(p);
      return listOwnAtribs;
    }

    public void setValsWithStates(XmlNode n, Action<ITagableAttrib, XmlNode> act)
    {
      setValsWithStates(n, null, act);
    }
    /// <summary>
    /// Loads field values from n. With proc null every descendant field is used, otherwise only the
    /// panel's own fields. Paired fields are handled by sign, and every other field goes through
    /// setValueToField, whose errors are rethrown with the field's panel path. Afterwards the
    /// excluded state is reset to false, then restored from the node and reported to proc.
    /// </summary>
    public void setValsWithStates(XmlNode n, FormProcGeneric proc, Action<ITagableAttrib, XmlNode> setValueToField)
    {
      List<IEditableAtrib> lstAtribs;
      if (proc == null)
        lstAtribs = getAllAtribs();
      else
        lstAtribs = getAllAtribsOwn(proc);

      // A panel with a single IsInnerText field whose node holds only text takes that text
      // directly. The loop below still runs for that field afterwards.
      if (lstAtribs.Count == 1 && lstAtribs[0].IsInnerText && n.ChildNodes.Count == 1 && n.ChildNodes[0].NodeType == XmlNodeType.Text)
      {
        lstAtribs[0].setText(n.InnerText);
      }
      foreach (IEditableAtrib a in lstAtribs)
      {
        if (proc != null && !proc.IsDatabaseSaveLoad && a.Id != null && a.Id.StartsWith(NALPUALTER))
        {
          if (a.AC)
          {
            continue;
          }
          // Pair lookup. The pair is sorted by the character that follows the prefix, and exactly
          // two fields with '_' in their Id are required. The attribute name is the text after the
          // last '_'. With Ids "nalpualter1_SUM" and "nalpualter2_SUM", SUM="-150" puts "150" in
          // the second field and SUM="150" puts "150" in the first.
          List<IEditableAtrib> lstNalPUAtribs = lstAtribs.Where(a1 => a1.Id != null && a1.Id.StartsWith(NALPUALTER) && a1.Id.Contains('_'))
            .OrderBy(a1 => a1.Id.Substring(NALPUALTER.Length, 1)).ToList();
          if (lstNalPUAtribs.Count != 2)
          {
            continue;
          }
          string atribFullXmlName = lstNalPUAtribs[0].Id.Split('_').Last().Trim();
          XmlAttribute attr = n.Attributes[atribFullXmlName];
          if (attr == null || string.IsNullOrWhiteSpace(attr.Value))
          {
            continue;
          }
          if (attr.Value.Trim().StartsWith("-"))
          {
            lstNalPUAtribs[1].setText(attr.Value.TrimStart('-'));
          }
          else
          {
            lstNalPUAtribs[0].setText(attr.Value);
          }
        }
        else
        {
          try
          {
            setValueToField(a, n);
          }
          catch (Exception e)
          {
            string pchain = getParentsChainString(a);
            throw new Exception("проблема с загрузкой значения в поле по адресу: " + pchain, e);
          }
        }
      }
      // Resetting Excluded first means a node without an _EXCL_ attribute leaves the panel
      // enabled.
      this.Excluded = false;
      restoreExcl(n);
      if (proc != null && !proc.IsDatabaseSaveLoad)
      {
        proc.OnPanelExcluding(this);
      }
    }
    public static string getParentsChainString2018Style(IElement a, out List<PanelMul> ancs1)
    {
      List<DependencyObject> ans = CommonHelper.getAncestors(a as DependencyObject);
      ancs1 = ans.Where(b => b is PanelMul).Select(b => b as PanelMul).ToList();

      List<string> lstTags = new List<string>();

      foreach (PanelMul b in ancs1)
      {
        lstTags.Add(b.TagName);
      }
      lstTags.Reverse();
      string at = "@";
      if (a is PanelMul)
        at = "";
      lstTags.Add(at + a.TagName);
      lstTags.RemoveAt(0);
      string s = string.Join("\\", lstTags);

      return s;
    }

    /// <summary>
    /// Slash-joined ancestor panel tags in getAncestors order, without reversal. setValsWithStates
    /// puts it in its error message.
    /// </summary>
    public static string getParentsChainString(ITagableAttrib a)
    {
      List<DependencyObject> ans = CommonHelper.getAncestors(a as DependencyObject);
      List<string> lstTags = ans.Where(b => b is PanelMul).Select(b => (b as PanelMul).tagName).ToList();
      return string.Join("/", lstTags);
    }
    /// <summary>
    /// Applies _EXCL_ only when the node belongs to this panel, that is, when its name equals
    /// TagName. A missing or unparsable value leaves Excluded unchanged.
    /// </summary>
    public void restoreExcl(XmlNode n)
    {
      if (n == null)
        return;
      if (TagName != n.Name)
        return;
      XmlAttribute a = n.Attributes["_EXCL_"];
      if (a == null)
        return;
      bool b;
      if (bool.TryParse(a.Value, out b))
      {
        this.Excluded = b;
      }
    }
    /// <summary>
    /// Every attribute of n is matched against the first descendant with that tag name, including
    /// fields of nested panels.
    /// </summary>
    public void setValuesFromAtribs(XmlNode n)
    {
      if (n == null)
        return;
      foreach (XmlAttribute a in n.Attributes)
      {
        ITagableAttrib k = findElementByTagName(a.Name);
        if (k != null)
        {
          setValToITagable(k, a.Value);
        }
      }
    }

    /// <summary>
    /// A blank attribute leaves the field untouched. Otherwise the AC state is restored from the
    /// same node after the text is set.
    /// </summary>
    public void setValueToTextBoxByTagNameFromAtr(string tagName1, XmlNode n)
    {
      string s = XmlUtils.ReadAttr(n, tagName1);
      if (string.IsNullOrWhiteSpace(s))
        return;
      TextBox1 t = setValueToTextBoxByTagName(tagName1, s);
      if (t != null)
      {
        t.restoreAC(n);
      }
    }
    /// <summary>
    /// Only fields in AC state are overwritten. The field is returned either way so that the caller
    /// can inspect it.
    /// </summary>
    public TextBox1 setValueToTextBoxByTagNameIfAC(string tagName1, string val)
    {
      TextBox1 t = findTextBoxByTagName(tagName1);
      if (t != null && t.AC)
        t.setText(val);
      return t;
    }

    public IEditableAtrib setValueToAnyAtribByTagName(string tagName1, string val)
    {
      IEditableAtrib t = findAtribByTagName(tagName1);
      if (t != null)
        t.setText(val);
      return t;
    }
    public TextBox1 setValueToTextBoxByTagName(string tagName1, string val)
    {
      TextBox1 t = findTextBoxByTagName(tagName1);
      if (t != null)
        t.setText(val);
      return t;
    }

    public void setValueToTextBoxByIdIfAC(string id, string val)
    {
      TextBox1 t = findTextBoxById(id);
      if (t != null && t.AC)
        t.setText(val);
    }
    public void setValueToTextBoxById(string id, string val)
    {
      TextBox1 t = findTextBoxById(id);
      if (t != null)
        t.setText(val);
    }
    public void setValueToTextBlockById(string id, string val)
    {
      processElements(u =>
      {
        if (u is TextBlock1 && (u as TextBlock1).Id == id)
        {
          (u as TextBlock1).Text = val;
        }
      });
    }

    /// <summary>
    /// Clears descendant fields unless passThisAtrib would skip them. Two exceptions force a clear
    /// anyway: a Pass field that is not AC and has no RefText, and a field whose Descr contains the
    /// NEED_CLEAR_ON_BLOCK_DELETE marker.
    /// </summary>
    public virtual void clearTextBoxes()
    {
      processElements(u =>
          {
            if (u is IEditableAtrib)
            {
              IEditableAtrib ui = u as IEditableAtrib;

              bool pass1 = passThisAtrib(ui);

              bool needClearIfNotRef = ui.Pass && !ui.AC && string.IsNullOrWhiteSpace(ui.RefText);

              bool bClearOnBlockDelete = false;
              if (ui.Descr != null && ui.Descr.Contains("NEED_CLEAR_ON_BLOCK_DELETE"))
              {
                bClearOnBlockDelete = true;
              }

              if (pass1 && !needClearIfNotRef && !bClearOnBlockDelete)
              {
                return;
              }
              ui.clearValue();
            }
          });
    }

    /// <summary>
    /// Builds an arithmetic string from ids and "+" or "-" tokens. Missing or blank ids become "0".
    /// For example, m {a:"5", b:""} with tokens a, -, b, +, c gives "5-0+0". engineLib.calcObject
    /// evaluates it, and the result text is parsed with double.Parse under the current culture.
    /// </summary>
    public double calcById(Dictionary<string, string> m, params string[] sarr)
    {
      StringBuilder sb = new StringBuilder();
      foreach (string s in sarr)
        if (s == "+" || s == "-")
          sb.Append(s);
        else
          if (m.ContainsKey(s) && !string.IsNullOrWhiteSpace(m[s]))
            sb.Append(m[s]);
          else
            sb.Append("0");
      string res = sb.ToString();
      object o = engineLib.calcObject(res);
      string s1 = o.ToString();
      double d = double.Parse(s1);
      return d;
    }

    /// <summary>
    /// Maps Id to text. Blank Ids are skipped and the first field wins for a repeated Id.
    /// </summary>
    public Dictionary<string, string> getMapAtribs()
    {
      Dictionary<string, string> map1 = new Dictionary<string, string>();
      List<IEditableAtrib> al = getAllAtribs();
      for (int i = 0; i < al.Count; i++)
      {
        ITagableAttrib t = al[i];
        if (string.IsNullOrWhiteSpace(t.Id))
          continue;
        if (!map1.ContainsKey(t.Id))
          map1.Add(t.Id, t.getText());
      }
      return map1;
    }

    /// <summary>
    /// Replaces mapPanelsId with every descendant panel that has a non-blank Id, first panel per
    /// Id.
    /// </summary>
    public Dictionary<string, PanelMul> updatePanelsMapId()
    {
      mapPanelsId = new Dictionary<string, PanelMul>();
      processElements(u =>
      {
        if (u is PanelMul)
        {
          PanelMul pm = u as PanelMul;
          if ((!string.IsNullOrWhiteSpace(pm.Id)) && !mapPanelsId.ContainsKey(pm.Id))
            mapPanelsId.Add(pm.Id, pm);
        }
      });
      return mapPanelsId;
    }

    public PanelMul getPanelFromIdMap(string p)
    {
      if (mapPanelsId.ContainsKey(p))
        return mapPanelsId[p];
      return null;
    }

    /// <summary>
    /// Every descendant PanelMul in traversal order. It gives the same result as getAllPanels.
    /// </summary>
    public List<PanelMul> getChildPanels()
    {
      List<PanelMul> al = new List<PanelMul>();
      processElements(u =>
      {
        if (u is PanelMul)
          al.Add(u as PanelMul);
      });
      return al;
    }

    public string getPropsAsString()
    {
      if (nodeGrid == null)
      {
        return "nodeGrid: NULL";
      }
      else
      {
        return "nodeGrid: " + nodeGrid.Name;
      }
    }

    public void processPanels(Action<PanelMul> act)
    {
      List<PanelMul> ls = getChildPanels();
      for (int i = 0; i < ls.Count; i++)
      {
        act(ls[i]);
      }
    }
    public List<ITagableAttrib> getAtribsById(string id)
    {
      List<ITagableAttrib> atribs = getAtribsByCondi((e) => (!string.IsNullOrWhiteSpace(e.Id)) && e.Id == id);
      return atribs;
    }
    public List<ITagableAttrib> getAtribsByCondi(Func<ITagableAttrib, bool> isGood)
    {
      List<ITagableAttrib> ls = new List<ITagableAttrib>();
      List<IEditableAtrib> arr = getAllAtribs();
      foreach (ITagableAttrib atr in arr)
      {
        if (isGood(atr))
          ls.Add(atr);
      }
      return ls;
    }

    /// <summary>
    /// Returns true when there are no fields at all.
    /// </summary>
    public bool IsAllFieldsEmpty()
    {
      List<IEditableAtrib> ls = getAllAtribs();
      foreach (IEditableAtrib ta in ls)
      {
        if (!ta.IsEmpty)
          return false;
      }
      return true;
    }
    /// <summary>
    /// Concatenated text of the fields passThisAtrib does not skip. IsEmptyText, and through it
    /// check, relies on this.
    /// </summary>
    public virtual string getAllText()
    {
      List<IEditableAtrib> ls = getAllAtribs();
      StringBuilder sb = new StringBuilder();
      foreach (IEditableAtrib ta in ls)
      {
        if (passThisAtrib(ta))
        {
          continue;
        }
        sb.Append(ta.getText());
      }
      return sb.ToString();
    }
    string hdrAdd = null;
    public string HeaderAdd
    {
      get
      {
        return hdrAdd;
      }
    }

    public void setHeaderAdd(string val_oktmo)
    {
      hdrAdd = val_oktmo;
    }

    public bool IsEmptyText
    {
      get
      {
        string s = getAllText();
        return string.IsNullOrWhiteSpace(s);
      }
    }

    /// <summary>
    /// Panels that setDependAutos switches to AutoActive. They are filled by addDependChild.
    /// </summary>
    List<PanelMul> listDependChilds = new List<PanelMul>();
    public void clearDependChilds()
    {
      listDependChilds.Clear();
    }
    public void addDependChild(PanelMul p)
    {
      listDependChilds.Add(p);
    }

    /// <summary>
    /// Only a first segment of the form "tag:Name" is supported, and it is resolved to the first
    /// descendant panel with that tag. Later segments are ignored, so "tag:Row\x" returns the first
    /// Row. Any other form throws NotImplementedException.
    /// </summary>
    public PanelMul findChildPanelByXpath(string s)
    {
      string[] sarr = s.Split('\\');
      if (sarr[0].StartsWith("tag:"))
      {
        string t = sarr[0].Remove(0, "tag:".Length);
        PanelMul child = findPanelByTagName(t);
        return child;
      }
      throw new NotImplementedException();
    }



    #region сериализация в карточной реплике
    /// <summary>
    /// Per-column data for fillDataFromChildRazdels: the column width, the TextBlock1 formula if
    /// any, and whether the column holds a RefButton.
    /// </summary>
    class LabelInfo
    {
      public string formula { get; set; }

      public GridLength width { get; set; }

      public bool isButton { get; set; }
    }
    /// <summary>
    /// One drawn table cell. It holds its position, width and text, the tree item to select when
    /// clicked, the button flag, and the row height used to redraw it when pressed.
    /// </summary>
    class DrawingVisual1 : DrawingVisual
    {
      public System.Windows.Controls.TreeViewItem tvi { get; set; }
      public double w { get; set; }

      public string res { get; set; }

      public double x { get; set; }

      public double y { get; set; }

      public bool isButton { get; set; }

      public double rowHeightLast { get; set; }

    }
    /// <summary>
    /// The parent must be a Panel, otherwise this throws. IndexOf returns -1 when this panel is not
    /// among the children.
    /// </summary>
    public int getIndexOfParent()
    {
      Panel p = Parent as Panel;
      int m = p.Children.IndexOf(this);
      return m;
    }
    /// <summary>
    /// Sorts every descendant field into "own" or "under a child panel". For each field, the
    /// ancestors are scanned from the end of the list until this panel is found. The next PanelMul
    /// after it is recorded under "TagName[index]", where index is its zero-based position in its
    /// parent Panel. A field with no such panel is the panel's own.
    /// </summary>
    public void refreshOwnDescedants2018(FormProcGeneric proc)
    {
      List<IEditableAtrib> a = getAllAtribsExt();

      mapOwnPanels = new Dictionary<string, PanelMul>();
      listOwnAtribs = new List<IEditableAtrib>();
      for (int i = 0; i < a.Count; i++)
      {
        var atr = a[i];
        List<DependencyObject> lpms = CommonWpfLib.utils.CommonHelper.getAncestors(atr as FrameworkElement);
        bool found = false;
        int parentCount = 0;
        for (int j = lpms.Count - 1; j >= 0; j--)
        {
          var par1 = lpms[j];
          if (!found)
          {
            if (par1 == this)
            {
              found = true;
              continue;
            }
          }
          else
          {
            if (par1 is PanelMul)
            {
              PanelMul pm = par1 as PanelMul;
              // Keys here use zero-based indices, while findChildPanelByTagName reads "Tag[n]" as
              // one-based. The direct key lookup there runs against the non-2018 map.
              int pInd = (pm.Parent as Panel).Children.IndexOf(pm);
              string tagIx = pm.TagName + "[" + pInd + "]";
              if (!mapOwnPanels.ContainsKey(tagIx))
              {
                mapOwnPanels.Add(tagIx, pm);
              }
              parentCount++;
              break;
            }
          }
        }
        if (parentCount == 0)
        {
          //не нашлась родительская панель - значит, атрибут принадлежит самой панели
          listOwnAtribs.Add(atr);

        }
      }
    }
    /// <summary>
    /// Sorts fields using proc.getParentalsChain. A field is own when its Ref is blank and the
    /// first chain entry has this panel's Id and TagName. This compares values, not references.
    /// Wherever this panel appears in the chain with a non-referenced entry before it, that entry
    /// is a direct child panel. It is registered as "Id_index" in mapOwnPanels and by tag in
    /// mapOwnPanelsTags, first one winning. For example, Id "r" at index 2 gives "r_2".
    /// </summary>
    public void refreshOwnDescedants(FormProcGeneric proc)
    {
      List<IEditableAtrib> a = getAllAtribs();

      listOwnAtribs = new List<IEditableAtrib>();
      mapOwnPanels = new Dictionary<string, PanelMul>();
      mapOwnPanelsTags = new Dictionary<string, PanelMul>();
      foreach (var atr in a)
      {
        List<PanelMul> lpms = proc.getParentalsChain(null, atr as FrameworkElement, false);

        if (lpms == null || lpms.Count == 0)
        {
          continue;
        }
        if (string.IsNullOrWhiteSpace(atr.Ref) && lpms[0].Id == Id && lpms[0].TagName == TagName)
          listOwnAtribs.Add(atr);
        for (int k = lpms.Count - 1; k >= 0; k--)
        {
          if (lpms[k] == this && k > 0 && string.IsNullOrWhiteSpace(lpms[k - 1].Ref))
          {
            int first1 = k - 1;
            int ix = lpms[first1].getIndexOfParent();
            string endOfId = lpms[first1].Id + "_" + ix;
            string endOfTag = lpms[first1].TagName;
            if (!mapOwnPanels.ContainsKey(endOfId))
              mapOwnPanels.Add(endOfId, lpms[first1]);
            if (!mapOwnPanelsTags.ContainsKey(endOfTag))
              mapOwnPanelsTags.Add(endOfTag, lpms[first1]);
          }
        }
      }
    }
    void logRes(StringBuilder sb, string s, string ofs)
    {
      sb.AppendLine(ofs + "[" + TagName + "] " + s);
    }
    /// <summary>
    /// A panel is skipped as optional unless it is Required, PassHalf or AutoActive.
    /// </summary>
    private bool getIsPass()
    {
      return !this.Required && !PassHalf && !AutoActive;
    }
    public bool IsPass
    {
      get
      {
        return getIsPass();
      }
    }
    public void procTags(XmlTextWriter w, FormProcGeneric proc, StringBuilder sb)
    {
      procTags(w, proc, sb, "");
    }
    public virtual void procTags(XmlTextWriter w, FormProcGeneric proc, StringBuilder sb, string ofs)
    {
      procTags(w, proc, sb, ofs, false);
    }
    /// <summary>
    /// Writes this panel as an XML element: its plain attributes, then the paired attribute, then
    /// inner-text child elements, then child panels. Each step is logged into sb with the ofs
    /// indent. A PassHalf panel writes no element of its own, so its content lands in the enclosing
    /// element.
    /// </summary>
    public virtual void procTags(XmlTextWriter w, FormProcGeneric proc, StringBuilder sb, string ofs, bool isSerialize)
    {
      string pt = this.PassHalf ? " прозрачная" : "";
      logRes(sb, "=== начали выгрузку" + pt, ofs);
      // Referenced panels are written only through writeSubPanel, which clears Ref first, or
      // during serialization.
      if (IsRef && !isSerialize)
      {
        logRes(sb, string.Format("выходим: ссылочная ({0})", this.Ref), ofs);
        return;
      }

      // Outside database save, excluded, Pass and optional panels produce nothing.
      if (!proc.IsDatabaseSaveLoad)
      {
        if (Excluded || Pass)
        {
          logRes(sb, "выходим: отключено или пропускаемая", ofs);
          return;
        }

        bool bPass = getIsPass();
        if (bPass)
        {
          logRes(sb, "выходим: необязательная", ofs);
          return;
        }
      }
      logRes(sb, "ищем свои атрибуты и панели...", ofs);
      this.refreshOwnDescedants(proc);

      // Runs after the refresh, so proc sees up-to-date own fields and panels.
      if (proc.isPassEmptyPanel(this))
      {
        return;
      }
      string[] sarr1 = this.listPanelsRefChild.Select(a => a.TagName).ToArray();
      logRes(sb, "ссылочные на эту: (" + sarr1.Length + ") " + string.Join("; ", sarr1), ofs);

      logRes(sb, string.Format("атрибутов: {0}, панелей: {1}", listOwnAtribs.Count, mapOwnPanels.Count), ofs);

      if (!PassHalf)
      {
        string ssc = proc.processTagNameOfNode1(this);

        proc.beforeOpenTagWriting1(w, this);
        w.WriteStartElement(ssc);
        proc.addPassedTagToList(this.TagName);
        proc.afterOpenTagWriting1(w, this, TagName);
      }

      List<ITagableAttrib> lstAtrib = new List<ITagableAttrib>();
      List<ITagableAttrib> lstAtribInner = new List<ITagableAttrib>();
      foreach (var k in listAtribRefChild)
      {
        UIElement ui = k as UIElement;
        if (ui.Visibility == Visibility.Collapsed)
        {
          continue;
        }
        if (k.IsInnerWrap)
          lstAtribInner.Add(k);
        else
          lstAtrib.Add(k);
      }
      foreach (var k in listOwnAtribs)
      {
        if (k.IsInnerWrap)
          lstAtribInner.Add(k);
        else
          lstAtrib.Add(k);
      }
      logRes(sb, string.Format("выгружаем атрибуты свои и ссылочные ({0})...", lstAtrib.Count), ofs);

      List<ITagableAttrib> listAlternAtribs = new List<ITagableAttrib>();
      foreach (var k in lstAtrib)
      {
        // Pass fields and extra pass tags are skipped, except in database save when the field has
        // a Descr that lacks "pass_db". In that case the field is written anyway.
        if ((k.Pass || listExtraAtribsToPass.Contains(k.TagName)) && !(proc.IsDatabaseSaveLoad && k.Descr != null && !k.Descr.Contains("pass_db")))
          continue;
        if (k.Id != null && k.Id.StartsWith(NALPUALTER))
        {
          //частный случай, заполнение с двух полей под одно значение с изменением знаков на противоположные
          if (proc.IsDatabaseSaveLoad)
          {
            proc.writeTagableAttrib(w, k);
            continue;
          }
          else
          {
            listAlternAtribs.Add(k);
            continue;
          }
        }
        proc.writeTagableAttrib(w, k);
      }


      // The paired fields must come as exactly two. A single one throws. Zero leaves this block
      // out.
      if (listAlternAtribs.Count == 1)
        throw new Exception("На панели должно быть два альтернативных атрибута к доплате/уменьшению");

      if (listAlternAtribs.Count == 2)
      {
        TextBox1 ac11;
        TextBox1 ac12;
        // The field whose Id contains the prefix followed by "1" is the primary one. The attribute
        // name is the Id text after the first '_'.
        if (listAlternAtribs[0].Id.Contains(NALPUALTER + "1"))
        {
          ac11 = listAlternAtribs[0] as TextBox1;
          ac12 = listAlternAtribs[1] as TextBox1;
        }
        else
        {
          ac11 = listAlternAtribs[1] as TextBox1;
          ac12 = listAlternAtribs[0] as TextBox1;
        }
        if (ac11.IsNonEmpty || ac12.IsNonEmpty || ac11.Required)
        {
          int posAfter = ac11.Id.IndexOf("_");
          int posAfterU = posAfter + 1;
          string first = ac11.Id.Substring(posAfterU);

          // With an empty primary, the secondary value is written negated unless it is already
          // negative or "0". For example, "150" is written as "-150". When both are empty,
          // printing and the primary is numeric-based, "0" is written.
          if (ac11.IsEmpty)
          {
            string val = ac12.getText();
            if (ac12.IsNonEmpty && !val.StartsWith("-") && val != "0")
              val = "-" + val;
            if (val == "" && proc.IsPrint && ac11.IsNonEmptyDecimalOrIntegerBase)
              val = "0";
            w.WriteAttributeString(first, val);
          }
          else
            w.WriteAttributeString(first, ac11.getText());
        }
      }

      if (lstAtribInner != null && lstAtribInner.Count > 0)
      {
        // Inner elements are written in Z order. int.Parse throws for a non-numeric Z, and a blank
        // Z counts as 0.
        lstAtribInner.Sort((a1, a2) =>
        {
          int ix1 = string.IsNullOrWhiteSpace(a1.Z) ? 0 : int.Parse(a1.Z);
          int ix2 = string.IsNullOrWhiteSpace(a2.Z) ? 0 : int.Parse(a2.Z);
          return ix1.CompareTo(ix2);
        });
      }
      foreach (var v in lstAtribInner)
      {
        string valX = v.getText();

        bool writeit = false;
        if (v.Required)
        {
          writeit = true;
        }
        else
          writeit = !string.IsNullOrWhiteSpace(valX);
        // In database save every inner field is written, with its AC state. Otherwise only
        // required or non-empty fields that are not Pass are written.
        if ((proc.IsDatabaseSaveLoad) || (writeit && !v.Pass))
        {
          if (v is TextBox1)
            valX = proc.processAtrValuePublic(v as TextBox1);

          w.WriteStartElement(v.TagName);
          if (proc.IsDatabaseSaveLoad && (v.CanAC || v.AC))
          {
            w.WriteAttributeString("_AC_", v.AC.ToString());
          }
          w.WriteString(valX);
          w.WriteEndElement();
        }
      }

      List<PanelMul> panelsOwnSorted = new List<PanelMul>();
      foreach (var v in mapOwnPanels)
      {
        panelsOwnSorted.Add(v.Value);

      }
      foreach (PanelMul p in listPanelsRefChild)
        panelsOwnSorted.Add(p);

      panelsOwnSorted.Sort((p1, p2) => p1.ZIndexInt.CompareTo(p2.ZIndexInt));

      logRes(sb, string.Format("выгружаем панели свои и ссылочные ({0})...", panelsOwnSorted.Count), ofs);
      int passed = 0;
      // PanelHalf panels are written before ordinary ones. Their attributes are written straight
      // into this element, and attributes have to come before nested panel elements open.
      foreach (PanelMul p in panelsOwnSorted)
        if (p.PassHalf)
        {
          writeSubPanel(p, proc, w, sb, ofs);
          passed++;
        }

      logRes(sb, string.Format("выгружено панелей прозрачных: {0}", passed), ofs);

      passed = 0;
      foreach (PanelMul p in panelsOwnSorted)
        if (!p.PassHalf)
        {
          writeSubPanel(p, proc, w, sb, ofs);
          passed++;
        }
      logRes(sb, string.Format("выгружено панелей простых:{0}", passed), ofs);

      if (!PassHalf)
      {
        proc.beforeElementEnding1(w, this);

        w.WriteEndElement();

        proc.afterElementEnding1(w, this);
      }


      logRes(sb, "=== закончили", ofs);
    }

    /// <summary>
    /// Writes one child panel with a deeper indent. Outside database save it is skipped when its
    /// root panel is excluded. Ref is cleared for the call so that the IsRef check in procTags does
    /// not drop a referenced panel here, and it is put back afterwards.
    /// </summary>
    bool writeSubPanel(PanelMul p, FormProcGeneric proc, XmlTextWriter w, StringBuilder sb, string ofs)
    {
      if (!proc.IsDatabaseSaveLoad)
      {
        PanelMul pRoot = proc.getParentalRootPanelMul(p);
        if (pRoot != null && pRoot.Excluded)
        {
          return false;
        }
      }

      string refOld = p.Ref;
      p.Ref = null;

      p.procTags(w, proc, sb, ofs + "     ");

      p.Ref = refOld;

      return true;
    }

    public bool IsRef
    {
      get
      {
        return !string.IsNullOrWhiteSpace(this.Ref);
      }
    }

    /// <summary>
    /// Reads ZIndex from the definition node. A missing attribute gives 0, and a non-integer value
    /// throws FormatException.
    /// </summary>
    internal int getInitialZindex()
    {
      XmlAttribute a = nodeGrid.Attributes["ZIndex"];
      if (a != null)
        return int.Parse(a.Value);
      return 0;
    }

    /// <summary>
    /// SaveExludeState and afterSetCommonProps snapshot Excluded. restoreExclState assigns it back
    /// through the setter, which recolors the subtree.
    /// </summary>
    internal void SaveExludeState()
    {
      exclState = Excluded;
    }

    internal void restoreExclState()
    {
      Excluded = exclState;
    }

    internal void afterSetCommonProps()
    {
      exclState = Excluded;
    }

    private bool excl;
    bool exclState;

    /// <summary>
    /// Offsets from the definition's ZIndex rather than the current one, so repeated calls do not
    /// add up. For example, a definition value of 3 with i = 2 gives "5".
    /// </summary>
    public void IncrementInitialZ(int i)
    {
      int n = getInitialZindex();
      n += i;
      ZIndex = String.Format("{0}", n);
    }
    /// <summary>
    /// Returns the first non-PassHalf PanelMul in the parentals chain. This is how PassHalf panels
    /// are treated as transparent by the ownership checks.
    /// </summary>
    public static PanelMul getFirstParentPanelMul(UIElement fe)
    {
      PanelMul rePanel = null;
      List<object> ls = CommonHelper.getParentalsChain(fe, false);
      for (int i = 0; i < ls.Count; i++)
      {
        if (ls[i] is PanelMul && !(ls[i] as PanelMul).PassHalf)
        {
          rePanel = ls[i] as PanelMul;
          break;
        }
      }
      return rePanel;
    }

    /// <summary>
    /// A field is skipped when it is empty, flagged Pass, or in AC state without CanAC and without
    /// RefText.
    /// </summary>
    public static bool passThisAtrib(IEditableAtrib a)
    {
      return a.IsEmpty || a.Pass || (a.AC && !a.CanAC && string.IsNullOrWhiteSpace(a.RefText));
    }

    /// <summary>
    /// Every pair must match a field by Id with exactly equal text. A missing field fails the test,
    /// and an empty filter list passes.
    /// </summary>
    public bool IsHasGoodValues(List<FilterPair> listFilter)
    {
      foreach (FilterPair fp in listFilter)
      {
        IEditableAtrib ea = findAtribById(fp.Id);
        if (ea == null)
          return false;
        string s = ea.getText();
        if (s != fp.Val)
          return false;
      }
      return true;
    }

    public void selectMe()
    {
      PanelNabivalka pn = PanelNabivalka.getPanelNabivalka(this);
      if (pn != null)
        pn.selectOnePanel(this);
    }

    /// <summary>
    /// With NumPrefix "P,10,5", index 2 gives 10 + 5 × 2 = 20. Without exactly three comma parts,
    /// the index is returned unchanged.
    /// </summary>
    public int getNumber(int i)
    {
      if (NumPrefix == null || !NumPrefix.Contains(","))
        return i;
      string[] sarr = NumPrefix.Split(',');
      if (sarr.Length != 3)
        return i;
      int start = int.Parse(sarr[1].Trim());
      int step = int.Parse(sarr[2].Trim());
      int res = start + step * i;
      return res;
    }

    /// <summary>
    /// Upper limit on panels per tag when loadPfr clones. Zero or less means no limit.
    /// </summary>
    public int MaxCount { get; set; }

    public virtual void afterSetChild()
    {
    }

    /// <summary>
    /// Runs serializeToXml with database save mode forced on, then restores the previous mode.
    /// </summary>
    public string serializeToXmlFull(FormProcGeneric proc)
    {
      bool wasDb = proc.IsDatabaseSaveLoad;
      proc.IsDatabaseSaveLoad = true;
      string s = serializeToXml(proc);
      proc.IsDatabaseSaveLoad = wasDb;
      return s;
    }

    /// <summary>
    /// Required is forced on for the call so that getIsPass cannot drop this panel. isSerialize
    /// true also lets a referenced panel be written. The same encoding is used to write and to
    /// decode the bytes.
    /// </summary>
    public virtual string serializeToXml(FormProcGeneric proc)
    {
      MemoryStream ms = new MemoryStream();
      Encoding enc = proc.getEncoding();
      using (XmlTextWriter w = new XmlTextWriter(ms, enc))
      {
        bool wasReq = Required;
        Required = true;
        StringBuilder sb = proc.getStringBuilder();
        procTags(w, proc, sb, "", true);
        Required = wasReq;
        w.Flush();
        w.Close();
      }
      byte[] barr = ms.ToArray();
      ms.Close();
      string s = enc.GetString(barr);
      return s;
    }

    public virtual string getCustomInfo()
    {
      return "";
    }

    /// <summary>
    /// Sets Required, not AutoActive, on own child panels whose DependParent is "a" in any case.
    /// </summary>
    public void setAutoActiveToOwnDepended(bool p, FormProcGeneric proc)
    {
      refreshOwnDescedants(proc);
      foreach (var v in mapOwnPanels)
      {
        if (v.Value.DependParent != null && v.Value.DependParent.ToLower() == "a")
        {
          v.Value.Required = p;
        }
      }
    }

    /// <summary>
    /// Returns null for a blank id and a possibly empty list otherwise. Callers such as
    /// findTextBoxById check for both.
    /// </summary>
    public List<TextBox1> findTextBoxesById(string id)
    {
      if (string.IsNullOrWhiteSpace(id))
        return null;
      List<TextBox1> res = new List<TextBox1>();
      processElements(u =>
      {
        if (u is TextBox1)
        {
          TextBox1 tb = u as TextBox1;
          if (tb.Id == id)
          {
            res.Add(tb);
          }
        }
      });
      return res;
    }

    public void clearExtraAtribs()
    {
      listExtraAtribsToPass.Clear();
    }

    public void setAtribsToPass(string[] sarr)
    {
      listExtraAtribsToPass.AddRange(sarr);
    }

    public List<PanelMul> getAllPanels()
    {
      List<PanelMul> al = new List<PanelMul>();
      processElements(u =>
      {
        if (u is PanelMul)
          al.Add(u as PanelMul);
      });
      return al;
    }

    public bool IsGrayed
    {
      get
      {
        return grayed;
      }
    }

    /// <summary>
    /// Reads the Excluded attribute of the definition node. A missing or unparsable value gives
    /// false.
    /// </summary>
    public bool IsInitiallyExcluded
    {
      get
      {
        XmlAttribute a = nodeGrid.Attributes["Excluded"];
        if (a == null)
          return false;
        bool b;
        if (bool.TryParse(a.Value, out b))
        {
          return b;
        }
        return false;
      }
    }

    public List<string> findAtribValuesByTagName(string tagName)
    {
      List<IEditableAtrib> lst = getAllAtribsByTagName(tagName);
      List<string> res = lst.Select(a => a.getText()).ToList();
      return res;
    }

    /// <summary>
    /// Uses CommonHelper.processChildren3 instead of processElements and runs checkAndRed only on
    /// non-empty text boxes.
    /// </summary>
    public void checkTextBoxes()
    {
      CommonHelper.processChildren3(this, d =>
      {
        if (d is TextBox1)
        {
          TextBox1 tb = d as TextBox1;
          if (tb.IsNonEmpty)
            tb.checkAndRed();
        }
      });
    }

    /// <summary>
    /// Loads values from an XML node. Radio panels are excluded-state restored in database mode and
    /// enabled otherwise. Own inner-text and inner-wrap fields are filled next, with values passed
    /// through proc. Child elements are then matched to own or referenced panels by name and loaded
    /// recursively, cloning as needed. Unknown names go to proc.xmlLoadSpecialPfrTag, and
    /// proc.afterLoadPfrNode runs last.
    /// </summary>
    public virtual void loadPfr(XmlNode n, FormProcGeneric proc, XmlNamespaceManager nsm1, Func<PanelMul, PanelMul> clonePanel)
    {
      if (IsRadio)
      {
        if (proc.IsDatabaseSaveLoad)
        {
          restoreExcl(n);
        }
        else
        {
          Excluded = false;
          proc.OnPanelExcluding(this);
        }
      }
      refreshOwnDescedants(proc);
      List<IEditableAtrib> lstAtribs;
      if (proc == null)
        lstAtribs = getAllAtribs();
      else
        lstAtribs = getAllAtribsOwn(proc);

      foreach (IEditableAtrib a in lstAtribs)
      {
        if (!a.IsInnerWrap && !a.IsInnerText)
          continue;
        // AC text boxes that cannot leave AC and have no button keep their computed value.
        if (a.AC && !a.CanAC && a is TextBox1 && !(a as TextBox1).IsHasButton)
        {
          continue;
        }
        if (a.IsInnerText)
        {
          string val = proc.processAtrValueBeforeSetPublic(a, n.InnerText);
          a.setText(val);
          restoreACPfr(a, n);
        }
        else
        {
          // With a namespace manager, unprefixed names get the "a:" prefix, so that manager must
          // define "a".
          string key = a.TagName;
          if (nsm1 != null)
            key = getKey1(a.TagName);
          XmlNode nInner;
          if (nsm1 == null)
            nInner = n.SelectSingleNode(key);
          else
            nInner = n.SelectSingleNode(key, nsm1);
          if (nInner != null)
          {
            string val = proc.processAtrValueBeforeSetPublic(a, nInner.InnerText);
            a.setText(val);
            restoreACPfr(a, nInner);
          }
        }
      }

      Dictionary<string, int> d = new Dictionary<string, int>();
      foreach (XmlNode n1 in n.ChildNodes)
      {
        if (!(n1.NodeType == XmlNodeType.Element))
          continue;
        if (d.ContainsKey(n1.Name))
          d[n1.Name]++;
        else
          d.Add(n1.Name, 1);
      }
      refreshOwnDescedants(proc);

      Dictionary<string, PanelMul> pmap = new Dictionary<string, PanelMul>();
      foreach (var v in this.mapOwnPanels)
      {
        if (!pmap.ContainsKey(v.Value.TagName))
          pmap.Add(v.Value.TagName, v.Value);
      }
      if (listPanelsRefChild != null && listPanelsRefChild.Count > 0)
      {
        foreach (PanelMul v in listPanelsRefChild)
        {
          if (!pmap.ContainsKey(v.TagName))
            pmap.Add(v.TagName, v);
        }
      }

      foreach (KeyValuePair<string, int> kvp in d)
      {
        if (!pmap.ContainsKey(kvp.Key))
        {
          proc.xmlLoadSpecialPfrTag(this, n, kvp.Key, nsm1);
          continue;
        }
        PanelMul pm = pmap[kvp.Key];
        if (pm != null)
        {
          if (pm.IsClonable)
          {
            string key = kvp.Key;
            if (nsm1 != null)
              key = getKey1(kvp.Key);
            XmlNodeList lst;
            if (nsm1 == null)
              lst = n.SelectNodes(key);
            else
              lst = n.SelectNodes(key, nsm1);
            List<PanelMul> lpm = new List<PanelMul>();
            lpm.Add(pm);
            // Clones stop at MaxCount or when clonePanel returns null. Loading covers only the
            // panels that exist. For example, MaxCount 3 with five nodes loads the first three.
            for (int i = 1; i < lst.Count; i++)
            {
              if (pm.MaxCount > 0 && lpm.Count >= pm.MaxCount)
              {
                break;
              }
              PanelMul pmClon = clonePanel(pm);
              if (pmClon != null)
              {
                lpm.Add(pmClon);
              }
              else
              {
                break;
              }
            }
            for (int i = 0; i < lpm.Count; i++)
            {
              lpm[i].loadPfr(lst[i], proc, nsm1, clonePanel);
            }
          }
          else
          {
            string key = kvp.Key;
            if (nsm1 != null)
              key = getKey1(kvp.Key);
            XmlNode nInner;
            if (nsm1 == null)
              nInner = n.SelectSingleNode(key);
            else
              nInner = n.SelectSingleNode(key, nsm1);
            pm.loadPfr(nInner, proc, nsm1, clonePanel);
          }
        }
      }
      proc.afterLoadPfrNode(this);
    }

    /// <summary>
    /// Restores AC from the node's _AC_ attribute. A missing or unparsable value leaves it
    /// unchanged.
    /// </summary>
    private void restoreACPfr(IEditableAtrib a, XmlNode n)
    {
      XmlAttribute at = n.Attributes["_AC_"];
      if (at != null)
      {
        bool b;
        if (bool.TryParse(at.Value, out b))
        {
          a.AC = b;
        }
      }
    }

    /// <summary>
    /// "Row" becomes "a:Row", while a name that already has a prefix is kept.
    /// </summary>
    private string getKey1(string p)
    {
      string[] sarr = p.Split(':');
      if (sarr.Length == 1)
        return "a:" + p;
      return p;
    }

    public virtual void afterAddOrClone(PanelMul panOld, bool full)
    {
    }

    /// <summary>
    /// All descendant date pickers except dt1, compared by reference. A null dt1 excludes none.
    /// </summary>
    internal List<DatePicker1> getDatePickers(DatePicker1 dt1)
    {
      List<DatePicker1> res = new List<DatePicker1>();
      List<IEditableAtrib> al = getAllAtribs();
      foreach (IEditableAtrib ea in al)
      {
        if (ea is DatePicker1 && (dt1 == null || (ea as DatePicker1) != dt1))
          res.Add(ea as DatePicker1);
      }
      return res;
    }

    public virtual void verboseIfNeeded()
    {
    }

    public bool IsRazdel
    {
      get; set;
    }

    /// <summary>
    /// Returns null when no field is found and "" for a blank value.
    /// </summary>
    private string getAtribOwnValueByTag(string s, FormProcGeneric proc1)
    {
      IEditableAtrib ea = getAtribOwnByTag(s, proc1);
      if (ea == null)
        return null;
      string val = ea.getText();
      if (string.IsNullOrWhiteSpace(val))
        return "";
      return val;
    }

    /// <summary>
    /// Refreshes only when the lists have never been built, so it may use the results of an earlier
    /// refresh. The panel's own fields are searched before the referenced ones.
    /// </summary>
    private IEditableAtrib getAtribOwnByTag(string s, FormProcGeneric proc1)
    {
      if (listOwnAtribs == null)
      {
        refreshOwnDescedants(proc1);
      }
      List<IEditableAtrib> lst = listOwnAtribs.Where(a => a.TagName.Equals(s)).ToList();
      if (lst == null || lst.Count == 0)
      {
        lst = listAtribRefChild.Where(a => a.TagName.Equals(s)).Select(a => a as IEditableAtrib).ToList();
        if (lst == null || lst.Count == 0)
          return null;
        return lst[0];
      }
      return lst[0];
    }

    public object findValueByLink(string sub, FormProcGeneric proc)
    {
      sub = sub.Trim();
      sub = sub.Substring(1, sub.Length - 2);
      string[] sarr = sub.Split('/');
      return findValueByLink(sarr, proc);
    }

    public object getElementByXpath(string sub, FormProcGeneric proc)
    {
      return findElementByLink(sub, proc);
    }

    public object findElementByLink(string sub, FormProcGeneric proc)
    {
      return findElementByLink(sub, proc, true);
    }

    /// <summary>
    /// Brackets are stripped only when present. A backslash anywhere makes backslash the separator,
    /// otherwise '/' is used.
    /// </summary>
    public object findElementByLink(string sub, FormProcGeneric proc, bool passExcluded)
    {
      if (sub.Trim().StartsWith("["))
      {
        sub = sub.Trim();
        sub = sub.Substring(1, sub.Length - 2);
      }
      string[] sarr;
      if (sub.Contains("\\"))
      {
        sarr = sub.Split('\\');
      }
      else
        sarr = sub.Split('/');
      return findElementByLink(sarr, proc, passExcluded);
    }

    public object findElementByLink(string[] sarr, FormProcGeneric proc)
    {
      return findElementByLink(sarr, proc, true);
    }

    /// <summary>
    /// A last segment starting with "@" names a field. With one segment the field is looked up in
    /// this panel, otherwise in the panel the preceding segments lead to. For proc2018_hierar a
    /// miss is retried after the 2018 refresh. A path without "@" returns every panel under the
    /// target's parent panel with the target's tag.
    /// </summary>
    public object findElementByLink(string[] sarr, FormProcGeneric proc, bool passExcluded)
    {
      if (sarr.Last().StartsWith("@"))
      {
        if (sarr.Length == 1)
        {
          string tag = sarr[0].Substring(1);
          IEditableAtrib ea = getAtribOwnByTag(tag, proc);
          if (ea == null && proc is proc2018_hierar)
          {
            refreshOwnDescedants2018(proc);
            ea = getAtribOwnByTag(tag, proc);
          }
          return ea;
        }
        else
        {
          List<string> lst = new List<string>(sarr);
          lst.RemoveAt(lst.Count - 1);
          PanelMul pm = getPanelByXpath(this, lst, proc, passExcluded);
          if (pm == null)
            return null;
          pm.refreshOwnDescedants(proc);
          string tagLast = sarr.Last().Substring(1);
          IEditableAtrib ea = pm.getAtribOwnByTag(tagLast, proc);
          if (ea == null && proc is proc2018_hierar)
          {
            pm.refreshOwnDescedants2018(proc);
            ea = pm.getAtribOwnByTag(tagLast, proc);
          }
          return ea;
        }
      }
      else
      {
        List<string> lst = new List<string>(sarr);
        PanelMul pm = getPanelByXpath(this, lst, proc, passExcluded);
        if (pm == null)
          return null;
        PanelMul par = pm.getParent();
        List<PanelMul> res = par.findPanelsByTagName(pm.TagName);
        return res;
      }
    }

    /// <summary>
    /// A field gives its text, or "" when blank. A panel path gives the panel list. Any other
    /// result type throws.
    /// </summary>
    public object findValueByLink(string[] sarr, FormProcGeneric proc)
    {
      object o = findElementByLink(sarr, proc);
      if (o == null)
        return null;
      if (o is IEditableAtrib)
      {
        IEditableAtrib ea = o as IEditableAtrib;
        string s = ea.getText();
        if (string.IsNullOrWhiteSpace(s))
          return "";
        return s;
      }
      if (o is List<PanelMul>)
      {
        return o as List<PanelMul>;
      }
      throw new NotImplementedException("findElementByLink вернула неизвестный тип " + o.GetType().Name);
    }

    /// <summary>
    /// Nearest ancestor PanelMul, or null.
    /// </summary>
    private PanelMul getParent()
    {
      List<DependencyObject> ans = CommonHelper.getAncestors(this);
      for (int i = 0; i < ans.Count; i++)
      {
        if (ans[i] is PanelMul)
          return ans[i] as PanelMul;
      }
      return null;
    }

    private PanelMul getPanelByXpath(PanelMul src, List<string> lst, FormProcGeneric proc1)
    {
      return getPanelByXpath(src, lst, proc1, true);
    }

    /// <summary>
    /// Follows the path one segment at a time through findChildPanelByTagName, so ".." and "[n]"
    /// work in every segment. It removes segments from lst as it goes, so callers pass a copy. With
    /// passExcluded, an excluded or hidden panel ends the walk unless IsRadio2 is true.
    /// </summary>
    private PanelMul getPanelByXpath(PanelMul src, List<string> lst, FormProcGeneric proc1, bool passExcluded)
    {
      PanelMul pm = src.findChildPanelByTagName(lst[0], proc1);
      if (pm == null)
        return null;
      if (passExcluded && IsPanelExcludedOrHidden(pm) && !pm.IsRadio2)
        return null;
      lst.RemoveAt(0);
      if (lst.Count > 0)
        return getPanelByXpath(pm, lst, proc1, passExcluded);
      return pm;
    }

    /// <summary>
    /// Looks only at the panel's own flags, not at its ancestors.
    /// </summary>
    public static bool IsPanelExcludedOrHidden(PanelMul p)
    {
      bool res = p.Excluded || p.Visibility == Visibility.Collapsed || p.Visibility == Visibility.Hidden;
      return res;
    }

    /// <summary>
    /// Selectable panels raise OnPanelClick. Others get a red border directly, without changing
    /// selected, which isSelected then reports as true.
    /// </summary>
    internal void lighPanel()
    {
      if (IsSelectable)
      {
        ClickMe();
      }
      else
      {
        BorderBrush = Brushes.Red;
      }
    }

    string listCheckersJSOneLine = null;
    string listCondiJSOneLine = null;

    public void setListCheckersJSOneLine(string s)
    {
      listCheckersJSOneLine = s;
    }

    public void setListCondiJSOneLine(string s)
    {
      listCondiJSOneLine = s;
    }

    public string getListCheckersJSOneLine()
    {
      return listCheckersJSOneLine;
    }

    public string getListCondiJSOneLine()
    {
      return listCondiJSOneLine;
    }

    /// <summary>
    /// Each list overwrites the stored string only when it is non-empty, so an empty light list
    /// keeps the previous formulas.
    /// </summary>
    public void saveJsCheckersFromLight(PanelLight panelLight)
    {
      if (panelLight.listCheckersJS != null && panelLight.listCheckersJS.Count > 0)
      {
        string[] sarr1 = panelLight.listCheckersJS.Select(aaa => aaa.formula).ToArray();
        this.listCheckersJSOneLine = string.Join(CHECK_SPLIT.ToString(), sarr1);
      }
      if (panelLight.listCondiJS != null && panelLight.listCondiJS.Count > 0)
      {
        string[] sarr1 = panelLight.listCondiJS.Select(aaa => aaa.formula).ToArray();
        this.listCondiJSOneLine = string.Join(CHECK_SPLIT.ToString(), sarr1);
      }
    }

    /// <summary>
    /// Reverse of getPanelLight: copies a PanelLight tree back into this panel. Fields are matched
    /// by TagNamePure, own fields before referenced ones, and receive value, extra data, AC,
    /// checkers and scripts. Child panels are matched by tag, cloned per light copy and filled
    /// recursively. A CHILDS_ parameter panel becomes a table. Excluded is assigned last, so its
    /// recoloring sees the loaded state.
    /// </summary>
    public void initFromPanelLight(PanelLight panelLight, FormProcGeneric proc)
    {
      saveJsCheckersFromLight(panelLight);
      refreshOwnDescedants2018(proc);
      Dictionary<string, IEditableAtrib> mapO = getOwnAtribsOnly();
      Dictionary<string, IEditableAtrib> mapR = getRefAtribsOnly();

      for (int i = 0; i < panelLight.CountAtribs; i++)
      {
        PanelAtrib pl = panelLight.getAtribByIndex(i);

        IEditableAtrib atrib = null;
        if (mapO.ContainsKey(pl.TagNamePure))
        {
          atrib = mapO[pl.TagNamePure];
        }
        else if (mapR.ContainsKey(pl.TagNamePure))
        {
          atrib = mapR[pl.TagNamePure];
        }
        if (atrib != null)
        {
          atrib.setText(pl.Value);
          atrib.setExtraData(pl.getExtraData());
          if (PanelLight.isSaveACState(pl))
            atrib.AC = pl.AC;
          if (pl.listCheckers != null)
          {
            string[] sarr = pl.listCheckers.Select(aaa => aaa.formula).ToArray();
            atrib.listCheckers = string.Join(CHECK_SPLIT.ToString(), sarr);
          }
          TextBox1.saveScriptsFromLightToHard(atrib, pl);
          if (atrib is TextBox1)
          {
            (atrib as TextBox1).IsAlwaysAC = pl.IsAlwaysAC;
          }
        }
      }

      Dictionary<string, int> d = new Dictionary<string, int>();
      for (int i = 0; i < panelLight.CountPanels; i++)
      {
        PanelLight n = panelLight.getPanelOwnByIndex(i);
        if (d.ContainsKey(n.TagName))
          d[n.TagName]++;
        else
          d.Add(n.TagName, 1);
      }
      Dictionary<string, PanelMul> pmap = new Dictionary<string, PanelMul>();
      foreach (var v in this.mapOwnPanels)
      {
        if (!pmap.ContainsKey(v.Value.TagName))
          pmap.Add(v.Value.TagName, v.Value);
      }
      foreach (var v in listPanelsRefChild)
      {
        if (!pmap.ContainsKey(v.TagName))
          pmap.Add(v.TagName, v);
      }
      foreach (KeyValuePair<string, int> kvp in d)
      {
        if (!pmap.ContainsKey(kvp.Key))
        {
          continue;
        }
        PanelMul pm = pmap[kvp.Key];
        if (pm != null)
        {
          if (pm.IsClonable)
          {
            List<PanelLight> lpm = panelLight.getPanelsOwnByTagName(kvp.Key);

            List<PanelMul> lpmMul = new List<PanelMul>();
            lpmMul.Add(pm);
            for (int i = 1; i < lpm.Count; i++)
            {

              PanelMul pmClon = proc.clonePanelPure(pm);
              lpmMul.Add(pmClon);
            }
            for (int i = 0; i < lpm.Count; i++)
            {
              lpmMul[i].initFromPanelLight(lpm[i], proc);
              // IsHidden collapses a panel whatever the light copy says.
              if (lpmMul[i].IsHidden)
                lpmMul[i].Visibility = Visibility.Collapsed;
            }
          }
          else
          {
            PanelLight pmInner = panelLight.getPanelOwnByTagName(kvp.Key);
            // An invisible light copy only collapses the panel. Its values are not loaded.
            if (!pmInner.Visible)
            {
              pm.Visibility = Visibility.Collapsed;
            }
            else
            {
              pm.Visibility = Visibility.Visible;
              pm.initFromPanelLight(pmInner, proc);
            }
            if (pm.IsHidden)
              pm.Visibility = Visibility.Collapsed;
          }
        }
      }
      if (panelsParametred != null && panelsParametred.Count > 0)
      {
        string dParam = null;
        PanelMul pa = null;
        foreach (PanelMul pm in panelsParametred)
        {
          // The child name is the text after the last '_'. For example, "CHILDS_Sub" gives "Sub".
          if (pm.Params.StartsWith("CHILDS_"))
          {
            pa = pm;
            dParam = pm.Params.Split('_').Last();
            break;
          }
        }
        if (dParam != null)
        {
          fillDataFromChildRazdels(panelLight, proc, dParam, pa);
        }
      }

      Excluded = panelLight.Excluded;
      checkers = panelLight.Checkers;
    }

    /// <summary>
    /// Hides the template panel pFirm and adds a drawn table next to it in the same parent Panel.
    /// The table has one row per child hierarchy entry with the given tag and one cell per grid
    /// column. Column widths, formulas and button flags are taken from the template's Grid.
    /// Clicking a cell selects and reveals the matching tree item.
    /// </summary>
    private void fillDataFromChildRazdels(PanelLight panelLight, FormProcGeneric proc, string childName, PanelMul pFirm)
    {
      List<PanelHierar> lchilds = panelLight.ParentHierar.listChildHierarhs
        .Where(a => a.TagName == childName).ToList();

      DrawingCanvas2018 dr = new DrawingCanvas2018();
      (pFirm.Parent as Panel).Children.Add(dr);
      pFirm.Visibility = Visibility.Collapsed;
      Dictionary<int, LabelInfo> dicLabels = new Dictionary<int, LabelInfo>();
      Grid g1 = pFirm.Child as Grid;
      for (int i = 0; i < g1.ColumnDefinitions.Count; i++)
      {
        ColumnDefinition c = g1.ColumnDefinitions[i];
        dicLabels.Add(i, new LabelInfo() { width = c.Width });
      }
      pFirm.processElements(u =>
      {
        if (u is TextBlock1 && !string.IsNullOrWhiteSpace((u as TextBlock1).Formula))
        {
          TextBlock1 tb = u as TextBlock1;
          // The column is read from the Border two levels up, so each formula TextBlock1 or
          // RefButton must sit in a Panel directly inside a Border that is placed in the Grid.
          Border pn = (tb.Parent as Panel).Parent as Border;
          int col = Grid.GetColumn(pn);
          dicLabels[col].formula = tb.Formula;
        }
        else if (u is RefButton)
        {
          RefButton rb = u as RefButton;
          Border pn = (rb.Parent as Panel).Parent as Border;
          int col = Grid.GetColumn(pn);
          dicLabels[col].isButton = true;
        }
      });

      double Y = 0;
      for (int i = 0; i < lchilds.Count; i++)
      {
        double h = 0;

        double X = 0;
        int fo = 1;
        foreach (var kv in dicLabels)
        {
          string s = null;
          if (kv.Value.formula != null)
          {
            PanelAtribText tmp = new PanelAtribText(proc);
            tmp.Formula = kv.Value.formula.Trim();
            CalcedUni calc = new CalcedUni(proc.getAbn());
            PanelError pe = null;
            // Formulas starting with "count(" are computed by the child's light panel. Any other
            // formula is evaluated against the child's light data. When an error comes back, its
            // text fills the cell.
            if (!tmp.Formula.StartsWith("count("))
            {
              pe = calc.getOpenFormula(proc as IProc2018, tmp, tmp.Formula, lchilds[i].Light, CalcType2018.check, false);
            }
            else
            {
              string s1 = lchilds[i].Light.getCountOfChildPanels(tmp.Formula, out pe);
              calc.setOpenFormulaManually(s1);
            }
            if (pe != null)
            {
              s = pe.Text;
            }
            else
            {
              // Replaces the entity forms of quotes and square brackets in the computed text with
              // the literal characters.
              s = calc.OpenFormula;
              s = s.Replace("&quot;", "\"");
              s = s.Replace("&apos;", "'");
              s = s.Replace("&bracet1;", "[");
              s = s.Replace("&bracet2;", "]");
            }
          }
          // Only the first column falls back to the row number, so the third row shows "3" when
          // its first column has no formula.
          if (s == null && fo == 1)
          {
            s = (i + 1).ToString();
          }
          fo++;
          DrawingVisual1 dv = new DrawingVisual1();
          if (kv.Value.isButton)
            dv.isButton = true;
          dv.tvi = lchilds[i].ParentTreeViewItem;
          // Star and Auto widths fall back to 50 units.
          double w = 50;
          if (kv.Value.width.IsAbsolute)
            w = kv.Value.width.Value;
          dv.w = w;
          dv.res = s;
          dv.x = X;
          X += w;
          dv.y = Y;
          double h1 = drawCell(dv, 0);
          if (h1 > h)
            h = h1;
          dr.AddVisual(dv);
        }
        // Each column added one visual for this row, so the last dicLabels.Count visuals are this
        // row. They are redrawn at the tallest measured height so that the row's cells line up.
        for (int ii = dr.Count - dicLabels.Count; ii < dr.Count; ii++)
        {
          DrawingVisual1 dv = (DrawingVisual1)dr.GetVisualChild1(ii);
          drawCell(dv, h);
          dv.rowHeightLast = h;
        }
        Y += h;

      }
      dr.Height = Y;
      dr.MouseLeftButtonDown += (se, eve) =>
      {
        Point p2 = eve.GetPosition(dr);
        DrawingVisual dv = dr.GetVisual(p2);
        if (dv != null)
        {
          DrawingVisual1 d1 = (DrawingVisual1)dv;
          drawCell(d1, d1.rowHeightLast, true);
          TreeViewItem tvi = d1.tvi;
          if (tvi.Parent != null && (tvi.Parent is TreeViewItem))
            ((TreeViewItem)tvi.Parent).IsExpanded = true;
          tvi.IsSelected = true;
          tvi.BringIntoView();
        }
      };
      dr.MouseEnter += (se, eve) =>
      {
        dr.Cursor = System.Windows.Input.Cursors.Hand;
      };
      dr.MouseLeave += (se, eve) =>
      {
        dr.Cursor = System.Windows.Input.Cursors.Arrow;
      };
    }
    private double drawCell(DrawingVisual1 vi, double h1)
    {
      return drawCell(vi, h1, false);
    }
    /// <summary>
    /// Draws a white cell with a gray outline and wrapped Arial 12 text inset by 3 on each side.
    /// For example, a width of 100 gives a text width of 94. It returns the height used. Button
    /// cells are filled gray and show three dots at the quarter points of the width.
    /// </summary>
    private double drawCell(DrawingVisual1 vi, double h1, bool pressed)
    {
      double offsAround = 3;
      using (var dc = vi.RenderOpen())
      {
        FormattedText ft1 = null;
        double w1 = vi.w;
        if (vi.res != null)
        {
          ft1 = new FormattedText(vi.res,
                                          System.Globalization.CultureInfo.CurrentCulture,
                                          FlowDirection.LeftToRight, new Typeface("Arial"),
                                          12, Brushes.Black);
          ft1.MaxTextWidth = (w1 - offsAround * 2);
          // The cell grows when the text is taller than h1. For example, h1 0 with text height 15
          // gives 15 + 6 = 21.
          if (h1 < ft1.Height)
            h1 = ft1.Height + offsAround * 2;
        }
        // An empty cell with no height yet defaults to 20.
        if (h1 == 0)
          h1 = 20;
        Rect r3 = new Rect(vi.x, vi.y, w1, h1);
        dc.DrawRectangle(Brushes.White, new Pen(Brushes.Gray, 1), r3);
        if (ft1 != null)
          dc.DrawText(ft1, new Point(vi.x + offsAround, vi.y + offsAround));
        if (vi.isButton)
        {
          Brush br;
          if (pressed)
          {
            br = Brushes.Gray;
          }
          else
          {
            br = Brushes.DarkGray;
          }
          dc.DrawRectangle(br, new Pen(),
                new Rect(r3.X + 1, r3.Y + 1, r3.Width - 2, r3.Height - 2));
          double yellip = r3.Y + r3.Height / 2;
          double ofs = r3.Width / 4;
          for (int xi = 1; xi < 4; xi++)
          {
            dc.DrawEllipse(Brushes.Black, new Pen(),
            new Point(r3.X + xi * ofs, yellip), 2, 2);
          }
        }
      }
      return h1;
    }
    #region new
    /// <summary>
    /// Referenced fields keyed by tag, first one winning. The as cast stores null for one that is
    /// not an IEditableAtrib.
    /// </summary>
    private Dictionary<string, IEditableAtrib> getRefAtribsOnly()
    {
      Dictionary<string, IEditableAtrib> map1 = new Dictionary<string, IEditableAtrib>();
      foreach (var v in listAtribRefChild)
      {
        if (!map1.ContainsKey(v.TagName))
          map1.Add(v.TagName, v as IEditableAtrib);
      }
      return map1;
    }
    #endregion

    public static IEditableAtrib getObjectViaPointsPathAsAtrib(FrameworkElement atr, string pathWithPoints, FormProcGeneric proc)
    {
      object oo = getObjectViaPointsPath(atr, pathWithPoints, proc);
      return oo as IEditableAtrib;
    }
    /// <summary>
    /// Climbs from atr to an ancestor panel chosen by getParentByPoints, then resolves the rest of
    /// the path there through getElementByXpath.
    /// </summary>
    public static object getObjectViaPointsPath(FrameworkElement atr, string pathWithPoints, FormProcGeneric proc)
    {
      List<DependencyObject> lpm = CommonHelper.getAncestors(atr);
      string rest;
      PanelMul pm = getParentByPoints(atr, lpm, pathWithPoints, out rest);
      object oo = pm.getElementByXpath(rest, proc);
      return oo;
    }
    /// <summary>
    /// Trims spaces and square brackets from both ends and splits on backslashes. The first
    /// getCountOfParents segments are removed and the remainder becomes rest. It returns the
    /// ancestor PanelMul whose position among ancestor panels equals that count. For example, with
    /// a count of 2, the second PanelMul in getAncestors order is returned.
    /// </summary>
    public static PanelMul getParentByPoints(DependencyObject dp, List<DependencyObject> ancs, string xp, out string rest)
    {
      xp = xp.Trim(" []".ToCharArray());
      string[] sarr = xp.Split('\\');

      List<string> ls = new List<string>(sarr);
      int countTwoPoints = CalcedItem2.getCountOfParents(sarr);
      ls.RemoveRange(0, countTwoPoints);
      rest = string.Join("\\", ls);

      int matched = 0;
      PanelMul res = null;
      for (int i = 0; i < ancs.Count; i++)
      {
        if (ancs[i] is PanelMul)
        {
          matched++;
          res = ancs[i] as PanelMul;
        }
        if (matched == countTwoPoints)
        {
          break;
        }
      }
      return res;
    }

    /// <summary>
    /// True when any ancestor PanelMul is excluded. Unlike getExcludedParent, TabControl1 ancestors
    /// are not considered.
    /// </summary>
    internal bool isHasExcludedParent()
    {
      List<DependencyObject> ans = CommonHelper.getAncestors(this);
      foreach (var v in ans)
      {
        if (v is PanelMul && (v as PanelMul).Excluded)
          return true;
      }
      return false;
    }

    #endregion

  }
}
