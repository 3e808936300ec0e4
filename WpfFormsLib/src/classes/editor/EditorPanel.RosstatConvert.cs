/*
 * Builds an editable form document from a Rosstat XML template and offers editor commands that act
 * on the resulting grids and their fake controls. createRosstatPure drives the conversion: it
 * merges the template's dictionaries into docRefs, builds the title tables on the first tab, then
 * adds one tab per section whose grid is filled with text blocks, text boxes and reference boxes
 * through the insert*ToGrid helpers. Cell settings come from each column's default-cell and are
 * overridden by a matching per-row cell element. The result is saved as a .cu file in the Rosstat
 * result folder, and that becomes the current file. The remaining handlers work on existing tabs,
 * copy diagnostics to the clipboard, or restyle and clean up selected or empty elements.
 */
using CommonWpfLib.components;
using CommonWpfLib.i;
using CommonWpfLib.utils;
using CommonWpfLib.XSD;
using CommonWpfLib.XSD.wrap;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.forms;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel : UserControl, IEditorPanel
    {
        /// <summary>
        /// Needs the template's root to hold dics/dic, title and sections/section nodes, and each
        /// section to carry name and code attributes; a missing name or code attribute throws
        /// before the tab header is set. Returns the full path of the saved .cu file. Field
        /// rsHelper is replaced here and later feeds the output file name.
        /// </summary>
        private string createRosstatPure(string fnTempRosstat, string regeon)
        {
            string fnShort = System.IO.Path.GetFileName(fnTempRosstat);
            // Starts a fresh document so the title tab, the refs panel and the tabs added below
            // belong only to this template.
            newDoc();
            TabItem ti = tab1.SelectedItem as TabItem;
            ti.Header = createTabHeader("Титульный лист");
            XmlDocument docRs = new XmlDocument();
            docRs.Load(fnTempRosstat);
            rsHelper = getFilledRsHelper(docRs, regeon);

            // Each dictionary is turned into reference XML and appended to docRefs before
            // panelRefs1.init, so reference boxes created later can point at these dictionaries.
            XmlNodeList dics = docRs.DocumentElement.SelectNodes("dics/dic");
            foreach (XmlNode n in dics)
            {
                try
                {
                    string xmlRef = getOneRef(n);
                    XmlNode nodeRef = CommonLib.XmlUtils.getNodeFromText(docRefs, xmlRef);
                    docRefs.DocumentElement.AppendChild(nodeRef);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            panelRefs1.init(docRefs);


            XmlNode title = docRs.DocumentElement.SelectSingleNode("title");
            XmlNodeList sections = docRs.DocumentElement.SelectNodes("sections/section");
            // The selected tab is still the first one here, so the title tables land in the title
            // tab's collector panel.
            BorderSplit collectorPanel = getNewCleanBorder();
            List<GridSplittered2> tablesForTitle = getTablesForTitle(docRs, title);
            foreach (GridSplittered2 tablesForTitle1 in tablesForTitle)
            {
                collectorPanel.Panel.Children.Add(tablesForTitle1);
            }

            // Each section gets its own tab, and getNewCleanBorder is called after tabAdd_Click so
            // it clears the collector of the newly selected tab.
            for (int i = 0; i < sections.Count; i++)
            {
                tabAdd_Click(null, null);
                ti = tab1.SelectedItem as TabItem;
                String sectionName = sections[i].Attributes["name"].Value;
                String sectionCode = sections[i].Attributes["code"].Value;

                string sectionShortName = getSectionShortName(sectionName);
                ti.Header = createTabHeader(sectionShortName);

                // Only the first section's outer table gets NameRef "1" and TagName "sections";
                // grids of later sections get Ref "1" below.
                if (i == 0)
                {
                    var firstTable = getFirstTAbleOnTab(ti);
                    firstTable.NameRef = "1";
                    firstTable.TagName = "sections";
                }

                collectorPanel = getNewCleanBorder();
                var g = getGridDefaultWithSize("", 1, 1);
                g.RowDefinitions[0].Height = new GridLength(1.0, GridUnitType.Auto);
                XmlAttribute attr = sections[i].Attributes["name"];
                string snew = attr == null ? "не найдено имени секции" : attr.Value;
                // A one-cell grid above the section table shows the section's full name, or a
                // fixed placeholder text when the name attribute is missing.
                insertTextBlockToGrid(g, snew, 0, 0);
                collectorPanel.Panel.Children.Add(g);

                var columns = sections[i].SelectNodes("columns/column");
                var rows = sections[i].SelectNodes("rows/row");

                // Two extra rows hold column names and column codes; the extra column shifts every
                // XML column one to the right, so grid column 0 gets no content here and is sized
                // Auto with a 30 minimum further down.
                g = getGridDefaultWithSize("", rows.Count + 2, columns.Count + 1);
                g.Id = "section_rs";
                if (i != 0) g.Ref = "1";
                g.TagName = sectionCode;

                // XML column j goes to grid column j+1, so XML columns 0 and 1 head grid columns 1
                // and 2, which hold the row names and row codes filled below.
                for (int jColumn = 0; jColumn < columns.Count; jColumn++)
                {
                    var b = insertTextBlockToGrid(g, getAtr(columns[jColumn], "name", ""), 0, jColumn + 1);
                    b.Panel.HorizontalAlignment = HorizontalAlignment.Center;
                    setStyleToElementAndApply(b.FirstChild, STYLE_CENTER_BOLD);

                    b = insertTextBlockToGrid(g, getAtr(columns[jColumn], "code", ""), 1, jColumn + 1);
                    b.Panel.HorizontalAlignment = HorizontalAlignment.Center;
                    setStyleToElementAndApply(b.FirstChild, STYLE_CENTER_BOLD);
                }

                for (int jRow = 0; jRow < rows.Count; jRow++)
                {
                    var colType = getAtr(rows[jRow], "type", "");
                    var rowName = getAtr(rows[jRow], "name", "");
                    var b = insertTextBlockToGrid(g, rowName, jRow + 2, 1);
                    // Rows of type "M" mark their name block as duplicable.
                    if (colType == "M")
                    {
                        b.FirstChild.IsDup = true;
                    }
                    setStyleToElementAndApply(b.FirstChild, STYLE_TEXT_BLOCK_LEFT_5);

                    var rowCode = getAtr(rows[jRow], "code", "");
                    b = insertTextBlockToGrid(g, rowCode, jRow + 2, 2);
                    b.Panel.HorizontalAlignment = HorizontalAlignment.Center;

                    for (int jCol = 0; jCol < columns.Count; jCol++)
                    {
                        // XML columns 0 and 1 describe the row-name and row-code columns, so input
                        // cells start at XML column 2, which is grid column 3.
                        if (jCol < 2) continue;
                        var xmlColumn = columns[jCol];
                        var xmlDefCell = xmlColumn.SelectSingleNode("default-cell");

                        string ref1 = null, vldType = "", vld = "", input = "", format = "", defVal = "";
                        if (xmlDefCell != null)
                        {
                            ref1 = getAtrNulled(xmlDefCell, "dic", "");
                            input = getAtrNulled(xmlDefCell, A_INPUT_TYPE, "");
                            format = getAtrNulled(xmlDefCell, A_FORMAT, "");
                            defVal = getAtrNulled(xmlDefCell, A_DEF_VAL, "");
                        }
                        

                        var caption = getAtr(columns[jCol],A_COL_TYPE,"");
                        var specName = getAtr(columns[jCol],A_SPEC_NAME,"");
                        var colCode = getAtr(columns[jCol], "code", "");

                        // getAtrNulled returns the current value when the column has no
                        // default-cell, so vldType and vld stay empty in that case.
                        vldType = getAtrNulled(xmlDefCell, "vldType", vldType);
                        vld = getAtrNulled(xmlDefCell, "vld", vld);

                        // A cell element under the row whose column attribute equals the column
                        // code overrides the default-cell values for this row only.
                        XmlNode xmlSpecSpec = rows[jRow].SelectSingleNode(string.Format("cell[@column='{0}']", colCode));
                        if (xmlSpecSpec != null)
                        {
                            // Unlike the other attributes, dic falls back to an empty string
                            // rather than to the column default, so a row cell without dic yields
                            // a text box instead of a reference box.
                            ref1 = getAtr(xmlSpecSpec, "dic", "");
                            input = getAtr(xmlSpecSpec, "inputType", input);
                            format = getAtr(xmlSpecSpec, "format", format);
                            defVal = getAtr(xmlSpecSpec, "default", defVal);
                            vldType = getAtr(xmlSpecSpec, "vldType", vldType);
                            vld = getAtr(xmlSpecSpec, "vld", vld);

                        }

                        // Caption "V" forces input "0", which makes the text box auto-computed
                        // (AC) further down.
                        if (caption == "V")
                        {
                            input = "0";
                        }
                        if (colType != "M" && input == "2" && caption == "S")
                        {
                            input = "0"; //для Оборот - принудительно ставим определить автоматом.
                        }

                        // vldType "3" turns the cell into a reference box over the dictionary
                        // "rs:" plus vld, and the template must then leave dic empty or conversion
                        // stops with an exception naming the template file.
                        if (vldType == "3")
                        {
                            var s0 = ref1 ;
                            if (!string.IsNullOrWhiteSpace(s0)) throw new Exception(String.Format("В шаблоне [{0}] найден vldType=3, при этом dic не пустой: [{1}]", fnShort, s0));
                            ref1 = "rs:" + vld;
                        }

                        if (!string.IsNullOrWhiteSpace(ref1))
                        {
                            b = insertRefToGrid(g, jRow + 2, jCol + 1, ref1);
                        }
                        else
                        {
                            b = insertTextBoxToGrid(g, jRow + 2, jCol + 1);
                            // Reference boxes are always created with AC on; text boxes get AC
                            // only for rows of type "C" or when input is "0".
                            if (colType == "C" || input == "0")
                            {
                                b.FirstChild.AC = true;
                            }
                        }

                        // With vldType "2", Descr is set unless AC is true and CanAC is false.
                        if (vldType == "2")
                        {
                            if (b.FirstChild.AC && !b.FirstChild.CanAC)
                            {

                            }
                            else
                            {
                                b.FirstChild.Descr = getDescrFromValid(specName, vldType, vld);
                            }

                        }
                        // Overrides the Required = true that insertRefToGrid sets, so only input
                        // "1" leaves a cell required.
                        b.FirstChild.Required = input == "1";
                        if (defVal != "")
                            b.FirstChild.ValueDefault = defVal;
                        // The error description names the column code and the row code, for
                        // example "Столбец: 4, строка: 10" for column code 4 in row code 10.
                        b.FirstChild.RefErrDescr = "Столбец: " + colCode + ", строка: " + rowCode;
                        b.FirstChild.IsInnerText = true;


                        if (!string.IsNullOrWhiteSpace(format))
                        {
                            // Only formats starting with N or C yield a restriction; any other
                            // first letter gives an empty restr.
                            var restr = getRestrFromRSformat(format);
                            b.FirstChild.restr = restr;

                        }

                        // Captions "S" and vldType "4" or "5" also get the packed description;
                        // every call passes the same three values, so setting it more than once
                        // does not change it.
                        if (caption == "S")
                        {
                            b.FirstChild.Descr = getDescrFromValid(specName, vldType, vld);
                        }


                        if (vldType == "4" || vldType == "5")
                        {
                            b.FirstChild.Descr = getDescrFromValid(specName, vldType, vld);
                        }
                    }
                }

                g.Bordered = true;
                // Column widths are set after the cells exist: grid column 1 (row names) gets
                // three star units against half a unit for column 2 (row codes).
                g.resetAllRowsHeigh();
                g.ColumnDefinitions[0].Width = new GridLength(1.0, GridUnitType.Auto);
                g.ColumnDefinitions[0].MinWidth = 30.0;
                g.ColumnDefinitions[1].Width = new GridLength(3.0, GridUnitType.Star);
                g.ColumnDefinitions[2].Width = new GridLength(0.5, GridUnitType.Star);
                collectorPanel.Panel.Children.Add(g);
            }

            tbRosstatLoaded.Text = System.IO.Path.GetFileName(fnTempRosstat);
            // The output name joins the template name with the helper's codes; an existing file
            // with that name is deleted before saving.
            string fnSaveAsShort = getRosstatBigName(fnTempRosstat, rsHelper);
            string outDir = getRsResultDir();
            string fnSaveAs = System.IO.Path.Combine(outDir, fnSaveAsShort + ".cu");
            if (File.Exists(fnSaveAs))
            {
                File.Delete(fnSaveAs);
            }

            // After saving, the new file becomes the current file and the modified flag is
            // cleared, so the freshly converted document does not count as unsaved.
            save1WithDelegate(fnSaveAs, writeRefsRosstat,false,true);
            currFilename = fnSaveAs;
            changeVld4();
            setMody(false);
            return fnSaveAs;

        }

        private void changeVld4()
        {
        }

        /// <summary>
        /// Appends okud, form, idp, region and the date with dashes removed to the template's base
        /// name. For a template named abc.xml the result is
        /// abc_&lt;okud&gt;_&lt;form&gt;_&lt;idp&gt;_&lt;region&gt;_&lt;date digits&gt;, without an
        /// extension.
        /// </summary>
        public String getRosstatBigName(String fnTempRosstat, RsHelper rsHelper)
        {
            var date1 = rsHelper.date.Replace("-", "");

            String fn = Path.GetFileNameWithoutExtension(fnTempRosstat);
            var part2 = String.Format("_{0}_{1}_{2}_{3}_{4}", rsHelper.okud, rsHelper.form, rsHelper.idp, rsHelper.region, date1);
            fn += part2;
            return fn;
        }

        /// <summary>
        /// Combines the native editor folder with the Rosstat forms subfolder and creates it when
        /// missing, so saving into it cannot fail for a missing folder.
        /// </summary>
        private string getRsResultDir()
        {
            var dirRs = new WpfFormsLib.classes.nabivalka.dirs.DirRS();
            string subdir = dirRs.getSubFolderOfForms();
            string nativeEditorDir = getNativeEditorDir();
            string dir1 = Path.Combine(nativeEditorDir, subdir);
            if (!Directory.Exists(dir1)) Directory.CreateDirectory(dir1);
            return dir1;
        }

        /// <summary>
        /// Packs the three values into one string separated by '♣', for example ("S", "4", "x")
        /// gives "S♣4♣x".
        /// </summary>
        private string getDescrFromValid(string specName, string vldType, string vld)
        {
            string[] parts = new[] { specName, vldType, vld };
            var res = string.Join('♣'.ToString(), parts);
            return res;
        }

        /// <summary>
        /// Expects a format shaped like N(10,2) or C(50): the letter, an opening character, the
        /// size and a closing character. For N(10,2) the inner text "10,2" splits into 10 and 2,
        /// giving a non-negative decimal; N(10,0) or N(10) gives a non-negative integer with max
        /// length 10; C(50) gives a string with max length 50.
        /// </summary>
        private string getRestrFromRSformat(string s)
        {
            char t = s[0];
            if (!(t == 'N' || t == 'C'))
                return "";
            s = s.Substring(2);
            s = s.Substring(0, s.Length - 1);
            var p = new PanelCreateRestrict();
            if (t == 'N')
            {
                // Both comma and dot are accepted as the separator between the total size and the
                // fractional part.
                string[] part = s.Split(",.".ToCharArray());
                if (part.Length > 1)
                {

                    if (part[1] == "0")
                    {
                        p.setBase(XsdBaseTypes.nonNegativeInteger);
                        p.setMaxLength(part[0]);
                    }
                    else
                    {
                        p.setBase(XsdBaseTypes.nonNegativeDecimal);
                        p.setReal(s);
                    }
                }
                else
                {
                    p.setBase(XsdBaseTypes.nonNegativeInteger);
                    p.setMaxLength(part[0]);
                }
            }
            else
            {
                p.setBase(XsdBaseTypes.String);
                p.setMaxLength(s);
            }
            return p.getRes();
        }

        /// <summary>
        /// Tolerates a null node by returning the default, which is needed when a column has no
        /// default-cell.
        /// </summary>
        private string getAtrNulled(XmlNode n, string name, string defVal = "")
        {
            if (n == null) return defVal;
            return forms.generic_rosstat.getAtr(n, name, defVal);
        }

        private string getAtr(XmlNode n, string name, string defVal = "")
        {
            return forms.generic_rosstat.getAtr(n, name, defVal);
        }

        /// <summary>
        /// Reuses the BorderSplit that is the first child of the selected tab's first table and
        /// clears its children, so calling it twice on the same tab discards what the first call
        /// collected.
        /// </summary>
        private BorderSplit getNewCleanBorder()
        {
            var ti = tab1.SelectedItem as TabItem;
            var g = getFirstTAbleOnTab(ti);
            var collectorPanel = g.Children[0] as BorderSplit;
            collectorPanel.Panel.Children.Clear();
            return collectorPanel;
        }

        /// <summary>
        /// Returns two grids: a header grid with the form name, period, year and enterprise name,
        /// and a bordered grid with the OKUD code and one column per title item other than name.
        /// </summary>
        List<GridSplittered2> getTablesForTitle(XmlDocument doc, XmlNode title)
        {
            var res = new List<GridSplittered2>();
            GridSplittered2 g = getGridDefaultWithSize("1", 5, 3);
            g.Id = "title_rs";
            g.TagName = g.Id;
            g.Margin1 = new Thickness(20);
            g.ColumnDefinitions[1].Width = new GridLength(1.5, GridUnitType.Star);
            // Row 0 spans all columns so the form name can be centred across the whole table; its
            // height is fixed at 100 pixels after the row reset below.
            g.spanRightAddSeveral(0, 0, g.ColumnDefinitions.Count);

            var cell = insertTextBlockToGrid(g, getAtr(doc.DocumentElement, "name", "").Trim(), 0, 0);
            cell.Panel.HorizontalAlignment = HorizontalAlignment.Center;
            cell.Panel.VerticalAlignment = VerticalAlignment.Center;
            setStyleToElementAndApply(cell.FirstChild, STYLE_BOLD2);

            cell = insertTextBlockToGrid(g, "Отчетный период:", 1, 0);
            setStyleToElementAndApply(cell.FirstChild, STYLE_BOLD1);
            // Period and year boxes carry the ids s_mes and s_god and tags period and year, and
            // are marked Pass and AC.
            cell = insertTextBoxToGrid(g, 1, 1, false, "s_mes");
            cell.FirstChild.TagName = "period";
            cell.FirstChild.Pass = true;
            cell.FirstChild.AC = true;
            setStyleToElementAndApply(cell.FirstChild, STYLE_WIDE_FULL);
            
            cell = insertTextBlockToGrid(g, "Год:", 2, 0);
            setStyleToElementAndApply(cell.FirstChild, STYLE_BOLD1);
            cell = insertTextBoxToGrid(g, 2, 1, false, "s_god");
            cell.FirstChild.TagName = "year";
            cell.FirstChild.Pass = true;
            cell.FirstChild.AC = true;
            setStyleToElementAndApply(cell.FirstChild, STYLE_WIDE_FULL);

            string fieldName = "Наименование предприятия";
            cell = insertTextBlockToGrid(g, fieldName + ":", 3, 0);
            setStyleToElementAndApply(cell.FirstChild, STYLE_BOLD1);
            cell = insertTextBoxToGrid(g, 3, 1, false, null);
            cell.FirstChild.Id = "name";
            cell.FirstChild.AC = true;
            cell.FirstChild.CanAC = true;
            cell.FirstChild.Required = true;
            cell.FirstChild.RefErrDescr = fieldName;

            g.resetAllRowsHeigh();
            g.RowDefinitions[0].Height = new GridLength(100, GridUnitType.Pixel);

            res.Add(g);
            // Captions go in row rowShift-2 (row 0) and inputs in row rowShift-1 (row 1).
            int rowShift = 2;

            XmlNodeList elTitleItems = title.SelectNodes("item");
            XmlNode elTitleName = title.SelectSingleNode("item[@field='name']");
            // Column 0 holds the OKUD code and the name item gets no column, so the column count
            // comes out exact: four items including name give three fields plus OKUD, that is four
            // columns; without a name item one column is added for OKUD.
            int cnt = elTitleItems.Count;
            if (elTitleName == null) cnt++;
            g = getGridDefaultWithSize("1", rowShift, cnt);
            g.Id = "section_rs";
            g.Margin1 = new Thickness(10);
            g.Bordered = true;
            g.Id = "title_rs";
            g.TagName = g.Id;

            cell = insertTextBlockToGrid(g, "Код по ОКУД", rowShift - 2, 0);
            setStyleToElementAndApply(cell.FirstChild, STYLE_TEXT_BLOCK_LEFT_5);
            string okud = getAtr(doc.DocumentElement, "OKUD", "");
            cell = insertTextBlockToGrid(g, okud, rowShift -1, 0);
            cell.Panel.HorizontalAlignment = HorizontalAlignment.Center;
            setStyleToElementAndApply(cell.FirstChild, STYLE_CENTER_BOLD);

            int colTitle = 1;
            // The root must carry an obj attribute, or reading its Value throws; the field whose
            // name equals obj is treated like the listed fields below.
            var obj = doc.DocumentElement.Attributes["obj"].Value;

            var fieldsWithDics = "responsible_post,leader_fio,phone";
            var mustNotEmptFields = new List<String>(fieldsWithDics.Split(','));
            
            for (int iTitle = 0; iTitle < elTitleItems.Count; iTitle++)
            {
                var field = elTitleItems[iTitle].Attributes["field"].Value;
                if (field == "name") continue;
                var nameTitle = elTitleItems[iTitle].Attributes["name"].Value;
                cell = insertTextBlockToGrid(g, nameTitle, rowShift - 2, colTitle);
                setStyleToElementAndApply(cell.FirstChild, STYLE_TEXT_BLOCK_LEFT_5);
                
                string ref1 = getAtr(elTitleItems[iTitle], "dic", "");
                // A dictionary reference is used only if panelRefs1 already knows it;
                // responsible_fio without such a dictionary gets the employee plugin reference,
                // and any other field a text box.
                if (!string.IsNullOrWhiteSpace(ref1) && isRefExists(ref1))
                {
                    cell = insertRefToGrid(g, rowShift - 1, colTitle, ref1);
                }
                else if (field == "responsible_fio")
                {
                    cell = insertRefToGrid(g, rowShift - 1, colTitle, "custom:" + typeof(WpfFormsLib.classes.refplugins.RefPluginEmplo).Name);
                }
                else
                {
                    cell = insertTextBoxToGrid(g, rowShift - 1, colTitle, null);
                }

                // The listed fields and the obj field get both AC and CanAC; every title field is
                // required and uses its field name as Id.
                if (mustNotEmptFields.Contains(field) || field == obj)
                {
                    cell.FirstChild.AC = true;
                    cell.FirstChild.CanAC = true;

                }
                cell.FirstChild.RefErrDescr = nameTitle;
                cell.FirstChild.Id = field;
                cell.FirstChild.Required = true;
                colTitle++;
            }
            g.resetAllRowsHeigh();
            res.Add(g);
            return res;
        }

        private bool isRefExists(String s)
        {
            return panelRefs1.isRefExist(s);
        }

        /// <summary>
        /// Builds the element first, then replaces the panel inside the cell's Border with a new
        /// instance of panelType before inserting, so any earlier content of that cell is dropped.
        /// </summary>
        private BorderSplit insertSomethingToGrid(GridSplittered2 gs2, int r, int c, Type panelType, Func<FrameworkElement> getElem)
        {
            FrameworkElement refbox = getElem();
            var placeBorderSplit = gs2.findBorderSplit(r, c);
            (placeBorderSplit.Child as Border).Child = (Panel)Activator.CreateInstance(panelType);
            placeBorderSplit.InsertElem(refbox);
            return placeBorderSplit;
        }

        private BorderSplit insertRefToGrid(GridSplittered2 gs2, int r, int c, String dicName, String id = null)
        {
            return insertRefToGrid(gs2, r, c, dicName, true,id);
        }

        /// <summary>
        /// Every reference box is created with AC and Required on; callers may later override
        /// Required, as the section loop does.
        /// </summary>
        private BorderSplit insertRefToGrid(GridSplittered2 gs2, int r, int c, String dicName, Boolean full, String id = null)
        {
            return insertSomethingToGrid(gs2, r, c, typeof(Grid), () => {
                var refboxy = new RefBoxFake();
                refboxy.FullCell = full;
                refboxy.AC = true;
                refboxy.RefText = dicName;
                refboxy.Required = true;
                if (id!=null) refboxy.Id = id;

                setStyleToElementAndApply(refboxy, STYLE_COMBO_DEFAULT);
                return refboxy;
            });
        }

        private BorderSplit insertTextBoxToGrid(GridSplittered2 gs2, int r, int c, string id = null)
        {
            return insertTextBoxToGrid(gs2, r,c,true, id);
        }

        private BorderSplit insertTextBoxToGrid(GridSplittered2 gs2, int r, int c, bool full, string id = null)
        {
            return insertSomethingToGrid(gs2, r, c, typeof(Grid), () => {
                var a1 = new TextBoxFake();
                a1.FullCell = full;
                if (id != null) a1.Id = id;
                setStyleToElementByItsStyle(a1);
                return a1;
            });
        }

        /// <summary>
        /// Unlike the other insert helpers, this keeps the cell's existing panel and adds the text
        /// block to it.
        /// </summary>
        private BorderSplit insertTextBlockToGrid(GridSplittered2 gs2, String s, int r, int c)
        {
            TextBlockFake t1 = getTextBlockFake();
            t1.Text = s;

            var placeBorderSplit = gs2.findBorderSplit(r, c);
            placeBorderSplit.InsertElem(t1);
            return placeBorderSplit;
        }

        /// <summary>
        /// Keeps docRefs in step with the refs panel and marks the document modified, so dictionary
        /// edits are saved with the form.
        /// </summary>
        private void panelRefs1_OnChanging()
        {
            docRefs = panelRefs1.getDocRefs();
            setMody(true);
        }

        /// <summary>
        /// Reads every XML template in a fixed folder, or in a second fixed folder when the first
        /// is missing, and copies a report of their control rules to the clipboard.
        /// </summary>
        private void getAllControls_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dirRosstat2 = @"d:\svn\TaxServerRegion\Tools\rs\формы новые проверочные";
                if (!Directory.Exists(dirRosstat2)) dirRosstat2 = @"d:\doc\Росстат\формы новые проверочные\";

                var dirRosstat = dirRosstat2;
                string[] fnIns = Directory.GetFiles(dirRosstat, "*.xml", SearchOption.TopDirectoryOnly);

                var ls = new List<string>();
                var lsErr = new List<string>();
                var lsSum = new List<string>();
                foreach (string s in fnIns)
                {
                    var doc = new XmlDocument();
                    doc.Load(s);
                    var rsHelper = new RsHelper(doc);
                    rsHelper.setControlsList(doc.DocumentElement.SelectNodes("controls/control"));
                    var filename = Path.GetFileName(s);
                    ls.Add("------- " + filename);
                    var controls = rsHelper.getListOfControls();

                    foreach (XmlNode control in controls)
                    {
                        var cid = control.Attributes["id"].Value;
                        var controlText = control.Attributes["rule"].Value;
                        if (controlText.Contains("SUM"))
                        {
                            lsSum.Add(controlText);
                        }
                        var rsControlHelper = new RsControlHelper();
                        string errText;
                        // Each rule is split into predicates; a predicate whose first part group
                        // does not have exactly two parts is reported with the control id and file
                        // name.
                        var predicates = rsControlHelper.breakByPredicates(controlText, out errText);
                        foreach (string rule in predicates)
                        {
                            var parts1 = rsControlHelper.getRulesParts(rule);
                            var parts = parts1[0];
                            if (parts.Count != 2)
                            {
                                lsErr.Add("cnt: " + parts.Count + ",        " + controlText +
                                    string.Format("  (id:{0}, {1})", cid, filename));
                            }
                        }
                        ls.Add("(" + cid + ") " + controlText);
                    }
                }
                // Items are inserted at index 0 in reverse order, so the final text reads: SUMS
                // header, rules containing SUM, triple header, error lines, then the per-file
                // listing. The reported count includes both header lines.
                ls.InsertRange(0, lsErr);
                    
                ls.Insert(0, "=== triple ==================================================");
                ls.InsertRange(0, lsSum);
                ls.Insert(0, "=== SUMS ==================================================");
                var s1 = string.Join("\r\n", ls.ToArray());
                Clipboard.SetText(s1);
                engineLib.tell("скопировано рулезов в буфер: " + ls.Count);
            }
            catch (Exception ex)
            {
                // Any failure, such as unreadable XML or a control without id or rule, goes to
                // engineLib.runEx and no text is copied.
                engineLib.runEx(ex);
            }

        }

        /// <summary>
        /// Copies the current file name without folder or extension, or tells the user when no file
        /// is set.
        /// </summary>
        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(currFilename))
            {
                engineLib.tell("не задано имя файла!");
            }
            else
            {
                var name0 = System.IO.Path.GetFileNameWithoutExtension(currFilename);
                Clipboard.SetText(name0);
                engineLib.tell("Скопировано: " + name0);
            }
            
        }

        /// <summary>
        /// Each entry is the file's OKUD attribute and path joined by '|' and lowercased; a file
        /// without OKUD throws, and repeated entries are added once.
        /// </summary>
        private List<string> getFilesByOkudList(string folder)
        {
            string[] fnIns = Directory.GetFiles(folder, "*.xml", SearchOption.TopDirectoryOnly);
            List<string> ls2 = new List<string>();

            foreach (string s in fnIns)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(s);
                var attr = doc.DocumentElement.Attributes["OKUD"];
                var temp = (attr.Value + '|' + s).ToLower();
                if (!ls2.Contains(temp)) ls2.Add(temp);
            }

            return ls2;
        }

        /// <summary>
        /// Imports one fixed template file through import_rosstat.
        /// </summary>
        private void rosstatFirstForms_Click(object sender, RoutedEventArgs e)
        {

            List<String> lsFile = new List<string>();
            lsFile.Add(@"d:\svn\TaxTestModel\Model\RennefenCourierNET\StForms\Data\un_p2_1.xml");

            import_rosstat(lsFile.ToArray());
        }

        /// <summary>
        /// Enter applies the tab name through the first tab-title handler; the next handler does
        /// the same through the second one.
        /// </summary>
        private void tbTabName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) btnSetTabTitle_Click(null, null);
        }

        private void tbTabName_KeyDown1(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) btnSetTabTitle_Click1(null, null);
        }

        /// <summary>
        /// Collects the fake controls of every tab, leaving out text blocks, into one list per tab
        /// in tab order, so the dialog can open at the selected tab's index. On OK, the chosen
        /// control is navigated to and highlighted.
        /// </summary>
        private void btnShowAllFakes_Click(object sender, RoutedEventArgs e)
        {
            List< List<UIElement>> els = new List<List<UIElement>>();
            for (int i = 0; i < tab1.Items.Count; i++)
            {
                var list1 = new List<UIElement>();
                processElements(((u) => {
                    if (u is TextBlockFake) return;
                    if (u is IFakeAttrib)
                    {
                        list1.Add(u);
                    }
                }), tab1.Items[i] as TabItem);
                els.Add(list1);
            }
            var d = new WpfFormsEditor.form.WinFakesManager(els, tab1.SelectedIndex);
            var res = d.ShowDialog();
            if (res.HasValue && res.Value)
            {
                var a = d.getCurrFake();
                if (a != null)
                {
                    var a1 = a as FrameworkElement;
                    goAndLight(a1);
                }
            }

        }

        private void cutFake_Click(object sender, RoutedEventArgs e)
        {
            copyOrCut(listSelectedFakes, true);
        }


        /// <summary>
        /// Removes text blocks that have neither text nor inlines; they are gathered first and
        /// removed afterwards, so the visual tree is not changed while it is being walked.
        /// </summary>
        private void Button_Click_17(object sender, RoutedEventArgs e)
        {
            List< TextBlockFake> lsToDel = new List< TextBlockFake>();
            CommonWpfLib.utils.CommonHelper.processAllChild<TextBlockFake>(tab1, ((t) =>
            {
                if (string.IsNullOrWhiteSpace(t.Text) && t.Inlines.Count == 0)
                {
                    lsToDel.Add(t);
                }
            }), false);

            foreach (var t in lsToDel)
            {
                var gs2 = t.Parent as Panel;
                gs2.Children.Remove(t);
            }
            engineLib.tell("найдено: " + lsToDel.Count);
        }

        /// <summary>
        /// Walks up element, Panel, Border, BorderSplit, the nesting that insertSomethingToGrid
        /// builds; any other nesting fails with a null reference.
        /// </summary>
        private BorderSplit getParentalBorderOfIFake(UIElement f)
        {
            var f1 = f as FrameworkElement;
            var canvas = f1.Parent as Panel;
            var border = canvas.Parent as Border;
            var bsFake = border.Parent as BorderSplit;
            return bsFake;
        }

        private void processAllAttribsInTable(GridSplittered2 g, Action<AttribFakeGeneric> act)
        {
            var all1 = CommonWpfLib.utils.CommonHelper.getAllChild(g, true);
            foreach (var u in all1)
            {
                if (u is AttribFakeGeneric)
                {
                    act(u as AttribFakeGeneric);
                }
            }

        }

        /// <summary>
        /// In the current table, each attribute control that does not fill its cell is widened and
        /// its cell panel exchanged for a new Grid.
        /// </summary>
        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            processCurrTable(((g) =>
            {
                processAllAttribsInTable(g, ((a) =>
                {
                    if (!a.FullCell)
                    {
                        setWideFullAndApply(a);
                        var bsFake = getParentalBorderOfIFake(a);
                        setExchangeToBorder(bsFake, new Grid());
                    }
                }));

            }));
        }

        /// <summary>
        /// Button Tag "1" picks bold centring and "2" italic centring, anything else plain
        /// centring. Each selected control is restyled and its cell panel centred; the document is
        /// marked modified only when something was selected.
        /// </summary>
        private void centerFake_Click(object sender, RoutedEventArgs e)
        {
            var b = sender as Button;
            bool needBold = false;
            bool italic = false;
            if (b.Tag != null && (b.Tag as string) == "1") needBold = true;
            if (b.Tag != null && (b.Tag as string) == "2") italic = true;

            if (listSelectedFakes.Count > 0)
            {
                var style1 = STYLE_CENTER;
                if (needBold) style1 = STYLE_CENTER_BOLD;
                if (italic)
                {
                    style1 = STYLE_ITALIC_CENTER;
                }
                foreach (var f in listSelectedFakes)
                {
                    setStyleToElementAndApply(f as IFakeAttrib, style1);
                    var bsFake = getParentalBorderOfIFake(f as UIElement);
                    bsFake.Panel.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                }
                setMody(true);
            }
        }

        /// <summary>
        /// Gives every column of the current table one equal star width, then reapplies the grid
        /// properties to its text boxes.
        /// </summary>
        private void starsToAllColumns_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable(((t) =>
            {
                for (int i = 0; i < t.ColumnDefinitions.Count; i++)
                {
                    t.ColumnDefinitions[i].Width = new GridLength(1, GridUnitType.Star);
                }
                setGridPropsToTextboxes(t);
            }));
        }
    }
}
