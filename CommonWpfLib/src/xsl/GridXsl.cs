/*
 * Builds a WPF grid from table-like XML: tr rows of td cells with colspan and rowspan, optionally
 * split into thead, tbody and tfoot. Any row node not named tr is a template that becomes a nested
 * GridXsl spanning the full width. The column count is the widest tr row counting colspans, and
 * cells covered by spans are recorded as "row,column" strings so later placement skips them. Each
 * cell gets a WrapPanel that the caller's action fills, passing the select expressions of
 * enclosing templates; that list grows while a nested grid is built and is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using CommonLib;
namespace CommonWpfLib.xsl
{
	public class GridXsl : components.GridExGenericBase
	{
		private void log2(string s)
		{
			RennefenLogger.info(s);
		}
		public GridXsl()
		{
		}
		public override string ToString()
		{
			return getColsAndRows();
		}
		public string getColsAndRows()
		{

			// e.g. "cols: 3, rows: 5".
			return string.Format("cols: {0}, rows: {1}", ColumnDefinitions.Count, RowDefinitions.Count);
		}

		/// <summary>
		/// norm is true only for nodes named tr; other nodes, such as template elements, are passed
		/// with false.
		/// </summary>
		void processRows(System.Xml.XmlNodeList trList, Action<System.Xml.XmlNode, int, bool> act)
		{
			bool norm = true;
			for (int r = 0; r < trList.Count; r++)
			{

				if (trList[r].Name == "tr") norm = true;
				else norm = false;
				act(trList[r], r, norm);
			}
		}
		/// <summary>
		/// Walks down first children, pushing each node's select value onto listContext, until a
		/// node has direct tr children, and returns those; every node on the way must carry a
		/// select attribute.
		/// </summary>
		System.Xml.XmlNodeList findRow(System.Xml.XmlNode nodeFor, List<string> listContext)
		{
			var xmlAttribute = nodeFor.Attributes["select"];
			listContext.Add(xmlAttribute.Value);
			System.Xml.XmlNodeList xnlTr = nodeFor.SelectNodes("tr");
			if (xnlTr.Count == 0)
			{
				System.Xml.XmlNode xn = nodeFor.ChildNodes[0];
				return findRow(xn, listContext);
			}
			else return xnlTr;
		}

		/// <summary>
		/// td nodes are handed out in order to the columns not in listBadCoords, so a column
		/// covered by a span gets no cell. With fewer td nodes than free columns, xnl[ind] yields
		/// null, which procRows2 filters out.
		/// </summary>
		void procOneRow(List<string> listBadCoords, Action<System.Xml.XmlNode, int, int, bool> act, System.Xml.XmlNode tr, int r, bool norm)
		{
			if (!norm)
			{
				// Non-tr rows always go to column 0.
				act(tr, r, 0, false);


			}
			else
			{
				System.Xml.XmlNodeList xnl = tr.ChildNodes;

				int ind = 0;
				for (int i = 0; i < ColumnDefinitions.Count; i++)
				{
					string sCoord = r.ToString() + "," + i.ToString();
					if (listBadCoords.Contains(sCoord))
					{
						continue;
					}
					
					
					
					System.Xml.XmlNode td = xnl[ind];
					ind++;
					act(td, r, i, norm);
				}

			}

		}

		int getColspans(System.Xml.XmlNode td)
		{
			var xmlAttribute = td.Attributes[COLSPAN];
			if (xmlAttribute == null) return 1;
			return int.Parse(xmlAttribute.Value);
		}
		/// <summary>
		/// Used for nested templates: rows come straight from listTemplates and start at grid row
		/// 0.
		/// </summary>
		public GridXsl(System.Xml.XmlNodeList listTemplates,List<string> listContext, Action<System.Xml.XmlNode, Panel, List<string>> act)
            :this()
		{

			int colsCount = getColumnsCountFromRowsList(listTemplates);

			createCells(listTemplates.Count, colsCount);
			procRows2(0, listTemplates,  listContext, act);


		}

		/// <summary>
		/// tbody is required; thead and tfoot are optional. Columns are counted from tbody rows
		/// only, and sections stack head, body, foot: with 1, 3 and 1 rows the body starts at row 1
		/// and the foot at row 4 of 5.
		/// </summary>
		public GridXsl(System.Xml.XmlNode tableNode, List<string> listContext, Action<System.Xml.XmlNode, Panel,List<string>> act)
			:this()
		{
			System.Xml.XmlNode  thead = tableNode.SelectSingleNode("thead");
			System.Xml.XmlNode  tfoot = tableNode.SelectSingleNode("tfoot");
			System.Xml.XmlNode  tbody = tableNode.SelectSingleNode("tbody");



			int colsCount = getColumnsCountFromRowsList(tbody.ChildNodes);
			int rowsCount= tbody.ChildNodes.Count;
			if (thead != null) rowsCount += thead.ChildNodes.Count;
			if (tfoot != null) rowsCount += tfoot.ChildNodes.Count;
			createCells(rowsCount,colsCount);
			int r0 = 0;
			if (thead != null)
			{
				procRows2(r0, thead.ChildNodes,  listContext, act);
				r0 += thead.ChildNodes.Count;
			}
			procRows2(r0, tbody.ChildNodes,  listContext, act);
			r0 += tbody.ChildNodes.Count;

			if (tfoot != null) 
			{

				procRows2(r0, tfoot.ChildNodes, listContext, act);
			}


		}
		int getRowSpan(System.Xml.XmlNode td)
		{
			if(td.Attributes[ROWSPAN] == null) return 1;
			return int.Parse(td.Attributes[ROWSPAN].Value);
		}
		int getColSpan(System.Xml.XmlNode td)
		{
			if(td.Attributes[COLSPAN] == null) return 1;
			return int.Parse(td.Attributes[COLSPAN].Value);
		}
		const string COLSPAN = "colspan";
		const string ROWSPAN = "rowspan";
		/// <summary>
		/// The first pass records covered coordinates and the second places cells. Coordinates are
		/// relative to listRows and the list is fresh per call, so spans never reach across
		/// sections.
		/// </summary>
		void procRows2(int rStart, System.Xml.XmlNodeList listRows,  List<string> cont, Action<System.Xml.XmlNode, Panel,List<string>> actGlob)
		{
			List<string> listBadCoords = new List<string>();
			processRows(listRows, (tr, indRow, norm) =>
				{
					for (int indCell = 0; indCell < tr.ChildNodes.Count; indCell++)
					{
						var td = tr.ChildNodes[indCell];
						int rSpan = getRowSpan(td);
						int cSpan = getColSpan(td);
						// Covered positions are counted from the td's index among its row's
						// children.
						int indLast = indCell + cSpan;
						if (rSpan > 1)
						{

							// Example: a first td with rowspan 2 at row 0 gives indRowLast 1, so
							// "1,0" is added and the next row's first td goes to column 1.
							int indRowLast = indRow + rSpan-1;

							for (int indRowLoop=indRow; indRowLoop < indRowLast; indRowLoop++)
							{
								for (int indCellLoop = indCell; indCellLoop < indLast; indCellLoop++)
								{
								    string sCoord = (indRowLoop + 1).ToString() + "," + indCellLoop.ToString();
								    listBadCoords.Add(sCoord);
								}


							}

						}

						// The cell's own column stays free; e.g. colspan 3 at index 0 adds "r,1"
						// and "r,2".
						if (cSpan > 1)
						{
							for (int indCellLoop = indCell + 1; indCellLoop < indLast; indCellLoop++)
							{
								string sCoord = (indRow).ToString() + "," + indCellLoop.ToString();
								listBadCoords.Add(sCoord);
							}

						}
					}

				}
					);

			processRows(listRows, (tr, indRow, norm) =>
				{
					procOneRow(listBadCoords, (tdNode, r1, indC, norm1) =>
					{
						// Shifted by rStart so thead, tbody and tfoot land on consecutive grid
						// rows.
						int rowAbs = rStart + r1;

						if(tdNode!=null)
						procOneCell(cont, actGlob, ColumnDefinitions.Count, tdNode, rowAbs, indC, norm1);
					}
					, tr, indRow, norm);
				}
			);

			
		}
		int getColumnsCountFromRowsList(System.Xml.XmlNodeList trList)
		{
			// At least one column, even for empty or template-only row lists.
			int colCnt = 1;
			processRows(trList, (tr, indRow, norm) =>
			{
				if (!norm) return;
				int oo = getCellsCountWithSpans(tr.ChildNodes);
				if (oo > colCnt) colCnt = oo;
			}
			);
			return colCnt;
		}

		/// <summary>
		/// A missing colspan counts as 1; e.g. td plus td colspan=3 gives 4.
		/// </summary>
		int getCellsCountWithSpans(System.Xml.XmlNodeList childs)
		{
			int i = 0;
			System.Xml.XmlAttribute xa;
			foreach (System.Xml.XmlNode td in childs)
			{
				xa = td.Attributes[COLSPAN];
				if (xa == null)
				{
					i++;
				}
				else
				{
					i += int.Parse(xa.Value);
				}
			}
			return i;
		}

		void procOneCell(List<string> listContext, Action<System.Xml.XmlNode,Panel,List<string>> act,
			int colCnt, System.Xml.XmlNode td, int r, int c, bool norm)
		{
			Panel p = new StackPanel();
			p = new WrapPanel();
			// The panel is given to substituteChild for the cell's coordinates before its content
			// is built.
			substituteChild(r, c, p);


			if (!norm)
			{
				// findRow pushes select values onto the context; they are trimmed back to iPrev
				// after the nested grid is built, so sibling cells see only the outer context.
				int iPrev=listContext.Count;
				System.Xml.XmlNodeList xnl = findRow(td, listContext);

					GridXsl g = new GridXsl(xnl, listContext, act);

				int iDelt=listContext.Count-iPrev;
				listContext.RemoveRange(listContext.Count-iDelt,iDelt);
				g.Margin = new System.Windows.Thickness(3);

				// Template rows are passed to spanRightAddSeveral from column 0 with the full
				// column count.
				spanRightAddSeveral(r, 0, colCnt);
				p.Children.Add(g);
			}
			else 
			{
				if (td.Attributes[COLSPAN] != null)
				{
					string colspan = td.Attributes[COLSPAN].Value;
				    try
				    {
				        spanRightAddSeveral(r, c, int.Parse(colspan));
				    }
				    catch (Exception)
				    {
				        spanRightAddSeveral(r, c, int.Parse(colspan));
				        throw;
				    }
				}
				if (td.Attributes[ROWSPAN] != null)
				{
					string rowspan = td.Attributes[ROWSPAN].Value;
					spanDownAddSeveral(r, c, int.Parse(rowspan));
				}

				// Any attribute on the td, not only span attributes, centers the panel.
				if (td.Attributes.Count > 0)
				{

					string cssText = @"
.a1
{
color:green;
width:10px;
}
.a2
{
color:red;
font-size:120%;
}
";
					Dictionary<string, List<string>> dcCSS = new Dictionary<string, List<string>>();
					CommonLib.sps.SpsParserGeneric.setCss1(cssText, dcCSS);

					p.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;


				}

				// The caller fills the panel from the td node.
				act(td, p, listContext);

			}
		}

		List<System.Xml.XmlAttribute> getListAtrib(System.Xml.XmlNode n)
		{
			List<System.Xml.XmlAttribute> list = new List<System.Xml.XmlAttribute>();
			foreach (System.Xml.XmlNode n2 in n.Attributes)
			{
				list.Add((System.Xml.XmlAttribute)n2);
			}
			return list;
		}

		/// <summary>
		/// e.g. a td with two children, the first named span, gives "2 (span)"; none gives "EMPTY".
		/// </summary>
		System.Windows.UIElement getElem(System.Xml.XmlNode td)
		{
			string s="EMPTY";
			if (td.ChildNodes.Count > 0)
			{
				s = td.ChildNodes.Count.ToString() + " (" + td.ChildNodes[0].Name + ")";
			}
			return new TextBlock() { Text = s };

		}
	}

}
