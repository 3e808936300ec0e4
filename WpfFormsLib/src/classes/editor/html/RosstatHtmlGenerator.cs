/*
 * Turns a saved form-layout XML document, made of tabs of grids whose Border cells hold
 * TextBlockFake, TextBoxFake and RefBoxFake elements, into HTML pages and into side files for an
 * online editor. The constructor loads the XML and tags its rshelper node with a region.
 * getRazdels then rewrites reference boxes in place and renders the title tab and each section as
 * HTML strings, which saveFullHtml wraps in a page template. saveInfo copies the document, renames
 * tags, adds page data, dependency lists and editor2 metadata, writes reference lists to text
 * files and saves the result, while saveRefs writes keys.xml and per-attribute dictionaries. Cells
 * are located by their r and c attributes, and because saveInfo copies docOld as it stands, edits
 * made by getRazdels reach the saved info only when getRazdels runs first.
 */
namespace WpfFormsLib.classes.editor.html
{
    using CommonLib;
    using CommonWpfLib.XSD;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using WpfFormsLib.forms;
    using WpfFormsLib.uc;

    public class RosstatHtmlGenerator
    {
        /// <summary>
        /// старый отчет в форме xml
        /// </summary>
        private System.Xml.XmlDocument docOld;

        /// <summary>
        /// Used only as an argument to OnlineGenerator.getMaxLength when an input's length limit is
        /// turned into markup.
        /// </summary>
        private EditorPanel2018 editor;

        /// <summary>
        /// Title-page header table; its single ### is replaced with the title text by
        /// getRsTitleAsHtmlString, and the period, year and name inputs carry fixed ids.
        /// </summary>
        private const string templTit1 = "<table id='table-titul1'>\r\n" +
                  "        <tr>\r\n" +
                  "            <td colspan='3' id='title-main' >###</td>\r\n" +
                  "            \r\n" +
                  "        </tr>\r\n" +
                  "        <tr>\r\n" +
                  "            <td class='tit-col-0' >отчетный период</td>\r\n" +
                  "            <td class='tit-col-1'  >\r\n" +
                  "                <div class='td-inputed' >\r\n" +
                  "                    <input id='period' class='ac-rs' value='' />\r\n" +
                  "                </div>\r\n" +
                  "            </td>\r\n" +
                  "\t\t\t<td></td>\r\n" +
                  "        </tr>\r\n" +
                  "\r\n" +
                  "        <tr>\r\n" +
                  "            <td class='tit-col-0' >год</td>\r\n" +
                  "            <td class='tit-col-1' >\r\n" +
                  "            <div class='td-inputed'>\r\n" +
                  "                <input id='year' class='ac-rs' value='' />\r\n" +
                  "            </div>\r\n" +
                  "            </td>\r\n" +
                  "\t\t\t<td></td>\r\n" +
                  "        </tr>\r\n" +
                  "\r\n" +
                  "        <tr>\r\n" +
                  "            <td class='tit-col-0' >наименование предприятия</td>\r\n" +
                  "            <td class='tit-col-1' >\r\n" +
                  "                <div class='td-inputed'>\r\n" +
                  "                    <input id='name' class='ac-rs' value='' />\r\n" +
                  "                </div>\r\n" +
                  "            </td>\r\n" +
                  "\t\t\t<td></td>\r\n" +
                  "        </tr>\r\n" +
                  "    </table>";

        /// <summary>
        /// Element and attribute names looked up in the layout XML.
        /// </summary>
        private const string REF_BOX_FAKE = "RefBoxFake";
        private const string VAL_DEF_NAME = "ValueDefault";
        private const string REF_TEXT_NAME = "RefText";
        private const string TAG_NAME = "TagName";

        /// <summary>
        /// Load throws on a missing or malformed file, and the rshelper lookup expects that child
        /// under the root; the region is stored there as an attribute, so it also travels into the
        /// copy that saveInfo makes.
        /// </summary>
        public RosstatHtmlGenerator(string fnOld1, string reg, EditorPanel2018 ed1)
        {
            this.docOld = new System.Xml.XmlDocument();
            docOld.Load(fnOld1);
            var a = docOld.CreateAttribute("region");
            a.Value = reg;
            var rshelper = docOld.DocumentElement.SelectSingleNode("rshelper");
            rshelper.Attributes.Append(a);
            this.editor = ed1;
        }

        public void saveFullHtml(System.Collections.Generic.List<string> list, string fn)
        {
            // The strings keep their list order, each becoming one line inside the template's body
            // placeholder.
            string a1 = this.getHtmlStringFull(list);
            File.WriteAllText(fn, a1);
        }

        public System.Collections.Generic.List<string> getRazdels()
        {
            System.Collections.Generic.List<string> ret1 = new System.Collections.Generic.List<string>();            
            // Must run before rendering, because getValueForCell reads the RefText and Descr
            // values it rewrites; a second call restarts the custom_vld4_ counter at 0 and appends
            // refs whose names already exist.
            this.processRefs(this.docOld);
            System.Xml.XmlNodeList tabs = docOld.DocumentElement.SelectNodes("tabs/tab");
            var tab0 = tabs[0];
            var gr0 = tab0.SelectSingleNode("GridSplittered2");
            // The second inner grid of the first tab holds the title inputs; each text or
            // reference box there gets whatever fixed restrictions its Id calls for.
            var e0 = gr0.SelectNodes("elems/Border/StackPanel/GridSplittered2");
            this.procTextBoxesTitul(e0[1],
                (n, id, tag) =>
                {
                    this.addKnownRestrictsIfNeeded(n, id);
                });

            // The path collects StackPanels across all tabs in document order; the first is
            // rendered as the title and every later one as a section.
            System.Xml.XmlNodeList razdels = docOld.DocumentElement.SelectNodes("tabs/tab/GridSplittered2/elems/Border/StackPanel");
            var s2 = getRsTitleAsHtmlString(razdels[0]);
            ret1.Add(s2);
            for (int si = 1; si < razdels.Count; si++)
            {
                s2 = this.getOneRsSectionAsHtmlString(razdels[si]);
                ret1.Add(s2);
            }

            return ret1;
        }

        private string getHtmlStringFull(List<string> list)
        {
            StringBuilder b = new StringBuilder();
            list.ForEach(ss =>
            {
                b.AppendLine(ss);
            });
            string t = this.getTempl();
            // The template holds ### once, so the whole joined body lands in the page's central
            // div.
            string s = t.Replace("###", b.ToString());
            return s;
        }

        /// <summary>
        /// Writes keys.xml into dir, listing every ref by name with its item keys, and additionally
        /// exports refs whose items carry one attribute as folders of grouped files.
        /// </summary>
        internal void saveRefs(string dir)
        {
            var map1 = new System.Collections.Generic.Dictionary<string, List<string>>();
            var nodes1 = this.docOld.DocumentElement.SelectNodes("refs/ref");
            foreach (XmlNode node in nodes1)
            {
                var i1 = node.SelectSingleNode("item");
                // A ref whose first item has exactly one attribute is also written out by
                // createDict as a folder of grouped text files.
                if (i1 != null)
                {
                    var i2 = i1.Attributes.Count;
                    if (i2 == 1)
                    {
                        createDict(dir, node);
                    }
                }


                var s1 = node.SelectNodes("item");
                var list1 = new System.Collections.Generic.List<string>();
                foreach (XmlNode i in s1)
                {
                    string s2, s3;
                    // Only the first value extracted from each item's text is kept; the second
                    // output is discarded.
                    PanelReference.getValuesOfOneRefString(i.InnerText, out s2, out s3);                    
                    list1.Add(s2);
                }
                // Dictionary.Add throws ArgumentException when two refs share a name.
                map1.Add(node.Attributes["name"].Value, list1);
            }

            var s0 = CommonLib.XmlUtils.procXml("root",
                w =>
                {
                    w.WriteAttributeString("refs_cnt", map1.Count.ToString());
                    foreach (var pair in map1)
                    {
                        w.WriteStartElement("ref");
                        w.WriteAttributeString("name", pair.Key);
                        w.WriteAttributeString("items_cnt", pair.Value.Count.ToString());
                        pair.Value.ForEach(s =>
                        {
                            w.WriteStartElement("i");
                            w.WriteString(s);
                            w.WriteEndElement();
                        });
                        w.WriteEndElement();
                    }


                });
            // keys.xml is written in code page 1251 rather than the default UTF-8.
            var encoding = Encoding.GetEncoding(1251);
            var fn = dir + "/keys.xml";
            System.IO.File.WriteAllText(fn, s0, encoding);
        }


        /// <summary>
        /// Rewrites reference boxes in the given document: validate-4 boxes get a new generated ref
        /// list and their marker is switched to 1, validate-5 boxes keep their ref name inside
        /// Descr and point at a placeholder ref.
        /// </summary>
        private void processRefs(System.Xml.XmlDocument docOld)
        {
            System.Xml.XmlNodeList n1 = docOld.GetElementsByTagName(REF_BOX_FAKE);
            // Numbers the validate-4 boxes in document order, giving custom_vld4_0, custom_vld4_1
            // and so on within one call.
            int ind_vld4 = 0;

            // The reference text map is loaded only once and then reused; the refs appended below
            // are not added to it.
            if (engineLib.mapRefsLocal == null) engineLib.loadRefsLocal(docOld);

            foreach (XmlNode node in n1)
            {
                // Any restr on a reference box is emptied before the checks below run.
                XmlAttribute restrAtr = node.Attributes["restr"];
                if (restrAtr != null) restrAtr.Value = "";

                XmlAttribute descrAttr = node.Attributes["Descr"];
                XmlAttribute refAttr = node.Attributes["RefText"];



                // Only boxes bound to a non-empty RefText are rewritten; others keep their
                // attributes apart from the emptied restr.
                if (refAttr != null && !string.IsNullOrWhiteSpace(refAttr.Value))
                {
                    ///////////////////validate4
                    if (descrAttr != null && descrAttr.Value.Contains("♣4♣"))
                    {
                        // The rule is the trimmed text after the marker: Descr "s1♣4♣ abc" yields
                        // "abc", and nothing after the marker throws.
                        int i1 = descrAttr.Value.IndexOf("♣4♣");
                        string vld = descrAttr.Value.Substring(i1 + 3).Trim();
                        if (string.IsNullOrWhiteSpace(vld)) throw new Exception("empty vld for vld4");

                        // The indexer throws KeyNotFoundException when RefText is not a key of the
                        // local map.
                        var val1 = engineLib.mapRefsLocal[refAttr.Value];
                        var lns = PanelReference.getLinesFromOneStringRef(val1);
                        var res2 = new List<string>();
                        var maxLen = this.getMaxFromRestr(node);
                        // Fills res2 from the referenced lines, the rule text and maxLen; the
                        // results become the items of the new ref created below.
                        generic_rosstat.runVld4_st(res2, vld, lns, maxLen);
                        string s1 = "custom_vld4_" + ind_vld4;
                        ind_vld4++;
                        refAttr.Value = s1;
                        // Keeps the two-character prefix and replaces the rest with marker 1, so
                        // "s1♣4♣ abc" becomes "s1♣1♣" and the box no longer matches the validate-4
                        // test.
                        string s0 = descrAttr.Value.Substring(0, 2);
                        descrAttr.Value = s0 + "♣1♣";

                        // The generated ref is appended under refs, so saveRefs and the export in
                        // saveInfo treat it like any other list.
                        var node0 = this.getNewRef(docOld, s1, res2);
                        var keys0 = docOld.DocumentElement.SelectSingleNode("refs");
                        keys0.AppendChild(node0);
                    }
                    //////////////////vlad5
                    if (descrAttr != null && descrAttr.Value.Contains("♣5♣"))
                    {
                        // The original ref name is kept after ♥ at the end of Descr, and
                        // replaceRazdel strips that tail again; getValueForCell recognises
                        // fake_ref_vld5 to mark the input with data-spec='sVld5'.
                        descrAttr.Value = descrAttr.Value + "♥" + refAttr.Value;
                        refAttr.Value = "fake_ref_vld5";
                    }
                }


            }
        }

        /// <summary>
        /// Builds a detached ref element named name2 with one item per string, in list order; the
        /// caller attaches it.
        /// </summary>
        private System.Xml.XmlNode getNewRef(System.Xml.XmlDocument doc, string name2, List<string> res)
        {
            var refNode = doc.CreateElement("ref");
            var attrName = doc.CreateAttribute("name");
            attrName.Value = name2;
            refNode.Attributes.Append(attrName);
            foreach (var s in res)
            {
                var item = doc.CreateElement("item");
                item.InnerText = s;
                refNode.AppendChild(item);
            }
            return refNode;
        }

        /// <summary>
        /// Splits restr on ☺ and returns the number after the first part starting with 3☻:
        /// "-1☻string☺3☻60" gives 60, while no attribute or no such part gives 0; int.Parse throws
        /// on non-numeric text.
        /// </summary>
        private int getMaxFromRestr(XmlNode nodeRefFake)
        {
            var attr1 = nodeRefFake.Attributes["restr"];
            if (attr1 == null) return 0;
            var ss1 = attr1.Value.Split('☺');
            foreach (var s1 in ss1)
            {
                if (s1.StartsWith("3☻"))
                {
                    var s2 = s1.Substring("3☻".Length);
                    int v = int.Parse(s2);
                    return v;
                }
            }
            return 0;
        }

        /// <summary>
        /// Output layout is dir1/refs_vld5/&lt;ref name&gt;/&lt;attribute name&gt;/&lt;attribute
        /// value&gt;.txt, each file listing the texts of the items that share that value.
        /// </summary>
        private void createDict(string dir1, XmlNode nodeRef)
        {//код каталога
            var code1 = nodeRef.Attributes["name"].Value;
            var dir2 = dir1 + "/refs_vld5/" + code1;
            if (!System.IO.Directory.Exists(dir2)) System.IO.Directory.CreateDirectory(dir2);
            var nodes2 = nodeRef.SelectNodes("item");
            var map1 = new System.Collections.Generic.Dictionary<string, List<string>>();
            var map2 = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, List<string>>>();
            foreach (XmlNode item in nodes2)
            {
                // Only the first attribute of each item is read; an item without attributes throws
                // here.
                var attr1 = item.Attributes[0];
                var name2 = attr1.Value;
                // Groups item texts by attribute value: items with a="x" T1, a="x" T2 and a="y" T3
                // give x: [T1, T2] and y: [T3].
                if (map1.ContainsKey(name2))
                {
                    map1[name2].Add(item.InnerText);
                }
                else
                {
                    var list1 = new System.Collections.Generic.List<string>();
                    list1.Add(item.InnerText);
                    map1.Add(name2, list1);
                }
                // map2 stores the same map1 instance under every attribute name seen, so each
                // attribute-name folder receives the files for all groups.
                if (!map2.ContainsKey(attr1.Name))
                {
                    map2.Add(attr1.Name, map1);
                }
            }
            var encoding = Encoding.GetEncoding(1251);

            foreach (var ff in map2)
            {
                var dir3 = dir2 + "/" + ff.Key;
                if (!Directory.Exists(dir3)) Directory.CreateDirectory(dir3);
                foreach (var gg in ff.Value)
                {
                    var fn = dir3 + "/" + gg.Key + ".txt";
                    // WriteAllLines replaces any file already there, writing one line per item in
                    // code page 1251.
                    System.IO.File.WriteAllLines(fn, gg.Value, encoding);
                }
            }
        }
         
        /// <summary>
        /// Page shell for saveFullHtml; the stylesheets and scripts are referenced by relative
        /// name, so they resolve next to the saved HTML file, and the inline script at the end
        /// creates the Rosstat handler object after the page body.
        /// </summary>
        private string getTempl()
        {
            string s = @"
<html>
<head>
    <meta charset=""utf-8"" />
    <title></title>
    <link rel = 'stylesheet' href='rosstat.css' />
    <link rel = 'stylesheet' href='uchet.css' />
    <script src='Rosstat.js'></script>
    <script src='jquery.js'></script>
</head>
<body>
<div class='white central-normal wided' >
###
</div>
<script>
let rosstat = new Rosstat();
rosstat.setHandlers();
</script>
</body>
</html>
";
            return s;
        }

        /// <summary>
        /// The title StackPanel has two grids: the first holds the heading TextBlockFake, the
        /// second a code table of two rows.
        /// </summary>
        private string getRsTitleAsHtmlString(System.Xml.XmlNode nodeStack)
        {
            System.Xml.XmlNodeList grids = nodeStack.SelectNodes("GridSplittered2");
            StringBuilder b = new StringBuilder();
            var g0 = grids[0];
            var node01 = g0.SelectSingleNode("elems/Border/WrapPanel/TextBlockFake");
            var ss01 = templTit1.Replace("###", node01.Attributes["text"].Value);
            b.Append(ss01);

            var g1 = grids[1];
            var borders = g1.SelectNodes("elems/Border");
            // The table is taken as two rows, so 10 Borders give 5 columns; an odd count leaves
            // the last cell out of the width.
            int colsCount = borders.Count / 2;
            b.AppendLine("<table id='table-titul2' tagname='titul2' >");
            for (int r = 0; r < 2; r++)
            {
                b.AppendLine("<tr>");
                for (int c = 0; c < colsCount; c++)
                {
                    var n2 = this.getFakeByCoords(borders, r, c);
                    string id1 = null;
                    // Only second-row inputs get an id and tagname, taken from their Id attribute;
                    // a missing Id leaves the input without one.
                    if (r == 1)
                    {
                        /////////to get id of content
                        var atr1 = n2.Attributes["Id"];
                        if (atr1 != null) id1 = atr1.Value;
                    }
                    // Passing "-1" as a non-null row code lets reference boxes here keep their
                    // default value and ref button.
                    string s1 = this.getValueForCell(n2, false, id1, "-1");
                    b.AppendLine("<td  >" + s1 + "</td>");
                }
                b.AppendLine("</tr>");
            }
            b.AppendLine("</table>");

            return b.ToString();
        }

        /// <summary>
        /// Renders one section: a title div from the first grid, then a table built from the second
        /// grid's rows/row count and Border cells.
        /// </summary>
        private string getOneRsSectionAsHtmlString(System.Xml.XmlNode nodeStack)
        {
            System.Xml.XmlNodeList grids = nodeStack.SelectNodes("GridSplittered2");
            StringBuilder b = new StringBuilder();
            var g0 = grids[0];
            var node01 = g0.SelectSingleNode("elems/Border/WrapPanel/TextBlockFake");
            b.Append("<div class='section-title' >" + node01.Attributes["text"].Value + "</div>");

            var g1 = grids[1];
            var borders = g1.SelectNodes("elems/Border");
            var rows = g1.SelectNodes("rows/row");
            // Width is Border count divided by row count: 12 Borders in 3 rows give 4 columns.
            int colsCount = borders.Count / rows.Count;
            b.AppendLine("<table id='table-section' data-section-code='" + g1.Attributes[TAG_NAME].Value + "' >");
            for (int r = 0; r < rows.Count; r++)
            {
                string rowClassName = "";
                // The first two rows are column headings and column codes, styled as header rows.
                if (r == 0 || r == 1) rowClassName = " class='row1 header-rs' ";
                b.AppendLine("<tr " + rowClassName + ">");
                var n1 = this.getFakeByCoords(borders, r, 1);
                var isPlusMinus = false;
                // IsDup true on the column-1 label marks a repeatable row; its column 0 then shows
                // plus/minus buttons instead of the cell content.
                if (n1.Name == "TextBlockFake" && n1.Attributes["IsDup"] != null && bool.Parse(n1.Attributes["IsDup"].Value))
                {
                    isPlusMinus = true;
                }
                // The row code comes from column 2; it is null for rows without text there, which
                // blanks reference defaults and drops ref buttons in that row.
                var rowCode0 = this.getRowCode(borders, r);
                for (int c = 0; c < colsCount; c++)
                {
                    var n2 = this.getFakeByCoords(borders, r, c);
                    string s1 = this.getValueForCell(n2, isPlusMinus && c == 0, null, rowCode0);
                    string classname11 = "";
                    // Only the first three columns get a column class; later columns get none.
                    if (c == 0) classname11 = " class='col_0 header-rs' ";
                    if (c == 1) classname11 = " class='col_1 header-rs' ";
                    if (c == 2) classname11 = " class='col_2 header-rs' ";
                    b.AppendLine("<td " + classname11 + " >" + s1 + "</td>");
                }
                b.AppendLine("</tr>");
            }
            b.AppendLine("</table>");

            return b.ToString();
        }

        /// <summary>
        /// Returns the text attribute of the column-2 element in row r, or null when it has none.
        /// </summary>
        private string getRowCode(XmlNodeList borders, int r)
        {
            var n2 = this.getFakeByCoords(borders, r, 2);
            var atr2 = n2.Attributes["text"];
            if (atr2 == null) return null;
            return atr2.Value;
        }

        /// <summary>
        /// Returns plus/minus markup when asked, empty text for a missing cell, the label for
        /// TextBlockFake, input markup for text and reference boxes, and the element name for
        /// anything else.
        /// </summary>
        private string getValueForCell(XmlNode n, bool isMulButtons, string inputId, string rowCode)
        {
            if (isMulButtons)
            {
                string s = @"<div class='cont-plus-minus'>
                    <div class='btn-plus-minus btn-plus'>	</div>
                    <div class='btn-plus-minus btn-minus'>	</div>
                </div>";
                return s;
            }
            if (n == null) return "";
            if (n.Name == "TextBlockFake")
            {
                var atr1 = n.Attributes["text"];
                if (atr1 == null) return "";
                return atr1.Value;
            }
            if (n.Name == "TextBoxFake" || n.Name == REF_BOX_FAKE)
            {
                string specName = "";
                string sClassName1 = "";
                string sButton = "";
                string defaultValue = "";
                string prop1 = "";
                bool wasCanAc = false;
                // bool.Parse accepts only True or False, ignoring case, and throws on other text.
                if (n.Attributes["CanAC"] != null && bool.Parse(n.Attributes["CanAC"].Value))
                {/////////canac - разрешен ли
                    wasCanAc = true;
                    sClassName1 += " canac-rs ";
                }
                string className1 = "";
                if (n.Attributes["AC"] != null && bool.Parse(n.Attributes["AC"].Value)) className1 = " ac ";
                var va1 = n.Attributes[VAL_DEF_NAME];
                if (va1 != null)
                {
                    defaultValue = va1.Value;
                    // A reference box in a row without a row code starts empty even when it has a
                    // default.
                    if (n.Name == REF_BOX_FAKE && rowCode == null)//когда это вторая строка - ставим пустоту
                        defaultValue = "";
                }
                if (n.Name == REF_BOX_FAKE)
                {//////если ref
                    if (rowCode != null)
                    {//если нет кода строки - не ставим ref
                        var attrRef = n.Attributes[REF_TEXT_NAME];
                        if (attrRef != null)
                        {
                            // isContentExists is true for custom: names and for names absent from
                            // the local map, so only a ref mapped to blank text takes the else
                            // branch.
                            var isExists = this.isContentExists(attrRef.Value);
                            if (isExists)
                            {
                                sButton = @"<div class='button-ref' />";//ставим кнопку ref
                                sClassName1 += " refbox ";//ставим - кнопка для ref
                                string s13 = attrRef.Value;
                                if (s13 == "custom:RefPluginEmplo")
                                {
                                    // The plugin name is expanded with field mappings, and its
                                    // backslashes become &slash; inside the reftext attribute.
                                    s13 = @"custom:RefPluginEmplo(..\@responsible_fio=join;0-1-2,..\@responsible_post=3)";
                                    s13 = s13.Replace("\\", "&slash;");
                                }
                                prop1 = " reftext='" + s13 + "' ";//заполнение ref
                            }
                            else
                            {//если нет - не ставим className1
                                // The input loses its ac class, and the node's restr is
                                // overwritten with an unrestricted string type; this also changes
                                // the maxlength computed below and the restr seen later by
                                // saveInfo's copy.
                                className1 = "";
                                this.addAtrib(n, "restr", "-1☻string");//не пропускаем - расширяем тип поля до неограниченного
                            }
                            var descrAttr = n.Attributes["Descr"];
                            if (descrAttr != null)
                            {
                                // An s1♣ prefix takes precedence over the vld5 marking.
                                if (descrAttr.Value.StartsWith("s1♣"))
                                {
                                    specName = "data-spec='s1'";
                                }
                                else if (attrRef.Value == "fake_ref_vld5")
                                {
                                    specName = "data-spec='sVld5'";
                                }
                            }
                        }
                    }
                }
                string sId = "";
                if (inputId != null)
                {
                    sId = " id='" + inputId + "' tagname='" + inputId + "' ";
                }
                string sCanAc = "";
                if (wasCanAc)
                {
                    sCanAc = @"<div class='cb-ac ac-on' ></div>";
                }
                string sMaxLength = "";
                // restr is read after any widening above, so a reference with no content gets the
                // limit of the unrestricted string.
                if (n.Attributes["restr"] != null)
                {
                    sMaxLength = OnlineGenerator.getMaxLength(n.Attributes["restr"].Value, editor);
                }

                sClassName1 += className1;
                // Inside the div the optional CanAC toggle comes first, then the input with its
                // classes, value, length limit, reftext and data-spec, then the optional ref
                // button.
                var ss = "<div class='td-inputed' >" + sCanAc + "<input " + sId + "  class='" + sClassName1 +
                    "' value='" + defaultValue +
                    "'  " + sMaxLength + " " + prop1 + " " + specName + " />" + sButton + "</div>";
                return ss;
            }
            return n.Name;
        }

        /// <summary>
        /// custom: names and names missing from the local map count as having content; only a key
        /// whose text is blank or whitespace returns false.
        /// </summary>
        private bool isContentExists(string value)
        {
            if (value.StartsWith("custom:")) return true;
            if (engineLib.mapRefsLocal.ContainsKey(value))
            {
                string val1 = engineLib.mapRefsLocal[value];
                bool b1 = string.IsNullOrWhiteSpace(val1);
                return !b1;
            }

            return true;
        }

        /// <summary>
        /// получение значения из бордера по координатам сетки
        /// </summary>
        /// <param name="borders"></param>
        /// <param name="r"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        private System.Xml.XmlNode getFakeByCoords(XmlNodeList borders, int r, int c)
        {
            // Linear scan, so building a table costs rows × columns × Borders; every Border
            // scanned before the match must carry numeric r and c attributes, and null is returned
            // when none matches.
            foreach (XmlNode b in borders)
            {
                var r2 = int.Parse(b.Attributes["r"].Value);
                var c2 = int.Parse(b.Attributes["c"].Value);
                if (r == r2 && c == c2)
                {
                    // Cell content sits two element levels below the Border, as in Border, then
                    // container, then TextBoxFake; the first element at each level is taken.
                    var v1 = this.getFirstChildElement(b);
                    var el2 = this.getFirstChildElement(v1);
                    return el2;
                }
            }
            return null;
        }

        private XmlElement getFirstChildElement(XmlNode par)
        {
            // Skips whitespace, comment and other non-element children; returns null when there is
            // no element child.
            foreach (XmlNode n in par.ChildNodes)
                if (n.NodeType == XmlNodeType.Element) return n as XmlElement;
            return null;
        }

        /// <summary>
        /// Builds the info XML from a copy of docOld, writes ref lists beside it and saves it to
        /// fnInfoXml; the steps below depend on one another's order.
        /// </summary>
        internal void saveInfo(string fnInfoXml, bool notEmpty)
        {
            var doc = new XmlDocument();
            // Copying through OuterXml keeps the renaming below out of docOld, while edits already
            // made to docOld by getRazdels are carried along.
            doc.LoadXml(this.docOld.OuterXml);

            var hierarThis = doc.CreateAttribute("rsHierar");
            hierarThis.Value = "True";
            doc.DocumentElement.Attributes.Append(hierarThis);

            XmlNodeList tabs = doc.DocumentElement.SelectNodes("tabs/tab");
            // The first tab is the title; the rest are renamed as sections.
            this.replaceTitul(tabs[0]);

            var pagesData = doc.CreateElement("pages_data");
            doc.DocumentElement.AppendChild(pagesData);
            // древо зависимых refs
            var mapDepends = new Dictionary<string, List<string>>();
            // Sections start at tab 1, and i is also the index given to getRosstatGuidByInd for
            // dependency entries.
            for (int i = 1; i < tabs.Count; i++)
            {
                var nodeTab = tabs[i];
                this.replaceRazdel(nodeTab, i, mapDepends);
            }
            var nodeDeps = doc.CreateElement("depend_refs");
            doc.DocumentElement.AppendChild(nodeDeps);
            // Example: mapDepends {"R": ["g1,010,3"]} gives a ref_base with coord "R" holding one
            // depend element with text "g1,010,3".
            foreach (var item0 in mapDepends)
            {
                var nodeDep = doc.CreateElement("ref_base");
                nodeDeps.AppendChild(nodeDep);
                this.addAtrib(nodeDep, "coord", item0.Key);
                foreach (var dep0 in item0.Value)
                {
                    var nodeDepInd = doc.CreateElement("depend");
                    nodeDep.AppendChild(nodeDepInd);
                    nodeDepInd.InnerText = dep0;
                }
            }

            //////Rosstat.editor2
            var encoding = Encoding.GetEncoding(1251);

            // Section elem elements are opened while the title elem is still open, so editor2
            // holds one title node with every section as its child; the text is parsed and
            // imported because it comes from a separate writer.
            var str1 = CommonLib.XmlUtils.procXml("root117", true, encoding,
                 (XmlTextWriter w) =>
                 {
                     w.WriteStartElement("editor2");
                     System.Xml.XmlNodeList tabs01 = docOld.DocumentElement.SelectNodes("tabs/tab");
                     w.WriteStartElement("elem");
                     this.runAtribs(w, tabs01[0].Attributes["text"].Value, 0, true);
                     for (int i = 1; i < tabs01.Count; i++)
                     {
                         w.WriteStartElement("elem");
                         this.runAtribs(w, tabs01[i].Attributes["text"].Value, i, false);
                         w.WriteEndElement();
                     }

                     w.WriteEndElement();
                     w.WriteEndElement();
                 });
            var doc1 = new XmlDocument();
            doc1.LoadXml(str1);
            var node3 = doc.ImportNode(doc1.DocumentElement.SelectSingleNode("editor2"), true);
            doc.DocumentElement.AppendChild(node3);

            // Guids go onto tabs before the vld5 pass below, because getGuidOfSection reads the
            // guid of the tab owning a section grid; a null guid becomes an empty string.
            for (int ii = 0; ii < tabs.Count; ii++)
            {
                var nodeTab = tabs[ii];

                var guAttr = doc.CreateAttribute("guid");//сreate guid string
                string s11 = OnlineGeneratorRS.getRosstatGuidByInd(ii);
                guAttr.Value = s11 == null ? "" : s11;
                nodeTab.Attributes.Append(guAttr);

                if (ii > 0)
                {
                    // writeEmptyPageData relies on the section TagName that replaceRazdel set
                    // earlier.
                    this.writeEmptyPageData(nodeTab, pagesData, guAttr.Value);
                }
            }

            var nodeCanBeEmpty = doc.CreateElement("CanBeEmpty");
            // Stores the inverse of notEmpty.
            nodeCanBeEmpty.InnerText = (!notEmpty).ToString();
            doc.DocumentElement.AppendChild(nodeCanBeEmpty);

            /////////vld5
            var map1 = new Dictionary<string, DescrInfo>();// coords or cell to DescrInfo
            // Records each RefBoxFake with non-empty RefText and ♣5♣ in Descr under its coords,
            // which replaceRazdel sets only on cells of rows with a row code; Dictionary.Add
            // throws on repeated coords.
            var nodes1 = doc.GetElementsByTagName(REF_BOX_FAKE);
            foreach (XmlNode n02 in nodes1)
            {
                var attrDescr = n02.Attributes["Descr"];
                var attrRef = n02.Attributes[REF_TEXT_NAME];
                if (attrRef != null && !string.IsNullOrWhiteSpace(attrRef.Value))
                {
                    if (attrDescr != null && attrDescr.Value.Contains("♣5♣"))
                    {
                        var guid1 = getGuidOfSection(n02, attrDescr.Value);
                        map1.Add(n02.Attributes["coords"].Value, new DescrInfo { descr = attrDescr.Value, guid = guid1 });
                    }
                }
            }
            var nodDescrs1 = doc.CreateElement("descrs_vld5");
            foreach (var key0 in map1.Keys)
            {
                var info0 = map1[key0];
                // The array lists attribute names and values as pairs: coord, d and g.
                CommonLib.XmlUtils.AddElementWithAttributes(doc, nodDescrs1, "i",
                    new string[] { "coord", key0, "d", info0.descr, "g", info0.guid });
            }
            doc.DocumentElement.AppendChild(nodDescrs1);

            // Must come before Save: it writes each ref list to refs/<name>.txt beside fnInfoXml
            // and removes refs and TabControl.Resources from the document, so the saved info holds
            // neither.
            saveRefsAndClearNodes(doc, fnInfoXml);

            doc.Save(fnInfoXml);
        }


        /// <summary>
        /// Exports every ref under refs as a text file in a refs folder beside fn, then removes
        /// refs and TabControl.Resources from doc; the root must have both children.
        /// </summary>
        public static void saveRefsAndClearNodes(XmlDocument doc, string fn)
        {
            string dir0 = System.IO.Path.GetDirectoryName(fn);
            string dir1 = System.IO.Path.Combine(dir0, "refs");
            // CreateDirectory does nothing when the folder already exists, and existing text files
            // are overwritten.
            System.IO.Directory.CreateDirectory(dir1);
            XmlNode refsNode = doc.DocumentElement.SelectSingleNode("refs");
            var refNodes = refsNode.SelectNodes("ref");
            foreach (XmlNode refNode in refNodes)
            {
                StringBuilder b1 = new StringBuilder();
                var itemNodes = refNode.SelectNodes("item");
                foreach (XmlNode itemNode in itemNodes)
                {
                    // One item per line, ending with the platform newline; WriteAllText uses UTF-8
                    // here, unlike the 1251 files written elsewhere.
                    b1.AppendLine(itemNode.InnerText);
                }
                var fn2 = System.IO.Path.Combine(dir1, refNode.Attributes["name"].Value + ".txt");
                File.WriteAllText(fn2, b1.ToString());
            }
            doc.DocumentElement.RemoveChild(doc.DocumentElement.SelectSingleNode("TabControl.Resources"));
            doc.DocumentElement.RemoveChild(refsNode);
        }

        private string getGuidOfSection(XmlNode node, string descr)
        {
            // Takes the part after the last '=', drops its first character and keeps the text
            // before the first comma: a tail "X7,Y" gives "7", which selects the grid tagged
            // section7.
            descr = descr.Split('=').Last().Substring(1);
            descr = descr.Split(',').First();
            var secNode = node.OwnerDocument.DocumentElement.SelectSingleNode("tabs/tab/GridSplittered2[@TagName='section" + descr + "']");
            // Throws when no grid has that TagName, or when its tab has no guid yet.
            string s = (secNode.ParentNode as XmlElement).Attributes["guid"].Value;
            return s;
        }

        /// <summary>
        /// Pairs a validate-5 Descr with the guid of the section it names, for the descrs_vld5
        /// output.
        /// </summary>
        private class DescrInfo
        {
            public string descr;
            public string guid;
        }

        /// <summary>
        /// make  recalc names and tags
        /// </summary>
        /// <param name="tabNode"></param>
        private void replaceRazdel(XmlNode tabNode, int i, Dictionary<string, List<string>> mapDepends)
        {
            // Renames tags in one section tab: the outer grid gets "section" plus the inner grid's
            // tag, the inner tag and Ref attribute are dropped, each input is tagged by row and
            // column code, and validate-5 boxes register dependencies.
            var grd1 = tabNode.SelectSingleNode("GridSplittered2");
            var grds = grd1.SelectNodes("elems/Border/StackPanel/GridSplittered2");
            var grd2 = grds[1];
            var tag2 = grd2.Attributes[TAG_NAME].Value;
            this.setTagname(grd1, "section" + tag2);
            this.deleteTagname(grd2);
            /////for vld5
            var refAtrFake = grd2.Attributes["Ref"];
            if (refAtrFake != null) grd2.Attributes.Remove(refAtrFake);
            /////////////////////

            this.procTextBoxesSection(grd2,
                 (nTextBoxFake, ngrid, c, r) =>
                 {
                     if (nTextBoxFake.Name == "TextBoxFake" || nTextBoxFake.Name == REF_BOX_FAKE)
                     {
                         // Row code from column 2 and column code from row 1; each lookup walks
                         // the whole grid again.
                         string headLine = this.getValueByCoords(ngrid, 2, r);
                         string headCol = this.getValueByCoords(ngrid, c, 1);
                         // Rows without a row code are template rows of repeatable groups, so
                         // their inputs get a shared tag and lose default and ref.
                         if (headLine == null)
                         {////plus minus
                             setTagname(nTextBoxFake, "attr_EMPTY_ROW");
                             var defa1 = nTextBoxFake.Attributes[VAL_DEF_NAME];
                             if ( defa1!= null) defa1.Value = "";
                             defa1 = nTextBoxFake.Attributes[REF_TEXT_NAME];
                             if (defa1 != null) defa1.Value = "";
                         }
                         else
                         {
                             // Example: inner tag "1", row code "010", column code "3" give
                             // TagName attr010-3 and coords "1,010,3".
                             setTagname(nTextBoxFake, "attr" + headLine + "-" + headCol);
                             var atrCoords = nTextBoxFake.OwnerDocument.CreateAttribute("coords");
                             atrCoords.Value = tag2 + "," + headLine + "," + headCol;
                             nTextBoxFake.Attributes.Append(atrCoords);
                         }
                         if (nTextBoxFake.Name == REF_BOX_FAKE &&
                             nTextBoxFake.Attributes["Descr"] != null &&
                             nTextBoxFake.Attributes["Descr"].Value.Contains("♣5♣"))
                         {
                             var descr1 = nTextBoxFake.Attributes["Descr"].Value;
                             // The dependency key is the text after the last '#' in Descr, cut
                             // before the ♥ tail that processRefs may have added.
                             var refName0 = descr1.Split('#').Last();
                             if (refName0.Contains("♥"))
                             {
                                 refName0 = refName0.Substring(0, refName0.IndexOf('♥'));
                             }
                             var guid_section0 = OnlineGeneratorRS.getRosstatGuidByInd(i);
                             // Entries use the section guid rather than its tag; a null row code
                             // leaves the middle part empty.
                             var ref1 = guid_section0 + "," + headLine + "," + headCol;
                             if (mapDepends.ContainsKey(refName0))
                                 mapDepends[refName0].Add(ref1);
                             else
                                 mapDepends.Add(refName0, new List<string> { ref1 });

                         }
                     }
                 });
        }

        /// <summary>
        /// сохраняет пустые заготовки разделов - только с кодами
        /// </summary>
        /// <param name="tabNode"></param>
        /// <param name="nPagesData"></param>
        private void writeEmptyPageData(XmlNode tabNode, XmlNode nPagesData, string gu1)
        {
            // Emits a razdel element with one row per data row, from row 2 on, and one cell per
            // column from 1 on, carrying column code, default value or label text, ref flag and
            // spec; column 0 is skipped.
            var grd1 = tabNode.SelectSingleNode("GridSplittered2");
            var tag2 = grd1.Attributes[TAG_NAME].Value;
            // Expects the TagName to begin with "section", as replaceRazdel set it: "section1"
            // gives "1".
            var sectionInd = tag2.Substring("section".Length);
            var grds = grd1.SelectNodes("elems/Border/StackPanel/GridSplittered2");
            var grd2 = grds[1];
            int cols = grd2.SelectNodes("cols/col").Count;
            int rows = grd2.SelectNodes("rows/row").Count;
            var borders = grd2.SelectNodes("elems/Border");
            ///////////коды столбцов
            var colCodes = new Dictionary<int, string>();
            // Column codes come from row 1 for columns 1 to cols-1, keyed by column index so
            // colCodes[ic] below lines up.
            for (int ir = 1; ir < cols; ir++)
            {
                var n2 = this.getFakeByCoords(borders, 1, ir);
                string code1 = n2.Attributes["text"].Value;
                colCodes.Add(ir, code1);
            }
            ////////признак множителя строки
            var mulRowFlags = new List<bool>();
            // mulRowFlags[ir - 2] belongs to the same row as rowDatas[ir - 2], which the output
            // loop relies on.
            for (int ir = 2; ir < rows; ir++)
            {
                var n2 = this.getFakeByCoords(borders, ir, 1);
                var a2 = n2.Attributes["IsDup"];
                bool isMul = false;
                if (a2 != null)
                {
                    isMul = bool.Parse(a2.Value);
                }
                mulRowFlags.Add(isMul);
            }

            List<RowData> rowDatas = new List<RowData>();

            for (int ir = 2; ir < rows; ir++)
            {
                RowData rowData1 = new RowData();
                for (int ic = 1; ic < cols; ic++)
                {
                    string s1 = "";
                    var n2 = this.getFakeByCoords(borders, ir, ic);
                    bool isRef1 = false;
                    string defaultVal = null;
                    string spec1 = null;// s1♣, s2♣, s3♣
                    // Columns 1 and 2 are the row label and row code; later columns hold inputs.
                    if (ic == 1 || ic == 2)
                    {
                        var atrText = n2.Attributes["text"];
                        s1 = atrText == null ? "" : atrText.Value;
                        s1 = s1.Replace("\"", "&quot;");
                        if (ic == 2) rowData1.rowCode = s1;
                    }
                    else
                    {
                        if (n2.Name == REF_BOX_FAKE)//////ref
                        {
                            isRef1 = true;
                        }
                        var attrVal = n2.Attributes[VAL_DEF_NAME];
                        if (attrVal != null && !string.IsNullOrEmpty(attrVal.Value))
                        {
                            defaultVal = attrVal.Value;
                        }
                        var attrDescr = n2.Attributes["Descr"];
                        if (attrDescr != null && (attrDescr.Value.StartsWith("s1♣")||
                            attrDescr.Value.StartsWith("s2♣") ||
                            attrDescr.Value.StartsWith("s3♣") ))
                        { 
                            // Keeps only the two-character prefix: "s1", "s2" or "s3".
                            spec1 = attrDescr.Value.Substring(0, 2);                            
                        }

                    }
                    var cellData = new CellData { cellVal = s1, cellCode = colCodes[ic], specName1 = spec1 };
                    if (isRef1)
                    {
                        cellData.isRef = true;
                    }
                    cellData.valDefa = defaultVal;
                    rowData1.cellsList.Add(cellData);
                }
                rowDatas.Add(rowData1);
            }
            ////////xml
            XmlNode raz1 = grd1.OwnerDocument.CreateElement("razdel");
            this.addAtrib(raz1, "guid", gu1);
            this.addAtrib(raz1, "code", sectionInd);
            nPagesData.AppendChild(raz1);

            for (int ir = 0; ir < rowDatas.Count; ir++)
            {
                var cells1 = rowDatas[ir].cellsList;
                var node2 = grd1.OwnerDocument.CreateElement("row");
                if (mulRowFlags[ir])
                {
                    var attr1 = grd1.OwnerDocument.CreateAttribute("mul");
                    attr1.Value = "True";
                    node2.Attributes.Append(attr1);
                }

                this.addAtrib(node2, "code", rowDatas[ir].rowCode);
                raz1.AppendChild(node2);
                foreach (var celll1 in cells1)
                {
                    XmlNode cellNode = grd1.OwnerDocument.CreateElement("cell");
                    // A default value takes precedence over label text; an input column without a
                    // default gets empty text.
                    if (celll1.valDefa != null)
                    {
                        cellNode.InnerText = celll1.valDefa;
                    }
                    else
                    {
                        cellNode.InnerText = celll1.cellVal;
                    }
                    this.addAtrib(cellNode, "code", celll1.cellCode);
                    if (celll1.isRef)
                    {
                        this.addAtrib(cellNode, "ref", "True");
                    }
                    if (celll1.specName1 != null)
                    {
                        this.addAtrib(cellNode, "spec", celll1.specName1);
                    }
                    node2.AppendChild(cellNode);
                }
            }
        }

        /// <summary>
        /// Sets the value, creating the attribute when absent, so repeated calls overwrite rather
        /// than duplicate.
        /// </summary>
        private void addAtrib(XmlNode node, string atrName, string atrVal)
        {
            var attr = node.Attributes[atrName];
            if (attr == null)
            {
                attr = node.OwnerDocument.CreateAttribute(atrName);
                node.Attributes.Append(attr);
            }
            attr.Value = atrVal;
        }

        /// <summary>
        /// Returns the text attribute of the last child at column c1 and row r1 that has one, or
        /// null when none does.
        /// </summary>
        private string getValueByCoords(XmlNode g, int c1, int r1)
        {
            string val = null;
            procTextBoxesSection(g,
                 (n, g1, c, r) =>
                 {
                     if (c == c1 && r == r1)
                     {
                         var attr1 = n.Attributes["text"];
                         if (attr1 != null)
                         {
                             val = attr1.Value;
                         }
                     }
                 });
            return val;
        }

        /// <summary>
        /// Title tab: the outer grid becomes title111, both inner grids lose TagName, the name box
        /// in the first grid is tagged "name" and every box in the second is tagged by its Id.
        /// </summary>
        private void replaceTitul(XmlNode tabNode)
        {
            var grd1 = tabNode.SelectSingleNode("GridSplittered2");
            this.setTagname(grd1, "title111");
            var grds = grd1.SelectNodes("elems/Border/StackPanel/GridSplittered2");
            this.deleteTagname(grds[0]);
            this.deleteTagname(grds[1]);

            this.procTextBoxesTitul(grds[0],
                 (n, id, tag) =>
                 {
                     if (id == "name")
                     {
                         this.setTagname(n, "name");
                     }
                 });

            this.procTextBoxesTitul(grds[1],
                 (n, id, tag) =>
                 {
                     this.setTagname(n, id);
                 });

        }

        /// <summary>
        /// Each id matches at most one rule below, so no restriction overwrites another;
        /// responsible_fio gets a limit of 60 plus AC and CanAC set to True.
        /// </summary>
        private void addKnownRestrictsIfNeeded(XmlNode n, string id)
        {
            this.setMaxLength(n, id, "leader_fio", 182);
            this.setMaxLength(n, id, "responsible_post", 255);
            this.setMaxLength(n, id, "phone", 30);
            this.setMaxLength(n, id, "responsible_fio", 60);

            if (id == "responsible_fio")
            {
                addAtrib(n, "AC", "True");
                addAtrib(n, "CanAC", "True");
            }

            // Codes such as oktmo take the restriction that TextBox1's setters build.
            runResrt("oktmo", id, n, TextBox1.setSimpleRestrOKTMO);
            runResrt("okved", id, n, TextBox1.setSimpleRestrOkved);
            runResrt2("okfs", id, n, TextBox1.setSimpleRestrOKFS);
            runResrt2("okato", id, n, TextBox1.setSimpleRestrOKATO);
            runResrt2("okpo", id, n, TextBox1.setSimpleRestrOKPO);
        }

        /// <summary>
        /// Lets a fresh TextBox1 build its restr through the setter and copies that onto the node,
        /// only when id equals s.
        /// </summary>
        private void runResrt(string s, string id, XmlNode n, Action<TextBox1> act)
        {
            if (s == id)
            {
                var r3 = new TextBox1();
                act(r3);
                this.addRestr(n, r3.restr);
            }
        }

        /// <summary>
        /// Same as runResrt for setters that also take a PanelCreateRestrict, which is passed as
        /// null.
        /// </summary>
        private void runResrt2(string s, string id, XmlNode n, Action<TextBox1, CommonWpfLib.XSD.PanelCreateRestrict> act)
        {
            if (s == id)
            {
                var r3 = new TextBox1();
                act(r3, null);
                this.addRestr(n, r3.restr);
            }
        }

        private void setMaxLength(XmlNode n, string id, string idNeeded, int max)
        {
            if (id == idNeeded)
            {
                // Same format getMaxFromRestr reads: a max of 182 gives "-1☻string☺3☻182".
                string s0 = string.Format("-1☻string☺3☻{0}", max);
                this.addRestr(n, s0);
            }
        }

        /// <summary>
        /// Replaces any existing restr, creating the attribute when missing.
        /// </summary>
        private void addRestr(XmlNode n, string restr)
        {
            var attrRestr = n.Attributes["restr"];
            if (attrRestr == null)
            {
                attrRestr = n.OwnerDocument.CreateAttribute("restr");
                n.Attributes.Append(attrRestr);
            }
            attrRestr.Value = restr;
        }

        /// <summary>
        /// применение к элментам внутри грида
        /// </summary>
        /// <param name="nGrid"></param>
        /// <param name="act"></param>
        private void procTextBoxesSection(XmlNode nGrid, Action<XmlNode, XmlNode, int, int> act)
        {
            // Calls act for every child of each Border's first child, including non-element
            // children, passing the Border's c and r; throws when that first child is not an
            // element, such as a kept whitespace text node.
            var borders = nGrid.SelectNodes("elems/Border");
            //////////////
            //вытаскиваем для столбцов - строчки
            foreach (XmlNode b in borders)
            {
                var n1 = b.FirstChild;
                if (n1.NodeType != XmlNodeType.Element)
                    throw new Exception(string.Format("у бордера FirstChild не элемент, а [{0}]", n1.NodeType));
                int c = int.Parse(b.Attributes["c"].Value);
                int r = int.Parse(b.Attributes["r"].Value);
                foreach (XmlNode n2 in n1.ChildNodes)
                {
                    act(n2, nGrid, c, r);
                }
            }
        }

        /// <summary>
        /// применение к элментам внутри грида (титульный лист)
        /// </summary>
        /// <param name="nGrid"></param>
        /// <param name="act"></param>
        private void procTextBoxesTitul(XmlNode nGrid, Action<XmlNode, string, string> act)
        {
            // Passes only TextBoxFake and RefBoxFake children, with their Id and TagName values or
            // null when absent; no coordinates are given.
            var borders = nGrid.SelectNodes("elems/Border");
            /////////
            //вытаскиваем для столбцов - строчки
            foreach (XmlNode b in borders)
            {
                var n1 = b.FirstChild;
                if (n1.NodeType != XmlNodeType.Element)
                    throw new Exception(string.Format("у бордера FirstChild не элемент, а [{0}]", n1.NodeType));
                foreach (XmlNode n12 in n1.ChildNodes)
                {
                    if (n12.Name == "TextBoxFake" || n12.Name == REF_BOX_FAKE)
                    {
                        string attrId = null;
                        string attrTag = null;
                        if (n12.Attributes["Id"] != null) attrId = n12.Attributes["Id"].Value;
                        if (n12.Attributes[TAG_NAME] != null) attrTag = n12.Attributes[TAG_NAME].Value;
                        act(n12, attrId, attrTag);
                    }
                }
            }
        }

        private void deleteTagname(XmlNode n)
        {
            var attr = n.Attributes[TAG_NAME];
            if (attr != null)
            {
                n.Attributes.Remove(attr);
            }
        }

        private void setTagname(XmlNode n, string name)
        {
            // Overwrites an existing TagName or creates one.
            var attr = n.Attributes[TAG_NAME];
            if (attr != null)
            {
                attr.Value = name;
            }
            else
            {
                attr = n.OwnerDocument.CreateAttribute(TAG_NAME);
                attr.Value = name;
                n.Attributes.Append(attr);
            }
        }

        /// <summary>
        /// создание параметров для каждой вкладки
        /// </summary>
        /// <param name="w"></param>
        /// <param name="disp"></param>
        /// <param name="ind"></param>
        private void runAtribs(XmlTextWriter w, string disp, int ind, bool isTitle)
        {
            // Writes one editor2 elem's attributes: index and guid from the tab position, tag
            // "title" or "section" plus the index, and every remaining flag fixed at False or
            // empty.
            w.WriteAttributeString("display", disp);
            w.WriteAttributeString("index", ind.ToString());
            string s0 = OnlineGeneratorRS.getRosstatGuidByInd(ind);
            w.WriteAttributeString("guid", s0 == null ? "" : s0);
            var tag1 = isTitle ? "title" : string.Format("section{0}", ind);
            w.WriteAttributeString("tag", tag1);
            w.WriteAttributeString("hidden", "False");
            w.WriteAttributeString("transparent", "False");
            w.WriteAttributeString("excluded", "False");
            w.WriteAttributeString("excludable", "False");
            w.WriteAttributeString("clonable", "False");
            w.WriteAttributeString("child_exclude", "False");
            w.WriteAttributeString("expanded", "False");
            w.WriteAttributeString("extraFile", "");
            w.WriteAttributeString("extraRoot", "");
            w.WriteAttributeString("extraLoadPrefix", "");
            w.WriteAttributeString("saxonRazdel", "");
            w.WriteAttributeString("pagewidth", "");
            w.WriteAttributeString("refmarkup", "");
            w.WriteAttributeString("razdelExtraData", "");
        }


        /// <summary>
        /// One data row for writeEmptyPageData: the row code from column 2 and one cell per column
        /// from 1 onward.
        /// </summary>
        private class RowData
        {
            public string rowCode { get; set; }
            public List<CellData> cellsList { get; set; }

            public RowData()
            {
                this.cellsList = new List<CellData>();
            }
        }

        /// <summary>
        /// A value type, so writeEmptyPageData sets every field on the local copy before adding it
        /// to the list.
        /// </summary>
        private struct CellData
        {
            public string specName1 { get; set; } //s1, s2, s3
            public string cellVal { get; set; }
            public string cellCode { get; set; }
            public string valDefa { get; set; }
            public bool isRef { get; set; }
        }
    }
}
