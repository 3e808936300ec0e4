using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WpfFormsLib.classes.fake.boxes;
using System.Xml;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib;
using WpfFormsLib.forms;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using Jint;
using WpfFormsLib.classes.editor;
using System.Windows.Forms;

namespace WpfFormsLib.classes.nabivalka.panelext {
  /// <summary>
  /// Implements ICondiReq so the static helpers below (getCondiReq, getGrayParent, resolveMacro)
  /// can take a panel or an attribute alike.
  /// </summary>
  public class PanelLight : ICondiReq {
    /// <summary>
    /// признак "раннее Z" -- это тег, для которого указано отрицательное число в Z, и он должен обходить отрицательные числа наоборот
    /// т.е. если у одного тега указан Z = 111-, у другого указан 110- у первого указанного будет указан признак "раннее Z" = true
    /// </summary>
    public bool early_z;
    /// <summary>
    /// Filled from the template's js/j nodes only when at least one exists, otherwise left null;
    /// getOpenCheck turns each entry into a check for the panel while the panel is included.
    /// </summary>
    public List<ITextBoxChecker> listCheckersJS { get; set; } = null;
    /// <summary>
    /// Filled from the template's cr/j nodes; when it has entries, getCondiReq takes the first
    /// entry's formula instead of CondiReq and marks it as JavaScript.
    /// </summary>
    public List<ITextBoxChecker> listCondiJS { get; set; } = null;

    /// <summary>
    /// Backing value for Excluded; the getter ignores it whenever CondiExcludePath resolves to
    /// another panel, though the setter always writes here.
    /// </summary>
    private bool excluded = false;
    /// <summary>
    /// Own child panels; same-tag repeats are allowed and are told apart by position. writeToStream
    /// sorts this list by ZIndex in place, so after a write its order is Z order rather than
    /// template order.
    /// </summary>
    public List<PanelLight> listPanels = new List<PanelLight>();
    /// <summary>
    /// Copies made by dupPanels for panels with a Ref during an initial load; each copy is added to
    /// the source panel's parent through addPanel and also recorded here, so loadFromNode and
    /// getPanelOwnOrTmpByTagName can find it by tag.
    /// </summary>
    public List<PanelLight> listPanelsTemp = new List<PanelLight>();
    /// <summary>
    /// Own fields in template order, unique by TagName through addAtrib. writeToStream changes this
    /// list: extra attributes replace same-named entries or are appended.
    /// </summary>
    public List<PanelAtrib> listAtribs = new List<PanelAtrib>();
    /// <summary>
    /// Searched alongside listAtribs by loadAtribs, so an incoming XML attribute sets a matching
    /// field in both lists.
    /// </summary>
    public List<PanelAtrib> listAtribsTemp = new List<PanelAtrib>();
    /// <summary>
    /// лист доп-данных
    /// </summary>
    private List<PanelAtrib> listAtribsExtra = new List<PanelAtrib>();
    /// <summary>
    /// Tag names already accepted by addAtrib; a later attribute with the same TagName is dropped,
    /// so the first one from the template wins.
    /// </summary>
    private List<string> listNamesAtribs = new List<string>();
    /// <summary>
    /// вызывается перед записью панели, 
    /// для записи кастомных атрибутов
    /// </summary>
    public Action<XmlTextWriter> WriteExtraData = null;
    /// <summary>
    /// Owning processor; supplies IsPrint, IsDatabaseSaveLoad and formula services, and several
    /// methods cast it to proc2018_hierar for macros, cloning state and formula evaluation.
    /// </summary>
    private WpfFormsLib.forms.FormProcGeneric proc;
    /// <summary>
    /// индекс от слова INDEX=вкладка1 и т.д. -- для нумерованных вкладок
    /// </summary>
    private int ind = -1;
    private string tagName;
    /// <summary>
    /// Names of the bookkeeping attributes that writeToStream adds only in database mode and that
    /// loadOneAtrib and loadFromNode read back into Excluded, ZIndex and CondiReqNeed.
    /// </summary>
    private const string EXCL = "__EXCL__";
    private const string Z_IND = "__Z-INDEX__";
    private const string CONDI_REQ_NEED = "__CRN__";
    /// <summary>
    /// Params prefix, trailing space included; the text after it is a condition for getConditions,
    /// and a true result keeps the panel out of output.
    /// </summary>
    private const string PASS_BY_CONDITION = "PASS_BY_CONDITION ";
    /// <summary>
    /// Template element this panel was built from, kept only when it has a non-empty TagName;
    /// dupPanels, getClone and getInitialZindex rebuild from it or read it.
    /// </summary>
    private XmlNode node;
    /// <summary>
    /// When Params contains this text, getOpenCheck adds no always-failing "must be included" check
    /// for the panel while it is excluded.
    /// </summary>
    public const string CONDI_REC_ONLY_IF_INCLUDED = "CONDI_REC_ONLY_IF_INCLUDED";
    /// <summary>
    /// Node in the separate PanelHierar tree; lookups use it to reach sibling panels when Parent is
    /// null.
    /// </summary>
    private PanelHierar parh;
    /// <summary>
    /// Visible starts true; writeToStream skips an invisible panel even in database mode.
    /// </summary>
    public PanelLight(WpfFormsLib.forms.FormProcGeneric proc1) {
      proc = proc1;
      Visible = true;
    }

    public override string ToString() {
      return String.Format("PanelExt TagName:{0}, AA: {1}, Visible: {2}, Index: {3}, Z: {4}", TagName, AutoActive, Visible, IndexOfVkladka, ZIndex);
    }

    /// <summary>
    /// получение панели ОСОБСТВЕННОЙ текущей -- то есть только из листа без рекурсии
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    public PanelLight getPanelOwnByIndex(int x) {
      // Index into direct children only; an out-of-range index throws from the list indexer.
      return listPanels[x];
    }

    /// <summary>
    /// проставление значения dbf с.ё. -- ЕСЛИ связанное с ним зачение показывается
    /// </summary>
    /// <param name="p"></param>
    /// <param name="p_2"></param>
    public void setAtrValueByTagIfAC(string tag, string val) {
      // Only the first attribute with the tag is considered: its value changes only when its AC
      // flag is set, and the search stops there either way.
      for (int x = 0; x < listAtribs.Count; x++) {
        if (listAtribs[x].TagName.Equals(tag)) {
          if (listAtribs[x].AC) listAtribs[x].Value = val;
          return;
        }
      }
    }

    /// <summary>
    /// Unconditional counterpart of setAtrValueByTagIfAC: the first attribute with an exact TagName
    /// match gets the value, and an unknown tag does nothing.
    /// </summary>
    public void setAtrValueByTag(string tag, string val) {
      for (int x = 0; x < listAtribs.Count; x++) {
        if (listAtribs[x].TagName == tag) {
          listAtribs[x].Value = val;
          return;
        }
      }
    }

    /// <summary>
    /// When CondiExcludePath resolves to a panel, that panel's Excluded is returned (recursively,
    /// if that panel has a path too) and this panel's own flag is ignored; when the path is blank
    /// or does not resolve, the own flag is used.
    /// </summary>
    public bool Excluded {
      get {
        if (String.IsNullOrWhiteSpace(CondiExcludePath))
          return excluded;
        var desc = getDescedant();
        if (desc == null) return excluded;
        return desc.Excluded;
      }
      set {
        excluded = value;
      }
    }

    /// <summary>
    /// Resolves CondiExcludePath against the hierarchy: brackets and spaces are trimmed, then the
    /// path is split on backslashes. One segment names a hierarchy sibling, "..\X" names child X of
    /// the hierarchy grandparent, and "A\B" names child B of sibling A. Example: "[A\B]" gives
    /// ParentHierar.getChildByTagName("A") and then its child "B". Any missing link gives null;
    /// three or more segments throw NotImplementedException.
    /// </summary>
    public PanelLight getDescedant() {
      var path = CondiExcludePath.Trim("[] ".ToCharArray());
      var sarr = path.Split('\\');
      if (sarr.Length == 1) {
        if (ParentHierar == null) return null;
        var ph = ParentHierar.getChildByTagName(sarr[0]);
        if (ph == null) return null;
        return ph.Light;
      } else if (sarr.Length == 2) {
        if (ParentHierar == null) return null;
        if (sarr[0] == "..") {
          var phParent = ParentHierar.Parent;
          if (phParent == null) return null;
          var ph = phParent.getChildByTagName(sarr[1]);
          if (ph == null) return null;
          return ph.Light;
        } else {
          var ph1 = ParentHierar.getChildByTagName(sarr[0]);
          if (ph1 == null) return null;
          var ph2 = ph1.getChildByTagName(sarr[1]);
          if (ph2 == null) return null;
          return ph2.Light;
        }
      } else
        throw new NotImplementedException();
    }

    public string TagName {
      get {
        return tagName;
      }
      set {
        tagName = value;
      }
    }
    public int CountAtribs {
      get { return listAtribs.Count; }
    }
    /// <summary>
    /// получение панели по Xpath
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public PanelLight getPanelByXpath(string s) {
      // Resolves from this panel and stops at excluded panels.
      return getPanelByXpath(s, true);
    }
    public PanelLight getPanelByXpath(string s, bool breakIfExcluded) {
      return getPanelByXpath(this, s, breakIfExcluded, false);
    }
    public PanelLight getPanelByXpath(PanelLight src, string s) {
      return getPanelByXpath(src, s, true, false);
    }
    /// <summary>
    /// Backslash wins as separator when present, else slash: "A/B" becomes [A, B], while "A\B/C"
    /// becomes [A, B/C].
    /// </summary>
    public PanelLight getPanelByXpath(PanelLight src, string s, bool br, bool allowGr) {
      String[] sarr;
      if (s.Contains("\\"))
        sarr = s.Split('\\');
      else
        sarr = s.Split('/');
      var lst = new List<string>(sarr);
      return getPanelByXpath(src, lst, br, allowGr);
    }
    /// <summary>
    /// Overload that stops at excluded panels and never returns grouped ones.
    /// </summary>
    public PanelLight getPanelByXpath(PanelLight src, List<string> lst) {
      return getPanelByXpath(src, lst, true);
    }
    /// <summary>
    /// нахождение панели (вложенной) по списку тегов, т.е. ВЕСЬ УРОВЕНЬ НЕ СКАНИРУЕТСЯ, А СКАНИРУЕТСЯ САМА ПАНЕЛЬ И ЕЙ ВСЕ ВЛОЖЕННЫЕ
    /// </summary>
    /// <param name="src"></param>
    /// <param name="lst"></param>
    /// <returns></returns>
    public PanelLight getPanelByXpath(PanelLight src, List<string> lst, bool breakIfExcluded, bool allowGrouped = false) {
      // Walks the tag list one segment per call, removing the head of lst, so the caller's list is
      // consumed. A single remaining "@name" segment returns src, the panel that owns the
      // attribute: for [P, @x] the first call finds P and drops it, and the next call returns P.
      // Each segment is looked up among src's own children (with "Tag[n]" indexing) and, failing
      // that, among src's hierarchy siblings.
      if (lst.Count == 1 && lst[0].Trim().StartsWith("@")) {
        return src;
      } else {
        PanelLight p = src.getPanelOwnByTagName(lst[0]);
        // An excluded panel ends the walk with null when breakIfExcluded is set, unless it belongs
        // to a group and allowGrouped is set, in which case it is returned as is without resolving
        // the rest of the path.
        if (p != null && IsPanelExcludedOrHidden(p) && breakIfExcluded) {
          if (!String.IsNullOrWhiteSpace(p.group) & allowGrouped) {
            return p;
          } else return null;
        } else {
          if (p == null) {
            /// может парная панель
            if (src.ParentHierar == null) return null;
            // Fallback for panels that sit beside src in the PanelHierar tree rather than inside
            // it; this step does not apply the exclusion test.
            PanelHierar ph = src.ParentHierar.getChildByTagName(lst[0]);
            if (ph == null) return null;
            p = ph.Light;
          }
          // Consumes the matched segment; when nothing is left, p is the answer.
          lst.RemoveAt(0);
          if (lst.Count > 0)
            return getPanelByXpath(p, lst, breakIfExcluded);
          else return p;
        }
      }
    }

    /// <summary>
    /// Only Excluded is tested, which may follow CondiExcludePath; Visible plays no part.
    /// </summary>
    private bool IsPanelExcludedOrHidden(PanelLight p) {
      return p.Excluded;
    }

    /// <summary>
    /// получения текста атрибута по имени, если атрибута не найдено, возвращает null
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public string getAtribValueByTagname(string tag) {
      // Null both when no attribute matches and when the match has a null Value.
      var pa = getAtribByTagname(tag);
      if (pa == null) return null;
      return pa.Value;
    }
    /// <summary>
    /// получение атрибута по имени, если атрибута не найдено, возвращает null
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public PanelAtrib getAtribByTagname(string tag) {
      // Searches own attributes only, with the matching rules of the overload below.
      return getAtribByTagname(tag, listAtribs);
    }

    /// <summary>
    /// First match wins. A tag starting with "#" matches by Id with the "#" removed. Otherwise an
    /// exact TagName match is taken; failing that, a TagNameCondi of the form "LEN n name" matches
    /// when its third token equals the tag, so TagNameCondi "LEN 12 X" is found by tag "X". Any
    /// other non-blank TagNameCondi met during the scan throws NotImplementedException, and
    /// attributes with a null TagName are skipped.
    /// </summary>
    public PanelAtrib getAtribByTagname(string tag, List<PanelAtrib> listAtribs1) {
      for (int x = 0; x < listAtribs1.Count; x++) {
        var a = listAtribs1[x];
        if (tag.StartsWith("#")) {
          if (a.Id != null && a.Id == tag.Substring(1))
            return a;
        } else if (a.TagName != null) {
          if (a.TagName == tag) {
            return a;
          } else if (!String.IsNullOrWhiteSpace(a.TagNameCondi)) {
            if (a.TagNameCondi.StartsWith("LEN ")) {
              var sarr = a.TagNameCondi.Split(' ');
              if (sarr[2] == tag)
                return a;
            } else {
              throw new NotImplementedException();
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// возвращает атрибут по #id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PanelAtrib getAtribByIdFromDeep(string id) {
      // Searches own attributes and all nested panels' attributes, but not hierarchy siblings, in
      // getAllAtribsDeep order and returns the first with this exact Id; unlike getAtribByTagname,
      // no "#" prefix is expected.
      var lst = getAllAtribsDeep(false);
      foreach (var el in lst) {
        if (el.Id != null) {
          if (el.Id == id)
            return el;
        }
      }
      return null;
    }

    /// <summary>
    /// возвращает атрибут по #id (непосредственно в объекте, без рекурсии)
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PanelAtrib getAtribById(string id) {
      // Own attributes only; the first exact Id match, or null.
      var lst = listAtribs.Where(a => a.Id != null && a.Id.Equals(id)).ToList();
      if (lst.Count == 0)
        return null;
      else
        return lst[0];
    }

    /// <summary>
    /// получение атрибута по индексу
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    public PanelAtrib getAtribByIndex(int x) {
      // Positional access into own attributes; out of range throws.
      return listAtribs[x];
    }

    /// <summary>
    /// кол-во панелей лежащих непосредственно в текущей
    /// </summary>
    public int CountPanels {
      get {
        return listPanels.Count;
      }
    }

    /// <summary>
    /// добавление панели в текущую
    /// </summary>
    /// <param name="p"></param>
    public void addPanel(PanelLight p) { 
      // Sets the back link used by getAllParents and Parent-based path walks. Unlike addAtrib,
      // same-tag panels are not filtered; repeats are expected, as dupPanels adds copies with the
      // same tag.
      p.Parent = this;
      listPanels.Add(p);
    }

    /// <summary>
    /// добавление атрибута 
    /// </summary>
    /// <param name="a"></param>
    public void addAtrib(PanelAtrib a) {
      // Silently ignores an attribute whose TagName was already added; Parent is set only on an
      // accepted one.
      if (listNamesAtribs.Contains(a.TagName)) return;
      a.Parent = this;
      listAtribs.Add(a);
      listNamesAtribs.Add(a.TagName);
    }

    /// <summary>
    /// может быть размножен
    /// </summary>
    public bool IsClonable { get; set; }

    /// <summary>
    /// нахождение всех панелей по всем уровням
    /// </summary>
    /// <returns></returns>
    public List<PanelLight> getAllPanelsDeep() {
      // Direct children come first, then each child's descendants in turn; the panel itself is not
      // included. Example: children A and B, with A holding A1 and B holding B1, give [A, B, A1,
      // B1].
      var tn = TagName;
      var lstRet = new List<PanelLight>();
      lstRet.AddRange(listPanels);
      foreach (var p in listPanels) {
        var lst = p.getAllPanelsDeep();
        lstRet.AddRange(lst);
      }
      return lstRet;
    }
    /// <summary>
    /// пробегает по атрибутам и проставляет признаки авто-вывода формы на печать или отображения в форме из листов, когда редактор заполняет новый документ
    /// вызывается первоначальное заполнение формы печати в случае новой формы
    /// </summary>
    public void runThruPanels() {
      // Recomputes AutoActive for this panel and every descendant before a write;
      // serializeToString calls it every time. Everything is switched off, then panels with
      // CondiReqNeed are switched on, then each filled attribute switches on its ancestor chain,
      // and finally setDependActivity passes activity down to children marked DependParent "a".
      var panelMain = this;
      var listAtribsDeep = getAllAtribsDeep();
      var listPanelsDeep = getAllPanelsDeep();
      AutoActive = false;
      foreach (var p in listPanelsDeep) {
        p.AutoActive = false;
        if (p.CondiReqNeed) {
          p.AutoActive = true;
        }
      }
      foreach (var a in listAtribsDeep) {
        if (TagName == "Аккредитив" && a.TagName == "НаимОрг") {

        }
        // Filled means writable (not read-only), not a Ref field, and not empty; such an attribute
        // activates its ancestors through buildRequiredChain.
        bool f = isAtribFilled(a);
        if (f) {
          buildRequiredChain(a);
        } else {
          // A non-empty Ref field activates the chain of the first panel whose NameRef equals its
          // Ref (this panel counts too, appended last): that panel's ancestors and this root
          // become active, but the matched panel itself does not.
          if (!String.IsNullOrWhiteSpace(a.Ref) && a.IsNotEmpty) {
            var lst = listPanelsDeep.Where(x => x.NameRef == a.Ref).ToList();
            if (NameRef == a.Ref) lst.Add(this);
            if (lst.Count > 0) {
              // getAllParents gives null for a panel with no Parent; an empty list is substituted
              // so the root can still be added.
              var parents = lst[0].getAllParents();
              if (parents == null) parents = new List<PanelLight>();
              parents.Add(this);
              parents.ForEach(p => {
                p.AutoActive = true;
              });
            }
          }
        }
      }
      // Runs after all attribute passes so children inherit activity from every source above.
      setDependActivity(this);
    }
    /// <summary>
    /// Follows Parent links upward, nearest first, ignoring ParentHierar. Returns null rather than
    /// an empty list when there is no Parent, so callers must test for it.
    /// </summary>
    public List<PanelLight> getAllParents() {
      if (Parent == null) return null;
      var retLst = new List<PanelLight>();
      for (var pp1 = Parent; pp1 != null; pp1 = pp1.Parent) {
        retLst.Add(pp1);
      }
      return retLst;
    }

    /// <summary>
    /// Depth-first: an inactive panel stops the descent at once. For an active panel, each child
    /// with DependParent "a" is switched on before its own subtree is visited, so a chain of such
    /// children all become active; other children are still visited but return immediately unless
    /// already active.
    /// </summary>
    public void setDependActivity(PanelLight p) {
      if (p.TagName == "СвНП") {
      }
      if (!p.AutoActive) return;
      for (int x = 0; x < p.listPanels.Count; x++) {
        if (p.listPanels[x].DependParent == "a") {
          p.listPanels[x].AutoActive = true;
        }
        p.listPanels[x].setDependActivity(p.listPanels[x]);
      }
    }

    /// <summary>
    /// Switches on all ancestors of a filled attribute. Only the attribute's own panel and that
    /// panel's parent are checked for exclusion; an excluded panel higher up does not block
    /// activation.
    /// </summary>
    private void buildRequiredChain(PanelAtrib a) {
      if (a.Parent.Excluded) return;
      if (a.Parent.Parent != null && a.Parent.Parent.Excluded) return;
      var lst = a.getAllParents();
      if (lst == null) return;
      foreach (var pp in lst) {
        pp.AutoActive = true;
      }
    }

    /// <summary>
    /// Read-only and Ref fields never count as filled, whatever their value; otherwise IsNotEmpty
    /// decides.
    /// </summary>
    private static bool isAtribFilled(PanelAtrib a) {
      if (isAtribReadOnly(a))
        return false;
      else
        if (!String.IsNullOrWhiteSpace(a.Ref)) { //ссылка на внешний объект
        return false;
      }
      return a.IsNotEmpty;
    }

    /// <summary>
    /// A field with AC set, CanAC unset and blank RefText is read-only unless it has a
    /// radio-grouped ancestor or its Descr contains REF_IN_CODE. With a radio-grouped ancestor the
    /// answer is that ancestor's Excluded, returned at once, so the Invisible test below is
    /// skipped. In every other case an invisible field is read-only.
    /// </summary>
    public static bool isAtribReadOnly(PanelAtrib a) {
      if (a.AC && !a.CanAC && String.IsNullOrWhiteSpace(a.RefText)) {
        var par = isHasRadioPar(a);
        if (par != null) {
          return par.Excluded;
        } else if (!a.isDescrContains("REF_IN_CODE")) {
          return true;
        }
      }
      if (a.Invisible)
        return true;
      return false;
    }

    /// <summary>
    /// First listed ancestor whose group, IsSelectable and IsExcludable together mark it as a radio
    /// group; null when there is none.
    /// </summary>
    private static PanelLight isHasRadioPar(PanelAtrib a) {
      var lst = a.getAllParents();
      foreach (var pp in lst) {
        if (pp.IsRadioGrouped) {
          return pp;
        }
      }
      return null;
    }

    public XmlNode serializeToNode1251(bool db) {
      return serializeToNode1251(db, null);
    }
    /// <summary>
    /// Serializes this panel with the Windows-1251 encoding, then parses the text back with
    /// whitespace preserved so the result is a DOM node. A parse failure logs the whole text and
    /// rethrows. When TagName is blank, the returned element is the TAG_FAKE wrapper.
    /// </summary>
    public XmlNode serializeToNode1251(bool db, List<NamespaceInfo> list) {
      var s3 = serializeToString(Encoding.GetEncoding(1251), db, list);
      var xd = new XmlDocument();
      xd.PreserveWhitespace = true;
      var t = 1;
      try {
        xd.LoadXml(s3);
        var s2 = xd.OuterXml;
      } catch (Exception ex) {
        engineLib.log("ошибка загрузки документа: " + s3, false);
        throw;
      }
      return xd.DocumentElement;
    }

    public string serializeToString(Encoding enc, bool db) {
      return serializeToString(enc, db, null);
    }
    public string serializeToString(Encoding enc, bool db, List<NamespaceInfo> list) {
      // Recomputes AutoActive first, so every serialization, database mode included, changes the
      // tree's activity flags.
      runThruPanels();
      MemoryStream ms = new MemoryStream();
      using (XmlTextWriter w = new XmlTextWriter(ms, enc)) {
        w.Indentation = 1;
        w.IndentChar = ' ';
        w.Formatting = Formatting.Indented;
        // A nameless panel writes no element of its own, so a TAG_FAKE wrapper gives the output a
        // single root.
        if (String.IsNullOrWhiteSpace(TagName)) {
          w.WriteStartElement("TAG_FAKE");
        }
        // Namespace declarations are written as attributes through the custom-attribute callback,
        // which writeToStream calls right after the start element.
        if (list == null || list.Count == 0) {
          writeToStream(w, db);
        } else {
          writeToStream(w, w1 => {
            foreach (var nn in list) {
              if (String.IsNullOrWhiteSpace(nn.prefix)) {
                w1.WriteAttributeString("xmlns", nn.value);
              } else {
                w1.WriteAttributeString("xmlns:" + nn.prefix, nn.value);
              }
            }
          }, db);
        }
        if (String.IsNullOrWhiteSpace(TagName)) {
          w.WriteEndElement();
        }
        w.Flush();
        w.Close();
      }
      // The bytes are decoded with the same encoding that wrote them.
      var btr = ms.ToArray();
      ms.Close();
      var tx = enc.GetString(btr);
      return tx;
    }
    /// <summary>
    /// запись панели в поток записи
    /// True -- заполнено и проверено окончательно, False -- запись панели отменена. (в том числе по непроставленному обязательному полю)
    /// </summary>
    /// <param name="w"></param>
    public Boolean writeToStream(XmlTextWriter w, bool isDatabase) {
      // Overload with no custom-attribute callback.
      return writeToStream(w, null, isDatabase);
    }
    /// <summary>
    /// Only the pending extras are dropped; any already merged into listAtribs by an earlier write
    /// stay there.
    /// </summary>
    public void clearAtribsExtra() {
      listAtribsExtra.Clear();
    }
    /// <summary>
    /// Wraps a name/value pair in a PanelAtribText for the next write.
    /// </summary>
    public void addAtribExtra(FormProcGeneric p1, string name, string val) {
      var pp = new PanelAtribText(p1) { TagName = name, Value = val };
      addAtribExtra(pp);
    }
    /// <summary>
    /// Extras are not applied until writeToStream merges them; the Parent link is set now.
    /// </summary>
    public void addAtribExtra(PanelAtrib a) {
      listAtribsExtra.Add(a);
      a.Parent = this;
    }

    /// <summary>
    /// Writes this panel and, recursively, its sub-panels. The return is false when the panel is
    /// skipped and nothing is written, true otherwise; the callers in this class ignore it. In
    /// output mode the panel is skipped unless it is active, visible, not passed, not excluded and
    /// not passed by condition; in database mode only Visible is tested.
    /// </summary>
    public Boolean writeToStream(XmlTextWriter w, Action<XmlTextWriter> writeCustomAtribs, bool isDatabase) {
      if (!isDatabase) {

      }
      if (TagName == "НалПУ") {

      }

      if (TagName == "Документ" && !isDatabase) {

      }

      var bRet = true;
      if (!AutoActive && !isDatabase)
        return false;

      if (!Visible)
        return false;

      if (Pass && !isDatabase)
        return false;

      if (Excluded && !isDatabase)
        return false;

      // For Params "PASS_BY_CONDITION <formula>", the formula is evaluated by getConditions, and a
      // true result skips the panel in output mode.
      if (!isDatabase && !String.IsNullOrWhiteSpace(Params)) {
        if (Params.StartsWith(PASS_BY_CONDITION)) {
          var pass = getConditions(Params.Substring(PASS_BY_CONDITION.Length));
          if (pass) return false;
        }
      }

      var t = "";
      // A nameless panel writes no element; its attributes and children go into the element
      // already open, which is the parent's.
      if (!String.IsNullOrWhiteSpace(tagName)) {

        //write start tag
        var tt = tagName;
        if (tt == "РасОбДеятРФ" && !isDatabase) {

        }
        if (!isDatabase) {
          // In output mode a panel with no attributes whose child panels are all excluded is
          // skipped; so is one with no attributes and no children, since isAllChildsExcluded is
          // true for an empty list.
          if (listAtribs.Count == 0) {
            var allDeep = isAllChildsExcluded();
            if (allDeep)
              return false;
          }
        }
        // TagNameAtribCondi has the form "id LEN n name": when the own attribute with that Id has
        // a value exactly n characters long, the element is written as name instead of the tag.
        // Example: "a1 LEN 12 X" with a 12-character value writes an X element. A missing
        // attribute throws, as does any second token other than LEN.
        if (!String.IsNullOrWhiteSpace(TagNameAtribCondi)) {
          var sarr = TagNameAtribCondi.Split(' ');
          if (sarr[1] == "LEN") {
            var pa = getAtribById(sarr[0]);
            if (pa != null) {
              if (pa.Value.Length == int.Parse(sarr[2]))
                tt = sarr[3];
            } else
              throw new Exception(String.Format("не найден атрибут по ид {0} у панели {1} для выполнения TagNameAtribCondi", sarr[0], tagName));
          } else {
            throw new NotImplementedException();
          }
        }
        w.WriteStartElement(tt);
        if (tagName == "СвРеоргЮЛ") {

        }
        // Database-only markers carry exclusion, Z order ("0" when blank) and CondiReqNeed;
        // loadOneAtrib and loadFromNode restore them.
        if (isDatabase) {
          w.WriteAttributeString(EXCL, Excluded.ToString());
          w.WriteAttributeString(Z_IND, String.IsNullOrWhiteSpace(ZIndex) ? "0" : ZIndex);
          w.WriteAttributeString(CONDI_REQ_NEED, CondiReqNeed.ToString());
        }
      }

      // Must run before any content, because XML attributes can only follow the start tag.
      if (writeCustomAtribs != null) {
        writeCustomAtribs(w);
      }

      var lstCustom = new List<PanelAtrib>();
      // Merges extras into the live attribute list, replacing any attribute found by the same tag
      // rules; the change persists after the write.
      foreach (var a in listAtribsExtra) {
        var pana = getAtribByTagname(a.TagName, listAtribs);
        if (pana != null) listAtribs.Remove(pana);
        listAtribs.Add(a);
      }

      // Works on a copy so setNalPuAlter can drop the second attribute of each pair without
      // removing it from listAtribs.
      var lstWrite = new List<PanelAtrib>(listAtribs);
      // Remembers each pair's first attribute with its TagNamePure and value, since setNalPuAlter
      // renames and revalues that shared object; the loop at the end puts both back.
      var nalPuSaved = getCouples(lstWrite).Select(c => Tuple.Create(c[0], c[0].TagNamePure, c[0].Value)).ToList();
      // Collapses each nalpualter pair into one signed attribute for output; this does nothing
      // during database save/load or cloning.
      setNalPuAlter(lstWrite);
      string tt1 = null;
      // Inner-wrap attributes are deferred and written later as child elements; an attribute whose
      // Descr has INNER_TEXT supplies the element text, the last such one winning; every other
      // attribute becomes an XML attribute of this element.
      foreach (var p in lstWrite) {
        if (p.IsInnerWrap) {
          lstCustom.Add(p);
        } else if (p.Descr != null && p.isDescrContains("INNER_TEXT")) {
          tt1 = p.Value;
        } else {
          if (p.TagName == "КодНалЛьг1") {
          }
          // Pass always hides the attribute; PassExceptDB hides it only in output mode.
          if (p.Pass)
            continue;
          if (p.PassExceptDB && !isDatabase) {
            continue;
          }
          // Written when required or non-empty, and always in database mode; an empty required
          // field is written with whatever getValue returns, which in print mode can be "0".
          if (p.Required || p.IsNotEmpty | isDatabase) {
            try {
              var pl = (string)p.getExtraData();
              // An inner-text field becomes the element's text; its bookkeeping markers are
              // written first, without a name prefix, because attributes cannot follow text.
              if (p.IsInnerText) {
                if (isDatabase && isSaveACState(p)) {
                  var acs = p.AC.ToString();
                  w.WriteAttributeString("_AC_", acs);
                }
                if (isDatabase && p.Required) {
                  w.WriteAttributeString("__REQINFO__", "True");
                }
                if (pl != null && isDatabase) {
                  w.WriteAttributeString("__ATREXTRA__", pl);
                }
                w.WriteString(getValue(p, isDatabase));
              } else {
                // A normal field is an XML attribute; in database mode its AC state, required flag
                // and extra data follow as TagName_AC_, TagName__REQINFO__ and
                // TagName__ATREXTRA__, which loadOneAtrib reads back.
                var s99 = getValue(p, isDatabase);
                w.WriteAttributeString(p.TagName, s99);
                if (isDatabase && isSaveACState(p)) {
                  var s100 = p.TagName + "_AC_";
                  w.WriteAttributeString(s100, p.AC.ToString());
                }
                if (isDatabase && p.Required) {
                  var s100 = p.TagName + "__REQINFO__";
                  w.WriteAttributeString(s100, "True");
                }
                if (isDatabase && pl != null) {
                  var s100 = p.TagName + "__ATREXTRA__";
                  w.WriteAttributeString(s100, pl);
                }
              }
            } catch (Exception e) {
              // Wraps any failure with the attribute and panel names, keeping the cause.
              throw new Exception(String.Format("Ошибка записи атрибута {0} в панель {1}", p.TagName, TagName), e);
            }
          }
        }
      }

      // With INNER_TEXT content the element gets only that text and is closed here; inner-wrap
      // elements and child panels are not written.
      if (tt1 != null) {
        w.WriteString(tt1);
        w.WriteEndElement();
        bRet = true;
      } else {
        if (!isDatabase)
          t = TagName;
        if (TagName == "F4REPORT") {

        }

        // Inner-wrap elements are written in ascending numeric Z, a blank Z counting as 0; a
        // non-numeric Z makes int.Parse throw.
        if (lstCustom.Count > 0) {
          lstCustom.Sort((a1, a2) => {
            int za = string.IsNullOrWhiteSpace(a1.Z) ? 0 : int.Parse(a1.Z);
            int zb = string.IsNullOrWhiteSpace(a2.Z) ? 0 : int.Parse(a2.Z);
            return za.CompareTo(zb);
          });
        }
        if (!isDatabase && TagName == "НПФЛ") {

        }
        for (var xx = 0; xx < lstCustom.Count; xx++) {
          if (!isDatabase) {
            
          }
          var p = lstCustom[xx];
          if (p.PassExceptDB && !isDatabase) {
            continue;
          }
          if (proc.IsPrint && p.TagName == "Вид") {

          }
          var st = getValue(p, isDatabase);
          // In print mode an empty inner-wrap value is left out altogether, even when required.
          if (proc.IsPrint && string.IsNullOrWhiteSpace(st)) {
            continue;
          }
          // Before the first inner-wrap element, if its Z is positive, child panels whose ZIndex
          // lies strictly between -1 and that Z are written first and marked early_z so the
          // child-panel loop below skips them. Example: a first Z of 5 places child panels with
          // ZIndex 0 to 4 (blank counts as 0) ahead of it.
          if (!isDatabase && xx == 0 && p.ZInt > 0) {
            //запись панелей в самом начале
            var lstT = getPanelByZArrange(-1, p.ZInt);
            if (lstT.Count > 0) {
              foreach (var q in lstT)
                writeOnePanel(w, q, isDatabase);
            }
          }

          // ReplaceValue "a|b" replaces every a with b in the written value, in output mode only.
          if (!String.IsNullOrWhiteSpace(p.ReplaceValue) && p.ReplaceValue.Contains("|") && !isDatabase) {
            var s1 = p.ReplaceValue.Split('|');
            st = st.Replace(s1[0], s1[1]);
          }
          bool filled;
          // A required element counts as filled even when empty, so it is written as an empty
          // element.
          if (p.Required) {
            filled = true;
          } else {
            filled = !String.IsNullOrEmpty(st);
          }

          // Database mode writes every inner-wrap element; output mode needs it filled and not
          // passed.
          if (isDatabase || (filled && !p.Pass)) {
            w.WriteStartElement(p.TagName);
            if (isDatabase && isSaveACState(p)) {
              w.WriteAttributeString("_AC_", p.AC.ToString());
            }
            if (isDatabase && p.Required) {
              w.WriteAttributeString("__REQINFO__", "True");
            }
            w.WriteString(st);
            w.WriteEndElement();
          }
          // An empty optional element whose Descr has NULLABLE_EMPTY is written as an empty
          // element with xsi:nil="true" instead of being left out.
          if (!isDatabase && !filled && p.isDescrContains("NULLABLE_EMPTY")) {
            w.WriteStartElement(p.TagName);
            w.WriteAttributeString("xsi:nil", "true");
            w.WriteEndElement();
          }

          // Between two consecutive inner-wrap elements with non-negative Z values a and b, where
          // b - a > 1, child panels with ZIndex strictly between them are written here and marked
          // early_z. Example: Z 10 then 14 writes panels with ZIndex 11, 12 and 13 between them,
          // while 10 then 11 writes nothing.
          if (!isDatabase) {
            if (xx < lstCustom.Count - 1 && !String.IsNullOrWhiteSpace(p.Z) && !String.IsNullOrWhiteSpace(lstCustom[xx + 1].Z)) {
              int z2 = int.Parse(p.Z);
              if (z2 == 1670) {

              }
              int z22 = int.Parse(lstCustom[xx + 1].Z);
              if (z22 >= 0 && z2 >= 0 && z22 - z2 > 1) {
                var lstT = getPanelByZArrange(z2, z22);
                if (lstT.Count > 0) {
                  foreach (var q in lstT)
                    writeOnePanel(w, q, isDatabase);
                }
              }
            }
          }
        }

        var rr = isDatabase;

        if (TagName == "Файл") {
          if (isDatabase) {

          } else {

          }
        }

        // Sorts the live child list by numeric ZIndex (blank as 0, negatives first); the new order
        // stays after the write, and a non-numeric ZIndex throws.
        listPanels.Sort((p1, p2) => {
          return p1.getZindex().CompareTo(p2.getZindex());
        });

        // Extra custom content and the processor hook run after the inner-wrap elements and before
        // any child panel.
        if (WriteExtraData != null)
          WriteExtraData(w);
        if (proc is WpfFormsLib.forms.proc2018_hierar) {
          (proc as WpfFormsLib.forms.proc2018_hierar).beforeLightSubPanelsWrite(this, w, isDatabase);
        }
        if (!isDatabase && TagName == "КодСвед") {

        }
        // First pass writes only nameless child panels, whose content merges into this element; in
        // output mode they also need AutoActive and some text, or a child with IsUploadEmpty.
        foreach (var sub11 in listPanels) {
          if (!String.IsNullOrWhiteSpace(sub11.TagName)) {
            continue;
          }

          if ((sub11.AutoActive && isPanelGoodToWrite(sub11)) | isDatabase)
            sub11.writeToStream(w, null, isDatabase);
        }

        if (TagName == "СоглНТ" && !isDatabase) {

        }

        if (TagName == "Файл" && !isDatabase) {

        }
        // Second pass writes named child panels in Z order through writeOnePanel.
        foreach (var p in listPanels) {

          if (String.IsNullOrWhiteSpace(p.TagName)) {
            continue;
          }

          if (p.TagName == "ИмяФайл") {

          }

          // A panel already written by the Z interleaving is skipped once and its flag reset, so
          // the next write starts clean.
          if (!isDatabase && p.early_z) {
            p.early_z = false;
            continue;
          }

          writeOnePanel(w, p, isDatabase);
        }
        // Only a named panel opened an element, so only it closes one.
        if (!String.IsNullOrWhiteSpace(tagName))
          w.WriteEndElement();

        bRet = true;
      }
      // Puts back the tag names and values that setNalPuAlter changed for this write; if an
      // exception escapes earlier, this restore does not run.
      foreach (var sv in nalPuSaved) {
        sv.Item1.TagName = sv.Item2;
        sv.Item1.Value = sv.Item3;
      }
      return bRet;
    }

    /// <summary>
    /// True when the first own child with this tag is included and has any writable text, leaving
    /// out values under an excluded grouped ancestor.
    /// </summary>
    public bool isChildIncludeAndFilled(string v) {
      var p = getPanelOwnByTagName(v);
      if (p.Excluded) return false;
      var b = (p.getFullText(true, false, true) != "");
      return b;
    }

    /// <summary>
    /// получает все панели, у которых Z выходит за рамки x и y
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    private List<PanelLight> getPanelByZArrange(int x, int y) {
      // Picks named child panels not already marked early_z whose ZIndex is strictly between x and
      // y, and marks them early_z; the caller writes them out of Z order, and writeToStream's
      // child loop then skips them once.
      var lst = new List<PanelLight>();
      foreach (var s in listPanels) {
        if (String.IsNullOrWhiteSpace(s.TagName)) {
          continue;
        }
        if (s.early_z) {
          continue;
        }
        s.early_z = false;
        int z2 = s.getZindex();
        if (z2 > x && z2 < y) {
          s.early_z = true;
          lst.Add(s);
        }
      }
      return lst;
    }

    /// <summary>
    /// A panel with IsUploadEmpty and no text is written as an empty element, without markers or
    /// children, in either mode. Otherwise, in output mode a panel whose single attribute is an
    /// empty optional inner-text field is dropped, and other panels are written when active with
    /// content, or always in database mode.
    /// </summary>
    private void writeOnePanel(XmlTextWriter w, PanelLight p, bool isDatabase) {
      if (String.IsNullOrWhiteSpace(p.TagName)) return;
      if (p.TagName == "Прибыль" && !isDatabase) {

      }
      if (p.IsUploadEmpty) {

      }
      if (p.IsUploadEmpty && p.IsEmptyText) {
        w.WriteStartElement(p.TagName);
        w.WriteEndElement();
      } else {
        if (!isDatabase && p.TagName == "ВыплатыДТ") {

        }
        if (!isDatabase && p.listAtribs.Count == 1 && p.listAtribs[0].IsInnerText && !p.listAtribs[0].Required && String.IsNullOrEmpty(p.listAtribs[0].Value)) {
          return;
        }
        if (!isDatabase && p.TagName == "КодСвед") {

        }
        bool good = isPanelGoodToWrite(p);
        if ((p.AutoActive && good) | isDatabase)
          p.writeToStream(w, null, isDatabase);
      }
    }
    /// <summary>
    /// True also when there are no child panels.
    /// </summary>
    bool isAllChildsExcluded() {
      foreach (var ll in listPanels) {
        if (!ll.Excluded) return false;
      }
      return true;
    }

    public bool getConditions(string formula1) {

      var panelMain = this;
      var temp1 = CalcedUni.getTextBoxesStrings(formula1);
      if (temp1.Count == 0) throw new Exception("не найдено ссылок (путей в квадратных скобках) в формуле для Params: " + formula1);
      if (temp1.Count > 1) throw new NotImplementedException();
      var sub1 = temp1[0].Trim("[] ".ToCharArray());
      PanelLight pan1;
      if (sub1.StartsWith("..")) {
        if (sub1.StartsWith(@"..\..")) {
          sub1 = sub1.Substring(6);
          if (Parent == null)
            pan1 = this.ParentHierar.Parent.Light;
          else {
            pan1 = Parent;
          }
        } else {
          sub1 = sub1.Substring(3);
          if (Parent == null)
            pan1 = this.ParentHierar.Light;
          else
            pan1 = Parent;
        }
      } else
        pan1 = this;
      // The resolved object must be an attribute; any other result throws NotImplementedException.
      var temp3 = pan1.findObjectByXPath(sub1, proc);
      if (!(temp3 is PanelAtrib))
        throw new NotImplementedException();
      var pa = temp3 as PanelAtrib;
      formula1 = formula1.Replace(temp1[0], pa.Value);
      var prev = (proc as WpfFormsLib.forms.proc2018_hierar).createPrev();
      var cond1 = prev + " " + formula1;
      Jint.Native.JsValue tmp1 = engineLib.calc1(cond1);
      var isok = tmp1.AsBoolean();
      return isok;
    }

    private void writePanelsWithZ(List<PanelLight> listPanels, string descr1) {
    }

    /// <summary>
    /// Finds nalpualter pairs: for each attribute whose Id starts with nalpualter, the partner's Id
    /// comes from PanelAtribText.getSecondIdFull and is searched for only later in the list. Each
    /// array holds the nalpualter2 member at index 1 and its partner at index 0, whichever comes
    /// first; recording the nalpualter2 Id, together with the forward-only search, keeps a pair
    /// from being found twice.
    /// </summary>
    private List<PanelAtrib[]> getCouples(List<PanelAtrib> lst) {
      var lstCouples = new List<PanelAtrib[]>();
      var lstMap = new List<string>();
      for (int j = 0; j < lst.Count; j++) {
        if (lst[j].Id != null && lst[j].Id.StartsWith("nalpualter") && !lstMap.Contains(lst[j].Id)) {
          var sel = new PanelAtrib[2];
          var i1 = 0;
          var i2 = 1;
          if (lst[j].Id.StartsWith("nalpualter2")) {
            i1 = 1;
            i2 = 0;
          }
          sel[i1] = lst[j];
          var id1 = PanelAtribText.getSecondIdFull(lst[j].Id);
          for (var u = j + 1; u < lst.Count; u++) {
            if (lst[u].Id == id1) {
              sel[i2] = lst[u];
              lstMap.Add(sel[1].Id);
              lstCouples.Add(sel);
              break;
            }
          }
        }
      }
      return lstCouples;
    }

    /// <summary>
    /// Merges each pair into its first attribute: the tag name becomes that attribute's Id minus
    /// its first 12 characters, and the second attribute is removed from the list being written. If
    /// only the second holds a value, it is written negated: first empty and second "150" gives
    /// "-150"; if the second already starts with "-", the first's empty value is kept. If both hold
    /// values the first wins, and if both are empty the result is empty. Skipped during database
    /// save/load and cloning, so stored data keeps both fields.
    /// </summary>
    private void setNalPuAlter(List<PanelAtrib> listAtribs) {
      if (proc.IsDatabaseSaveLoad || proc is proc2018_hierar && (proc as proc2018_hierar).isCloning)
        return;
      if (TagName == "СумУплНП") {

      }
      var lst = getCouples(listAtribs);
      if (lst.Count == 0) return;
      foreach (var arr in lst) {
        var p1 = arr[0];
        var p2 = arr[1];
        var newVal = p1.Value;
        var newTagName = p1.Id.Substring("nalpualter2_".Length);
        p1.TagName = newTagName;
        listAtribs.Remove(p2);
        if (p1.IsNotEmpty && p2.IsNotEmpty) {/// невозможно
          newVal = p1.Value;
        } else if (p1.IsEmpty && p2.IsEmpty) {/// ничего не проставлять и вывести пустоту
        } else if (p1.IsEmpty && p2.IsNotEmpty) {
          if (!p2.Value.StartsWith("-"))
            newVal = "-" + p2.Value;
        }
        p1.Value = newVal;
      }

    }

    /// <summary>
    /// ПРИ ПЕЧАТИ -- запись атрибута -- простой способ, без фишек
    /// </summary>
    /// <param name="a1"></param>
    /// <returns></returns>
    private string getValue(PanelAtrib a1, bool db) {
      // Value text for one field. Without Chain: in print mode an empty required field for which
      // isDigitType1 holds, on an active panel, is written as "0" unless it belongs to a
      // nalpualter pair; otherwise database mode takes Value and output mode ValueForStream. With
      // Chain, a comma-separated list of items, each a one-character delimiter plus a formula,
      // every formula is evaluated with ALLOW_SPACE appended and each non-empty result is appended
      // after its delimiter. Example: Chain "/@A, -@B", Value "1", A giving "2" and B empty yields
      // "1/2".
      string sbegin;
      if (String.IsNullOrWhiteSpace(a1.Chain)) {
        if (proc.IsPrint && a1.IsEmpty && a1.Required) {
          //запись нулей, например МИНИЗП должны быть заполнены обязательно НУЛЯМИ при печати
          if (a1.isDigitType1() && AutoActive) {
            var isnp = a1.Id != null && (a1.Id.StartsWith("nalpualter1_") || a1.Id.StartsWith("nalpualter2_"));
            if (!isnp)
              return "0";
          }
        }
        return db ? a1.Value : a1.ValueForStream;
      }
      var st1 = a1.Chain.Trim();
      sbegin = a1.Value;
      var lst = st1.Split(',');
      foreach (var st2 in lst) {
        var st3 = st2.Trim();
        var sdel = st3[0].ToString();
        st3 = st3.Substring(1);
        st3 = st3 + "ALLOW_SPACE";
        var s33 = (proc as proc2018_hierar).getValueFromFormula(st3, a1);
        if (!String.IsNullOrEmpty(s33)) {
          s33 = CalcedUni.replaceSlashes(s33);
          sbegin += sdel + s33;
        }
      }
      return sbegin;
    }

    /// <summary>
    /// A panel earns its place in output when IsWriteEvenEmpty is set, when its included subtree
    /// has any attribute text (read-only fields count here), or, failing that, when a direct child
    /// has IsUploadEmpty.
    /// </summary>
    private bool isPanelGoodToWrite(PanelLight sub) {
      if (sub.TagName == "СвАудит") {

      }
      if (sub.IsWriteEvenEmpty) return true;
      var st = sub.getFullTextFromOnlyIncluded(false);
      if (String.IsNullOrEmpty(st)) {

      }
      bool good = !(String.IsNullOrEmpty(st));
      if (!good) {
        bool emp = false;
        sub.listPanels.ForEach(ll => {
          if (ll.IsUploadEmpty) emp = true;
        });
        if (emp) return true;
      }
      return good;
    }

    /// <summary>
    /// Blank ZIndex sorts as 0; the trimmed text must be an integer, negatives allowed, or
    /// int.Parse throws.
    /// </summary>
    private int getZindex() {
      if (String.IsNullOrWhiteSpace(ZIndex)) return 0;
      var i = int.Parse(ZIndex.Trim());
      return i;
    }

    /// <summary>
    /// Decides whether the AC flag is stored in database mode: yes when AC or CanAC is set, or for
    /// the КодНО field directly under a Документ panel; otherwise only when Descr contains
    /// KEEP_AC_CLEARED_MANUALLY.
    /// </summary>
    public static bool isSaveACState(PanelAtrib a) {
      if (!a.AC && !a.CanAC && !(a.TagName == "КодНО" && a.Parent != null && a.Parent.TagName == "Документ"))
        return a.Descr != null && a.Descr.Contains("KEEP_AC_CLEARED_MANUALLY");
      return true;
    }

    /// <summary>
    /// Parent when set, otherwise the panel of the hierarchy parent, or null when neither exists.
    /// </summary>
    public PanelLight ParentAnyWay {
      get {
        if (Parent != null)
          return Parent;
        if (ParentHierar == null) return null;
        if (ParentHierar.Parent == null) return null;
        return ParentHierar.Parent.Light;
      }
    }

    public PanelLight Parent { get; set; }

    /// <summary>
    /// Builds this panel's structure from a template element. A CondiPass attribute matched by the
    /// processor returns false, and the caller leaves the panel out. Fields come from the first
    /// child of each elems/Border: TextBoxFake and RefBoxFake become PanelAtribText, FileNameFake
    /// becomes PanelAtribFilename, DateTimeFake becomes PanelAtribDate. A GridSplittered2 with a
    /// TagName becomes a new child panel; one without is flattened into this panel. Properties and
    /// checkers are read only when the template element has a TagName.
    /// </summary>
    public Boolean loadStructureCuTemplate(XmlNode gsNode1) {
      var xa = gsNode1.Attributes["CondiPass"];
      if (xa != null) {
        if (proc.matchCondiPass(xa.Value))
          return false;
      }
      var tagNameEmpty = false;
      XmlAttribute nn = gsNode1.Attributes["TagName"];
      if (nn == null || String.IsNullOrWhiteSpace(nn.Value)) {
        tagNameEmpty = true;
      } else
        node = gsNode1;

      XmlNodeList xnl3 = gsNode1.SelectNodes("elems/Border");
      foreach (XmlNode xVertical in xnl3) {
        //процссинг атрибутов в панели
        var xVert2 = xVertical.ChildNodes[0];
        foreach (XmlNode gsNode2 in xVert2.ChildNodes) {
          if (gsNode2.NodeType != XmlNodeType.Element) continue;
          if (gsNode2.Name.Equals("TextBoxFake") || gsNode2.Name.Equals("RefBoxFake") || gsNode2.Name.Equals("FileNameFake")) {
            if (!isReferedElement(gsNode2)) {
              if (gsNode2.Name.Equals("FileNameFake")) {
                addAtrib(new PanelAtribFilename(gsNode2, proc));
              } else
                addAtrib(new PanelAtribText(gsNode2, proc));
            }
          }
          if (gsNode2.Name.Equals("DateTimeFake")) {
            if (!isReferedElement(gsNode2))
              addAtrib(new PanelAtribDate(gsNode2, proc));
          }

          if (gsNode2.Name.Equals("GridSplittered2")) {
            var xx = gsNode2.Attributes["TagName"];
            if (xx != null && xx.Value == "СведДох") {
            }
            // Loading the nameless part into this same object keeps its fields and sub-panels
            // here; the nested call sees no TagName, so it neither reads properties nor replaces
            // node.
            if (xx == null || String.IsNullOrWhiteSpace(xx.Value)) {
              //часть панели (например блок "по ставке 9%" в разделе 2) -- обрабатывается независимо во вложенной функции инициализации панели
              loadStructureCuTemplate(gsNode2);
            } else {
              if (!isReferedElement(gsNode2)) {
                var p33 = new PanelLight(proc);
                // A child whose CondiPass matches returns false and is not added.
                var bRet = p33.loadStructureCuTemplate(gsNode2);
                if (bRet)
                  addPanel(p33);//добавление подпанели
              }
            }
          }
        }
      }
      if (!tagNameEmpty) {
        // Reached only for a named template; a nameless one keeps all properties at their
        // defaults.
        tagName = readAtr(gsNode1, "TagName");
        var ph = ParentHierar;
        IsClonable = readAtrBool(gsNode1, "IsClonable");
        IsSelectable = readAtrBool(gsNode1, "IsSelectable");
        Excluded = readAtrBool(gsNode1, "Excluded");
        IsExcludable = readAtrBool(gsNode1, "IsExcludable");
        DependParent = readAtr(gsNode1, "DependParent");
        Pass = readAtrBool(gsNode1, "Pass");
        CondiReq = readAtr(gsNode1, "CondiReq");
        Test = readAtr(gsNode1, "Test");
        Id = readAtr(gsNode1, "Id");
        ZIndex = readAtr(gsNode1, "ZIndex");

        NameRef = readAtr(gsNode1, "NameRef");
        group = readAtr(gsNode1, "group");
        subgroup = readAtr(gsNode1, "subgroup");
        Ref = readAtr(gsNode1, "Ref");
        Required = readAtrBool(gsNode1, "Required");
        Check = readAtr(gsNode1, "CheckFormula");
        IsWriteEvenEmpty = readAtrBool(gsNode1, "IsWriteEvenEmpty");
        IsRadio = readAtrBool(gsNode1, "IsRadio");
        PartName = readAtr(gsNode1, "PartName");
        Params = readAtr(gsNode1, "Params");
        PanelAlter = readAtr(gsNode1, "PanelAlter");
        var ss = readAtr(gsNode1, "MaxCount");
        // MaxCount is parsed as an integer; dupPanels treats 0 as no limit.
        MaxCount = int.Parse(ss);
        IsUploadEmpty = readAtrBool(gsNode1, "IsUploadEmpty");
        if (TagName == "Файл") {

        }
        CondiExcludePath = readAtr(gsNode1, "CondiExcludePath");
        TagNameAtribCondi = readAtr(gsNode1, "TagNameAtribCondi");


        var tt = gsNode1.SelectNodes("checkers/checker");
        if (tt.Count > 0) {
          var suits = new List<string>();
          foreach (XmlNode nn3 in tt) {
            suits.Add(nn3.InnerText);
          }
          // Checker texts are joined with ☺, the same character getPanelCheckers splits on.
          Checkers = String.Join("☺", suits);
        }
        tt = gsNode1.SelectNodes("js/j");
        if (tt.Count > 0) {
          listCheckersJS = new List<ITextBoxChecker>();
          foreach (XmlNode nn3 in tt) {
            // Each js/j text becomes a checker object through AttribFakeGeneric.getTextBoxChecker.
            var ch1 = AttribFakeGeneric.getTextBoxChecker(nn3.InnerText);
            listCheckersJS.Add(ch1);
          }
        }
        tt = gsNode1.SelectNodes("cr/j");
        if (tt.Count > 0) {
          listCondiJS = new List<ITextBoxChecker>();
          foreach (XmlNode nn3 in tt) {
            var ch1 = AttribFakeGeneric.getTextBoxChecker(nn3.InnerText);
            listCondiJS.Add(ch1);
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Adds as attributes all elements with the given name anywhere in the template document whose
    /// Ref equals this panel's NameRef; elements without Ref are skipped.
    /// </summary>
    private void findReferenceAtribs(XmlNode gsNode1, string FakeNodeName) {
      var lst = gsNode1.OwnerDocument.GetElementsByTagName(FakeNodeName);
      foreach (XmlNode node in lst) {
        var nn = node.Attributes["Ref"];
        if (nn == null) continue;
        if (NameRef != nn.Value) {
          continue;
        }
        addAtrib(new PanelAtribText(node, proc));
      }
    }

    /// <summary>
    /// возвращает TRUE, если запись атрибута может быть перенесена в родителя для ссылочной записи RefBoxFake
    /// </summary>
    /// <param name="nodeFake"></param>
    /// <returns></returns>
    private bool isReferedElement(XmlNode nodeFake) {
      // Always false, so the loaders add every field and named grid locally.
      return false;
    }

    private void goDeep(XmlNode n) {
    }

    private bool readAtrBool(XmlNode n, String aName) {
      // Thin wrappers over CommonLib.XmlUtils for reading template attributes.
      return CommonLib.XmlUtils.ReadAttrBool(n, aName);
    }
    private String readAtr(XmlNode n, String aName) {
      return CommonLib.XmlUtils.ReadAttr(n, aName);
    }

    /// <summary>
    /// получение панели (среди собственных панелей) по имени панели -- p сюда должна показывать на имя или *
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public List<PanelLight> getPanelsOwnByTagName(string p) {
      // Exact tag match over direct children, in list order.
      return getPanelsOwnByTagName(p, listPanels);
    }

    /// <summary>
    /// функция для совсем полных путей (с тегом корневой панели) (сделана для утилит и всяческих скриптов) 
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public List<PanelLight> getPanelsByXPathFull(string xp) {
      // Takes a full path, optionally bracketed, resolves it without stopping at excluded panels,
      // and returns every panel sharing the found panel's tag under the same parent: from Parent's
      // children, or from the hierarchy parent's children when the panel has no Parent.
      // getCountOfChildPanels relies on this.
      xp = xp.Trim();
      if (xp.StartsWith("["))
        xp = xp.Trim("[] ".ToCharArray());
      var last = getPanelByXpath(xp, false);
      var p1 = last.Parent;
      if (p1 == null) {
        var htop = last.ParentHierar.Parent;
        var lst1a = htop.listChildHierarhs.Where(a => a.Light.TagName == last.TagName).Select(a => a.Light).ToList();
        return lst1a;
      } else {
        var lst1 = p1.listPanels.Where(a => a.TagName == last.TagName).ToList();
        return lst1;
      }
    }


    /// <summary>
    /// функция для совсем полных путей (с тегом корневой панели) (сделана для утилит и всяческих скриптов) 
    /// ищет в ТОМ ЧИСЛЕ В ТЕМПОРАЛЬНЫХ КЛОНАХ
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public List<PanelLight> getPanelsOwnByTagNameFull(string p) {
      // Strips one character from each end when the text starts with "["; then returns own
      // children with this tag followed by hierarchy siblings with it, so clones held in the
      // hierarchy are included.
      p = p.Trim();
      if (p.StartsWith("["))
        p = p.Substring(1, p.Length - 2);
      var lst1 = getPanelsOwnByTagName(p, listPanels);
      if (ParentHierar != null) {
        foreach (var ph in ParentHierar.listChildHierarhs) {
          if (ph.Light.TagName == p)
            lst1.Add(ph.Light);
        }
      }
      return lst1;
    }

    /// <summary>
    /// Exact, case-sensitive match over the given list; returns an empty list, never null.
    /// </summary>
    public List<PanelLight> getPanelsOwnByTagName(string tagName, List<PanelLight> listPanels1) {
      var lstRet = new List<PanelLight>();
      for (int x = 0; x < listPanels1.Count; x++) {
        if (listPanels1[x].TagName.Equals(tagName))
          lstRet.Add(listPanels1[x]);
      }
      return lstRet;
    }

    /// <summary>
    /// "Tag[n]" picks among same-tag children by the index proc2018_hierar.getInd extracts; without
    /// brackets the first is taken. Returns null when no child has the tag or the index is past the
    /// end.
    /// </summary>
    public PanelLight getPanelOwnByTagName(string p) {
      int xi = 0;
      p = p.Trim();
      if (p.Contains("[")) {
        xi = proc2018_hierar.getInd(p);
        var i = p.IndexOf("[");
        p = p.Substring(0, i);
      }
      var lst1 = getPanelsOwnByTagName(p);
      if (lst1 == null || lst1.Count == 0)
        return null;
      else
        if (xi > lst1.Count - 1)
        return null;
      else
        return lst1[xi];
    }

    /// <summary>
    /// Looks in own children first and falls back to the temporary clones; first match only.
    /// </summary>
    public PanelLight getPanelOwnOrTmpByTagName(string p) {
      var lst1 = getPanelsOwnByTagName(p, listPanels);
      if (lst1 == null || lst1.Count == 0) {/// параллельные листы
        var lst2 = getPanelsOwnByTagName(p, listPanelsTemp);
        if (lst2 == null || lst2.Count == 0) {
          return null;
        } else
          return lst2[0];
      } else
        return lst1[0];
    }

    public List<PanelAtrib> getAllAtribsDeep() {
      return getAllAtribsDeep(false);
    }
    /// <summary>
    /// Own attributes, then each child panel's deep list in child order; with useHierar, the deep
    /// lists of all hierarchy children are appended too, with useHierar carried down.
    /// </summary>
    public List<PanelAtrib> getAllAtribsDeep(bool useHierar) {
      var new1 = new List<PanelAtrib>();
      foreach (var ll in listAtribs)
        new1.Add(ll);
      foreach (var pp1 in listPanels) {
        var l1 = pp1.getAllAtribsDeep(useHierar);
        new1.AddRange(l1);
      }
      if (useHierar && ParentHierar != null) {
        foreach (var ph1 in ParentHierar.listChildHierarhs) {
          var l1 = ph1.Light.getAllAtribsDeep(true);
          new1.AddRange(l1);
        }
      }
      return new1;
    }
    /// <summary>
    /// Like getAllAtribsDeep, but the whole subtree of an excluded child panel is skipped; own
    /// attributes are always kept, and hierarchy children are not filtered.
    /// </summary>
    public List<PanelAtrib> getAllAtribsDeepFromOnlyIncluded(bool useHierar) {
      var new1 = new List<PanelAtrib>();
      foreach (var ll in listAtribs)
        new1.Add(ll);
      foreach (var pp1 in listPanels) {
        if (pp1.Excluded) continue;
        var l1 = pp1.getAllAtribsDeepFromOnlyIncluded(useHierar);
        new1.AddRange(l1);
      }
      if (useHierar && ParentHierar != null) {
        foreach (var ph1 in ParentHierar.listChildHierarhs) {
          var l1 = ph1.Light.getAllAtribsDeepFromOnlyIncluded(true);
          new1.AddRange(l1);
        }
      }
      return new1;
    }

    /// <summary>
    /// раньше:собственные панели считаются обдуманно мертвыми и как бы не обрабатываются в тестах
    /// теперь уже обрабатываются, потому что информацию нужно маркировать
    /// </summary>
    private void procAtribs() {
    }

    /// <summary>
    /// Runs each attribute's own check. Invisible attributes, attributes with no parent list, and
    /// attributes under any invisible or excluded ancestor are skipped; the rest add their errors
    /// to the result.
    /// </summary>
    public List<PanelError> check(bool onlyCalc) {
      var cnt = 0;
      var errors = new List<PanelError>();
      var lstAtribs = getAllAtribsDeep();
      var lstt = new List<string>();
      foreach (var a in lstAtribs) {
        var s = a.Descr;
        if (a.Invisible) continue;
        var lstParents = a.getAllParents();
        if (lstParents == null) { //карантин разделов по титулу
          cnt++;
          lstt.Add(a.TagName);
          continue;
        }
        var bExcluded = false;
        foreach (var pp in lstParents) {
          if (!pp.Visible) {
            bExcluded = true;
            break;
          }
          if (pp.Excluded) {
            bExcluded = true;
            break;
          }
        }
        if (bExcluded) continue;
        if (a.TagName == "НомДок" && !onlyCalc) {

        }
        var err1 = a.check(onlyCalc, this);
        if (err1 == null || err1.Count == 0) continue;
        errors.AddRange(err1);
      }

      return errors;
    }
    /// <summary>
    /// проставляет на проверку все открытые формулы для открытых панелей
    /// </summary>
    /// <returns>идет по всем атрибутам, для тех, которые имеют свойство Check != null, проставляет в новый атрибут OpenFormula, который не сериализуется, открытый текст формулы -- с подставленными значениями для каждого пути в формуле</returns>
    public List<CheckKeeper> getOpenCheck(Engine engine, string prev, out List<PanelError> errors) {
      // Collects check formulas in opened form, with values substituted for paths, together with
      // errors met while opening them. First every deep attribute that has Check, listCheckers or
      // JS checkers and no excluded ancestor; then every descendant panel and this panel, for
      // conditional-requirement and panel checks.
      var lstAtribs = getAllAtribsDeep();
      var lstp = getAllPanelsDeep();
      lstp.Add(this);
      var tag1 = TagName;
      List<CheckKeeper> l2 = new List<CheckKeeper>();
      errors = new List<PanelError>();
      foreach (var a in lstAtribs) {
        if (a.TagName == "T1R5C2") {

        }
        if (String.IsNullOrWhiteSpace(a.Check) && a.listCheckers == null && (a.listCheckersJS == null || a.listCheckersJS.Count == 0))
          continue;
        if (hasGrayParents(a)) {
          continue;
        }
        var lstSuits = getChecksFromAtrib(a);

        foreach (var check in lstSuits) {
          var check1 = check;
          // !CODE_INNER checks are passed on verbatim with the inner code type and are not opened.
          if (check1.StartsWith("!CODE_INNER")) {
            l2.Add(new CheckKeeper { CondiReq = a, formula = check1, codeType = CodeType.inner });
            continue;
          }
          // A whole-formula "#name#" macro is replaced from mapJava; when the processor handles
          // custom macros itself, the check is skipped here entirely. An unknown name yields an
          // error instead of a check.
          if (check1.StartsWith("#") && check1.EndsWith("#")) {
            if ((proc as proc2018_hierar).IsCustomMacrosProcessing)//обработка макросов обработчиком кастомного обработчика
              continue;
            var err1 = resolveMacro(proc as proc2018_hierar, "#", a, out bool xxb, ref check1);
            if (err1 != null) {
              errors.Add(err1);
              continue;
            }
          }
          // "?name?" macros resolve the same way, and their year placeholder uses "?" as
          // delimiter.
          if (check1.StartsWith("?") && check1.EndsWith("?")) {
            var err1 = resolveMacro(proc as proc2018_hierar, "?", a, out bool xxb, ref check1);
            if (err1 != null) {
              errors.Add(err1);
              continue;
            }
          }

          if (check1.Contains("должно быть больше или равно строке 151")) {

          }
          // A fresh CalcedUni per formula; its OpenFormula becomes the check, or its error is
          // recorded.
          var cu = new CalcedUni(proc.getAbn());
          if (check1.Contains("СЗВ-СТАЖ:ЗЛ\\СЗВ-СТАЖ:СНИЛС\\@attr1]")) {

          }
          var err = cu.getOpenFormula(proc as IProc2018, a, check1, this, CalcType2018.check);
          if (check1.Contains("экстра")) {

          }
          if (err != null) {
            errors.Add(err);
          } else
            l2.Add(new CheckKeeper { CondiReq = a, formula = cu.OpenFormula });
        }

        if (a.listCheckersJS != null) {
          foreach (var ch in a.listCheckersJS) {
            try {
              var formula = ch.formula;
              if (String.IsNullOrWhiteSpace(formula))
                continue;
              if (formula.StartsWith("#") && formula.EndsWith("#")) {
                var err1 = resolveMacro(proc as proc2018_hierar, "#", a, out bool xxb, ref formula);
                if (err1 != null) {
                  errors.Add(err1);
                  continue;
                }
              }
              if (a.IsNotEmpty) {

              }
              if (formula.Contains("/*newjs*/")) {
                l2.Add(new CheckKeeper { CondiReq = a, formula = formula, codeType = CodeType.js });
              } else {
                var cu = new CalcedUni(proc.getAbn(), true);
                var err = cu.getOpenFormula(proc as IProc2018, a, formula, this, CalcType2018.check);
                if (err != null) {
                  errors.Add(err);
                  continue;
                }
                l2.Add(new CheckKeeper { CondiReq = a, formula = cu.OpenFormula, codeType = CodeType.js });
              }
            } catch (Exception e) {
              var err = new PanelError(e.Message);
              errors.Add(err);
            }
          }
        }
      }
      if(TagName== "СведВидОпер") {

      }
      foreach (var pan in lstp) {
        if (pan.TagName == "ИдОбъект") {
          var b = pan.CondiReqNeed;
        }
        /////если обязательная панель (с PanelAlter) не заполнена, то ее считывание напрямую с целью проверки
        if (!String.IsNullOrWhiteSpace(pan.PanelAlter) && pan.Excluded && pan.CondiReqNeed && pan.Params != null && !pan.Params.Contains(CONDI_REC_ONLY_IF_INCLUDED)) {
          bool isjs;
          var str = CalcedItem2.getCheckDescr1(pan.CondiReq, out isjs);
          l2.Add(new CheckKeeper { CondiReq = pan, formula = "1==2 /*==должен быть включен (" + str + ")==*/" });
        }
        // The same always-failing check is added for an excluded grouped panel that still needs
        // filling, with the generic "Неверное значение" description replaced by "по условию"; a
        // panel meeting both conditions gets two such checks.
        var cri = pan.Params != null && pan.Params.Contains(CONDI_REC_ONLY_IF_INCLUDED);
        if (pan.Excluded && pan.CondiReqNeed && !String.IsNullOrWhiteSpace(pan.group) && !cri) {
          bool isjs;
          var str = getCondiReq(pan, out isjs);
          bool isjs1;
          var str1 = CalcedItem2.getCheckDescr1(str, out isjs1);
          if (str1 == "Неверное значение") {
            str1 = "по условию";
          }
          l2.Add(new CheckKeeper { CondiReq = pan, formula = "1==2 /*==должен быть включен (" + str1 + ")==*/" });
        }
        // JS checkers on panels are used only while the panel is included.
        if (!pan.Excluded && pan.listCheckersJS != null) {
          foreach (var ch1 in pan.listCheckersJS) {
            var frm = ch1.formula;
            if (frm.StartsWith("#") && frm.EndsWith("#")) {
              var err = resolveMacro(proc as proc2018_hierar, "#", pan, out bool xxb, ref frm);
              if (err != null) {
                errors.Add(err);
                continue;
              }
            }
            if (frm.Contains("/*newjs*/")) {
              l2.Add(new CheckKeeper { CondiReq = pan, formula = frm, codeType = CodeType.js });
            } else {
              var cu = new CalcedUni(proc.getAbn(), true);
              var err = cu.getOpenFormula(proc as IProc2018, pan, frm, this, CalcType2018.check);
              if (err != null) {
                errors.Add(err);
              } else
                l2.Add(new CheckKeeper { CondiReq = pan, formula = cu.OpenFormula, codeType = CodeType.js });
            }
          }
        }

        // Panels with neither Check nor Checkers contribute nothing further.
        if (String.IsNullOrWhiteSpace(pan.Check) && String.IsNullOrWhiteSpace(pan.Checkers))
          continue;
        var lstSuits = getPanelCheckers(pan);

        foreach (var ch in lstSuits) {
          if (ch.StartsWith("!CODE_INNER")) {
            l2.Add(new CheckKeeper { CondiReq = pan, formula = ch, codeType = CodeType.inner });
            continue;
          }
          var cu = new CalcedUni(proc.getAbn());
          var err = cu.getOpenFormula(proc as IProc2018, pan, ch, this, CalcType2018.check);
          if (err != null) {
            errors.Add(err);
          } else
            l2.Add(new CheckKeeper { CondiReq = pan, formula = cu.OpenFormula });
        }

      }
      return l2;
    }

    /// <summary>
    /// Replaces a whole-formula macro: the first and last characters are stripped to get the key. A
    /// known key puts mapJava's text in check1; when that text contains the delimiter, nested
    /// "#key#" macros (always with # delimiters) are expanded one at a time until none is left,
    /// then a delimiter-wrapped custom:year placeholder is replaced by YearFromTitle. Example:
    /// "#A#" with A = "x&gt;#B#" and B = "0" gives "x&gt;0". An unknown key returns an error and
    /// leaves check1 unchanged.
    /// </summary>
    public static PanelError resolveMacro(WpfFormsLib.forms.proc2018_hierar pr, string sharper, ICondiReq atrib1, out bool hasInner, ref string check1) {
      hasInner = false;
      var qq = check1.Substring(1, check1.Length - 2);
      if (pr.mapJava.ContainsKey(qq)) {
        check1 = pr.mapJava[qq];
        if (check1.Contains(sharper)) {
          hasInner = true;
          string qq1;
          var tt = isContainMacros(pr, check1, out qq1);
          while (tt) {
            var ww1 = pr.mapJava[qq1];
            check1 = check1.Replace("#" + qq1 + "#", ww1);
            tt = isContainMacros(pr, check1, out qq1);
          }
          if (check1.Contains(sharper)) {
            var janAct = sharper + "custom:year" + sharper;
            if (check1.Contains(janAct)) {
              check1 = check1.Replace(janAct, pr.YearFromTitle);
            }
          }
        }
        return null;
      } else {
        PanelError err = getPanelErrorBadJavaLink(atrib1, qq, "Check");
        return err;
      }
    }

    /// <summary>
    /// Returns the first mapJava key, in dictionary enumeration order, whose "#key#" occurs in the
    /// text.
    /// </summary>
    public static bool isContainMacros(proc2018_hierar pr, string check1, out string retMacro) {
      retMacro = null;
      var mp = pr.mapJava;
      foreach (var kk in mp) {
        var s99 = "#" + kk.Key + "#";
        if (check1.Contains(s99)) {
          retMacro = kk.Key;
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Panel Check first, then each non-blank ☺-separated entry of Checkers.
    /// </summary>
    private string[] getPanelCheckers(PanelLight pan) {
      var lstRet = new List<string>();
      if (!String.IsNullOrWhiteSpace(pan.Check))
        lstRet.Add(pan.Check);
      if (pan.Checkers != null) {
        var lstStr = pan.Checkers.Split('☺');
        foreach (var ch in lstStr) {
          if (String.IsNullOrWhiteSpace(ch)) {
            continue;
          }
          lstRet.Add(ch);
        }
      }
      return lstRet.ToArray();
    }

    /// <summary>
    /// An attribute with no parent list, or with any excluded panel in it, counts as gray, and its
    /// checks are skipped.
    /// </summary>
    private static bool hasGrayParents(PanelAtrib atrib1) {
      if (atrib1.Value == "aaaa") {

      }
      var parents = atrib1.getAllParents();
      if (parents == null) return true;

      for (int oo = 0; oo < parents.Count; oo++) {
        if (parents[oo].Excluded) return true;
      }
      return false;
    }

    /// <summary>
    /// True when any panel up the Parent chain is excluded.
    /// </summary>
    public static bool hasGrayParents2(ICondiReq cr) {
      var p1 = getGrayParent(cr);
      return p1 != null;
    }
    /// <summary>
    /// Walks up from the item's own panel through Parent links and returns the nearest excluded
    /// one, or null; ParentHierar is not followed.
    /// </summary>
    public static PanelLight getGrayParent(ICondiReq cr) {
      for (PanelLight pp1 = cr.Parent; pp1 != null; pp1 = pp1.Parent) {
        if (pp1.Excluded) {
          return pp1;
        }
      }
      return null;
    }

    /// <summary>
    /// Attribute Check first, then the non-blank formulas of listCheckers; JS checkers are handled
    /// separately.
    /// </summary>
    private List<string> getChecksFromAtrib(PanelAtrib atrib1) {
      var lstRet = new List<string>();
      if (!String.IsNullOrWhiteSpace(atrib1.Check))
        lstRet.Add(atrib1.Check);
      if (atrib1.listCheckers != null) {
        foreach (var ch in atrib1.listCheckers) {
          if (String.IsNullOrWhiteSpace(ch.formula)) {
            continue;
          }
          lstRet.Add(ch.formula);
        }
      }
      return lstRet;
    }

    /// <summary>
    /// Opens conditional-requirement formulas for attributes, then for panels. An attribute's
    /// formula comes from getCondiReq, and a whole-formula "#key#" macro is looked up in mapJava or
    /// reported as an error. Success resets Required to false, stores the opened text in
    /// FormulaOpenCR and wraps the attribute; an exception while opening is rethrown with the
    /// formula and attribute name.
    /// </summary>
    public List<CondiReqWrapper> getOpenCondiReqPanelsAndAtribs(out List<PanelError> errors) {
      var lstAtribs = getAllAtribsDeep();
      var tg = TagName;
      var lstWrap = new List<CondiReqWrapper>();
      errors = new List<PanelError>();

      foreach (var a in lstAtribs) {
        if (String.IsNullOrWhiteSpace(a.CondiReq) && (a.listCondiJS == null || a.listCondiJS.Count == 0)) {
          continue;
        }
        var cr = getCondiReq(a, out bool isJS);
        if (String.IsNullOrWhiteSpace(cr)) {
          continue;
        }
        if (cr.StartsWith("#") && cr.EndsWith("#")) {
          var k = cr.Substring(1, cr.Length - 2);
          if ((proc as proc2018_hierar).mapJava.ContainsKey(k)) {
            cr = (proc as proc2018_hierar).mapJava[k];
          } else {
            var err = getPanelErrorBadJavaLink(a, k, "CondiReq");
            errors.Add(err);
            continue;
          }
        }
        var cu = new CalcedUni(proc.getAbn(), isJS);
        PanelError err1;
        try {
          err1 = cu.getOpenFormula(proc as IProc2018, a, cr, this, CalcType2018.condi);
        } catch (Exception e) {
          throw new Exception($"ошибка в CondiReq ({cr}) атрибута [{a.TagName}]", e);
        }

        if (err1 != null) {
          errors.Add(err1);
        } else {
          a.Required = false;
          a.FormulaOpenCR = cu.OpenFormula;
          var cw44 = new CondiReqWrapper(a, isJS);
          lstWrap.Add(cw44);
        }

      }
      if(TagName == "ДохРасчНал") {
        bool xx = Excluded;
      }
      var lstPan = new List<PanelLight>();
      // Descendant panels are examined only when this panel has some text; this panel itself
      // always is.
      if (!IsEmptyText) {
        ///проблема в БО -- пропадает один столбец когда значение пустое, поэтому добавлено такое выражение
        lstPan = getAllPanelsDeep();
      }
      lstPan.Add(this);
      foreach (var pan in lstPan) {
        if (String.IsNullOrWhiteSpace(pan.CondiReq) && (pan.listCondiJS == null || pan.listCondiJS.Count == 0)) {
          continue;
        }
        // Panel formulas are not macro-expanded here; success clears CondiReqNeed and stores the
        // opened text.
        var cu = new CalcedUni(proc.getAbn());
        var cr = getCondiReq(pan, out bool isJS);
        var err1 = cu.getOpenFormula(proc as IProc2018, pan, cr, this, CalcType2018.condi);

        if (err1 != null) {
          errors.Add(err1);
        } else {
          pan.CondiReqNeed = false;
          pan.FormulaOpenCR = cu.OpenFormula;
          var cw44 = new CondiReqWrapper(pan, isJS);
          lstWrap.Add(cw44);
        }

      }
      return lstWrap;
    }

    /// <summary>
    /// The first JS conditional formula wins over CondiReq; isjs tells the caller which one was
    /// used.
    /// </summary>
    public static string getCondiReq(ICondiReq pan1, out bool isjs) {
      if (pan1.listCondiJS != null && pan1.listCondiJS.Count > 0) {
        isjs = true;
        return pan1.listCondiJS[0].formula;
      } else {
        isjs = false;
        return pan1.CondiReq;
      }
    }

    /// <summary>
    /// Builds an error for an unknown macro key that points at the section found by
    /// CalcedUni.getParentLast; pre names the property, Check or CondiReq.
    /// </summary>
    private static PanelError getPanelErrorBadJavaLink(ICondiReq atrib1, string k, String pre) {
      var err = new PanelError();
      var p2 = CalcedUni.getParentLast(atrib1);
      err.RazdelName = p2.DisplayName;
      err.TreeViewItem = p2.ParentTreeViewItem;
      err.Text = pre + ": Атрибут " + atrib1.TagName + ": не найден текст для макроса " + k;
      return err;
    }
    /// <summary>
    /// проставляет на проверку все открытые формулы для открытых панелей
    /// </summary>
    /// <returns>идет по всем атрибутам, для тех, которые имеют свойство Check != null, проставляет в новый атрибут OpenFormula, который не сериализуется, открытый текст формулы -- с подставленными значениями для каждого пути в формуле</returns>
    public List<PanelAtrib> getOpenFormulas(out List<PanelError> errors) {
      // Asks each deep attribute to calculate; errors are collected and that attribute skipped,
      // and attributes producing an opened formula get it in FormulaOpen and are returned.
      var lstAtribs = getAllAtribsDeep();
      var lstRetAtribs = new List<PanelAtrib>();
      errors = new List<PanelError>();

      foreach (var atrib1 in lstAtribs) {
        var err1 = atrib1.calc(proc as IProc2018, this, out string f1, out string calcEx, out string formulaEx);
        if (err1 != null) { 
          errors.Add(err1);
          continue;
        }
        if (f1 != null) {
          atrib1.FormulaOpen = f1;
          lstRetAtribs.Add(atrib1);
        }
      }

      return lstRetAtribs;
    }

    /// <summary>
    /// расчет сумм лежащих непосредственно в форме
    /// </summary>
    /// <returns>текст ошибки</returns>
    public List<PanelError> calc() {
      // Always returns an empty list.
      List<PanelError> errors = new List<PanelError>();
      return errors;
    }

    /// <summary>
    /// возвращает индекс в родителе среди панелей тех же типов
    /// </summary>
    /// <param name="par"></param>
    /// <returns></returns>
    internal int getIndexOfChild(PanelLight par) {
      // Zero-based position of par among children with the same tag, or -1 when par is not a
      // child. Example: children A, B, A2, C where A2 has A's tag give 1 for A2.
      var lst = new List<PanelLight>();
      for (int xx = 0, x = 0; x < listPanels.Count; x++) {
        if (String.IsNullOrWhiteSpace(listPanels[x].TagName)) {
        }
        if (listPanels[x].TagName == par.TagName) {
          if (listPanels[x] == par)
            return xx;
          xx++;
        }
      }
      return -1;
    }

    /// <summary>
    /// сброс памяти от именно вычисляемых полей, то есть только тех, которые проставляются в разделе "Проверка", на вкладке "Выполнить проверки"
    /// вызывается в начале проверки и формирования файла и печати
    /// </summary>
    public void clearCalcedFields() {
      // Empties, across the whole subtree, the attributes whose isNeedToBeClearAtCalc says so.
      var lstAtribs = getAllAtribsDeep();
      foreach (var atrib in lstAtribs) {
        if (atrib.isNeedToBeClearAtCalc())
          atrib.Value = "";
      }
    }

    public PanelAtrib findAtribByXpath(string xpath) {
      var item = findObjectByXpathDeep(xpath);
      var pa = item as PanelAtrib;
      return pa;
    }
    public string findAtribValueByXpath(string xpath) {
      var pa = findAtribByXpath(xpath);
      if (pa == null) return null;
      return pa.Value;
    }
    /// <summary>
    /// Exact runtime type match, derived types excluded, over this panel and its Parent-tree
    /// descendants.
    /// </summary>
    public List<PanelAtrib> getAtribsByType(Type t) {
      var lstRet = new List<PanelAtrib>();
      getAtribsByType1(lstRet, this, t);
      return lstRet;
    }
    private void getAtribsByType1(List<PanelAtrib> res, PanelLight lt, Type t) {
      foreach (var atrib in lt.listAtribs) {
        if (atrib.GetType() == t) {
          res.Add(atrib);
        }
      }
      foreach (var pp in lt.listPanels) {
        getAtribsByType1(res, pp, t);
      }
    }

    public object findObjectByXpathDeep(String xpath) {
      List<String> lst;
      if (xpath.Contains(@"\"))
        lst = new List<string>(xpath.Split('\\'));
      else
        lst = new List<string>(xpath.Split('/'));

      if (lst.Last().Trim().StartsWith("@")) { //ищем атрибут 
        var s3 = lst.Last().Trim().Substring(1);
        if (lst.Count == 1) {
          var pa = getAtribByTagname(s3);
          return pa;
        } else {
          lst.RemoveAt(lst.Count - 1);
          var pp = getPanelByXpath(this, lst);
          if (pp == null) return null;
          var pa = pp.getAtribByTagname(s3);
          return pa;
        }
      } else {
        throw new NotImplementedException("PanelLight.findObjectByXpathDeep() не реализован поиск панели, xpath:[" + xpath + "]");
      }
    }

    /// <summary>
    /// получение сущности по XPATH - это может быть панель или атрибут
    /// </summary>
    /// <param name="s"></param>
    /// <param name="sxml"></param>
    /// <param name="proc"></param>
    /// <returns></returns>
    public object findObjectByXPath(string s, WpfFormsLib.forms.FormProcGeneric proc) {
      // Strips one character from each end of a bracketed path. A path with a separator is
      // resolved deeply; a "/titul" prefix plus the separator after it is cut and the rest
      // resolved from the processor's first panel. A bare "@name" loses its first character and
      // reads an own attribute, while a "$" form throws NotImplementedException.
      s = s.Trim();
      if (s.StartsWith("["))
        s = s.Substring(1, s.Length - 2);
      if (s.Contains("/") || s.Contains(@"\")) {
        if (s.StartsWith("/titul")) {
          s = s.Substring("/titul".Length + 1);
          var pp1 = (proc as IProc2018).getFirstPanel();
          var o1 = pp1.findObjectByXpathDeep(s);
          return o1;
        } else {
          var o1 = findObjectByXpathDeep(s);
          return o1;
        }
      } else {
        if (s.StartsWith("$")) {
          throw new NotImplementedException("не реализован поиск атрибута по вхождению в Descr (через знак $)");
        }
        s = s.Substring(1);
        var pa = getAtribByTagname(s);
        return pa;
      }
    }
    /// <summary>
    /// Strips brackets and the first character, then returns every deep attribute whose Descr
    /// contains the rest.
    /// </summary>
    public List<PanelAtrib> getAtribByDescr(string s) {
      s = s.Trim();
      if (s.StartsWith("["))
        s = s.Substring(1, s.Length - 2);
      s = s.Substring(1);
      var lst = new List<PanelAtrib>();
      var lstAtr = getAllAtribsDeep();
      foreach (var atr in lstAtr) {
        if (atr.Descr != null && atr.Descr.Contains(s))
          lst.Add(atr);
      }
      return lst;
    }

    /// <summary>
    /// Null for no match and for a panel result.
    /// </summary>
    public PanelAtrib findAtrib(string s, WpfFormsLib.forms.FormProcGeneric proc) {
      var o1 = findObjectByXPath(s, proc);
      if (o1 == null)
        return null;
      var pa = o1 as PanelAtrib;
      return pa;
    }
    public String getFullText() {
      return getFullText(true);
    }

    public String getFullText(Boolean passConstantAtribs) {
      return getFullText(passConstantAtribs, false, false);
    }
    public String getFullText(Boolean passConstantAtribs, Boolean pavade) {
      return getFullText(passConstantAtribs, pavade, false);
    }
    /// <summary>
    /// Concatenates values of all deep attributes (own tree only) without separators, so callers
    /// can test the result for "": values "12", "" and "x" give "12x". Read-only fields are skipped
    /// when passConstantAtribs is set, values equal to a non-blank default when passIfValueDefault
    /// is set, and with ignoreGroup a value under an excluded grouped ancestor is left out. A
    /// ReplaceValue switches to getReplacedRight.
    /// </summary>
    public String getFullText(Boolean passConstantAtribs, Boolean passIfValueDefault, Boolean ignoreGroup) {
      var lstAtribs = getAllAtribsDeep();
      var sb = new StringBuilder();
      foreach (var a in lstAtribs) {
        if (passConstantAtribs && isAtribReadOnly(a))
          continue;
        if (passIfValueDefault && a.IsNotEmpty && !String.IsNullOrWhiteSpace(a.ValueDefault) && a.Value == a.ValueDefault) {
          continue;
        }
        var s1 = a.Value;
        if (!String.IsNullOrWhiteSpace(a.ReplaceValue)) {
          s1 = a.getReplacedRight();
        }
        if (ignoreGroup) {
          if (!String.IsNullOrWhiteSpace(s1)) {
            var pr1 = getGrayParent(a);
            if (pr1 != null && !String.IsNullOrWhiteSpace(pr1.group)) {

            } else {
              sb.Append(s1);
            }
          }
        } else {
          sb.Append(s1);
        }
      }
      return sb.ToString();
    }

    public String getFullTextFromOnlyIncluded(Boolean passConstantAtribs) {
      // Same concatenation over included subtrees only; skipping read-only fields is the only
      // filter.
      var lstAtribs = getAllAtribsDeepFromOnlyIncluded(false);
      var sb = new StringBuilder();
      foreach (var a in lstAtribs) {
        if (passConstantAtribs && isAtribReadOnly(a))
          continue;
        var s1 = a.Value;
        if (!String.IsNullOrWhiteSpace(a.ReplaceValue)) {
          s1 = a.getReplacedRight();
        }
        sb.Append(s1);
      }
      return sb.ToString();
    }

    /// <summary>
    /// парсинг XML на панель и загрузка в субпанели и атрибуты
    /// если ini == true -- только при первом конвертировании
    /// </summary>
    /// <param name="nDoc1"></param>
    public void loadFromNode(XmlNode nDoc1) {
      // Loads without initial-load handling and without namespaces.
      loadFromNode(nDoc1, false);
    }
    public void loadFromNode(XmlNode nDoc1, bool ini) {
      loadFromNode(nDoc1, ini, null);
    }

    /// <summary>
    /// pre is passed on as the element prefix, with no namespace manager.
    /// </summary>
    public void loadFromNode(XmlNode nDoc1, bool ini, string pre) {
      loadFromNode(nDoc1, ini, null, pre);
    }

    /// <summary>
    /// Each XML attribute sets the own and the temporary field that getAtribByTagname finds for its
    /// name. Names with no field, such as the TagName_AC_ markers, reach loadOneAtrib's else
    /// branch, where only the panel-level markers act. The nalpualter pair is then filled from the
    /// combined value.
    /// </summary>
    private void loadAtribs(XmlNode nDoc1) {
      foreach (XmlAttribute a in nDoc1.Attributes) {
        if (a.Name == "Признак") {

        }
        var pa = getAtribByTagname(a.Name, listAtribs);
        loadOneAtrib(pa, a, nDoc1);
        pa = getAtribByTagname(a.Name, listAtribsTemp);
        loadOneAtrib(pa, a, nDoc1);
      }
      loadNalPuAlter(nDoc1);
    }
    private void loadNalPuAlter(XmlNode nDoc1) {
      // Inverse of setNalPuAlter: the last own nalpualter1 and nalpualter2 fields are taken, and
      // the XML attribute named by the first one's Id minus 12 characters is read. A leading "-"
      // sends the rest to the second field ("-150" gives "150"); otherwise the value goes to the
      // first. Skipped in database load and cloning.
      if (proc.IsDatabaseSaveLoad || (proc is proc2018_hierar && (proc as proc2018_hierar).isCloning))
        return;
      PanelAtrib pa1 = null;
      PanelAtrib pa2 = null;
      for (int x = 0; x < listAtribs.Count; x++) {
        if (listAtribs[x].Id != null && listAtribs[x].Id.StartsWith("nalpualter1")) {
          pa1 = listAtribs[x];
        }
        if (listAtribs[x].Id != null && listAtribs[x].Id.StartsWith("nalpualter2")) {
          pa2 = listAtribs[x];
        }
      }
      if (pa1 == null || pa2 == null) return;
      var sbef = pa1.Id.Substring("nalpualter2_".Length);
      var attrbef = nDoc1.Attributes[sbef];
      if (attrbef == null) return;
      var s27 = attrbef.Value.Trim();
      if (s27.StartsWith("-"))
        pa2.Value = s27.Substring(1);
      else
        pa1.Value = s27;
    }

    private void loadOneAtrib(PanelAtrib pa, XmlAttribute a, XmlNode nDoc1) {
      if (pa != null) {
        if (!String.IsNullOrWhiteSpace(pa.Chain)) {
          var sdel = pa.Chain.Trim()[0];
          var str1 = pa.Chain.Trim().Substring(1);
          var lstt2 = a.Value.Split(sdel);
          pa.Value = lstt2[0];
          var pa2 = (proc as proc2018_hierar).getAtribFromFormula(str1, pa);
          if (lstt2.Length > 1) {
            if (lstt2.Length == 2) {
              pa2.Value = lstt2[1];
            } else {
              var l1 = new List<string>(lstt2);
              l1.RemoveAt(0);
              var stt2 = String.Join(sdel.ToString(), l1);
              pa2.Value = stt2;
            }
          }

        } else {
          pa.Value = a.Value;
        }

        var attrName = a.Name + "_AC_";
        var attr1 = nDoc1.Attributes[attrName];
        if (attr1 != null) {
          var result = Boolean.Parse(attr1.Value);
          pa.AC = result;

        }
        var attrExtra = a.Name + "__ATREXTRA__";
        var pl = nDoc1.Attributes[attrExtra];
        if (pl != null) {
          pa.setExtraData(pl.Value);
        }
        var attrReq = a.Name + "__REQINFO__";
        attr1 = nDoc1.Attributes[attrReq];
        if (attr1 != null) {
          pa.Required = true;
        }
      } else {
        if (a.Name == EXCL) {
          bool b;
          if (Boolean.TryParse(a.Value, out b)) {
            this.Excluded = b;
          }
        }
        if (a.Name == CONDI_REQ_NEED) {
          bool b;
          if (Boolean.TryParse(a.Value, out b))
            CondiReqNeed = b;
        }
        if (a.Name == Z_IND) {
          ZIndex = a.Value;
        }
      }
    }
    /// <summary>
    /// Loads a panel made of one inner-text field: the unprefixed markers apply to that field, and
    /// its value is the element's single text or whitespace child, or "" for an empty element. Any
    /// other content throws NotImplementedException.
    /// </summary>
    private void loadInner(XmlNode nDoc1) {
      if (nDoc1.Attributes[EXCL] != null) {
        bool b;
        if (Boolean.TryParse(nDoc1.Attributes[EXCL].Value, out b)) {
          this.Excluded = b;
        }
      }
      var attr1 = nDoc1.Attributes["_AC_"];
      if (attr1 != null) {
        var result = Boolean.Parse(attr1.Value);
        listAtribs[0].AC = result;
      }
      var attr2 = nDoc1.Attributes["__REQINFO__"];
      if (attr2 != null) {
        if (listAtribs[0].TagName == "УТ2:Фамилия") {
        }
        listAtribs[0].Required = true;
      }
      var pl = nDoc1.Attributes["__ATREXTRA__"];
      if (pl != null) {
        listAtribs[0].setExtraData(pl.Value);
      }

      if (nDoc1.ChildNodes.Count == 1 && (nDoc1.ChildNodes[0].NodeType == XmlNodeType.Text || nDoc1.ChildNodes[0].NodeType == XmlNodeType.Whitespace)) {
        listAtribs[0].Value = nDoc1.ChildNodes[0].InnerText;
      } else if (nDoc1.ChildNodes.Count == 0) {
        listAtribs[0].Value = "";
      } else
        throw new NotImplementedException();
    }

    /// <summary>
    /// For each panel in the list, counts matching XML children using the prefixed path; if none
    /// match and the panel has TagNameAtribCondi, the alternative name (its last token) is counted
    /// instead. The first count recorded for a tag is kept, so own panels win over temporary ones.
    /// </summary>
    private void getSubPanelsCount(XmlNode nDoc1, XmlNamespaceManager nsm, Dictionary<string, int> mapCnt, List<PanelLight> listTemp, bool isOwn, string pre) {

      foreach (var ll in listTemp) {
        var path = getPathWithPrefix(ll.TagName, pre);
        XmlNodeList xl;
        if (nsm == null) {
          xl = nDoc1.SelectNodes(path);
        } else {
          xl = nDoc1.SelectNodes(path, nsm);
        }
        if (xl.Count == 0 && !String.IsNullOrWhiteSpace(ll.TagNameAtribCondi)) {
          var sarr = ll.TagNameAtribCondi.Split(' ');
          if (sarr[1] == "LEN") {
            xl = nDoc1.SelectNodes(sarr.Last());
          } else
            throw new NotImplementedException();
        }
        if (mapCnt.ContainsKey(ll.TagName)) {
        } else mapCnt.Add(ll.TagName, xl.Count);
      }
    }

    /// <summary>
    /// Fills the panel from a data element, recursively. It takes the Z order from __Z-INDEX__,
    /// then loads a single inner-text field through loadInner, or else reads attributes and then
    /// either gives the INNER_TEXT field the whole InnerText or counts child elements, duplicates
    /// panels to match, and loads each child panel from its element in order. Outside database
    /// loads, radio panels and PanelAlter or group choices are then re-derived from which panels
    /// have text.
    /// </summary>
    public void loadFromNode(XmlNode nDoc1, bool initial, XmlNamespaceManager nsm, String prefix) { //метод рекурсивный

      // A null node, such as a position past the end of an XmlNodeList, leaves the panel
      // unchanged.
      if (nDoc1 == null) return;
      var tg = this.TagName;
      var xattr1 = nDoc1.Attributes[Z_IND];
      if (xattr1 != null && !String.IsNullOrWhiteSpace(xattr1.Value)) {
        ZIndex = xattr1.Value;
      }

      if (listAtribs.Count == 1 && listAtribs[0].IsInnerText) {
        loadInner(nDoc1);
      } else {
        loadAtribs(nDoc1);
        ////контроль полноценного считывания строки с обычной панели или сложной
        var custAtr = getAtribWithCustomInnerText();
        if (custAtr != null) {
          custAtr.Value = nDoc1.InnerText;
        } else {
          var mapCnt = new Dictionary<string, int>();
          getSubPanelsCount(nDoc1, nsm, mapCnt, listPanels, true, prefix);
          getSubPanelsCount(nDoc1, nsm, mapCnt, listPanelsTemp, false, prefix);
          // Inner-wrap fields count as one element each unless a child panel already claims the
          // tag.
          foreach (var kk in listAtribs) {
            if (kk.IsInnerWrap && !mapCnt.ContainsKey(kk.TagName)) {
              mapCnt.Add(kk.TagName, 1);
            }
          }
          // A count of 1 needs only the existing panel, a count above 1 adds copies through
          // dupPanels, and a count of 0 leaves the panel in place and unloaded.
          foreach (var kk in mapCnt) {
            if (kk.Value == 0) {
              //бывает что панель была заполнена, и известна, что их несколько, но пустая панель все равно нужна
            } else if (kk.Value == 1) {
              continue;
            } else
              dupPanels(kk.Key, kk.Value, initial);
          }

          var l2 = listPanels;
          if (listPanelsTemp.Count > 0) {
          }
          if (TagName == "СЗВ-СТАЖ:ФИО") {

          }
          foreach (var kk in mapCnt) {
            if (kk.Value == 0) {
              continue;
            }
            XmlNodeList xl;
            var path = getPathWithPrefix(kk.Key, prefix);
            if (nsm == null)
              xl = nDoc1.SelectNodes(path);
            else
              xl = nDoc1.SelectNodes(path, nsm);
            var lstTemp = getPanelsOwnByTagName(kk.Key, listPanels);
            if (xl.Count == 0 && lstTemp.Count > 0 && !String.IsNullOrWhiteSpace(lstTemp[0].TagNameAtribCondi)) {
              xl = nDoc1.SelectNodes(lstTemp[0].TagNameAtribCondi.Split(' ').Last());
            }
            // Same-tag panels get consecutive ZIndex values starting from the first one's value:
            // base 30 and three elements give 30, 31, 32. When there are more panels than
            // elements, the XmlNodeList indexer returns null and those panels keep their data,
            // though their ZIndex is still renumbered.
            var _zi = 0;
            if (lstTemp.Count > 0 && !String.IsNullOrWhiteSpace(lstTemp[0].ZIndex)) {
              _zi = int.Parse(lstTemp[0].ZIndex);
            }
            if (lstTemp.Count == 16) {
            }
            for (int x = 0; x < lstTemp.Count; x++) {
              if (xl[x] == null) { 
              }
              lstTemp[x].ZIndex = (_zi + x) + "";
              lstTemp[x].loadFromNode(xl[x], initial, nsm, prefix);
            }
            // Temporary clones for the tag load from the same node list by position.
            lstTemp = getPanelsOwnByTagName(kk.Key, listPanelsTemp);
            for (int x = 0; x < lstTemp.Count; x++) {
              lstTemp[x].loadFromNode(xl[x], initial, nsm, prefix);
            }
            // An inner-wrap field takes the text of the first matching element. Outside database
            // loads, ReplaceValue "a|b" is undone, so text b, or empty text when b is empty,
            // becomes a. Its _AC_ and __REQINFO__ markers are read from that element.
            var pa1 = getAtribWithInnerWrapByTagname(kk.Key);
            if (pa1 != null && xl.Count > 0) {
              var xl1 = xl[0];
              if(xl1 == null) {

              }
              var sti = xl1.InnerText;
              if (!proc.IsDatabaseSaveLoad && !String.IsNullOrWhiteSpace(pa1.ReplaceValue)) {
                var xi = pa1.ReplaceValue.Split('|');
                if (xi[1].Length == 0 && String.IsNullOrEmpty(sti)) {
                  sti = xi[0];
                } else if (xi[1] == sti)
                  sti = xi[0];
              }
              pa1.Value = sti;
              var attr1 = xl1.Attributes["_AC_"];
              if (attr1 != null) {
                pa1.AC = Boolean.Parse(attr1.Value);
              }
              var attr3 = xl1.Attributes["__REQINFO__"];
              if (attr3 != null) {
                pa1.Required = true;
              }
            }
          }
          if (TagName == "СведПродФЛ") {
            bool a = Excluded;
          }
          if (!proc.IsDatabaseSaveLoad) {
            var bCloning = proc is proc2018_hierar && (proc as proc2018_hierar).isCloning;
            // Radio panels: when any of them has writable non-default text, each is excluded
            // exactly when its own text is empty; when all are empty, their flags are left alone.
            if (!bCloning) {///НЕ клон
              ///проверка включения/выключения радиокнопок
              var rads = new List<PanelLight>();
              var allEmpty = true;
              foreach (var l in listPanels) {
                if (l.IsRadio || l.IsRadio2) {
                  rads.Add(l);
                  var st = l.getFullText(true, true);
                  if (!String.IsNullOrEmpty(st)) {
                    allEmpty = false;
                  }
                }
              }
              if (allEmpty) {
              } else {
                foreach (var ll in rads) {
                  var st = ll.getFullText(true, true);
                  ll.Excluded = String.IsNullOrEmpty(st);
                }
              }
            }

            var pproc = proc as proc2018_hierar;
            if (pproc != null) {
              if (!(proc as proc2018_hierar).isCloning) {
                //запуск для ПриложПер и разделов приложения, параллельых листам
                var ok = pproc.checkPanelAlter(this);
                // When the processor's PanelAlter handling returns false, the local pair and group
                // rules below decide which children are excluded.
                if (!ok) {
                  var p1 = this;
                  checkPanelAlter();
                  checkPanelAlterGroup();
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// First own field whose Descr has INNER_TEXT, or null.
    /// </summary>
    PanelAtrib getAtribWithCustomInnerText() {
      var lst = listAtribs.Where(x => x.isDescrContains("INNER_TEXT")).ToList();
      if (lst.Count > 0)
        return lst[0];
      return null;
    }

    /// <summary>
    /// For each group of direct children, all members are excluded; then the first with text
    /// (getFullText) is included, together with every member sharing its non-blank subgroup; if
    /// none has text, the first member is included. Example: members A, B, C with text only in B,
    /// and C in B's subgroup, leave A excluded and B and C included.
    /// </summary>
    void checkPanelAlterGroup() {

      var dic = new Dictionary<String, List<PanelLight>>();
      foreach (var pl in listPanels) {
        if (!String.IsNullOrWhiteSpace(pl.group)) {
          if (dic.ContainsKey(pl.group)) {
            dic[pl.group].Add(pl);
          } else {
            var lstgr = new List<PanelLight>();
            dic.Add(pl.group, lstgr);
            lstgr.Add(pl);
          }
        }
      }
      foreach (var kk in dic) {
        var lst1 = kk.Value;
        foreach (var pl in lst1) {
          pl.Excluded = true;
        }
        var b10 = false;
        foreach (var pl in lst1) {
          var s1 = pl.getFullText();
          if (!String.IsNullOrEmpty(s1)) {
            pl.Excluded = false;
            b10 = true;
            if (!String.IsNullOrWhiteSpace(pl.subgroup)) {
              foreach (var pl2 in lst1) {
                if (pl2 != pl && pl2.subgroup == pl.subgroup) {
                  pl2.Excluded = false;
                }
              }
            }
            break;
          }
        }
        if (!b10) {
          lst1[0].Excluded = false;
        }
      }
    }

    /// <summary>
    /// Takes the first two direct children that have PanelAlter; when exactly one of them has text
    /// it is included and the other excluded, otherwise their flags stay.
    /// </summary>
    void checkPanelAlter() {

      PanelLight panel1 = null;
      PanelLight panel2 = null;
      var i = 0;
      foreach (var p in listPanels) {
        if (!String.IsNullOrWhiteSpace(p.PanelAlter)) {
          if (i == 0) {
            panel1 = p;
            i++;
            continue;
          }
          if (i == 1) {
            panel2 = p;
            i++;
          }
        }
      }
      if (panel1 != null && panel2 != null) {
        var s1 = panel1.getFullText();
        var s2 = panel2.getFullText();
        if (!String.IsNullOrEmpty(s1) && String.IsNullOrEmpty(s2)) {
          panel1.Excluded = false;
          panel2.Excluded = true;
        }
        if (!String.IsNullOrEmpty(s2) && String.IsNullOrEmpty(s1)) {
          panel2.Excluded = false;
          panel1.Excluded = true;
        }
      }
    }
    /// <summary>
    /// Adds the prefix to every slash-separated segment without a colon: "A/x:B" with prefix "p"
    /// becomes "p:A/x:B". A null prefix returns the path unchanged.
    /// </summary>
    private string getPathWithPrefix(string s, string pre) {
      if (pre == null)
        return s;
      var sarr = s.Split('/');
      var i = 0;
      while (i < sarr.Length) {
        if (sarr[i].Trim().Contains(":")) { ///атрибут

        } else
          sarr[i] = pre + ":" + sarr[i].Trim();
        i++;
      }

      return String.Join("/", sarr);
    }

    /// <summary>
    /// Own field with this tag, returned only if it is inner-wrap.
    /// </summary>
    private PanelAtrib getAtribWithInnerWrapByTagname(string p) {
      var pa = getAtribByTagname(p);
      if (pa != null && pa.IsInnerWrap) return pa;
      return null;
    }

    /// <summary>
    /// Adds cnt-1 copies of the panel with this tag, so there is one panel per element, capped so
    /// the total is at most MaxCount when MaxCount is not 0. Example: cnt 5 and MaxCount 3 give 2
    /// copies. Copies are built from the template node, so they start empty until loadFromNode
    /// fills them; a copy without Ref is added here, and one with Ref goes to the source panel's
    /// parent and, on an initial load, into listPanelsTemp.
    /// </summary>
    private void dupPanels(string tagName, int cnt, bool ini) {
      PanelLight p11 = getPanelOwnOrTmpByTagName(tagName);
      var cnt0 = cnt - 1;
      if (p11.MaxCount != 0 && cnt0 > p11.MaxCount - 1) cnt0 = p11.MaxCount - 1;
      for (var x = 0; x < cnt0; x++) {
        var p12 = new PanelLight(proc);
        var xnode777 = p11.getCUnode();
        p12.loadStructureCuTemplate(xnode777);
        if (String.IsNullOrWhiteSpace(p12.Ref)) {
          addPanel(p12);
        } else {
          p11.Parent.addPanel(p12);
          if (ini) listPanelsTemp.Add(p12);
        }
      }
      return;
    }

    /// <summary>
    /// Null for panels built from a nameless template.
    /// </summary>
    public XmlNode getCUnode() {
      return node;
    }

    internal void setCUnode(XmlNode xmlNode) {
      this.node = xmlNode;
    }

    /// <summary>
    /// равняется true, если был перегружен дочерний ИП
    /// </summary>
    public bool AutoActive { get { return aa; } set { if (TagName == "Раздел1") { } aa = value; } }

    /// <summary>
    /// Backing field for AutoActive; runThruPanels recomputes it before every serialization.
    /// </summary>
    private bool aa = false;

    public Boolean Visible { get; set; }

    /// <summary>
    /// The value "a" makes setDependActivity switch the panel on whenever its parent is active.
    /// </summary>
    public string DependParent { get; set; }

    /// <summary>
    /// пропустить в формировании файла
    /// </summary>
    public Boolean Pass { get; set; }

    /// <summary>
    /// PRINT -- панель наполняется для печати, а не для формирования файла
    /// </summary>
    public string Test { get; set; }

    /// <summary>
    /// Drops the first and last characters of the trimmed text (the brackets) and splits on
    /// slashes.
    /// </summary>
    public object findValueByLink(string sub, WpfFormsLib.forms.FormProcGeneric proc) {
      sub = sub.Trim().Substring(1, sub.Length - 2);
      var sarr = sub.Split('/');
      return findValueByLink(sarr, proc);
    }
    /// <summary>
    /// возможны как один элемент, так и список элементов list<Element>
    /// при возврате панели -- возвращает значение для атрибута -- будет ошибка -- переделать (вернуть значение для атрибута с тем же именем внутри панели)
    /// </summary>
    /// <param name="sarr"></param>
    /// <returns></returns>
    public object findValueByLink(string[] sarr, WpfFormsLib.forms.FormProcGeneric proc) {
      // An attribute result becomes its value, "" when blank; panel results are lists of same-tag
      // panels; null means not found; any other type throws.
      var o = findElementByLink(sarr, proc);
      if (o == null)
        return null;
      if (o is PanelAtrib) {
        var pa = o as PanelAtrib;
        if (String.IsNullOrWhiteSpace(pa.Value))
          return "";
        else
          return pa.Value;
      }
      if (o is List<PanelLight>) {
        return o as List<PanelLight>;
      }
      throw new NotImplementedException("findElementByLink вернула неизвестный тип " + o.GetType().Name);
    }

    /// <param name="sub"></param>
    /// <param name="proc"></param>
    /// <returns>при возврате найденной панели -- возвращается либо панель, либо список однотипных панелей</returns>
    public object findElementByLink(string sub, WpfFormsLib.forms.FormProcGeneric proc) {
      // Same bracket stripping and slash splitting as findValueByLink.
      sub = sub.Trim().Substring(1, sub.Length - 2);
      var sarr = sub.Split('/');
      return findElementByLink(sarr, proc);
    }

    /// <summary>
    /// findAtribByLink
    /// </summary>
    /// <param name="sarr"></param>
    /// <returns></returns>
    public object findElementByLink(string[] sarr, WpfFormsLib.forms.FormProcGeneric proc) {
      // A last segment "@name" returns the attribute, from this panel or from the panel the
      // earlier segments lead to. Otherwise the panel path is resolved and the result is a list of
      // all panels sharing the found panel's tag under the same parent, taken from the hierarchy
      // when the panel has no Parent.
      if (sarr.Last().StartsWith("@")) { //ищем атрибут 
        if (sarr.Length == 1) {
          var s3 = sarr[0].Substring(1);

          if (s3.Equals("ИННФЛ") && TagName.Equals("НПИП")) {

          }
          var pa = getAtribByTagname(s3);
          return pa;
        } else {
          var lst = new List<string>(sarr);
          lst.RemoveAt(lst.Count - 1);
          var pp = getPanelByXpath(this, lst);
          if (pp == null) return null;
          var s3 = sarr.Last().Substring(1);
          var pa = pp.getAtribByTagname(s3);
          return pa;
        }
      } else { //ищем панель по именам, в том числе и вложенные, например Письмо\НалНалог
        var lst = new List<string>(sarr);
        var pp = getPanelByXpath(this, lst);
        if (pp == null) return null;
        var pparent = pp.Parent;
        if (pparent == null) {
          var htop = pp.ParentHierar.Parent;
          return htop.listChildHierarhs.Where(a => a.Light.TagName == pp.TagName).Select(a => a.Light).ToList();
        }
        var lst1 = pparent.getPanelsOwnByTagName(pp.TagName);
        return lst1;
      }
    }
    /// <summary>
    /// можно исключить из файла формирования
    /// </summary>
    public Boolean IsExcludable { get; set; }
    /// <summary>
    /// можно сделать включенным/исключенным
    /// </summary>
    public Boolean IsSelectable { get; set; }
    /// <summary>
    /// идентификатор для связки атрибутов
    /// </summary>
    public String Id { get; set; }

    /// <summary>
    /// indexOfVkladka
    /// </summary>
    public int IndexOfVkladka { get { return ind; } }

    /// <summary>
    /// Non-numeric text stores -1.
    /// </summary>
    internal void setIndexOfVkladka(string p) {
      if (!int.TryParse(p, out ind)) {
        ind = -1;
      }
    }
    public int IndexInParent { get; set; }

    /// <summary>
    /// выдает полный клон текущей панели
    /// </summary>
    /// <returns></returns>
    internal PanelLight getClone(List<NamespaceInfo> list) {
      // Builds a fresh panel from this panel's template, then serializes this panel in database
      // mode, markers included, and loads the result into the copy, so values, AC states,
      // exclusion and Z order carry over. Prefixed namespaces are registered in a manager for
      // prefixed lookups. The serialization also reruns runThruPanels on this panel.
      var pp2 = new PanelLight(proc);
      pp2.loadStructureCuTemplate(node);

      var pp11 = this;
      if (TagName == "ОДВ-1") {
        var a = getPanelByXpath(@"Руководитель/@Должность");
      }

      var xx = pp11.serializeToNode1251(true, list);
      if (list == null || list.Count == 0) {
        pp2.loadFromNode(xx, false, null);
      } else {
        var namespaceManager = new XmlNamespaceManager(xx.OwnerDocument.NameTable);
        foreach (var xx1 in list) {
          if (String.IsNullOrWhiteSpace(xx1.prefix)) continue;
          namespaceManager.AddNamespace(xx1.prefix, xx1.value);
        }
        pp2.loadFromNode(xx, false, namespaceManager, null);
      }
      if (TagName == "ЗЛ") {
        var tt = getPanelByXpath("СтажевыйПериод/ИС2:ЛьготныйСтаж/ИС2:ИС/ВС2:ВыработкаКалендарная");
      }

      var t1 = pp11.TagName;
      return pp2;
    }


    /// <summary>
    /// стрелка на родителя в иерархии панелей
    /// </summary>
    public PanelHierar ParentHierar { get { return parh; } }

    /// <summary>
    /// Sets the hierarchy link used for sibling lookups.
    /// </summary>
    internal void setParentHierar(PanelHierar panelHierar) {
      this.parh = panelHierar;
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<PanelAtrib> getListAtribs() {
      return listAtribs;
    }

    /// <summary>
    /// может быть отрицательным
    /// </summary>
    public string ZIndex { get; set; }

    /// <summary>
    /// используется для того чтобы узнать первоначальный ZIndex после того как в ИП будет сформирован массив панелей ИЗ ОДНОЙ ПАНЕЛИ (с разным ZIndex)
    /// </summary>
    /// <returns></returns>
    internal int getInitialZindex() {
      // Reads ZIndex straight from the template element, 0 when absent; loadFromNode renumbers
      // ZIndex for same-tag copies, so this gives the value from before renumbering.
      var n3 = this.getCUnode();
      var attr770 = n3.Attributes["ZIndex"];
      if (attr770 == null)
        return 0;
      else
        return int.Parse(attr770.Value);
    }
    /// <summary>
    /// NameRef
    /// </summary>
    public string NameRef { get; set; }

    /// <summary>
    /// группа панелей -- при включении одной из панелей из группы -- выключаются все остальные FAKE (РТП)
    /// </summary>
    public string group { get; set; }
    public string subgroup { get; set; }

    /// <summary>
    /// обязательность атрибута
    /// </summary>
    public bool Required { get; set; }

    /// <summary>
    /// условие проверки того, что атрибут должен быть проставлен -- работает без датасетов (в отличие от Check)
    /// </summary>
    public string CondiReq { get; set; }
    /// <summary>
    /// показывает, требуется ли для панели дозаполнение
    /// </summary>
    public bool CondiReqNeed { get; set; }

    /// <summary>
    /// Opened conditional-requirement formula, set by getOpenCondiReqPanelsAndAtribs.
    /// </summary>
    public string FormulaOpenCR { get; set; }

    /// <summary>
    /// формула для проверки атрибута
    /// </summary>
    public string Check { get; set; }

    /// <summary>
    /// текст, если нельзя перейти по ссылке
    /// </summary>
    public string RefErrDescr { get; set; }

    /// <summary>
    /// пометка на панели (TITLE) что она должна быть размножена по субпанелям одной из панелей из Class=Group и PanelAlter=1
    /// </summary>
    public string Ref { get; set; }
    /// <summary>
    /// переопределитель панели для прицепки к иерархии панелей
    /// </summary>
    /// <param name="ph"></param>
    internal void setParentHierarManually(PanelHierar ph) {
      // Same effect as setParentHierar.
      this.parh = ph;
    }

    /// <summary>
    /// всегда записывать панель, даже пустую
    /// </summary>
    public bool IsWriteEvenEmpty { get; set; }
    /// <summary>
    /// РТП -- радиокнопка
    /// </summary>
    public bool IsRadio { get; set; }
    /// <summary>
    /// панель, которве считаются РТП на основе существования альтернативной панели (PanelAlter)
    /// </summary>
    public bool IsRadio2 { get { return !String.IsNullOrWhiteSpace(PanelAlter); } }

    /// <summary>
    /// True only with a non-blank group and both IsSelectable and IsExcludable; isAtribReadOnly
    /// uses it.
    /// </summary>
    public bool IsRadioGrouped { get { return !String.IsNullOrWhiteSpace(group) && IsSelectable && IsExcludable; } }
    /// <summary>
    /// показывает партнера панели, То есть если одна панель почему то не проходит проверку, то кривая панель заменяется на эту панель
    /// </summary>
    public string PartName { get; set; }
    /// <summary>
    /// функция, точно совпадает с xpath-функцией count, но возвращается только заполненное кол-во
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    internal string getCountOfChildPanels(string p, out PanelError err) {
      // Evaluates "count(path)": the prefix and trailing parentheses and spaces are removed, all
      // same-tag panels for the path are found, and those with any text are counted. Example:
      // three panels of which two have text give "2". A failure is reported through err, and the
      // count reached so far is still returned as text.
      err = null;
      int cnt = 0;
      try {
        p = p.Substring("count(".Length);
        p = p.TrimEnd(") ".ToCharArray());
        var lst = getPanelsByXPathFull(p);
        foreach (var l in lst) {
          var s1 = l.getFullText();
          if (!String.IsNullOrEmpty(s1)) {
            cnt++;
          }
        }
      } catch(Exception ex) {
        err = new PanelError();
        err.Text = ex.Message;
      }
      return cnt.ToString();
    }

    /// <summary>
    /// ☺-separated checker formulas from the template's checkers/checker nodes.
    /// </summary>
    public string Checkers { get; set; }
    /// <summary>
    /// Path resolved by getDescedant; when it leads to a panel, Excluded mirrors that panel.
    /// </summary>
    public string CondiExcludePath { get; set; }

    public string ExtraFile { get; set; }
    public string ExtraRoot { get; set; }

    /// <summary>
    /// "id LEN n name": an alternative element name chosen by value length when writing and tried
    /// when loading.
    /// </summary>
    public string TagNameAtribCondi { get; set; }
    /// <summary>
    /// вьюмодель параметров панели задается также в CUE файлах в формате выполнения макросов
    /// </summary>
    public string Params { get; set; }

    /// <summary>
    /// Only Params starting with PASS_BY_CONDITION are evaluated; the result is pushed to every
    /// hierarchy child of ParentHierar as its manual flag and then returned. A panel with blank
    /// Params returns that manual flag, and any other Params gives false.
    /// </summary>
    internal bool isPassByCondition() {
      if (!String.IsNullOrWhiteSpace(Params)) {
        if (Params.StartsWith(PASS_BY_CONDITION)) {
            if (Params.Contains("@ПризнСвед10")) {
            }
            var tt = Params.Substring(PASS_BY_CONDITION.Length);
            var b = getConditions(tt);
            foreach(var ph1 in ParentHierar.listChildHierarhs) {
              ph1.Light.setManualPassCondition(b);
            }
            return b;
        }
      } else if (manualPassCondi) return true;
      return false;
    }

    internal void setManualPassCondition(bool p) {
      manualPassCondi = p;
    }

    /// <summary>
    /// Set by a sibling's isPassByCondition; read only when this panel's Params is blank.
    /// </summary>
    private bool manualPassCondi = false;

    public string PanelAlter { get; set; }

    /// <summary>
    /// First own field whose TagName starts with the given text.
    /// </summary>
    public PanelAtrib getAtribByTagnameStart(string p) {
      foreach (var pa in listAtribs) {
        if (pa.TagName != null && pa.TagName.StartsWith(p))
          return pa;
      }
      return null;
    }

    /// <summary>
    /// Rebuilds the full text on every read, walking the whole subtree each time; read-only fields
    /// are ignored.
    /// </summary>
    public bool IsEmptyText { get { return getFullText() == ""; } }
    /// <summary>
    /// A panel with this flag and no text is still written as an empty element, and
    /// isPanelGoodToWrite accepts a parent that has such a child.
    /// </summary>
    public bool IsUploadEmpty { get; set; }
    /// <summary>
    /// 0 means no limit on copies in dupPanels.
    /// </summary>
    public int MaxCount { get; set; }
  }
}
