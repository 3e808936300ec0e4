/*
 * Base form processor that supplies the F4REPORT root tag, an import-file filter built from the
 * abonent's FssRegNom, and an HTML print view. printDoc walks every tab of tab1. For each Border
 * in the tab's main panel, it renders the Border's Grid through printGrid, which turns grid rows
 * into table rows and recurses into nested grids. Column widths become percentages via getWides.
 * The page is written to a temporary file in the Windows-1251 encoding.
 */
using CommonLib;
using CommonLib.forms;
using WpfFormsLib.classes.nabivalka;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;
using System.Security;
using System.Text;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using System.IO;

namespace WpfFormsLib.forms
{
     public abstract class generic_fss : FormProcGeneric
    {
        public override string getRootTagName()
        {
            return "F4REPORT";
        }

        /// <summary>
        /// Styles give every cell a right and bottom border only; the sided, upper and corner
        /// classes add the remaining edges.
        /// </summary>
        private void printStyles(StreamWriter w)
        {

            w.WriteLine("<style>");
            w.WriteLine(@"

body
{
width: 640px;
font-size:8pt;
}

table 
{
margin: 10px 0px;
border-collapse: collapse;
width:100%;
}

td
{
border-right: 1px solid black; 
border-bottom: 1px solid black; 
}

.sided
{
border-left: 1px solid black; 
}

.upper
{
border-top: 1px solid black; 
}

.corner
{
border: 1px solid black;
}

");

            w.WriteLine("</style>");

        }


        public string printDoc()
        {

            // The same temp file name is reused and FileMode.Create truncates it, so each print
            // overwrites the previous one; the returned path points at it.
            string tempHtml = engineLib.getFileInTemp("fss.html");

            Stream streamToPrint = getStreamToPrint(tempHtml);
            StreamWriter sw = new StreamWriter(streamToPrint,enc1251);
            sw.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">");
            sw.WriteLine("<html>");
            sw.WriteLine("<head>");
            printStyles(sw);
            sw.WriteLine("</head>");
            sw.WriteLine("<body>");
            for (int j = 0; j < tab1.Items.Count ; j++)
            {
                // Every tab except the last ends with a page break, so each tab prints on its own
                // page.
                string italic = "page-break-after: always;";
                if (j==tab1.Items.Count-1)
                     italic = "";
                sw.WriteLine(String.Format("<p style='border: 1px solid black; {0}'>", italic));
                Panel sp = (getMainStackPanelOfTabItem(tab1.Items[j] as  TabItem));
                int i = 0;
                // Each child of the tab's main panel is cast to Border by the foreach; only errors
                // from printGrid are rewrapped with the tab and table index.
                foreach (Border bord in sp.Children)
                {
                    Grid g3 = bord.Child as Grid;
                    try
                    {
                        printGrid(g3,sw);
                        
                    }
                    catch (Exception e)
                    {

                        throw new Exception(String.Format("вкладка {0} таблица {1}", j,i),e);
                    }
                    i++;
                }

                sw.WriteLine(String.Format("</p>"));
            }
            sw.WriteLine("</body>");
            sw.WriteLine("</html>");
            sw.Flush();
            sw.Close();

            return tempHtml;
        }

        /// <summary>
        /// Converts fixed column widths to percentages of their total, rounded to one decimal; Auto
        /// columns stay 0 and later get no width. Example: widths 100, 300 and Auto give 25, 75 and
        /// 0.
        /// </summary>
        private List<double> getWides(Grid g)
        {
            List<double> res = new List<double>();
            double sum = 0;
            foreach (var coll in g.ColumnDefinitions)
            {
                if (coll.Width.IsAuto)
                    res.Add(0);
                else
                {
                    res.Add(coll.Width.Value);

                    sum += coll.Width.Value;
                }
            }

            for (int j = 0; j < res.Count; j++)
            {
                if (res[j] != 0)
                {
                    res[j] = res[j] / (double)sum * (double)100;
                    res[j] = Math.Round(res[j], 1);
                }
                    
            }
            


            return res;
        }

        /// <summary>
        /// Code page 1251 is the Windows Cyrillic encoding used for the printed HTML.
        /// </summary>
        System.Text.Encoding enc1251 = System.Text.Encoding.GetEncoding(1251);
        private void printGrid(Grid g,StreamWriter w)
        {

            List<double> wides=getWides(g);

            // Rows are read as keys 0 to Count-1, so the map must have an entry for every row
            // index in that range.
            Dictionary<int, List<UIElement>> map = CommonHelper.getMapOfRowsSorted(g);


            w.WriteLine(String.Format("<table>"));


            for (int i = 0; i < map.Count; i++)
            {
                w.WriteLine("<tr>");
                List<UIElement> list = map[i];
                int j = 0;
                foreach (var uie in list)
                {


                    // A bare TextBox1 in a row becomes a single cell with its text and no span or
                    // width.
                    if ((uie as TextBox1) != null)
                    {//одиночный тексбокс
                        //с него лучше начать, т.к. по какой-то неочевидной причине пересекается с Border
                        w.WriteLine("<td>");
                        writeSpan(uie as TextBox1,w);
                        w.WriteLine("</td>");
                    }
                    else if ((uie as Border) != null)
                    {

                        Border b1 = uie as Border;
                        
                        string paragraph = "";
                        // Grid spans carry over as colspan and rowspan; for example, a border
                        // spanning two columns gives colspan='2'.
                        int span1 = Grid.GetColumnSpan(b1);
                        if (span1 > 1)
                            paragraph = String.Format(" colspan='{0}' ",span1);


                        int span2 = Grid.GetRowSpan(b1);
                        if (span2 > 1)
                            paragraph += String.Format(" rowspan='{0}' ", span2);

                        // The width is taken from the cell's own grid column; a column with no
                        // definition gets no width.
                        int col = Grid.GetColumn(b1);
                        double width = col < wides.Count ? wides[col] : 0;
                        string styles = "";
                        if (width!=0)
                            styles =String.Format("width: {0}%",width.ToString().Replace(",","."));

                        string tdString = String.Format("<td {0} style='{1}' >", paragraph, styles);
                        w.WriteLine(tdString);
                        Panel p2 = b1.Child as Panel;
                        // Inside a cell, text items print as spans, and grids, whether direct or
                        // wrapped in a Border, print as nested tables by recursion.
                        foreach (var x1 in p2.Children)
                        {
                            if (x1 as ITagableAttrib != null)
                            {
                                writeSpan(x1 as ITagableAttrib, w);
                            }
                            else if ((x1 as Border) != null)
                            {//нужно для таблицы с резидентом
                                Border bb = x1 as Border;
                                Grid g1 = bb.Child as Grid;

                                printGrid(g1, w);
                            }
                            else if ((x1 as Grid) != null)
                            {
                                printGrid(x1 as Grid,w);
                            }
                        }

                        w.WriteLine("</td>");

                    }


                    j++;
                }

          
                w.WriteLine("</tr>");
            }
            

            w.WriteLine(String.Format("</table>"));

        }

        private void writeSpan(ITagableAttrib at, StreamWriter w)
        {
            w.WriteLine("<span>");
            w.Write(at.getText());
            w.WriteLine("</span>");
        }

        private Stream getStreamToPrint(string s)
        {
            FileStream res = new FileStream(s, FileMode.Create);
            return res;
        }
















        public override string getFilterForImportFile(Abonent abn1)
        {
            string regn = abn1.FssRegNom;
            // Builds a file dialog filter from a label and a pattern matching XML files whose
            // names start with the registration number and an underscore; for example, number 123
            // gives 123_*.xml.
            return "Файлы ФСС|" + regn + "_*.xml";
        }
    }
}
