/*
 * Generates the HTML template for one form tab and fills in schema-derived restrictions on
 * attribute fields, alongside a set of small editor event handlers. createHtml1 gives each tagged
 * grid a "templ_N" id and renders each grid through OnlineGenerator.writeTable into a jquery.tmpl
 * script block. It then splices those blocks into a stub page and writes the fragment and a test
 * page to the template and project folders. setAllRestricts_Click builds a path for every field
 * under every tree node, looks each path up in the loaded schema, and assembles a synthetic schema
 * from the restrictions it finds. It parses that schema and copies the facet-derived restriction
 * strings back onto the fields. The four TextChanged handlers and cbExpanded_Click write the
 * edited value into the TabHolder on the selected tree node and mark the document modified through
 * setMody(true).
 */
using CommonLib.forms;
using CommonWpfLib.components;
using CommonWpfLib.XSD;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor.html;
using System.Windows.Controls;
using CommonLib.XSD;
using CommonWpfLib.utils;
using System.Data.SqlClient;
using WpfFormsLib.classes.fake.boxes;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using MelveLin;
using System.Security;
using System.Runtime.InteropServices;
using WpfFormsLib.classes.editor.shema;
using WpfFormsEditor;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor {
	public partial class EditorPanel2018 : UserControl, IEditorPanel {

		/// <summary>
		/// Returns the tab's guid and template fragment, or null after an exception has been passed
		/// to engineLib.runEx. When a project folder exists and isSaveInfo is true, dirNumber must
		/// parse as an int; otherwise int.Parse throws into the catch.
		/// </summary>
		public html.HtmlRazdelInfo createHtml1(TabHolder ho, bool showResult, bool isDisplayGrid, bool isSaveInfo, string dirNumber) {
			try {
				String nm = Path.GetFileNameWithoutExtension(currFilename);

				// Cleared first and only set again after every write has succeeded, so a failed
				// run leaves lastTemplate null.
				lastTemplate = null;
				string dirTempl = OnlineGeneratorRS.getHtmlTemplFolder();

				// The form name is joined to the template folder by plain concatenation, so the
				// per-form folder lands inside that folder only if the folder string ends with a
				// separator.
				string dir = dirTempl + nm;

                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

				if (isSaveInfo) {
					copyLibs(dirTempl, dir);
					string filenm = System.IO.Path.Combine(dir, "info.xml");
					this.savePureStandard(filenm, writeTextblockLabels);
				}

				String dirProject = getDirProject();
				if (dirProject != null && isSaveInfo) {
					string[] sp1;
					// Takes the last two path segments, whichever separator the path uses; for
					// example "C:\proj\1234\5" gives str1 "1234" and str2 "5". The path needs at
					// least two segments.
					if (dirProject.Contains("/")) {
						 sp1 = dirProject.Split('/');
					} else {
						 sp1 = dirProject.Split('\\');
					}
					String str1 = sp1[sp1.Length-2];
					String str2 = sp1[sp1.Length - 1];
                    // dirNumber "0" gives numspr 1, so the title is read through
                    // getTitleFromRefXml. Any other number reaches the else branch with
                    // titleForOnline already blank, so the title becomes "Форма " followed by
                    // str1.
                    int numspr = int.Parse(dirNumber) + 1;
                    string title1 = titleForOnline;
                    if (String.IsNullOrWhiteSpace(title1)) {
                        if (numspr == 1) {
                            title1 = OnlineGenerator2.getTitleFromRefXml(str1, str2);
                        } else {
                            title1 = String.IsNullOrWhiteSpace(this.titleForOnline) ? ("Форма " + str1) : (this.titleForOnline.Trim());
                        }
                    }
                    if (str1 == "0000000") {
                        title1 = "test1";
                    }
					string infofilenm = System.IO.Path.Combine(dirProject, "info.xml");

                    // The computed title is stored only when none is set, so the first title
                    // sticks for later calls.
                    if (string.IsNullOrWhiteSpace(this.titleForOnline)) this.titleForOnline = title1;

                    MemoryStream memStream = new MemoryStream();

                    // The form is serialised to memory rather than straight to disk, so the
                    // checker correction can rewrite the XML and add the CorrectedChecks marker
                    // before info.xml is saved.
                    this.savePureToStream(memStream, writeRefs, true, writeTextblockLabels, writeExtraForCuOnline, isClose: false);

                    // Writing leaves the stream at its end, so it is rewound before
                    // XmlDocument.Load reads it.
                    memStream.Position = 0;
                    XmlDocument docx = new XmlDocument();
                    docx.Load(memStream);

                    html.CheckCorrector.correctCsharpCheckers(docx);

                    CommonLib.XmlUtils.SetAttr(docx.DocumentElement, "CorrectedChecks", "1", true);

                    docx.Save(infofilenm);

                }

				// Old output is deleted from both folders up front, so no stale file survives when
				// a later step skips writing.
				String filenmout = dir + "\\" + ho.guid+".html";
				if (File.Exists(filenmout)) File.Delete(filenmout);

				if (dirProject != null) {
					var filenmout2 = System.IO.Path.Combine(dirProject, ho.guid+".html");
					if (File.Exists(filenmout2)) File.Delete(filenmout2);
				}

				StringBuilder sbFullHtml = new StringBuilder();

				string pathToHtmlStub = System.IO.Path.Combine(dirTempl, "stub.html");
				if (File.Exists(pathToHtmlStub)) {
					// The stub is read as code page 1251. Whether it comes from disk or from
					// fillHtmlStubViaCode, it must contain the "###templ###" and "###"
					// placeholders that are filled below.
					string textFromSTub = File.ReadAllText(pathToHtmlStub, Encoding.GetEncoding(1251));
					sbFullHtml.Append(textFromSTub); 
				} else {
					fillHtmlStubViaCode(sbFullHtml);
				}

				// Maps each grid to its template id. An untagged root grid takes templ_0, and
				// numbering for tagged grids then continues from 1.
				var map1 = new Dictionary<GridSplittered2, string>();

                var currGr = (ho.tabitem.Content as GridWrapper).getTable();
				int i1 = 0;
				if (String.IsNullOrWhiteSpace(currGr.TagName)) {
					map1.Add(currGr, "templ_0");
					i1 = 1;
				}

                UIElement elFollow;
                // With isDisplayGrid set, only the current tab is walked; otherwise the walk
                // covers the whole tab control, so grids from every tab get templates.
                if (isDisplayGrid) {
                    elFollow = ho.tabitem;
                } else {
                    elFollow = tab1;
                }

				processElements(elFollow, delegate (UIElement u) {
                    if ((u is GridSplittered2) && !String.IsNullOrWhiteSpace((u as GridSplittered2).TagName)) {
						GridSplittered2 gs = (u as GridSplittered2);
                        map1.Add(gs, "templ_" + i1);
						i1++;
					}
				});

				String s1 = getTemplateNameOfRootTable(map1, ho.tabitem);

				// When the lookup finds no name, the root gets the next unused number; for
				// example, after templ_0 to templ_2 it becomes templ_3.
				if (s1 == null) {
					s1 = String.Format("templ_{0}", i1);
					map1.Add(currGr, s1);
				}

				// This must run before the plain "###" replacement, which would otherwise also hit
				// the "###" inside "###templ###" and corrupt it.
				sbFullHtml.Replace("###templ###", "#"+s1);

				// The pixel width of the first tab's content panel is used to centre the output
				// when a single grid is not being displayed.
				int widthCurrPage = ((int)(((tab1.Items[0] as TabItem).Content as ScrollViewer).Content as StackPanel).ActualWidth);

				StringBuilder s = new StringBuilder();
				s.AppendLine("<div>");

				foreach (var kvp in map1) {
					s.AppendFormat("<script id='{0}' type='text/x-jquery-tmpl' >\r\n", kvp.Value);
					bool isFirstTempl = false;
					// Only the root template is rendered as the first template.
					if (kvp.Value == s1) isFirstTempl = true;
					if (isDisplayGrid) {
						OnlineGenerator.writeTable(kvp.Key, s, map1, isFirstTempl, this);
					} else {
						OnlineGenerator.writeTable(kvp.Key, s, map1, isFirstTempl, this);
					}

					s.AppendLine("</script>");
				}

				String st = isDisplayGrid ? "" : String.Format(" style='width:{0}px; margin: auto;' ", widthCurrPage);

				// row1 is the container into which the stub's ready script appends the rendered
				// root template.
				s.Append(" <div id='row1' "+st+" > ");
				s.AppendLine("</div>");

				s.AppendLine("</div>");

				sbFullHtml.Replace("###", s.ToString());

				// The template folder receives only the fragment, without the stub; the full page
				// goes to _test.html.
				if (isSaveInfo) File.WriteAllText(filenmout, s.ToString());

				String fn = "x";
				if (dirProject != null) {
					fn = Path.Combine(dirProject, ho.guid + ".html");

					// In REST mode with the upload-all box unchecked, the project copy is removed
					// instead of written.
					if (OnlineGenerator.isRest2 && cbUploadAllHtml.IsChecked == false) {
						if (File.Exists(fn)) {
							File.Delete(fn);
						}
                    } else {
						File.WriteAllText(fn, s.ToString());
					}
				}

				String filenm2 = Path.Combine(dir, "_test.html");
				if (isSaveInfo) File.WriteAllText(filenm2, sbFullHtml.ToString());

				lastTemplate = filenmout;

				if (showResult) {
					if (dirProject == null) {
						Process.Start(filenm2);
					} else {
						// With a project folder, the page opens at once only if cbAtOnce is
						// checked; otherwise the saved path is reported.
						if (cbAtOnce.IsChecked == true) {
							Process.Start(filenm2);
						} else tell("сохранено в " + fn);
					}
				}

				return new HtmlRazdelInfo() { guid = ho.guid, templ = s.ToString() };

			} catch (Exception exx) {
				engineLib.runEx(exx);
                return null;
            }
		}

		/// <summary>
		/// Fallback page that loads the script and style files by relative name, matching the files
		/// copyLibs places next to it. Its ready handler renders the root template with one sample
		/// data object into #row1 and activates datepickers.
		/// </summary>
		private void fillHtmlStubViaCode(StringBuilder sbFullHtml) {
			sbFullHtml.AppendLine("<!DOCTYPE html>");
			sbFullHtml.AppendLine("<html>");
			sbFullHtml.AppendLine("<head>");

			sbFullHtml.AppendLine("<meta charset='utf-8'/>");
			sbFullHtml.AppendLine("<link rel='stylesheet' href='jquery-ui.css'>");
			sbFullHtml.AppendLine("<link rel='stylesheet' href='uchet.css'>");
			sbFullHtml.AppendLine("<script src='jquery.js' type='text/javascript'></script>");
			sbFullHtml.AppendLine("<script src='jquery.tmpl.js' type='text/javascript'></script>");
			sbFullHtml.AppendLine("<script src='jquery-ui.js' type='text/javascript'></script>");
			sbFullHtml.AppendLine("<style>td1 {border: 1px solid black} table1 {border: 1px solid red}</style>");

			sbFullHtml.AppendLine("<script>$(document).ready(function () {{\r\n" + "\r\n" +
"var data = [{'atrTag0':'value1'}]; " + "\r\n" +
"\r\n$('###templ###').tmpl(data).appendTo('#row1');\r\n$('.datepicker').datepicker();\r\n" +
"}});</script>\r\n");
			sbFullHtml.AppendLine("</head>");

			sbFullHtml.AppendLine("<body>");
			sbFullHtml.AppendLine("###");
			sbFullHtml.AppendLine("</body>");
			sbFullHtml.AppendLine("</html>");
		}

		/// <summary>
		/// Copies the fixed list of script and style files into the per-form folder, overwriting
		/// existing copies. A copy that fails is skipped silently, so a missing source does not
		/// stop generation.
		/// </summary>
		private void copyLibs(string dirTempl, string dir) {
			string[] strs1 = {
				@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\jquery.tmpl.js",
				@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\jquery-ui.js",
				@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\jquery-ui.css",
				@"d:\git\comitauchetonline\cu_rest\wwwroot\lib\jquery\dist\jquery.js",
				@"d:\git\comitauchetonline\cu_rest\wwwroot\css\uchet.css"
			};

			for (int i = 0; i < strs1.Length;i++) {
				try {
					string str = strs1[i];
					string name1 = Path.GetFileName(str);
					string dst = dir + "\\" + name1;
					File.Copy(str, dst, true);
				} catch (Exception) { }
			}
		}

		private void Button_Click_15(Object sender, RoutedEventArgs e) {
			recalcTreeGuids();
		}

		/// <summary>
		/// Adds an empty checker and a panel bound to its index, Count minus 1.
		/// </summary>
		private void addGridCheckerSharp_Click(object sender, RoutedEventArgs e) {
			if (currGrid == null) return;
			currGrid.checkers.Add("");
			var panel1 = new component.PanelCheckerEdit("", currGrid.checkers.Count - 1, this);
			this.stackGridCheckers.Children.Add(panel1);
			setMody(true);
		}

		private void deleteGridChecker_Click(object sender, RoutedEventArgs e) {
			// The panel to delete is taken from the delete button's Tag, and its position in
			// checkers from the panel's own Tag.
			component.PanelCheckerEdit panel1 = this.buttDeleteGridChecker.Tag as component.PanelCheckerEdit;
			if (panel1 == null) return;
			if (this.stackGridCheckers.Children.Count == 0) return;
			int ind = (int)panel1.Tag;
			try {
				currGrid.checkers.RemoveAt(ind);
				// The panels are rebuilt, so each one holds its new index into checkers.
				this.stackGridCheckers.Children.Clear();
				for (int j = 0; j < currGrid.checkers.Count; j++)
					this.stackGridCheckers.Children.Add(new component.PanelCheckerEdit(currGrid.checkers[j], j, this));
			} catch (Exception) { };

			this.stackGridCheckers.Children.Remove(panel1);
			this.buttDeleteGridChecker.IsEnabled = false;
			setMody(true);
		}

		private void Button_Click_16(Object sender, RoutedEventArgs e) {
			tbVkladkaIndex.Text = "-1";
		}

		/// <summary>
		/// Inserts the new node at the selected node's index, so it lands before the selected node;
		/// a node selected at index 2 shifts to 3. Only a node whose parent is not an ItemsControl
		/// is refused.
		/// </summary>
		private void insert_sibling_Click(Object sender, RoutedEventArgs e) {
			if (currentItemsControl == null) return;
			var parentOld = currentItemsControl.Parent as ItemsControl;
			if (parentOld == null) {
				tell("У узла, к которому хотим добавить братский узел, нет родителя!");
				return;
			}

            TreeViewItem newNode = getNewNode(false);
            if (newNode == null) return;

			var index = parentOld.Items.IndexOf(currentItemsControl);
			parentOld.Items.Insert(index, newNode);
			newNode.IsSelected = true;
		}

		/// <summary>
		/// Assumes the selected item is a TreeViewItem whose Tag holds a TabHolder, as the other
		/// TabHolder handlers do.
		/// </summary>
		private void tbPrefixExtraLoad_TextChanged(Object sender, TextChangedEventArgs e) {
			if (currentItemsControl == null) return;
			var item = currentItemsControl as TreeViewItem;
			TabHolder ho = item.Tag as TabHolder;
			ho.extraLoadPrefix = this.tbPrefixExtraLoad.Text;
			setMody(true);
		}

		private void tbSaxonRazdel_TextChanged(Object sender, TextChangedEventArgs e) {
			if (currentItemsControl == null) return;
			var item = currentItemsControl as TreeViewItem;
			TabHolder ho = item.Tag as TabHolder;
			ho.saxonRazdel = this.tbSaxonRazdel.Text;
			setMody(true);
		}

		private void Hyperlink_Click(Object sender, RoutedEventArgs e) {
			MessageBox.Show("Варианты условий можно посмотреть в proc2018_hierar.matchCondiPass");
		}

		/// <summary>
		/// Replaces the current grid's wrapper with the pasted element at the same position in the
		/// wrapper's parent panel.
		/// </summary>
		private void MenuItem_Click_2(Object sender, RoutedEventArgs e) {
			if (currGrid == null) {
				return;
			}

			bool isCut;
			string[] strs = getDataToPaste(out isCut);
			string ss = strs[0];

            // A clipboard block may begin with a panel name followed by PANEL_NAME_DIV; that
            // prefix is removed before the element is rebuilt.
            int ind = ss.IndexOf(PANEL_NAME_DIV);
			if (ind >= 0) {
				var nm1 = ss.Substring(0,ind);
				ss = ss.Substring(ind+PANEL_NAME_DIV.Length);
            }

			UIElement newel1 = getElementFromClipboardBlock(ss);

			setStyleToElementByItsStyle(newel1 as FrameworkElement);

			// A pasted grid is wrapped in a new GridWrapper so that it takes the same place in the
			// panel as the wrapper it replaces.
			if (newel1 is GridSplittered2) {
                newel1 = getNewGridWrapper(newel1 as GridSplittered2);
			}
			FrameworkElement curr1 = newel1 as FrameworkElement;

			GridWrapper gw1 = currGrid.getParentalWrapper();
			Panel patrent1 = gw1.Parent as Panel;
			int nnn1 = patrent1.Children.IndexOf(gw1);
            patrent1.Children.RemoveAt(nnn1);
            patrent1.Children.Insert(nnn1, curr1);
			setMody(true);
		}

		/// <summary>
		/// Edits the selected item in place. ObservableCollection reports only adds and removes, so
		/// the view is refreshed to show the changed text. A cancelled dialog changes nothing.
		/// </summary>
		private void sharpEdit(ListBox listBoxJava, ObservableCollection<JavaItem> listJava, TextBox tbJava) {
			if (listBoxJava.SelectedItem == null) return;
			JavaItem item = listBoxJava.SelectedItem as JavaItem;

			WinSharp jh = new WinSharp(item, listJava);
			jh.Owner = getWindowOfThisPanel();
			if (jh.ShowDialog() == true) {
				jh.updateJava();
				var collectionView = (ListCollectionView)CollectionViewSource.GetDefaultView(listBoxJava.ItemsSource);
				collectionView.Refresh();
				tbJava.Text = item.Text;
				setMody(true);
			}
		}

		/// <summary>
		/// Appends the item built in the dialog; a cancelled dialog adds nothing and leaves the
		/// modified flag as it was.
		/// </summary>
		private void csharpAdd(ObservableCollection<JavaItem> listJava) {
			WinSharp jh = new WinSharp(listJava);
			jh.Owner = getWindowOfThisPanel();
			if (jh.ShowDialog() == true) {
				JavaItem item2 = jh.getJava();
				listJava.Add(item2);
				setMody(true);
			}
		}

		private void tbCSharpFormulas_SelectionChanged(Object sender, SelectionChangedEventArgs e) {
			if (listBoxCSharpFormulas.SelectedItem == null) return;
			var currItem = listBoxCSharpFormulas.SelectedItem as JavaItem;
			tbCSharpFormulas.Text = currItem.Text;
		}

		private void addCSharpFormula_Click(Object sender, RoutedEventArgs e) {
			csharpAdd(listSharp);
		}

		private void Button_Click_31(Object sender, RoutedEventArgs e) {
			sharpEdit(listBoxCSharpFormulas, listSharp, tbCSharpFormulas);
		}

		private void cbExpanded_Click(Object sender, RoutedEventArgs e) {
			if (currentItemsControl == null) return;
			var item = currentItemsControl as TreeViewItem;
			TabHolder ho = item.Tag as TabHolder;
			ho.expanded = (this.cbExpanded.IsChecked == true);
			setMody(true);
		}

		/// <summary>
		/// Asks for confirmation, then overwrites the restrictions on every eligible field from the
		/// schema and reports the paths that could not be resolved.
		/// </summary>
		private void setAllRestricts_Click(Object sender, RoutedEventArgs e) {

            if (!ask("Уверены, что хотите расставить автоматически рестрикты?")) {
                return;
            }
			List<XsdKeeper> listKeepers = new List<XsdKeeper>();
			processNodes(tree1, delegate (TabHolder ho, TreeViewItem item) {
				List<string> list1 = new List<string>();
				// Climbs to the tree root and puts each ancestor node's tag in front, leaving out
				// the node's own tag. A node C under A/B gives path0 "A/B", and a top-level node
				// gives an empty path0.
				for (var parentItem = item as ItemsControl; (parentItem.Parent as TreeView) == null; parentItem = parentItem.Parent as ItemsControl) {
					TreeViewItem tw = parentItem.Parent as TreeViewItem;
					TabHolder h1 = tw.Tag as TabHolder;
					list1.Insert(0,h1.tag);
				}
				string path0 = String.Join("/", list1);
				processElements(ho.tabitem, delegate (UIElement ui) {
					if (ui is AttribFakeGeneric) {
                        var fk = (ui as AttribFakeGeneric);
                        // Fields with a "custom:" restriction, or with the PASS_AUTO_RESTRICT
                        // marker in their description, keep what they have.
                        if (fk.restr != null && fk.restr.StartsWith("custom:")) {
                            return;
                        }
                        if (fk.Descr != null && fk.Descr.Contains(engineLib.PASS_AUTO_RESTRICT)) {
                            return;
                        }
						string path1 = path0 + "/" + getPathOnTabItem(ui);
						listKeepers.Add(new XsdKeeper() { path = path1, fake = fk });
					}
				});
			});

            if (listKeepers.Count == 0) {
                tell("В документе нет атрибов");
                return;
            }

            // The schema manager is loaded on first use, and the command stops if loading fails.
            if (shemaManager == null) {
                if (!loadManager()) {
                    return;
                }
            }

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(WinCreateFromXsd1.stubBegin);
			var listProblems = new List<string>();

			foreach (XsdKeeper keeper in listKeepers) {
				try {
					string ownRestrict;
					AtrInfo info = shemaManager.getAtribInfo(keeper.path, extraProc, out ownRestrict);
					if (info == null && ownRestrict == null) {
						listProblems.Add(keeper.path + " (не найден путь в схеме)");
						continue;
					}
					// A field is required unless its schema element has minOccurs="0"; a missing
					// minOccurs also counts as required.
					if (info != null && info.nodeElement != null) {
						XmlAttribute minOccurs = info.nodeElement.Attributes["minOccurs"];
						setRequire(keeper.fake, minOccurs == null || minOccurs.Value != "0");
					}
					// Only text and reference boxes get restriction types; other fields receive
					// just the required flag.
					if (keeper.fake is TextBoxFake || keeper.fake is RefBoxFake) {
						string restrText = ownRestrict == null ? getRestrText(info.NodeAtrib, info.nsm) : ownRestrict;
						if (restrText == null) {
							listProblems.Add(keeper.path + " (не нашли у атрибута в схеме тега рестрикта)");
							continue;
						}
						string typeText = WinCreateFromXsd1.prepareTextPublic(restrText);
						// Each restriction type gets a unique "z"+guid name so the parsed result
						// can be matched back to its keeper.
						string name1 = "z" + Guid.NewGuid().ToString();
						typeText = typeText.Replace("###name_of_atrib###", name1);
						sb.AppendLine(typeText);
						keeper.guid = name1;
					}
				} catch (Exception) {
				}
			}
			sb.AppendLine(WinCreateFromXsd1.stubEnd);

			// The synthetic schema is encoded as code page 1251 and parsed against the manager's
			// schema document; a parse error is reported and the command stops.
			byte[] b222 = Encoding.GetEncoding(1251).GetBytes(sb.ToString());
			MemoryStream ms = new MemoryStream(b222);

            CommonLib.XSD.Parser parser;

			try {
				parser = new CommonLib.XSD.Parser(ms, shemaManager.docShema);
			} catch (Exception ex) {
				tell(ex.Message);
				return;
			}
			var map11 = parser.getMapAtribs();

			foreach (XsdKeeper keeper in listKeepers) {
				if (String.IsNullOrWhiteSpace(keeper.guid)) {
					continue;
				}
				if (!map11.ContainsKey(keeper.guid)) {
					continue;
				}

				XsdNodeInfo r = new XsdNodeInfo(map11[keeper.guid], parser);

				// Only types with facets replace restr. Trail restrictions for the path are
				// appended with "☺" as the separator, for example whole☺t1☺t2.
				if (r.IsHasFacets) {
					var sss = PanelCreateRestrict.getWhole(r);
					var rrlist = extraProc.getTrailRestricts(keeper.path);
					if (rrlist != null) {
						foreach (string xxx in rrlist) {
							sss += "☺" + xxx;
						}
					}
					keeper.fake.restr = sss;
				}
			}

			if (listProblems.Count == 0) {
				tell("расставлены все атрибуты формы");
			} else {
				tell("не получилось расставить атрибуты (" + listProblems.Count + "):\r\n" + String.Join("\r\n", listProblems));
			}
			setMody(true);
		}

		/// <summary>
		/// For an inner-text field, the flag goes to the first tagged grid in the ancestor list:
		/// DependParent becomes "a" or "", and the grid's wrapper is refreshed. Any other field
		/// gets Required set directly.
		/// </summary>
		private void setRequire(AttribFakeGeneric fake, bool isRequired) {
			if (fake.IsInnerText) {
				var ancestors = CommonHelper.getAncestors(fake);
				for (int i = 0; i < ancestors.Count; i++) {
					GridSplittered2 grid = ancestors[i] as GridSplittered2;
					if (grid != null && !String.IsNullOrWhiteSpace(grid.TagName)) {
						grid.DependParent = isRequired ? "a" : "";
						grid.getParentalWrapper().updateInfo();
						break;
					}
				}
			} else {
				fake.Required = isRequired;
			}
		}

		private void SchemaValidationHandler1(object sender, System.Xml.Schema.ValidationEventArgs e) {
			Console.WriteLine("ERRRRRRRRRR: " + e.Message);
		}

		private void decodeShema(System.Xml.Schema.XmlSchemaObject obj) {
			var atrDef = obj as System.Xml.Schema.XmlSchemaAttribute;
		}
		
		private String getPathOnTabItem(UIElement ui) {
            return getPathOnTabItem(ui, false);
		}

		/// <summary>
		/// Builds a slash path of the tagged grid ancestors followed by the field's tag, with "@"
		/// before the tag when isAddDog is set; inner-text fields add no segment of their own.
		/// </summary>
		private String getPathOnTabItem(UIElement ui, bool isAddDog) {
            AttribFakeGeneric at1 = ui as AttribFakeGeneric;
            
            var list2 = CommonHelper.getAncestors(at1);
            List<String> ss1 = new List<String>();
            String atr0 = isAddDog ? "@" : "";
			if (!at1.IsInnerText) ss1.Add(atr0 + at1.TagName);
			foreach (var uuu in list2) {
				// Each tagged grid is put in front, so the order from getAncestors is reversed;
				// ancestors listed as inner then outer give "outer/inner/attr".
				if (uuu is GridSplittered2 && !string.IsNullOrWhiteSpace((uuu as GridSplittered2).TagName)) {
					ss1.Insert(0, (uuu as GridSplittered2).TagName);
				}
            }

			return String.Join("/", ss1);
		}

        /// <summary>
        /// Opens the field's existing own restriction for editing and, on OK, stores it under the
        /// field's full path and saves the extra data.
        /// </summary>
        private void setOwnRestrictTextForFake_Click(object sender, RoutedEventArgs e) {
            var fake = this.listSelectedFakes[0] as AttribFakeGeneric;
            if (fake == null) {
                tell("не выбран атрибут");
                return;
            }
            String fullpath = getFullXpath(fake);
            string rrr = extraProc.getOwnRestrictByFakePath(fullpath);

            WinText win1 = new WinText(rrr == null ? "" : rrr, "вставьте из буфера текст тега restriction");
			win1.Owner = wParent;

			if (win1.ShowDialog() == true) {
                var txt = win1.Text1;
				extraProc.addOwnRestrict(fullpath, txt);
                saveExtra();
            }
        }

        private void addTrailRestrict_Click(object sender, RoutedEventArgs e) {
            var fake = this.listSelectedFakes[0] as AttribFakeGeneric;
            if (fake == null) {
                tell("не выбран атрибут");
                return;
            }
            String fullpath = getFullXpath(fake);

            WinText win1 = new WinText("", "добавьте хвостовой рестрикт");
			win1.Owner = wParent;
			// The helper button puts the template text "1☻5" into the box.
			win1.addButton("длина", "пятерку замените на ограничение по длине", delegate(TextBox t) {
				t.Text = "1☻5";
			});
			win1.Width = 1024;
			win1.Height = 768;
			if (win1.ShowDialog() == true) {
                var txt = win1.Text1;
                extraProc.addTrailRestrict(fullpath, txt);
            }
        }

		private void tbRefOnMarkup_TextChanged(Object sender, TextChangedEventArgs e) {
			if (currentItemsControl == null) return;
			var item = currentItemsControl as TreeViewItem;
			TabHolder ho = item.Tag as TabHolder;
			ho.refmarkup = this.tbRefToMarkup.Text;
			setMody(true);
		}

		private void tbPageWidth_TextChanged(Object sender, TextChangedEventArgs e) {
			if (currentItemsControl == null) return;
			var item = currentItemsControl as TreeViewItem;
			TabHolder ho = item.Tag as TabHolder;
			ho.pagewidth = this.tbPageWidth.Text;
			setMody(true);
        }

        /// <summary>
        /// Runs only when an element is held and the current target is an attribute. It writes the
        /// path from the held element to the current one as ".." steps followed by the remaining
        /// segments.
        /// </summary>
        private void setRelativePathIfHolded(bool atr) {
            if (this.cbHoldElement.IsChecked != true) return;
            if (!atr) {
                return;
            }
            var parts = tbXpath.Text.Split('\\');
            string saxon1 = "";

            if (this.cbTakeId.IsChecked == true) saxon1 = "#";

            var last1 = parts.Last();

            // The last segment becomes an attribute segment with "@", plus "#" when cbTakeId is
            // checked, and every segment is then trimmed.
            parts[parts.Length - 1] = "@"+saxon1+last1.Trim();
            parts = parts.Select(a => a.Trim()).ToArray();

            var newpath1 = String.Join("\\", parts);
            // Pointing at the held path itself only turns the box red and produces no relative
            // path.
            if (newpath1 == holdedPath) {
                this.tbRelativePath.Foreground = Brushes.Red;
            } else {
                var parts1 = holdedPath.Split('\\');
                var minlen = Math.Min(parts.Length, parts1.Length);
                string part1 = "";
                string partRes = "";
                // Collects the common leading segments; the segments of the held path after that
                // prefix each become one "..". For example, held "a\b\@x" and new "a\c\@y" give
                // "..\..\c\@y".
                for (int i = 0; i < minlen; i++) {
                    if (parts1[i] != parts[i]) {
                        break;
                    }
                    part1 = parts[i];
                    partRes = partRes + part1 + "\\";
                }
                var sub1 = holdedPath.Substring(partRes.Length);
                var sub2 = newpath1.Substring(partRes.Length);
                var count1 = sub1.Split('\\').Length;

                List<string> z = new List<string>();
                for (var i = 0; i < count1; i++) {
                    z.Add("..");
                }
                var tt = String.Join("\\", z);
                var su99 = tt + "\\" + sub2;

                // The result is either appended in brackets or replaces the text; the caret then
                // moves to the end and the box takes focus.
                if (this.cbAddRelativePaths.IsChecked == true) {
                    this.tbRelativePath.Text += "[" + su99 + "]";
                } else this.tbRelativePath.Text = "[" + su99 + "]";
                this.tbRelativePath.Foreground = Brushes.Black;
                this.tbRelativePath.CaretIndex = this.tbRelativePath.Text.Length;
                this.tbRelativePath.Focus();
            }
        }

	}
}
