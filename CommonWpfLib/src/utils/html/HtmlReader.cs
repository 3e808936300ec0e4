/*
 * Reads an HTML file as Windows-1251 text and builds WPF elements from it in one forward pass.
 * Tables become Grids, cells become bordered WrapPanels placed by row and column, and paragraphs
 * become bordered Grids. writeUntilBodyEnds reads one character at a time and calls itself for
 * each p, table, td and th. Each call returns at the first closing table, td, th or p tag it
 * meets. All levels share one StreamReader, so an inner call consumes input the outer one never
 * sees. Per-table state lives in a GridInfo kept in the Grid's Tag. procGrid then colours the head
 * and foot cells of each finished table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Xml;
using System.Xml.Linq;

namespace CommonWpfLib.utils.html
{
    

    public class HtmlReader
    {
        /// <summary>
        /// Path of the HTML file; it is opened only when run is called.
        /// </summary>
        string s;
        /// <summary>
        /// Code page 1251 is used for reading, whatever encoding the file declares.
        /// </summary>
        Encoding enc2write = Encoding.GetEncoding(1251);

        /// <summary>
        /// Closing tags that end the current recursion level. Other closing tags, such as tr, thead
        /// and tfoot, are handled in place, and the rest are ignored.
        /// </summary>
        List<string> listClosing = new List<string>() { "table", "td", "th", "p" };

        public HtmlReader(string htmlFile)
        {
            s = htmlFile;
        }

        /// <summary>
        /// g1 receives the top-level tables and paragraphs. The text this level returns is
        /// discarded, so loose text outside any cell is dropped.
        /// </summary>
        public void run(Panel g1)
        {

            StringBuilder sb = new StringBuilder();

            using (StreamReader sr = new StreamReader(s, enc2write))
            {
                writeUntilBodyEnds(sr, sb, g1);
                sr.Close();
            }
        }





        /// <summary>
        /// Returns the raw text read at this level, minus the closing tag that ended it. Text
        /// inside nested elements is consumed by the inner calls and is not included. Unhandled
        /// tags such as "&lt;b&gt;x&lt;/b&gt;" stay in the returned text.
        /// </summary>
        string writeUntilBodyEnds(StreamReader sr, StringBuilder sb, Panel currPanel)
        {
            StringBuilder sbnext = new StringBuilder();

            while (sr.Peek() > -1)
            {
                char c = (char)sr.Read();
                sbnext.Append(c);
                // A lower-cased copy is rebuilt after every character, so tag matching ignores
                // case. The cost grows with the amount of text at this level.
                string s2 = sbnext.ToString().ToLower();

                if (c == '>')
                {


                    // The tag is whatever lies after the last '<'. Example: for "hi <td
                    // colspan="2">", quickOpen is "<td colspan="2">", spaceInd is 3, tagTypeStr is
                    // "<td" and properStr is "colspan="2"". A '>' with no '<' before it is
                    // skipped.
                    int iLast = s2.LastIndexOf("<");
                    if (iLast < 0) continue;
                    string quickOpen = s2.Substring(iLast);

                    string tagTypeStr = "";
                    string properStr = "";

                    int spaceInd = quickOpen.IndexOf(" ");
                    if (spaceInd >= 0)
                    {
                        // TrimEnd strips any trailing run of '/' and '>' characters. So "<img
                        // src=a />" leaves "src=a " with its trailing space.
                        properStr = quickOpen.Substring(spaceInd + 1).TrimEnd("/>".ToCharArray());
                        tagTypeStr = quickOpen.Substring(0, spaceInd);
                    }
                    else
                    {
                        // Without attributes, only the '>' is removed: "<tr>" becomes "<tr" and
                        // "</td>" becomes "</td". The '<' and '/' are kept in both the opening and
                        // closing forms.
                        tagTypeStr = quickOpen.Trim(">".ToCharArray());
                    }

                    // These flags require currPanel to be a Grid whose Tag is a GridInfo, that is,
                    // a table being read.
                    if (tagTypeStr == "<thead")
                    {
                        ((currPanel as Grid).Tag as GridInfo).IsThead = true;
                    }

                    if (tagTypeStr == "<tfoot") ((currPanel as Grid).Tag as GridInfo).IsTfooter = true;
                    if (tagTypeStr == "</tfoot") ((currPanel as Grid).Tag as GridInfo).IsTfooter = false;


                    if (tagTypeStr == "</thead")
                    {
                        ((currPanel as Grid).Tag as GridInfo).IsThead = false;
                    }





                    // The paragraph's content is read into a new Grid until the next closing tag
                    // from listClosing. The Grid is then wrapped in a black border and added to
                    // the parent.
                    if (tagTypeStr == "<p")
                    {
                        Grid gp = new Grid();
                        writeUntilBodyEnds(sr, sb, gp);
                        Border b = new Border();
                        b.Child = gp;
                        b.BorderBrush = Brushes.Black;
                        b.BorderThickness = new Thickness(1);
                        currPanel.Children.Add(b);
                    }

                    // gTable is filled completely by the inner call before it is added to the
                    // parent. procGrid runs only after that, once every cell exists.
                    if (tagTypeStr == "<table")
                    {
                        var gTable = new Grid();
                        var gi = new GridInfo();
                        gTable.Tag = gi;


                        writeUntilBodyEnds(sr, sb, gTable);


                        {
                            currPanel.Children.Add(gTable);
                        }


                        procGrid(gTable);
                    }

                    // Example: sbnext "abc</td>" gives sDel "</td>" and startInd 3. Removing it
                    // leaves "abc", which becomes this level's return value.
                    if (tagTypeStr.StartsWith("</"))
                    {
                        string s22 = tagTypeStr.Substring(2);

                        if (listClosing.Contains(s22))
                        {
                            string sDel = "</" + s22 + ">";
                            int startInd = sbnext.Length - sDel.Length;
                            int len = sDel.Length;
                            sbnext.Remove(startInd, len);
                            break;
                        }

                    }



                    // Each row adds a RowDefinition. Cells read afterwards use the last row index
                    // as their row.
                    if (tagTypeStr == "<tr")
                    {
                        // проваливаемся в table
                        Grid gi = currPanel as Grid;
                        gi.RowDefinitions.Add(new RowDefinition());

                    }

                    // The end of the first row freezes the column count. CurrCol is reset so the
                    // next row starts placing cells at column 0.
                    if (tagTypeStr == "</tr")
                    {
                        // проваливаемся в table
                        Grid gi = currPanel as Grid;
                        (gi.Tag as GridInfo).IsColsFinished = true;

                        (gi.Tag as GridInfo).CurrCol = 0;
                    }


                    if (tagTypeStr == "<td" || tagTypeStr == "<th")
                    {
                        int colSpan = 1;
                        int rowSpan = 1;
                        // проваливаемся в table

                        if (!string.IsNullOrWhiteSpace(properStr))
                        {

                            // Attributes are parsed by wrapping them in a dummy XML element; if
                            // they are not well-formed XML (quoted values), the spans stay 1.
                            string xmlnew = "<a " + properStr + " />";
                            XmlDocument xd = new XmlDocument();
                            try
                            {
                                xd.LoadXml(xmlnew);
                                XmlAttribute xa = xd.DocumentElement.Attributes["colspan"];
                                if (xa != null)
                                    colSpan = int.Parse(xa.Value);

                                xa = xd.DocumentElement.Attributes["rowspan"];
                                if (xa != null)
                                    rowSpan = int.Parse(xa.Value);
                            }
                            catch (XmlException)
                            {
                            }



                        }



                        // The cell's content is read by a recursive call that returns at this
                        // cell's closing tag.
                        System.Windows.Controls.WrapPanel wp = new WrapPanel();

                        string smm = writeUntilBodyEnds(sr, sb, wp);
                        // With no nested table or paragraph, the cell shows its raw text instead.
                        // Inline tags stay in that text.
                        if (wp.Children.Count == 0)
                        {
                            wp.Children.Add(new TextBlock() { Text = smm.Trim() });
                        }


                        BorderTD tb = new BorderTD();
                        tb.BorderBrush = Brushes.Blue;
                        tb.BorderThickness = new Thickness(1);
                        tb.Child = wp;


                        currPanel.Children.Add(tb);


                        // currPanel must be a table Grid with a GridInfo Tag. gi1 is used below
                        // without a null check.
                        Grid gi = currPanel as Grid;
                        var gi1 = (GridInfo)null;


                        if (gi.Tag != null)
                            if (gi.Tag is GridInfo)
                                gi1 = gi.Tag as GridInfo;


                        if (gi1.IsThead)
                            tb.RowType = RowType.Head;
                        if (gi1.IsTfooter)
                            tb.RowType = RowType.Foot;



                        // Columns are created only while the first row is read. Each cell adds
                        // colSpan columns and points CurrCol at the first of them. Example: with 2
                        // columns already, a cell with colspan 3 makes 5 columns, and CurrCol is 4
                        // - 2 = 2.
                        if (!gi1.IsColsFinished)
                        {
                            for (int i = 0; i < colSpan; i++)
                            {
                                gi.ColumnDefinitions.Add(new ColumnDefinition());
                            }

                            gi1.CurrCol = gi.ColumnDefinitions.Count - 1;
                            gi1.CurrCol = gi1.CurrCol - (colSpan - 1);
                        }


                        if (rowSpan > 1)
                        {
                            // The span is recorded in GridInfo with its starting row, column and
                            // width.
                            gi1.addRowSpanInfo(gi.RowDefinitions.Count - 1, rowSpan, gi1.CurrCol, colSpan);
                        }

                        int currRow1 = gi.RowDefinitions.Count - 1;
                        // jump comes from GridInfo's row-span records for this row and column. It
                        // shifts both the placement and the next column. Example: CurrCol 1,
                        // colSpan 2, jump 1 places the cell at column 2 and sets CurrCol to 4.
                        int jump = gi1.getJumpValue(currRow1, gi1.CurrCol);

                        Grid.SetColumn(tb, gi1.CurrCol + jump);
                        if (colSpan > 1)
                            Grid.SetColumnSpan(tb, colSpan);
                        if (rowSpan > 1)
                            Grid.SetRowSpan(tb, rowSpan);

                        gi1.CurrCol += colSpan + jump;



                        Grid.SetRow(tb, gi.RowDefinitions.Count - 1);


                    }

                }


            }


            return sbnext.ToString();

        }

        /// <summary>
        /// Every child is cast to BorderTD, so this requires a Grid filled only with cells. Head
        /// cells turn blue, foot cells green, and regular cells keep their default background.
        /// </summary>
        void procGrid(Grid g)
        {
            foreach (var item in g.Children)
            {
                var tb = item as BorderTD;
                if (tb.RowType == RowType.Foot)
                {
                    tb.Background = Brushes.Green;
                }

                if (tb.RowType == RowType.Head)
                {
                    tb.Background = Brushes.Blue;
                }
            }
        }

        /// <summary>
        /// A cell border that carries the row kind procGrid needs to colour it.
        /// </summary>
        class BorderTD : Border
        {
            RowType fo;
            public RowType RowType { get => fo; set => fo = value; }
        }

        enum RowType
        {
            Regular, Head, Foot
        }
    }
}
