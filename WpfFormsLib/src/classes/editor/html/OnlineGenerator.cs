/*
 * Converts a WPF layout of nested GridSplittered2 tables into HTML markup. A table's rows come
 * from CommonHelper.getMapOfRowsSorted, and each BorderSplit cell holds a Panel of fake controls.
 * The Angular path starts at createAngular. It resets the static mapPatts and mapCustomRefs,
 * stores the editor in angularEditor, then calls writeTableAngular for each table.
 * writeTableAngular and getInputsAtribsAngular fill those maps while they write the template, and
 * createAngular turns the maps into fields of a generated .component.ts file. The other path,
 * writeTable, writes a template with ${...} placeholders through writeTextBox, writeDateTime and
 * writeRefButton. The isRest2 flag picks which markup that path emits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;

using System.IO;
using WpfFormsLib.classes.fake;
using System.Windows.Controls;
using System.Windows;
using CommonWpfLib.utils;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.classes.editor.html {
    public class OnlineGenerator {
        /// <summary>
        /// Switches the non-Angular markup. When true, writeTable delegates to writeTextBox and
        /// writeDateTime. When false, it writes bare inputs, and isHasSpanedDatePicker,
        /// isPanelHasAC and getHintFromPanel return false or null at once.
        /// </summary>
        public static bool isRest2 = true;
        /// <summary>
        /// Maps a control's exact runtime type to an extra CSS class. The lookups use GetType(), so
        /// a subclass of one of these types gets no class from this map.
        /// </summary>
        static Dictionary<Type, string> mapInputs = new Dictionary<Type, string>() {
                { typeof(DateTimeFake), "datepicker" },
                {typeof(RefBoxFake), "refbox" },
                {typeof(TextBoxFake), "textbox" }
            };

        /// <summary>
        /// Regex pattern lists keyed "patt0", "patt1" and so on, in the order
        /// getInputsAtribsAngular meets them. createAngular recreates it for each export and writes
        /// each entry as a RegExp array field.
        /// </summary>
        static Dictionary<string, List<string>> mapPatts;
        /// <summary>
        /// Backslash-containing reference texts keyed "customRef0", "customRef1" and so on. It is
        /// filled by writeTableAngular and written by createAngular as the reftextsByType object.
        /// </summary>
        static Dictionary<string, string> mapCustomRefs;
        /// <summary>
        /// The editor of the export in progress, set by createAngular. getInputsAtribsAngular
        /// passes it to readSomeRestricts so '#' macros in restrictions can be expanded.
        /// </summary>
        static EditorPanel2018 angularEditor;

        

        /// <summary>
        /// Writes one table and, recursively, its nested tables as Angular template markup. The
        /// object is either an AnguTableInfo, which carries the grid and a fixed id, or a bare
        /// GridSplittered2. spaces is 0 only for the top-level call from createAngular and grows by
        /// 5 per nesting level. It needs mapCustomRefs, mapPatts and angularEditor already set up
        /// by createAngular.
        /// </summary>
        public static void writeTableAngular(object o, StringBuilder sb, int spaces) {
            string classes = "";
            string tagNameAttrib = "";
            GridSplittered2 g;
            string id=null;
            if (o is EditorPanel2018.AnguTableInfo) {
                g = (o as EditorPanel2018.AnguTableInfo).grid;
                id = (o as EditorPanel2018.AnguTableInfo).id;
            } else {
                // A bare grid gets a fresh 32-hex-digit GUID as its id, so nested table ids differ
                // on every export.
                g = (GridSplittered2)o;
                id = string.Format("{0}", Guid.NewGuid().ToString("N"));
            }

            // A clonable table with a tag is repeated with *ngFor. Its inputs then bind to the
            // loop variable td instead of the md model path.
            bool isClonableWrapped = g.IsClonable && !String.IsNullOrWhiteSpace(g.TagName);
            if (!String.IsNullOrWhiteSpace(g.TagName)) {
                tagNameAttrib = string.Format("tagname='{0}'", g.TagName);
            }
            // topLevelTable is true only when spaces is 0. This lets getClassesForTable add the
            // disabled-page binding to excluded top-level tables only.
            classes =  getClassesForTable(g, true, spaces==0, null);
            // Both are indexer chains over tagged ancestor tables, outermost first. parents stops
            // at the ancestors, and parents2 also adds this table's own tag. Example: table "B"
            // inside table "A" gives parents "['A']" and parents2 "['A']['B']".
            string parents = getParentsTag(g, false);
            string parents2 = getParentsTag(g, true);
            string str_ngif = "";
            // Only one binding is chosen, in this order. A top-level table is shown only when the
            // component's type equals 'id_' plus its id. A clonable wrapped table is repeated over
            // normalizeTableData and made clickable per row. A choice table (PanelAlter set) gets
            // clickChoice and selected or excluded classes.
            if (spaces == 0) {
                str_ngif = $"#doc *ngIf=\"type === 'id_{id}'\"";
            } else if (isClonableWrapped) {
                str_ngif = $"*ngFor=\"let td of normalizeTableData('{g.TagName}',md{parents}); let i = index\" \r\n #block (click)=\"clickBlock(block, md"+parents2+", i)\"\r\n [id]=\"block.getAttribute('tagname') + i\" [ngClass]=\"{{ 'selected': blockActiveIndex === block.id}}\" ";
            } else if (!string.IsNullOrWhiteSpace(g.PanelAlter)) {
                str_ngif = string.Format(" #switch  (click)=\"clickChoice(md{0},'{1}', '{2}')\" [ngClass]=\"{{'selected':'{1}' === switchActive, 'excluded-block-choice': md{3}.excluded == 'true'}}\" ", 
                    parents, g.TagName, g.PanelAlter, parents2);
            }
            // PadLeft runs on the format pattern before string.Format fills it. The pattern is
            // about fifty characters long, so leading spaces appear only once spaces exceeds that
            // length.
            string strTable = string.Format("<table {4} {0} style='width:{1}px;' id='{2}' {3} >".PadLeft(spaces, ' '), tagNameAttrib, (int)g.ActualWidth, id, classes, str_ngif);
            sb.AppendLine(strTable);
            // The loop reads keys 0 to Count-1, so the map is expected to hold every row index in
            // that range.
            Dictionary<int, List<UIElement>> map = CommonHelper.getMapOfRowsSorted(g);

            for (int i = 0; i < map.Count; i++) {
                sb.AppendLine("<tr>");
                List<UIElement> row = map[i];
                // icol advances by one per emitted cell, whatever its colspan. The width written
                // is that of the icol-th column definition.
                int icol = 0;
                for (int j = 0; j < row.Count; j++) {
                    UIElement u1 = row[j];
                    if (u1 is BorderSplit) {
                        BorderSplit bsp = u1 as BorderSplit;
                        // Cell content sits two levels down: the BorderSplit's child is a Border
                        // whose child is the Panel.
                        Panel pan1 = (bsp.Child as Border).Child as Panel;
                        string hor = "";
                        // Only Right and Center alignments produce a text-align. Any other
                        // alignment leaves the cell's default.
                        if (pan1.HorizontalAlignment == HorizontalAlignment.Right) {
                            hor = " text-align: right; ";
                        }
                        if (pan1.HorizontalAlignment == HorizontalAlignment.Center) {
                            hor = " text-align: center; ";
                        }
                        // The spans are read from the BorderSplit's Grid attached properties.
                        // colspan or rowspan attributes are written only for values above 1.
                        int colspan = Grid.GetColumnSpan(bsp);
                        int rowspan = Grid.GetRowSpan(bsp);
                        string str1 = "";
                        string str2 = "";
                        if (colspan > 1) {
                            str1 = "colspan='" + colspan.ToString() + "'";
                        }
                        if (rowspan > 1) {
                            str2 = "rowspan='" + rowspan.ToString() + "'";
                        }
                        string wrapIG = "";
                        // The cell becomes an input group when its panel needs an appended
                        // dictionary button or an active AC toggle.
                        bool needIG = isNeedInputGroupForAngular(pan1);
                        if (needIG) wrapIG = " class='input-group' ";

                        sb.AppendFormat("<td style='width:{0}px; {3} ' {1} {2} {4}>\r\n", (int)g.ColumnDefinitions[icol].ActualWidth, str1, str2, hor, wrapIG);
                        icol++;

                        // The panel's children are written in their order in the Panel. Nested
                        // GridWrapper tables recurse with 5 more spaces of indentation.
                        for (int ipan = 0; ipan < pan1.Children.Count; ipan++) {
                            UIElement u11 = pan1.Children[ipan];
                            if (u11 is GridWrapper) {
                                GridSplittered2 table1 = (u11 as GridWrapper).getTable();
                                writeTableAngular(table1 , sb, spaces+5);
                            } else {
                                // The configuration button is emitted for any attribute control
                                // whose CanAC is set, before the control itself. Unlike
                                // isNeedInputGroupForAngular, it does not check AC.
                                if (u11 is AttribFakeGeneric && (u11 as AttribFakeGeneric).CanAC) {
                                    sb.Append(" <app-conf-button (click)=\"switchAC($event)\" class=\"input-group-prepend\"></app-conf-button> ");
                                }
                                if (u11 is System.Windows.Controls.TextBlock) {
                                    TextBlock tb = u11 as System.Windows.Controls.TextBlock;
                                    FontWeight weight = tb.FontWeight;
                                    sb.Append("<span style='");
                                    // Any weight other than Regular, for example SemiBold or
                                    // Black, is written as bold.
                                    if (weight != FontWeights.Regular) {
                                        sb.Append(" font-weight: bold; ");
                                    }
                                    sb.Append("' >");
                                    // Each inline text of the TextBlock becomes one line, joined
                                    // with <br />.
                                    List<string> texts = CommonHelper.getInlinesTexts(tb);
                                    sb.AppendLine(string.Join("<br />", texts));
                                    sb.Append("</span>");
                                } else if (u11 is TextBoxFake) {
                                    TextBoxFake tt = u11 as TextBoxFake;

                                    // The three input kinds are written the same way.
                                    // getInputsAtribsAngular adds classes, the ngModel binding and
                                    // validation attributes, using td bindings inside a clonable
                                    // wrapped table.
                                    sb.AppendFormat("<input tagname='{0}'  ", tt.TagName); 
                                    sb.Append(getInputsAtribsAngular(tt, isClonableWrapped));
                                    sb.Append(" />");
                                } else if (u11 is RefBoxFake) {
                                    RefBoxFake tt = u11 as RefBoxFake;
                                    sb.AppendFormat("<input tagname='{0}' ", tt.TagName);
                                    sb.Append(getInputsAtribsAngular(tt, isClonableWrapped));
                                    sb.Append(" />");
                                    // A dictionary button follows the input only when RefText has
                                    // non-whitespace content. That matches the
                                    // isNeedInputGroupForAngular condition that made the cell an
                                    // input group.
                                    if (!String.IsNullOrWhiteSpace(tt.RefText)) {
                                        sb.Append("<app-dict-button class=\"input-group-append\" ");
                                        bool customRef = false;
                                        string refText = tt.RefText.Trim();
                                        // A reference text with backslashes is not put inline. Its
                                        // backslashes become &slash; and it is stored in
                                        // mapCustomRefs. Example: RefText "a\b" as the first such
                                        // text is stored as customRef0 = "a&slash;b", and the
                                        // button calls openDict($event, 'customRef0').
                                        if (refText.Contains("\\")) {
                                            customRef = true;
                                            refText = refText.Replace("\\", "&slash;");
                                        }
                                        if (customRef) {
                                            // The key comes from the current count. Entries are
                                            // only added here and the map is recreated per export,
                                            // so the keys run 0, 1, 2 without repeats.
                                            string key = "customRef" + mapCustomRefs.Count.ToString();
                                            mapCustomRefs.Add(key, refText);
                                            sb.AppendFormat(" (click)=\"openDict($event, '{0}')\" ", key);
                                        } else {
                                            // A plain reference text is written as a reftext
                                            // attribute, and openDict reads it from the clicked
                                            // element.
                                            sb.AppendFormat(" reftext='{0}' (click)=\"openDict($event)\" ", refText);
                                        }                                    
                                        sb.Append(" ></app-dict-button> ");
                                    }
                                } else if (u11 is DateTimeFake) {
                                    DateTimeFake tt = u11 as DateTimeFake;
                                    sb.AppendFormat("<input tagname='{0}'  ", tt.TagName);
                                    sb.Append(getInputsAtribsAngular(tt, isClonableWrapped));
                                    sb.Append(" />");
                                }
                            }
                        }
                        // An empty panel still produces a non-collapsing cell by writing a
                        // non-breaking space.
                        if (pan1.Children.Count == 0) {
                            sb.Append("&nbsp;");
                        }
                        sb.AppendLine("</td>");
                    }
                }
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
        }

        /// <summary>
        /// True if any child is a RefBoxFake with non-blank RefText, or an attribute control with
        /// both CanAC and AC set. A child with CanAC but AC off does not count.
        /// </summary>
        private static bool isNeedInputGroupForAngular(Panel pan) {
            bool needIG = false;
            for (int i = 0; i < pan.Children.Count; i++) {
                UIElement u11 = pan.Children[i];
                bool b1 = (u11 is RefBoxFake) && !String.IsNullOrWhiteSpace((u11 as RefBoxFake).RefText);
                bool b2 = (u11 is AttribFakeGeneric) && ((u11 as AttribFakeGeneric).CanAC && (u11 as AttribFakeGeneric).AC);
                // A non-short-circuit OR over two bools gives the same result as ||. needIG is
                // never reset once set.
                if (b1 | b2) {
                    needIG = true; 
                }

            }

            return needIG;

        }

        /// <summary>
        /// Exports the editor's tables as an Angular component and returns the .component.html
        /// path. It returns null when the document has not been saved or when any exception occurs,
        /// and runEx receives the exception.
        /// </summary>
        public static string createAngular(EditorPanel2018 editor, List<EditorPanel2018.AnguTableInfo> list, string dirRes, bool isTotal) {
            try {

                // The file names are derived from the saved file name, so an unsaved document
                // stops here after telling the user.
                if (editor.currFilename == null) {
                    engineLib.tell("сначала надо сохранить документ");
                    return null;
                }
                // The base name, without its extension, is used both for the two output file names
                // and for the generated selector and class name.
                string f1 = Path.GetFileNameWithoutExtension(editor.currFilename);

                string folderFullPath = dirRes;
                // выгрузка info.xml
                if (!isTotal) {
                    // info.xml is written only when isTotal is false.
                    string pathXml = Path.Combine(folderFullPath, "info.xml");
                    editor.savePureStandard(pathXml, editor.writeTextblockLabels);
                }
                // html export
                string newHtmlPath = folderFullPath + "\\" + f1 + ".component.html";
                string newCodePath = folderFullPath + "\\" + f1 + ".component.ts";
                // Existing output files are deleted before being rewritten.
                if (File.Exists(newHtmlPath)) File.Delete(newHtmlPath);
                if (File.Exists(newCodePath)) File.Delete(newCodePath);
                StringBuilder sb = new StringBuilder();
                // All tables sit inside one ng-template rendered through ng-container with the
                // component's type. Each top-level table's own *ngIf picks which one shows.
                sb.AppendLine("<ng-container *ngTemplateOutlet=\"tmp;context:{type: type}\"></ng-container><ng-template #tmp let-item=\"type\">");

                // These must be reset and the editor stored before any table is written.
                // writeTableAngular and getInputsAtribsAngular add to the maps and read
                // angularEditor while they write.
                mapPatts = new Dictionary<string, List<string>>();
                mapCustomRefs = new Dictionary<string, string>();
                angularEditor = editor;

                foreach (EditorPanel2018.AnguTableInfo g in list) {
                    writeTableAngular(g, sb, 0);
                }

                sb.AppendLine("</ng-template>");

                // The HTML is written first, after all tables, so both maps are complete before
                // the TypeScript below is built from them.
                File.WriteAllText(newHtmlPath, sb.ToString());

                // "aaa" and "bbb" are placeholders. They are replaced with the lower-cased and the
                // capitalised file name once the field declarations are inserted.
                string template = @"import {Component, OnInit} from '@angular/core';
import {DocumentBuilderBase} from '../../DocumentBuilderBase';
import {BuilderService} from '../../../services/builder.service';

@Component({
  selector: 'app-aaa',
  templateUrl: './aaa.component.html'
})
export class bbbComponent extends DocumentBuilderBase implements OnInit {";
                string template2 = @"

  constructor(protected buildSrv: BuilderService) {
    super(buildSrv);
  }

  ngOnInit(): void {
  }

}
";

                string temp3 = "\r\n";
                // Each collected pattern list becomes a field of RegExp literals. Example: patt0
                // with "^\d+$" and "^[a-z]+$" gives " patt0: Array<RegExp> = [/^\d+$/,
                // /^[a-z]+$/];".
                if (mapPatts.Count > 0) {
                    foreach (KeyValuePair<string, List<string>> kv in mapPatts) {
                        temp3 += " " + kv.Key + ": Array<RegExp> = [/" + string.Join("/, /", kv.Value) + "/];\r\n";
                    }
                }
                // Custom reference texts become one object literal. The counter i puts a comma
                // after every entry except the last.
                if (mapCustomRefs.Count > 0) {
                    temp3 += "\r\n reftextsByType={\r\n";
                    int i = 0;
                    foreach (KeyValuePair<string, string> kv in mapCustomRefs) {
                        temp3 += " " + kv.Key + ": '" + kv.Value + "' ";
                        if (i != (mapCustomRefs.Count - 1)) {
                            temp3 += ", \r\n";
                        }
                        i++;
                    }
                    temp3 += "};\r\n";
                }
                template += temp3;

                template += template2;
                // Only the first character is upper-cased. Example: file "myForm" gives selector
                // app-myform, templateUrl ./myform.component.html and class MyFormComponent.
                string f11 = f1[0].ToString().ToUpper();
                string f2 = f11 + f1.Substring(1);
                template = template.Replace("aaa", f1.ToLower()).Replace("bbb", f2);

                File.WriteAllText(newCodePath, template);

                // The HTML path is returned only after both files are written. Any failure before
                // that goes to the catch and yields null.
                return newHtmlPath;
            } catch (Exception ex) {
                engineLib.runEx(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds the attribute text for a table's opening tag: a class attribute plus data, panel,
        /// condition and Angular binding attributes. getMore, when given, supplies extra class
        /// names. A tagged table gets semantic classes and data attributes. An untagged one gets
        /// only the bordered class and the extras.
        /// </summary>
        public static string getClassesForTable(GridSplittered2 g, bool angu, bool topLevelTable, Func<List<string>> getMore) {
            string classes = "";
            if (!String.IsNullOrWhiteSpace(g.TagName)) {
                List<string> list1 = new List<string>();
                // The bordered class depends only on Params containing "bordered". Null Params
                // means no border class.
                if (g.Params != null && g.Params.Contains("bordered")) {
                    list1.Add("fss-table-bordered");
                }
                if (g.IsSelectable) {
                    list1.Add("selectable");
                }
                if (g.IsClonable) {
                    list1.Add("clonable");
                }
                // The excluded and excludable classes are non-Angular only. In Angular an excluded
                // top-level table is handled by the ngClass binding further down.
                if (g.Excluded && !angu) list1.Add("excluded-block");
                if (g.IsExcludable && !angu)  list1.Add("excludable");
                if (!string.IsNullOrWhiteSpace(g.PanelAlter)) {
                     list1.Add("choice-block");
                }
                if (getMore != null) {
                    List<string> list2 = getMore.Invoke();
                    list1.AddRange(list2);
                }

                // The class attribute is left out when no class applies. Example: bordered and
                // clonable gives " class=' fss-table-bordered clonable ' ".
                if (list1.Count > 0) {
                    classes = string.Format(" class=' {0} ' ", string.Join(" ", list1));
                }
                // Group ids get a "g" prefix. Example: group "3" gives data-group='g3'.
                if (!string.IsNullOrWhiteSpace(g.group)) {
                    classes += " data-group='g" + g.group + "' ";
                }
                if (!string.IsNullOrWhiteSpace(g.subgroup)) {
                    classes += " data-subgroup='g" + g.subgroup + "' ";
                }

                if (!string.IsNullOrWhiteSpace(g.PanelAlter)) {
                    classes += " panel-alter='" + g.PanelAlter.Trim() + "' ";
                }
                if (!string.IsNullOrWhiteSpace(g.NameRef)) {
                    classes += string.Format(" name-ref='{0}' ", g.NameRef.Trim());
                }
                // если скрыто по условию
                if (angu && g.Excluded & topLevelTable) {
                    classes += " [ngClass]=\"{'disabled-page':md.excluded }\" ";
                }
            } else {
                // Untagged tables always get a class attribute, even an all-blank one when nothing
                // is bordered and getMore is null or empty.
                string s = "";
                if (getMore != null) {
                    List<string> list2 = getMore.Invoke();
                    s = string.Join(" ", list2);
                }
                if (g.Params != null && g.Params.Contains("bordered")) {
                    classes = " class='fss-table-bordered " + s + " ' ";
                } else {
                    classes = " class=' " + s + " ' ";
                }
            }
            
                // The condition attribute applies to tagged and untagged tables alike. In Angular
                // it also adds an *ngIf built from getReversedCondipass.
                if (!string.IsNullOrWhiteSpace(g.CondiPass)) {
                    classes += " condi-pass='" + g.CondiPass.Trim() + "' ";
                    if (angu) {
                        classes += " *ngIf='" + getReversedCondipass(g.CondiPass.Trim()) + "' ";
                    }
                }
            
            

            return classes;
        }


        /// <summary>
        /// Only two exact codes are recognised, each mapped to the other's expression. Any other
        /// value, including extra whitespace, yields the literal "unknown".
        /// </summary>
        static string getReversedCondipass(string orig) {
            if (orig == "#abnul") {
                return "abn.fl";
            } else if (orig == "#abnfl") {
                return "abn.ul";
            } else 
                return "unknown";
        }

        /// <summary>
        /// Writes a table for the non-Angular template. map1 lists nested tables that are emitted
        /// by reference to a named template instead of inline. isSetId marks the root table, which
        /// gets id 'root-table' and no classes. editor1 supplies styles, hints and restriction
        /// macros.
        /// </summary>
        public static void writeTable(GridSplittered2 g, StringBuilder sb, Dictionary<GridSplittered2, string> map1, bool isSetId, EditorPanel2018 editor1) {
            string classes = "";
            string tagNameAttrib = "";
            if (!String.IsNullOrWhiteSpace(g.TagName)) {
                tagNameAttrib = string.Format("tagname='{0}'", g.TagName);
            }
            // angu is false here, so excluded tables carry the excluded-block and excludable
            // classes.
            classes =  getClassesForTable(g, false, false, null);
            string idAttrib = "";
            if (isSetId) {
                idAttrib = "id='root-table'";
                // The root table's classes are dropped after being computed, so only its tag and
                // width remain.
                classes = "";
            } else {
                idAttrib = string.Format("id='{0}'", Guid.NewGuid().ToString("N"));
            }

            // The opening tag uses Append, not AppendLine, so the first "<tr>" line follows it on
            // the same line.
            sb.AppendFormat("<table {0} style='width:{1}px;' {2} {3} >", tagNameAttrib, (int)g.ActualWidth, idAttrib, classes);
            Dictionary<int, List<UIElement>> map = CommonHelper.getMapOfRowsSorted(g);

            for (int i = 0; i < map.Count; i++) {
                sb.AppendLine("<tr>");
                List<UIElement> row = map[i];
                int icol = 0;
                for (int j = 0; j < row.Count; j++) {
                    UIElement u1 = row[j];
                    if (u1 is BorderSplit) {
                        BorderSplit bsp = u1 as BorderSplit;
                        Panel pan1 = (bsp.Child as Border).Child as Panel;
                        string hor = "";
                        if (pan1.HorizontalAlignment == HorizontalAlignment.Right) {
                            hor = " text-align: right; ";
                        }
                        if (pan1.HorizontalAlignment == HorizontalAlignment.Center) {
                            hor = " text-align: center; ";
                        }
                        int colspan = Grid.GetColumnSpan(bsp);
                        int rowspan = Grid.GetRowSpan(bsp);
                        string str1 = "";
                        string str2 = "";
                        if (colspan > 1) {
                            str1 = "colspan='" + colspan.ToString() + "'";
                        }
                        if (rowspan > 1) {
                            str2 = "rowspan='" + rowspan.ToString() + "'";
                        }

                        // A spanning cell's width is the sum of the columns it covers, starting at
                        // icol. Example: colspan 2 at icol 1 with column widths 100, 80, 60 gives
                        // 80 + 60 = 140 px.
                        int width1;
                        if (colspan == 1) {
                            width1 = (int)g.ColumnDefinitions[icol].ActualWidth;
                        } else {
                            width1 = getColumnWidesViaSpans(colspan, icol, g.ColumnDefinitions);
                        }

                        // A panel holding a text or reference box with CanAC widens the cell by 25
                        // px, to room the AC checkbox.
                        bool panelHasAC = isPanelHasAC(pan1);
                        if (panelHasAC) {
                            width1 += 25;
                        }
                        // The cell becomes an input group only with isRest2, at least two
                        // attribute controls other than HelperFake, and at least one DateTimeFake
                        // among them.
                        bool hasSpanedDP = isHasSpanedDatePicker(pan1);
                        string wrapIG = "";
                        if (hasSpanedDP) {
                            wrapIG = " class='input-group' ";
                        }

                        sb.AppendFormat("<td style='width:{0}px; {3} ' {1} {2} {4}>\r\n", width1, str1, str2, hor, wrapIG);
                        icol++;

                        for (int ipan = 0; ipan < pan1.Children.Count; ipan++) {
                            UIElement u11 = pan1.Children[ipan];
                            // Computed for every child, and empty for anything that is not an
                            // attribute control or uses neither wrap mode.
                            string dataForWrapped = getDataForWrapped(u11);


                            if (u11 is GridWrapper) {
                                GridSplittered2 table1 = (u11 as GridWrapper).getTable();
                                // A nested table listed in map1 is emitted as a template call
                                // instead of being inlined. Example: a table tagged "a.b" mapped
                                // to "T1" gives {{tmpl($data.a_DOT_b) '#T1'}}. Tables not in map1
                                // recurse with isSetId false.
                                if (map1.ContainsKey(table1)) {
                                    string name1 = map1[table1];
                                    string tagg = getTagNoDots(table1.TagName);
                                    sb.Append("{{tmpl($data.TAGG) '#TMPL'}}".Replace("TMPL", name1).Replace("TAGG", tagg));
                                } else {
                                    writeTable(table1, sb, map1, false, editor1);
                                }

                            } else if (u11 is TextBlock) {
                                TextBlock tb = u11 as TextBlock;
                                FontWeight weight = tb.FontWeight;
                                sb.Append("<span style='");
                                if (weight != FontWeights.Regular) {
                                    sb.Append(" font-weight: bold; ");
                                }
                                sb.Append("' >");
                                List<string> texts = CommonHelper.getInlinesTexts(tb);
                                sb.AppendLine(string.Join("<br />", texts));
                                sb.Append("</span>");
                            } else if (u11 is TextBoxFake || u11 is RefBoxFake) {
                                AttribFakeGeneric tt = u11 as AttribFakeGeneric;
                                int widthMinus = 0;
                                bool refbox = isRefBox(tt);
                                if (refbox) {
                                    widthMinus = 30;
                                }
                                if (tt.CanAC) widthMinus += 40;
                                widthMinus = 0;
                                // Placeholders cannot contain dots, colons or hyphens, so the tag
                                // is rewritten before going into ${...}.
                                string tagNoDots = getTagNoDots(tt.TagName);
                                // With isRest2, writeTextBox handles both layouts and the
                                // reference button. Otherwise a bare input gets the cell width,
                                // common classes and optional button and AC checkbox.
                                if (isRest2) {
                                    writeTextBox(tt, sb, panelHasAC, tagNoDots, dataForWrapped, tagNameAttrib, refbox, editor1);
                                } else {
                                    sb.AppendFormat("<input tagname='{0}'  value='${{{1}}}' ", tt.TagName, tagNoDots);
                                    sb.AppendFormat(" style='width:{0}px; ' ", (width1 - widthMinus));
                                    sb.Append(getCommonAtribs(tt, false));
                                    sb.Append(" />");
                                    if (refbox) sb.Append(" <span class=\"button-ref\" ></span> ");
                                    if (tt.CanAC) {
                                        sb.Append(" <input type=\"checkbox\" class='cb-ac' checked=\"checked\" ></input> ");
                                    }
                                }


                            } else if (u11 is DateTimeFake) {
                                if (isRest2) {
                                    writeDateTime(u11, sb, panelHasAC, dataForWrapped, editor1);
                                } else {
                                    DateTimeFake tt = u11 as DateTimeFake;
                                    // This path puts the raw TagName in the placeholder, unlike
                                    // the text box path, which uses the rewritten tag.
                                    sb.AppendFormat("<input tagname='{0}'  value='${{{1}}}' ", tt.TagName, tt.TagName);
                                    sb.Append(getCommonAtribs(tt, false));
                                    sb.Append(" />");
                                }
                            } else if (u11 is RefButtonFake) {
                                writeRefButton(u11, sb);
                            }
                    }
                    // An empty panel still produces a visible cell by writing a non-breaking
                    // space.
                    if (pan1.Children.Count == 0) {
                            sb.Append("&nbsp;");
                        }
                        sb.AppendLine("</td>");
                    }
                }
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
        }

        /// <summary>
        /// Writes a stand-alone reference button as a fake input inside an input group. A null
        /// RefText becomes an empty reftext, and backslashes become &amp;slash; as in the other
        /// reference attributes.
        /// </summary>
        public static void writeRefButton(UIElement u1, StringBuilder sb) {
            RefButtonFake tt = u1 as RefButtonFake;
            sb.Append("<div class='ref-butt-wrapper' >");
            sb.AppendLine("<div class='input-group' >");
            string tt2 = tt.RefText;
            if (tt2 == null) tt2 = "";
            if (tt2.Contains("\\")) {
                tt2 = tt2.Replace("\\", "&slash;");
            }
            sb.Append("<input reftext='" + tt2 + "' class='input-fake-refbutton refbox' />");
            sb.Append("<div class='button-ref' ></div>");
            sb.Append("</div>");
            sb.Append("</div>");
        }

        /// <summary>
        /// Writes a date input in one of two wrappings. It uses an input-group div when the style
        /// starts with wide_full or the panel has AC. Otherwise it uses a flex form-control div
        /// whose width comes from the control's style. The date button div follows the input in
        /// both layouts, and each layout closes its own wrapper.
        /// </summary>
        public static void writeDateTime(UIElement u1, StringBuilder sb, bool panelHasAC, string dataForWrapped, EditorPanel2018 editor1) {
            DateTimeFake tt = u1 as DateTimeFake;
            bool needInputInGroupByParent = isNeededFormControl(tt, panelHasAC);
            if (needInputInGroupByParent) sb.Append("<div class='input-group'>");
            if (!needInputInGroupByParent) {
                // The width is 80% of the style's width, or 20 px when the style is not found.
                string extraStyle = string.Format(" style='width:{0}px; margin-left:3px; margin-right: 3px; display:flex;' ", getWidthFromStyle(tt, editor1));
                sb.AppendLine("<div " + extraStyle + " class='form-control' >");
            }
            string tagNoDots = getTagNoDots(tt.TagName);
            sb.Append("<input tagname='" + tt.TagName + "'  value='${" + tagNoDots + "}' " + dataForWrapped + " ");
            // isFormControl is true in the form-control layout, so the input carries form-control1
            // there too.
            string tt2 = getCommonAtribsRest2(tt, false, !needInputInGroupByParent);

            sb.Append(tt2);
            
            sb.Append(" />");
            sb.AppendLine("<div class='div-date-butt' ></div>");
            if (!needInputInGroupByParent) {
                sb.AppendLine("</div>");
            }
            if (needInputInGroupByParent) sb.Append("</div>");

        }

        /// <summary>
        /// тут и для RefBox
        /// </summary>
        public static void writeTextBox(AttribFakeGeneric tt, StringBuilder sb, bool panelHasAC, string tagNoDots, string dataForWrapped, string tagname, bool refbox, EditorPanel2018 editor1) {
            // Two Descr markers change the output. FE_COLLAPSED hides the whole control, and the
            // Invisible flag or that marker hides the input itself.
            bool hidden = false;
            if (tt.Descr != null && tt.Descr.Contains("FE_COLLAPSED")) {
                hidden = true;
            }
            // getMaxLength returns an empty string when there is no restriction or no length
            // limit, so the attribute slot can be written unconditionally.
            string maxLengthStr = getMaxLength(tt.restr, editor1);
            string invisStyle = "";
            if (tt.Invisible | hidden) {
                invisStyle = " display: none; ";
            }
            // Same layout choice as writeDateTime: a wide_full style or a panel with AC gets the
            // input-group layout. Otherwise a sized bare input follows.
            if (isNeededFormControl(tt, panelHasAC)) {
                sb.Append("<div class='input-group'");
                if (hidden) {
                    sb.Append(" style='display:none;' ");
                }

                sb.Append(">");
                // In the input-group layout the AC toggle is a div before the input. It is hidden
                // with the input when invisStyle is set.
                if (tt.CanAC) {
                    sb.Append(" <div class='box-flex-ac' style='" + invisStyle + "' > ");
                    sb.Append(" <div class='cb-ac ac-on' ></div> ");
                    sb.Append(" </div> ");
                }

                // Descr may carry SET_ALSO_VALUE(x), written as data-also, and
                // REF_VALUE_INSTEAD_CODE, written as a flag attribute. Example:
                // "SET_ALSO_VALUE(a\b)" gives data-also='a&slash;b'. TrimEnd removes every
                // trailing ')'.
                string setAlso = null;
                string valueInstead = null;
                if (!string.IsNullOrWhiteSpace(tt.Descr)) {
                    if (tt.Descr.StartsWith("SET_ALSO_VALUE(")) {
                        string temp1 = tt.Descr.Substring("SET_ALSO_VALUE(".Length);
                        temp1 = temp1.TrimEnd(')');
                        temp1 = temp1.Replace("\\", "&slash;");
                        setAlso = " data-also='" + temp1 + "' ";
                    }
                    if (tt.Descr.Contains("REF_VALUE_INSTEAD_CODE")) {
                        valueInstead = " data-value-instead-code='1' ";
                    }
                }
                // A reference box with AC on but CanAC off gets the input-holder class. Every
                // other control gets input-holder1.
                string widthHolderClass = "input-holder1";
            
                if (tt is RefBoxFake && tt.AC && !tt.CanAC) {
                    widthHolderClass = "input-holder";
                }
                sb.Append("<div class='form-control " + widthHolderClass + " ' ><input tagname='" + tt.TagName + "' " + maxLengthStr + " " + setAlso + " " + valueInstead + " value='${" + tagNoDots + "}' " + dataForWrapped + " ");
                sb.Append(" style='" + invisStyle + "' ");
                string tt2 = getCommonAtribsRest2(tt, panelHasAC, false);
                sb.Append(tt2);
                sb.Append(" /><i></i></div>");
                if (refbox) {
                    sb.Append(" <div class=\"button-ref\" ></div> ");
                }
                // wrapper
                sb.Append("</div>");
            } else {
                // The bare layout sizes the input from its style: 80% of the style width, or 20 px
                // if the style is missing.
                int width1 = getWidthFromStyle(tt, editor1);
                sb.Append("<input tagname='" + tt.TagName + "' " + maxLengthStr + "  value='${" + tagNoDots + "}'  " + dataForWrapped + " ");
                sb.Append(string.Format(" style='width:{0}px; {1} ' ", (width1), invisStyle));
                string tt2;
                // A failure while building the attributes is rethrown with the control's tag and
                // the table tag attribute in the message, and the original exception kept as the
                // inner one.
                try {
                    tt2 = getCommonAtribs(tt, false);
                } catch (Exception ex) {
                    throw new Exception("проблемный атрибут " + tt.TagName + " (" + tagname + ")", ex);
                }
                sb.Append(tt2);
                sb.Append(" />");
                // The reference button and AC checkbox are left out for a collapsed control but
                // kept for one that is only Invisible.
                if (refbox && !hidden) {
                    sb.Append(" <span class=\"button-ref\" ></span> ");
                }
                if (tt.CanAC && !hidden) {
                    sb.Append(" <input type=\"checkbox\" class='cb-ac' checked=\"checked\" ></input> ");
                }
            }
        }

        /// <summary>
        /// A reference box without RefText counts as a plain text box here, so no button is added
        /// for it.
        /// </summary>
        public static bool isRefBox(AttribFakeGeneric tt) {
            return tt is RefBoxFake && !String.IsNullOrWhiteSpace(tt.RefText);
        }

        /// <summary>
        /// Returns the data-wrap-mode attribute for an attribute control. IsInnerText wins when
        /// both flags are set.
        /// </summary>
        public static string getDataForWrapped(UIElement u1) {
            if (!(u1 is AttribFakeGeneric)) return "";
            else {
                AttribFakeGeneric tb = u1 as AttribFakeGeneric;
                if (tb.IsInnerText)
                    return " data-wrap-mode='innerText' ";
                else if (tb.IsInnerWrap)
                    return " data-wrap-mode='innerWrap' ";
                else
                    return "";
            }
        }

        /// <summary>
        /// Makes a tag usable as a placeholder or property name. Example: "a.b:c-d" becomes
        /// "a_DOT_b_DBLDOT_c_DEFIS_d".
        /// </summary>
        public static string getTagNoDots(string tagName) {
            string tagNoDots = tagName.Replace(".", "_DOT_").Replace(":", "_DBLDOT_").Replace("-", "_DEFIS_");
            return tagNoDots;
        }


        /// <summary>
        /// Turns a restriction into a maxlength attribute. The maximum length wins over an exact
        /// length, and a minimum alone gives nothing. Example: a restriction with only length 10
        /// gives " maxlength='10' ".
        /// </summary>
        public static string getMaxLength(string re, EditorPanel2018 editor1) {
            if (String.IsNullOrWhiteSpace(re))
                return "";
            else {
                string max, min, val;
                List<string> patterns;
                readSomeRestricts(re, editor1,  out max, out min, out val, out patterns);
                if (max != null) {
                    return " maxlength='" + max + "' ";
                } else if (val != null) {
                    return " maxlength='" + val + "' ";
                } else return "";
            }
        }
        /// <summary>
        /// Counts the attribute controls in the panel, skipping HelperFake children. It is true
        /// only for two or more such controls with at least one date picker among them.
        /// </summary>
        public static bool isHasSpanedDatePicker(Panel pan){
            if (!isRest2) {
                return false;
            }
            int cnt = 0;
            bool isDP = false;
            for (int i = 0; i < pan.Children.Count; i++) {
                UIElement u1 = pan.Children[i];
                if (u1 is IFakeAttrib) {
                    if (u1 is HelperFake ) continue;
                    cnt++;
                    if (u1 is DateTimeFake) {
                        isDP = true;
                    }
                }
            }
            if (cnt <= 1)
                return false;
            if (!isDP)
                return false;

            return true;
        }

        static string getInfo(UIElement u1) {
            if(u1 is TextBlockFake) {
                return (u1 as TextBlockFake).Text;
            }

            return u1.GetType().Name;
        }
        /// <summary>
        /// The style's width is truncated to an int before being scaled by 0.8 and truncated again.
        /// Example: 250.7 gives 250, then 200 px.
        /// </summary>
        static int getWidthFromStyle(AttribFakeGeneric tt, EditorPanel2018 editor1) {
            int width1 = 20;

            StyleInfo si = editor1.getStyleByName(tt.StyleName);
            if (si != null) {
                width1 = (int)si.Width;
                width1 = (int)(width1 * 0.8 );
            }

            return width1;


        }
        /// <summary>
        /// Only text and reference boxes are checked. A date picker with CanAC does not make the
        /// panel count as having AC.
        /// </summary>
        public static bool isPanelHasAC(Panel pan) {
            if (!isRest2) {
                return false;
            }
            for (int i = 0; i < pan.Children.Count; i++) {
                UIElement u1 = pan.Children[i];
                if (u1 is TextBoxFake || u1 is RefBoxFake) {
                    AttribFakeGeneric tt = u1 as AttribFakeGeneric;
                    if (tt.CanAC )
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the hint of the first HelperFake in the panel, or null if there is none or
        /// isRest2 is off. A null Descr gives a fixed default text. A Descr starting with '#' names
        /// a hint in the editor's list.
        /// </summary>
        public static string getHintFromPanel(Panel pan, EditorPanel2018 editor1) {
            if (!isRest2)
                return null;
            for (int i = 0; i < pan.Children.Count; i++) {
                UIElement u1 = pan.Children[i];
                if (u1 is HelperFake) {
                    HelperFake tt = u1 as HelperFake;
                    string hint = "Текст подсказки по умолчанию";
                    if (tt.Descr != null) {
                        hint = tt.Descr.Trim();
                        if (hint.StartsWith("#")) {
                            string key = hint.Remove(0, 1);
                            hint = getHintByName(key, editor1);
                        }
                    }
                    return hint;
                }
            }

            return null;
        }

        /// <summary>
        /// Takes the first hint whose Name matches exactly. With no match, it returns a message
        /// that includes the requested name instead of throwing.
        /// </summary>
        private static string getHintByName(string s, EditorPanel2018 editor1) {
            List<string> list1 = editor1.listHints.Where(j => j.Name == s).Select(j => j.Text).ToList();
            if (list1.Count == 0)
                return "Не найдена подсказка по имени [" + s + "]";
            return list1[0];
        }

        /// <summary>
        /// Sums the whole-pixel widths of spans columns starting at current_col. It stops after the
        /// last column, so a span running past the grid adds only the columns that exist. Example:
        /// spans 3 at column 2 of a 4-column grid sums columns 2 and 3.
        /// </summary>
        static int getColumnWidesViaSpans(int spans, int current_col, ColumnDefinitionCollection columnDefinitions) {
            int w = 0;
            for (int i = current_col; i < current_col + spans; i++) {
                w += (int)columnDefinitions[i].ActualWidth;
                if (i == columnDefinitions.Count - 1) {
                    break;
                }
            }

            return w;
        }

        static void setExtraTags(StringBuilder sb, AttribFakeGeneric tb) {

        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. The result is true for a non-null style starting with
        /// wide_full, or whenever the panel has AC.
        /// </summary>
        public static bool isNeededFormControl(AttribFakeGeneric f, bool panelHasAc) {
            return (f.StyleName != null && f.StyleName.StartsWith("wide_full") || panelHasAc);
        }

        /// <summary>
        /// Builds class, ref and reftext attributes for the isRest2 markup. form-control1 is added
        /// when isNeededFormControl holds or the caller forces it. ac and canac mirror the
        /// control's flags, and the type class comes from mapInputs.
        /// </summary>
        static string getCommonAtribsRest2(AttribFakeGeneric f, bool panelHasAc, bool isFormControl) {
            string extra = "";
            string curClasses = "";
            if (isNeededFormControl(f, panelHasAc) | isFormControl) {
                curClasses += " form-control1 ";
            }
            if (f.AC) {
                curClasses += " ac ";
            }
            if (f.CanAC) {
                curClasses += " canac ";
            }
            string mapInput = "";
            Type t1 = f.GetType();
            if(mapInputs.ContainsKey(t1)) {
                mapInput = mapInputs[t1];
            }
            // Blank class names are padded with spaces. When nothing applies the text is only
            // whitespace, and no class attribute is written.
            curClasses = curClasses + " " + mapInput + " ";
            if (!string.IsNullOrWhiteSpace(curClasses))
                extra += string.Format(" class='{0}'", curClasses);
            if (!String.IsNullOrWhiteSpace(f.Ref)) {
                extra += string.Format(" ref='{0}' ", f.Ref.Trim());
            }
            if (!String.IsNullOrWhiteSpace(f.RefText)) {
                string rt = f.RefText.Trim();
                if (rt.Contains("\\")) {
                    rt = rt.Replace("\\", "&slash;");
                }
                extra += string.Format(" reftext='{0}' ", rt);
            }

            return extra;
        }


        /// <summary>
        /// Builds common input attributes for both paths. With angu, the ac class and reftext are
        /// left out, since Angular uses ngClass and the dictionary button instead, and the
        /// form-control form-control-sm classes are always added. Without angu, form-control is
        /// added only for a wide_full style with isRest2.
        /// </summary>
        public static string getCommonAtribs(AttribFakeGeneric f, bool angu) {
            string retstr = "";
            string curClasses = "";
            if (!angu && isRest2 && f.StyleName != null && f.StyleName.StartsWith("wide_full")) {
                curClasses += " form-control ";
            } 
            if (f.AC && !angu) {
                curClasses += " ac ";
            }
            if (f.CanAC) {
                curClasses += " canac ";
            }
            if (angu) {
                curClasses += " form-control form-control-sm "; // form-control-sm размер шрифта 0.875 rem. 
            }
            string mapInput = "";
            Type t1 = f.GetType();
            if(mapInputs.ContainsKey(t1)) {
                mapInput = mapInputs[t1];
            }
            curClasses = curClasses + " " + mapInput + " ";
            if (!string.IsNullOrWhiteSpace(curClasses))
                retstr += string.Format(" class='{0}'", curClasses);
            if (!String.IsNullOrWhiteSpace(f.Ref)) {
                retstr += string.Format(" ref='{0}' ", f.Ref.Trim());
            }
            if (!String.IsNullOrWhiteSpace(f.RefText)) {
                string rt = f.RefText.Trim();
                if (rt.Contains("\\")) {
                    rt = rt.Replace("\\", "&slash;");
                }
                // The trimmed, backslash-replaced reference text is computed in both modes but
                // only written outside Angular.
                if (!angu) {
                    retstr += string.Format(" reftext='{0}' ", rt);
                }
            }
            return retstr;
        }

        /// <summary>
        /// Adds the Angular model binding and validation to the common attributes. mult is true
        /// inside a clonable wrapped table, where bindings hang off the loop variable td by the
        /// control's own tag. Otherwise they follow the md path through all tagged ancestor tables.
        /// Example: input "x" in table "A" binds [(ngModel)]="md['A']['x']".
        /// </summary>
        static string getInputsAtribsAngular(AttribFakeGeneric f, bool mult) {
            string retstr = getCommonAtribs(f, true);
            string parents2;
            string mod1 = "md";
            if (mult) {
                mod1 = "td";
                parents2 = "['" + f.TagName + "']";
            } else {
                parents2 = getParentsTag(f, true);
            }
            retstr += string.Format(" [(ngModel)]=\"{0}" + parents2 + "\" ", mod1);
            // The AC state sits next to the value under the tag plus "_AC_". Example:
            // md['A']['x_AC_'], or td['x_AC_'] inside a clonable table.
            if (f.AC) {
                string parents3;
                if (mult) {
                    parents3 =  "['" + f.TagName + "_AC_']";
                } else {
                    parents3 = getParentsTag(f, false);
                    parents3 = parents3 + "['" + f.TagName + "_AC_']";
                }
                retstr += string.Format(" [ngClass]=\"getClassAC({0}" + parents3 + ")\" ", mod1);
            }
            // Uses angularEditor for macro expansion, so createAngular must have set it. An exact
            // length from the restriction is read but not written here.
            if (!string.IsNullOrWhiteSpace(f.restr)) {
                string max, min, len;
                List<string> patterns;
                readSomeRestricts(f.restr, angularEditor, out max, out min, out len, out patterns);
                bool req = false;
                if (max != null) {
                    retstr += " maxLength='" +  max + "' ";
                    req = true;
                }
                if (min != null) {
                    retstr += " minLength='" + min + "' ";
                    req = true;
                }
                // Any pattern list is registered in mapPatts under a new key, and the input points
                // to it through appPattern. The optional regExpInfo text becomes textError.
                if (patterns != null && patterns.Count > 0) {
                    req = true;
                    if (!string.IsNullOrWhiteSpace(f.regExpInfo)) {
                        retstr += " textError='" + f.regExpInfo + "' ";
                    }
                    string key = "patt" + mapPatts.Count.ToString();
                    mapPatts.Add(key, patterns);
                    retstr += " [appPattern]='" + key + "' ";
                }
                // required is added whenever a maximum, minimum or pattern was found, not only for
                // a minimum.
                if (req) retstr += " required ";
            }
            return retstr;
        }

        /// <summary>
        /// Reads length limits and anchored patterns from a restriction string. A "custom:" name
        /// found in TextBox1.mapCustoms gives only its length as max, with min, len and patterns
        /// left null. Any other string is walked facet by facet through PanelAtrib.procFacetString.
        /// MaxLength and TotalDigits share max, so the last one seen wins.
        /// </summary>
        private static void readSomeRestricts(string restr, EditorPanel2018 editor1, out string max, out string min, out string len, out List<string> patterns) {
            max = null;
            min = null;
            len = null;
            patterns = null;
            string max1 = null;
            string min1 = null;
            string len1 = null;
            List<string> patterns1 = null; 

            // A restriction starting with '#' names a macro that the editor expands. The Angular
            // path passes the editor that createAngular stored for the current export.
            if (restr.StartsWith("#")) {
                // The expanded text replaces restr, so the custom and facet checks below see the
                // macro's content.
                restr = editor1.getRestrictByMacros(restr.Substring(1));
            }
            if (restr.StartsWith("custom:")) {
                string par2 = restr.Substring("custom:".Length);
                // An unknown custom name is not treated as a miss: it falls through and is parsed
                // as facets.
                if (TextBox1.mapCustoms.ContainsKey(par2)) {
                    max = TextBox1.mapCustoms[par2].length;
                    return;
                }
            }
            bool hasFraction = false;
            bool hasTotal = false;
            PanelAtrib.procFacetString(restr, (facetName, facetValue) => {
                if (facetName == "XmlSchemaMaxLengthFacet") {
                    max1 = facetValue;
                } else if (facetName == "XmlSchemaMinLengthFacet") {
                    min1 = facetValue;
                } else if (facetName == "XmlSchemaLengthFacet") {
                    len1 = facetValue;
                } else if (facetName == "XmlSchemaTotalDigitsFacet") {
                    max1 = facetValue;
                    hasTotal = true;
                } else if (facetName == "XmlSchemaPatternFacet") {
                    // Each pattern is anchored at both ends unless it already is. Example: "\d{3}"
                    // becomes "^\d{3}$", while "^\d+$" stays as is.
                    if (patterns1 == null)
                        patterns1 = new List<string>();
                    string facetVal2 = facetValue.Trim();
                    if (!facetVal2.StartsWith("^"))
                        facetVal2 = "^" + facetVal2;
                    if (!facetVal2.EndsWith("$"))
                        facetVal2 = facetVal2 + "$";
                    patterns1.Add(facetVal2);
                } else if (facetName == "XmlSchemaFractionDigitsFacet") {
                    hasFraction = true;
                }

            });
            max = max1;
            // With both total digits and fraction digits present, max grows by one. Example: total
            // digits 10 gives "11".
            if (hasTotal & hasFraction) {
                int f = int.Parse(max);
                f++;
                max = f.ToString();
            }
            // A restriction starting with this exact integer prefix and no length limit gets 19 as
            // its maximum length.
            if (max == null && restr.StartsWith("-1☻integer☺")) {
                max = "19"; // для integer есть длинное число
            }

            min = min1;
            len = len1;
            patterns = patterns1;
        }
        
        /// <summary>
        /// Returns the indexer path of tagged GridSplittered2 ancestors found by walking Parent
        /// upward, outermost first. With isOwnTag, the element's own tag is appended last. An
        /// element that is neither a table nor an attribute control uses "-" as its own tag.
        /// </summary>
        static string getParentsTag(FrameworkElement g, bool isOwnTag) {
            List<string> list1 = new List<string>();
            string ownTag = "-";
            if (g is GridSplittered2) {
                ownTag = (g as GridSplittered2).TagName;
            } else if (g is AttribFakeGeneric) {
                ownTag = (g as AttribFakeGeneric).TagName;
            }
            if (isOwnTag)
                list1.Add("['" + ownTag + "']");
            DependencyObject domin1 = g.Parent;
            while (domin1 != null) {
                if (domin1 is GridSplittered2 && (domin1 as GridSplittered2).TagName != null) {
                    GridSplittered2 g1 = domin1 as GridSplittered2;
                    list1.Add("['" + g1.TagName + "']");
                }
                domin1 = (domin1 as FrameworkElement).Parent;
            }
            // Tags are collected innermost first, with the own tag first of all. Reversing puts
            // the outermost table first and the own tag last.
            list1.Reverse();
            string outstr = string.Join("", list1);
            return outstr;
        }
         
    }
}
