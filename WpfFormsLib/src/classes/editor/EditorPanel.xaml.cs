/*
 * Partial code-behind of an editor user control that edits form layouts made of splitter grids and
 * fake field elements. Mouse presses flow from Window_MouseDown into g2_clickHandler1. That
 * handler walks the clicked element's parental chain, makes the first GridSplittered2 found
 * currGrid and, for IFake sources, updates listSelectedFakes and fills the attribute panels.
 * createPanelsForAttributeProps builds those panels in stackAutoProps, one PanelOneProp per common
 * attribute property; setAtribValues pushes a selected attribute's values into them, and
 * procAtribPanelsWithBreak walks them. Edits mark the document modified through setMody, and the
 * selected tab indices are written to fnIndices on each tab change.
 */
using CommonLib;
using CommonWpfLib;
using CommonWpfLib.classes.panels;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Collections;
using MelveLin;
using System.Reflection;
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using Jint;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using CommonLib.forms;
using WpfFormsLib.classes.editor;
using WpfFormsEditor.compo;

namespace WpfFormsLib.classes.editor
{
  /// <summary>
  /// Логика взаимодействия для EditorPanel.xaml
  /// </summary>
  public partial class EditorPanel : UserControl,IEditorPanel
  {
    /// <summary>
    /// Loads an image by resource key a, sizes it to 16x16 device-independent units and makes it
    /// the button's content; the list argument is not read.
    /// </summary>
    private void setPic(ButtonBase bb, string a, List<string> list)
    {
      Image img = getImageFromRes(a);
      var sz = 16.0;
      img.Width = img.Height = sz;
      bb.Content = img;
    }
    Image getImageFromRes(string a)
    {
      return null;
    }
    /// <summary>
    /// Lists the keys of the assembly's compiled WPF resource container, named
    /// '&lt;AssemblyName&gt;.g.resources' by build convention. Each DictionaryEntry key is a
    /// resource path string. ToList materializes the keys inside the using scope, before the reader
    /// and the stream are disposed.
    /// </summary>
    public static List<string> GetResourceNames(Assembly assembly)
    {
      string resourceName = assembly.GetName().Name + ".g.resources";
      using (var stream1 = assembly.GetManifestResourceStream(resourceName))

      using (var reader = new System.Resources.ResourceReader(stream1))
        return reader.Cast<System.Collections.DictionaryEntry>().Select(entry => (string)entry.Key).ToList();
    }
    private void loadTemplates()
    {
    }
    /// <summary>
    /// Replaces docRefs with a fresh document holding only an empty refs root, so any previously
    /// collected entries are discarded.
    /// </summary>
    private void resetDocRef()
    {
      docRefs = new XmlDocument();
      docRefs.LoadXml("<refs></refs>");
    }

    private void drawLastFiles()
    {
    }
    private void test()
    {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml("<page></page>");
      XmlNode node = doc.DocumentElement.SelectSingleNode("a[@b='x']");

    }
    /// <summary>
    /// Reads a compiled BAML file and replays it node by node into a XamlObjectWriter that shares
    /// the reader's schema context. This rebuilds the object graph, whose root is in Result once
    /// Read returns false.
    /// </summary>
    void baml()
    {
      var res = File.ReadAllBytes(@"d:\svn\TaxServerRegion\Tools\expressShell\expressShell\obj\Debug\MainWindow.baml");
      MemoryStream str = new MemoryStream(res);
      System.Windows.Baml2006.Baml2006Reader baml2006Reader = new System.Windows.Baml2006.Baml2006Reader(str);
      System.Xaml.XamlObjectWriter xamlObjectWriter = new System.Xaml.XamlObjectWriter(baml2006Reader.SchemaContext);
      while (baml2006Reader.Read()) xamlObjectWriter.WriteNode(baml2006Reader);
      object ff = xamlObjectWriter.Result;
    }
    /// <summary>
    /// Appends one PanelOneProp per common attribute property to stackAutoProps, in the order
    /// getCommonProps returns them. getPanelByProp and setAtribValues find panels by walking that
    /// stack, so this must run first. Every panel marks the document modified on change and applies
    /// the attribute on Enter; some property names get extra controls or descriptions below.
    /// </summary>
    private void createPanelsForAttributeProps()
    {
      PropertyInfo[] pis = AttribFakeGeneric.getCommonProps();
      foreach (PropertyInfo pi in pis)
      {
        PanelOneProp pan = new PanelOneProp(pi);
        pan.OnChange += (pp, oo) => setMody(true);
        pan.OnEnterPress += () =>
          {
            btnSetAtrib_Click(pan, null);
          };
        // The Id text resets to black on each change and turns red if the value already exists in
        // listAllIds, e.g. typing a0 while a0 is taken.
        if(pi.Name=="Id")
        {
          var t = pan.getElementAsTextBox();
          t.TextChanged += (se, ev) =>
            {
              t.Foreground = Brushes.Black;
              if (listAllIds.Contains(t.Text))
                t.Foreground = Brushes.Red;
            };
        }
        if(pi.Name=="RefText")
        {
          fillRefText(pan);
        }
        // Adds a combo of custom restrictions; picking item X writes 'custom:X' into the panel.
        // The null check stops the clearing of the selection in setAtribValues from overwriting
        // the loaded text.
        if (pi.Name == "restr")
        {

          ComboBox combo = new ComboBox();
          combo.Width = 60;
          var l = TextBox1.getCustomsRestricts();
          combo.ItemsSource = l;
          combo.SelectionChanged += (s, e) =>
          {
            if (combo.SelectedItem != null)
              pan.applyText("custom:" + combo.SelectedItem?.ToString());
          };
          pan.addElems(combo);
        }
        // The button's Tag carries the panel, so the shared click handler knows which property it
        // edits.
        if (pi.Name=="Formula")
        {
          var b1 = new Button() { Content = "zz" };
          b1.Click += editFormulaExt_Click;
          b1.Tag = pan;
          pan.addElems(b1);
        }
        if (pi.Name == "CanAC")
        {
          pan.addDescription("Если подключен локальный справочник, то все равно можно будет отключать авторасчет (исключение можно поставить в isUsualAcBehavior() обработчика)");
        }
        if (pi.Name == "RefErrDescr")
        {
          pan.addDescription("Текстовое описание поля, у которого нет меток рядом");
        }
        if (pi.Name == "RefErrKod")
        {
          pan.addDescription("Id метки, содержащей номер строки поля");
        }
        if (pi.Name == "RefErrTxt")
        {
          pan.addDescription("Id метки, содержащей текст описания поля");
        }
        if (pi.Name == "Check")
        {
          var b1 = new Button() { Content = "zz" };
          b1.Click += editCheck_Click;
          b1.Tag = pan;
          pan.addElems(b1);
          pan.addDescription("Ругаемся, если выражение вернуло ложь");
          var b2 = getButtonForJavaMacro(pan);
          pan.addElems(b2);
        }
        // CondiReq gets the formula-editor button and the java-macro conversion button, both
        // tagged with this panel.
        if (pi.Name == "CondiReq")
        {
          var b1 = new Button() { Content = "..." };
          b1.Click += CondiReq_Click;
          b1.Tag = pan;
          pan.addElems(b1);
          b1 = getButtonForJavaMacro(pan);
          pan.addElems(b1);
        }
        // TagName replaces the default change handler with validation. Blank text or any space
        // disables btnSetAtrib and shows an error; otherwise the button is re-enabled. The
        // document is marked modified in every case.
        if (pi.Name == "TagName")
        {
          pan.clearHandler();
          pan.OnChange += (pan1,o) =>
          {
            pan1.setError(null);
            btnSetAtrib.IsEnabled = true;
            string b = o as string;
            if(string.IsNullOrWhiteSpace(b))
            {
              btnSetAtrib.IsEnabled = false;
              pan1.setError("имя атрибута не может быть пустым");
            }
            if(b.Contains(" "))
            {
              btnSetAtrib.IsEnabled = false;
              pan1.setError("имя атрибута не может содержать пробелов");
            }
            setMody(true);
          };
        }
        // Boolean properties apply at once on toggle, but only while btnSetAtrib is enabled, so an
        // invalid TagName also blocks this auto-apply.
        if (pi.PropertyType == typeof(bool))
          pan.OnChange += (pan1, o) => { if (btnSetAtrib.IsEnabled) btnSetAtrib_Click(pan1, null); };
        stackAutoProps.Children.Add(pan);
      }
    }
    /// <summary>
    /// Builds a 'java...' button tagged with its panel; clicking it moves the panel's expression
    /// into a new named JavaItem.
    /// </summary>
    private Button getButtonForJavaMacro(PanelOneProp pan)
    {
      var b1 = new Button() { Content = "java..." };
      b1.ToolTip = "Превращает формулу в java-макрос и заменяет формулу на вызов макроса";
      b1.Click += convertCondiToJava_Click;
      b1.Tag = pan;
      return b1;
    }
    /// <summary>
    /// Moves the panel's expression into a JavaItem and replaces the text with a #name# reference.
    /// Text that, without its hashes, already names an existing macro, e.g. '#chk1#' when chk1
    /// exists, is reported as already converted. The prompt accepts only names that pass
    /// javaIsUniqueName, and a null answer cancels with no change.
    /// </summary>
    private void convertCondiToJava_Click(object sender, RoutedEventArgs e)
    {
      Button b = sender as Button;
      PanelOneProp pan = b.Tag as PanelOneProp;
      var cond = pan.getTextBox().Text;
      // Trim with '#' strips only leading and trailing hashes, so '#m#' becomes 'm'.
      var nameJava = cond.Trim().Trim(new[] { '#' });
      if (!javaIsUniqueName(nameJava))
      {
        engineLib.tell("Это уже макрос!");
        return;
      }
      var win = getWindowOfThisPanel();
      var mb = FormAskString.askString("Введите имя java-макроса", win, (s1) =>
        {
          return javaIsUniqueName(s1);
        });
      if (mb == null) return;
      JavaItem ji = new JavaItem() {  Name= mb, Text=cond };
      listJava.Add(ji);
      setMody(true);
      pan.applyText("#" + mb + "#");
    }

    /// <summary>
    /// Returns the parent window held in wParent, which is used as the owner of the name prompt.
    /// </summary>
    private Window getWindowOfThisPanel()
    {
      if (wParent != null) return wParent;
      throw new NotImplementedException();
    }

    /// <summary>
    /// A name is usable only if it is non-blank and not equal, case-sensitively, to any existing
    /// JavaItem name.
    /// </summary>
    private bool javaIsUniqueName(string s)
    {
      if (string.IsNullOrWhiteSpace(s)) return false;
      List<string> list1 = listJava.Select(a => a.Name).ToList();
      if (list1.Contains(s)) return false;
      return true;
    }

    /// <summary>
    /// Opens the shared formula editor on CondiReq of the first selected fake; listSelectedFakes
    /// must be non-empty and its first item an IFakeAttrib.
    /// </summary>
    private void CondiReq_Click(object sender, RoutedEventArgs e)
    {
      editFormulaOrCheck(sender, ((listSelectedFakes[0]) as IFakeAttrib).CondiReq, "CondiReq", false);
    }

    /// <summary>
    /// Syncs the tab-name box and currStack with the newly selected tab, then saves the indices. A
    /// tab holding a ScrollViewer exposes its StackPanel as currStack; a nested TabControlFake
    /// clears currStack and records its inner index. Otherwise ind2 stays -1. No selection (a
    /// negative index) or a tab without content returns before anything is saved.
    /// </summary>
    private void tab1_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      int ind = tab1.SelectedIndex;
      int ind2 = -1;
      if (ind < 0) return;

      TabItem ti = tab1.Items[ind] as TabItem;
      if (ti.Content == null) return;
      
      tbTabName.Text = (ti.Header as PanelEditTabHeader).Text;
      if(ti.Content is ScrollViewer)
      {
        var stack1 = (ti.Content as ScrollViewer).Content;
        currStack = stack1 as StackPanel;
      }
      else if(ti.Content is TabControlFake)
      {
        currStack = null;
        var tabF = ti.Content as TabControlFake;
        ind2 = tabF.SelectedIndex;
      }
      else throw new NotImplementedException();
      saveTabsIndices(ind, ind2);
    }

    /// <summary>
    /// Writes 'outer,inner', e.g. '2,-1', to fnIndices, overwriting the file on each call.
    /// </summary>
    void saveTabsIndices(int x,int y)
    {
      File.WriteAllText(fnIndices, string.Format("{0},{1}", x, y));
    }
    /// <summary>
    /// Only an exact type match counts; subclasses of type do not.
    /// </summary>
    private bool isContainType(List<object> list, Type type)
    {
      foreach (object o in list)
      {
        if (o.GetType() == type)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Turns each TextBoxEditor in the cell back into a text block through textBlockAgain, ending
    /// any in-place edit in that cell.
    /// </summary>
    void restoreTextBlocksFromTextboxes(BorderSplit bo)
    {
      var list = bo.getAllChild(false);
      for (int i = 0; i < list.Count; i++)
      {
        if (list[i] is TextBoxEditor)
        {
          textBlockAgain(list[i] as TextBox);
        }
      }
    }
    /// <summary>
    /// A BorderSplit counts as empty when getAllChild(false) returns exactly two elements; any
    /// other count, or any other source type, is not empty.
    /// </summary>
    bool isEmptyCell(object origSrc)
    {
      if(origSrc is BorderSplit)
      {
        var list = (origSrc as BorderSplit).getAllChild(false);
        return list.Count == 2;
      }
      return false;
    }
    /// <summary>
    /// Handles every mouse press. A click on a cell first closes its open text editors and shows
    /// the cell's diagnostics. A click outside any GridSplittered2 clears the border selection and
    /// currGrid; otherwise g2_clickHandler1 handles selection. With rapid text on, an empty cell
    /// gets a new TextBlockFake inserted and opened for editing at once.
    /// </summary>
    private void Window_MouseDown(object sender, MouseButtonEventArgs e)
    {
      if (e.OriginalSource is BorderSplit)
      {
        var b1 = e.OriginalSource as BorderSplit;
        restoreTextBlocksFromTextboxes(b1);
        tbZIndex.Text = b1.ZIndex.ToString();
        tbRealWidth.Text = b1.ActualWidth.ToString();
        tbPanelType.Text = b1.Panel.GetType().Name;
        tbGridType.Text = b1.GridSplittered2.GetType().Name;
      }
      List<object> list = e.OriginalSource.getParentalsChain(true);
      
      if (!isContainType(list, typeof(GridSplittered2)))
      {
        deselectBorders();
        currGrid = null;
        tbNodeName.Text=tbAtrName.Text = "";
      }
      else
      {
        g2_clickHandler1(e.OriginalSource, list);
      }
      string s = string.Format("s: {0}, os: {1}", e.Source.GetType().Name, e.OriginalSource.GetType().Name);
      tbStatus.Text = s;
      if (isEmptyCell(e.OriginalSource) && (cbRapidText.IsChecked == true))
      {
        TextBlockFake b1 = getTextBlockFake();
        processInsert(() =>
        {
          return b1;
        });
        // Rapid edit is forced on just for this call so the new block opens in edit mode, and the
        // user's setting is restored afterwards.
        var cbvalue = cbRapidEdit.IsChecked;
        cbRapidEdit.IsChecked = true;
        TextBlock_MouseDown_super(b1, null);
        cbRapidEdit.IsChecked = cbvalue;
      }
    }
    /// <summary>
    /// Each column width as its GridLength string, e.g. '*', '2*', 'Auto' or '100', one per line.
    /// </summary>
    private string getColumnsValues(Grid g)
    {
      var qcol = g.ColumnDefinitions.Select(b => b.Width.ToString()).ToArray();
      string res = string.Join("\r\n", qcol);
      return res;
    }
    /// <summary>
    /// Fills the column, row and count fields from the grid. The ListBox is unbound before the
    /// fresh row list is assigned. If StyleName matches a TableStyle by Name, that style is
    /// selected and its handler is called directly with null arguments.
    /// </summary>
    private void setColumnsWides(GridSplittered2 gridLocal)
    {
      string res = getColumnsValues(gridLocal);
      tbColumns.Text = res;
      tbColsCount.Text = gridLocal.ColumnDefinitions.Count.ToString();
      var q1 = gridLocal.RowDefinitions.Select(a1 => a1).ToList();
      listBoxRows.ItemsSource = null;
      listBoxRows.ItemsSource = q1;
      tbRowsCount.Text = q1.Count.ToString();
      if(!string.IsNullOrWhiteSpace(gridLocal.StyleName))
      {
        foreach(TableStyle ts1 in listBoxTableStyle.Items)
        {
          if(ts1.Name==gridLocal.StyleName)
          {
            listBoxTableStyle.SelectedItem = ts1;
            listBoxTableStyle_SelectionChanged(null, null);
            break;
          }
        }
      }
      
    }
    /// <summary>
    /// Mirrors the grid's state into the grid property panel. Every TextBox or CheckBox under
    /// stackGridProps must hold a grid property name in Tag; a missing Tag or an unknown property
    /// throws. Controls are reset first, so null values leave them blank or unchecked, and the box
    /// named lastGridTbName regains focus with its text selected.
    /// </summary>
    private void setGridPropsToTextboxes(GridSplittered2 gridLocal)
    {
      setColumnsWides(gridLocal);
      listBoxChildren.Items.Clear();
      gridLocal.processBordersElems((u,r,c)=>
      {
        listBoxChildren.Items.Add(u.GetType().Name);
      });
      tbChildsCount.Text = listBoxChildren.Items.Count.ToString();

      CommonHelper.processAllChild(stackGridProps, ui =>
      {
        if (ui is TextBox || ui is CheckBox)
        {
          var tag = (ui as FrameworkElement).Tag;
          if (tag == null)
            throw new Exception("Не задано свойство Tag в элементе " + ui.GetType().Name + " панели свойств таблицы!");
          string tag1 = tag as string;
          var pi = gridLocal.GetType().GetProperty(tag1);
          if (pi == null)
            throw new Exception("В таблице не найдено свойство " + tag1 + ", которое, однако же есть в Tag одного из полей");
          if (ui is TextBox) (ui as TextBox).Text = "";
          if (ui is CheckBox) (ui as CheckBox).IsChecked = false;
          var val = pi.GetValue(gridLocal, null);
          if (val == null) return;
          if (ui is TextBox)
          {
            ((ui as TextBox).Text = val.ToString());
            if(!string.IsNullOrWhiteSpace(lastGridTbName))
              if((ui as TextBox).Name==lastGridTbName)
              {
                (ui as TextBox).Focus();
                (ui as TextBox).SelectAll();
              }
          }
          // The cast requires the property named in a CheckBox's Tag to be a bool.
          if (ui is CheckBox) ((ui as CheckBox).IsChecked = (bool)val);
        }
      }, false);
      

    }
    /// <summary>
    /// Unlights and clears the selection, calls runSelFakes, and swaps the enabled editor from the
    /// attribute panel to the node panel.
    /// </summary>
    private void deselectFakes()
    {
      deselectAllFakes();
      listSelectedFakes.Clear();
      runSelFakes();
      
      panelAtrib.IsEnabled = false;
      panelNode.IsEnabled = true;
      showSelectedFakesCount();
    }
    void g2_clickHandlerWithElem(FrameworkElement fe)
    {
      List<object> list = fe.getParentalsChain(true);
      g2_clickHandler1(fe, list);
    }
    /// <summary>
    /// Blank text hides the error line; any other text shows it.
    /// </summary>
    void showClickError(string s)
    {
      tbClickError.Text = s;
      tbClickError.Visibility = Visibility.Visible;
      if (string.IsNullOrWhiteSpace(s))  tbClickError.Visibility = Visibility.Hidden;
    }
    /// <summary>
    /// Central selection handler, and the order of its steps matters. First, a pending label-pick
    /// mode or the NameRef pick panel can consume the click and return early. Next, unsaved
    /// attribute edits are offered for saving. Then currGrid is set from the chain and, for IFake
    /// sources, the fake is toggled in listSelectedFakes and its attributes are loaded. Exceptions
    /// go to runEx.
    /// </summary>
    void g2_clickHandler1(Object origSource, List<object> list1)
    {
      
      try
      {
        // A click on a run inside a text block is mapped to the owning TextBlockFake.
        if (origSource is Inline)
        {
          var tf = ((origSource as Inline).Parent as TextBlockFake);
          origSource = tf;
        }
        // Pick mode: clicking a label stores its Id, created first if blank, in RefErrKod or
        // RefErrTxt of the first selected fake. Clicking anything else shows a hint and falls
        // through to normal handling.
        if (isModeTextClick||isModeKodClick)
        {
          if (origSource is TextBlockFake)
          {
            var tf = origSource as TextBlockFake;
            tf.Id = createFreeIdForLabelIfNeeded(tf);
            if(isModeKodClick)
            {
              (listSelectedFakes[0] as ICheckAttrib).RefErrKod = tf.Id;
              isModeKodClick = false;
              setAtribValues(listSelectedFakes[0] as IFakeAttrib);
              setMody(true);
              return;
            }
            if (isModeTextClick)
            {
              (listSelectedFakes[0] as ICheckAttrib).RefErrTxt = tf.Id;
              isModeTextClick = false;
              setAtribValues(listSelectedFakes[0] as IFakeAttrib);
              setMody(true);
              return;
            }
          }
          engineLib.tell("В этом режиме нужно ткнуть в текстблок для получения его Id!");
        }
        // NameRef pick: the click must land on a cell of a grid that has a NameRef. On
        // confirmation that NameRef is copied to Ref of the grid kept in panelClickInfo.Tag. The
        // pick panel closes whether the user confirms or declines.
        if(panelClickInfo.Visibility == Visibility.Visible)
        {
          if(!(origSource is BorderSplit))
          {
            showClickError("Надо кликнуть в таблицу а не в " + origSource.GetType().Name);
            return;
          }
          BorderSplit brd = origSource as BorderSplit;
          GridSplittered2 gg = brd.Parent as GridSplittered2;
          if(gg==null)
          {
            showClickError("странно: родитель BorderSplit оказался " + brd.Parent.GetType().Name);
            return;
          }
          if (string.IsNullOrWhiteSpace(gg.NameRef))
          {
            showClickError("У этой таблицы не задан NameRef");
            return;
          }
          var r1 = engineLib.ask("Использовать NameRef " + gg.NameRef + "?");
          if (r1)
          {
            var tt = panelClickInfo.Tag as GridSplittered2;
            tt.Ref = gg.NameRef;
            setMody(true);
          }
          panelClickInfo.Visibility = Visibility.Collapsed;
          showClickError("");
          return;
        }
        if (isAtribsHasChanged())
        {
          // Cancel aborts the click, Yes applies the pending edits first, and No continues and
          // drops them.
          var res3 = engineLib.askCancel("Сохранить изменения предыдущего атрибута?");
          if (res3 == MessageBoxResult.Cancel) return;
          if (res3 == MessageBoxResult.Yes) btnSetAtrib_Click(null, null);
        }
        // Holding left Ctrl keeps the current selection and allows toggling; without it every
        // border and fake is deselected first.
        bool isShift = false;
        if (Keyboard.IsKeyDown(Key.LeftCtrl)) isShift = true;
        if (!isShift)
        {
          deselectBorders();
          deselectFakes();
        }
        currGrid = null;
        // The first GridSplittered2 in the chain becomes currGrid; if there is none, the click
        // ends here.
        foreach (var item1 in list1)
        {
          if (item1 is GridSplittered2)
          {
            currGrid = item1 as GridSplittered2;
            break;
          }
        }
        if (currGrid == null) return;
        gridWrapperHandler(currGrid, isShift);

        
        string sAtr = "";
        tbCurrTagName.Text = "";
        string sFormula = "";
        clearIFakeValuesInTextboxes();
        btnSelectKodStroky.IsEnabled = btnSelectOpisanie.IsEnabled = false;
        if (origSource is IFake)
        {
          btnSelectKodStroky.IsEnabled = btnSelectOpisanie.IsEnabled = true;
          panelAtrib.IsEnabled = true;
          panelNode.IsEnabled = false;
          if(origSource is IFakeAttrib)
          {
            setAtribValues(origSource as IFakeAttrib);
            sFormula = (origSource as IFakeAttrib).Formula;
            lightFormulaOperands(sFormula);
          }
          var fa1 = origSource as IFake;
          sAtr = string.Format("TagName: {0}, Id:{1}, Req:{2}", fa1.TagName, fa1.Id, fa1.Required ? "R" : "");
          tbCurrTagName.Text = fa1.TagName;
          tbAtrTag2.Text = fa1.TagName;
          if (!isShift)
            deselectAllFakesInList();
          fa1.light(true);
          if (!isShift) listSelectedFakes.Clear();
          // Toggle: Ctrl-clicking a fake that is already selected removes and unlights it, e.g.
          // Ctrl-clicking A, then B, then A leaves only B.
          if (listSelectedFakes.Contains(fa1))
          {
            listSelectedFakes.Remove(fa1);
            fa1.light(false);
          }
          else
          {
            listSelectedFakes.Add(fa1);
          }
          
          // The attribute name box and buttons are enabled only when exactly one fake is selected.
          setEnableOfAtrTextBox(listSelectedFakes.Count == 1);
          runSelFakes();
          
        }
        string sNode = string.Format("grid: {0}", currGrid.TagName);
        tbCurrSelected.Text = sNode;
        tbCurrAtribSelected.Text = sAtr;
        tbFormula.Text = sFormula;
        updateGridXPath();
      }
      catch (Exception ex)
      {
        runEx(ex);
      }
    }

    private void unlightOperands()
    {

    }
    /// <summary>
    /// Highlights the cells of the operands a formula references. Each operand string is split on
    /// backslash and its last segment stripped of brackets, e.g. 'page\[a3]' gives 'a3'. Each
    /// TextBoxFake with that Id in the selected tab has its enclosing BorderSplit painted cyan.
    /// </summary>
    private void lightFormulaOperands(string formula)
    {
      if (string.IsNullOrWhiteSpace(formula)) return;
      List<string> list = CalcedItem2.getTextBoxesStrings(formula);
      foreach (string a in list)
      {
        string[] list1 = a.Split('\\');
        string idd = list1[list1.Length - 1];
        idd = idd.Trim("[]".ToCharArray());
        var tab1 = this.tab1.SelectedItem as TabItem;
        processElements(tab1, u =>
        {
          if (u is TextBoxFake && (u as TextBoxFake).Id == idd)
          {
            TextBoxFake tb = u as TextBoxFake;
            var bs1 = tb.getFirstParentByType(typeof(BorderSplit)) as BorderSplit;
            bs1.Background = Brushes.Cyan;
          }
        });
      }
    }

    private void deselectAllFakesInList()
    {
      for (int i = 0; i < listSelectedFakes.Count; i++)
      {
        listSelectedFakes[i].light(false);
      }
    }
    /// <summary>
    /// Collects the non-blank Ids of every IFakeAttrib visited by processElements; duplicates are
    /// kept.
    /// </summary>
    private List<string> getAllAtribsIds()
    {
      List<string> list = new List<string>();
      processElements(u =>
      {
        if(u is IFakeAttrib)
        {
          var ifa = u as IFakeAttrib;
          if (!string.IsNullOrWhiteSpace(ifa.Id)) list.Add(ifa.Id);
        }
      });
      return list;
    }
    /// <summary>
    /// Keeps an existing Id; otherwise assigns the first unused 'a'+n, e.g. with a0 and a1 taken it
    /// sets a2. The new Id is written to orig before it is returned.
    /// </summary>
    private string createFreeIdForLabelIfNeeded(IFakeAttrib orig)
    {
      if (!string.IsNullOrWhiteSpace(orig.Id)) return orig.Id;
      List<string> list = getAllAtribsIds();
      string idd;
      int nomm = 0;
      while (true)
      {
        idd = "a" + nomm.ToString();
        if (!list.Contains(idd))
        {
          orig.Id = idd;
          return idd;
        }
        nomm++;
      }
    }
    /// <summary>
    /// Visits every panel, since the wrapped action always continues.
    /// </summary>
    private void procAtribPanels(Action<PanelOneProp> act)
    {
      procAtribPanelsWithBreak(p => { act(p); return true; });
    }
    void clearUnsavedAtribProps()
    {
      procAtribPanels(p =>
      {
        p.hideStar();
      });
    }
    /// <summary>
    /// True if any panel reports unsaved edits; every panel is visited.
    /// </summary>
    bool isAtribsHasChanged()
    {
      bool has = false;
      procAtribPanels(p =>
      {
        if (p.isNonsaved) has = true;
      });
      return has;
    }

    /// <summary>
    /// A restr panel with a value gets a tooltip listing the decoded facets, one per line, shown
    /// for 20 seconds.
    /// </summary>
    private void createToolTipIfNeeded(PanelOneProp pop)
    {
      if(pop.Name1=="restr")
      {
        var s = pop.getValue1() as string;
        if(!string.IsNullOrWhiteSpace(s))
        {
          var res = TextBox1.getDecodedFacets(s);
          pop.ToolTip = new ToolTip() { Content = string.Join("\r\n", res.ToArray()) };
          ToolTipService.SetShowDuration(pop, 20000);
        }
      }
    }
    /// <summary>
    /// Loads each common property of ifa into its panel, clears the combo selection on restr and
    /// RefText, clears the unsaved markers, then loads the extra values. Loading fires panel change
    /// handlers, so the modified flag is saved first and reset to false if it was false. That way a
    /// plain selection does not mark the document modified.
    /// </summary>
    private void setAtribValues(IFakeAttrib ifa)
    {
      bool mody1 = mody;
      var list = AttribFakeGeneric.getCommonProps();
      foreach (var pi in list)
      {
        var pop = getPanelByProp(pi);
        pop.setValue1(ifa);
        if (pi.Name == "restr" || pi.Name=="RefText")
        {
          var eee = pop.getExtraElements();
          if (eee.Count == 1) (eee[0] as ComboBox).SelectedItem = null;
        }
        createToolTipIfNeeded(pop);
      }
      procAtribPanelsWithBreak(p => { p.hideStar(); return true;});
      setAtribValuesExtra(ifa);
      tbCurrentAtribRefText.Text = ifa.RefText;
      if (!mody1) setMody(false);
    }

    /// <summary>
    /// Visits the PanelOneProp children in stack order and skips other child types; act returns
    /// false to stop early.
    /// </summary>
    private void procAtribPanelsWithBreak(Func<PanelOneProp,bool> act)
    {
      foreach (var item in stackAutoProps.Children)
      {
        var pop = item as PanelOneProp;
        if (pop != null)
        {
          bool a = act(pop);
          if (!a)
          {
            break;
          }
        }
      }
    }
    /// <summary>
    /// Returns the first panel matching pi, or null if none matches.
    /// </summary>
    private PanelOneProp getPanelByProp(PropertyInfo pi)
    {
      PanelOneProp res = null;
      procAtribPanelsWithBreak(p =>
      {
        if (p.IsMatch(pi))
        {
          res = p;
          return false;
        }
        else return true;
      });
      return res;
    }
    
    /// <summary>
    /// Green for a tag name AttribFakeGeneric accepts, red otherwise.
    /// </summary>
    private void setFakeAtribColor()
    {
      if (AttribFakeGeneric.isGoodTagName(tbAtrName.Text))
      {
        tbAtrName.Foreground = Brushes.Green;
      }
      else tbAtrName.Foreground = Brushes.Red;
    }
    private void setEnableOfAtrTextBox(bool en)
    {
      tbAtrName.IsEnabled = en;
      panelAtrButtons.IsEnabled = en;
    }
    /// <summary>
    /// Shorthand for getTabPure(true).
    /// </summary>
    private TabItem getTabPure()
    {
      return getTabPure(true);
    }
    private PanelEditTabHeader createTabHeader(string s)
    {
      return PanelEditTabHeader.createTabHeader(s);
    }
  }
}
