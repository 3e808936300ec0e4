/*
 * Builds an editing dialog for schematron rules taken from a schema file.
 * createShematronRulesFromShema loads the file, numbers each sch:assert in document order, and
 * groups them in a map keyed by the slash path of their enclosing xs:element names. Each rule also
 * stores a converted form of its test, made by convertLinks: the test is split on whitespace, and
 * in each token path references are put in square brackets, "../" references are rewritten to
 * "/titul/..." when they climb to the root prefix, and the first argument of count and substring
 * is bracketed. The dialog lists the paths and shows the rules of the selected one. The map is
 * returned only if the dialog closes through the OK handler. Checked rules can be exported and
 * restored as a comma-separated list of their numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Text;
using CommonLib;
using MelveLin;
using WpfFormsLib.classes.editor.shema;

namespace WpfFormsLib.classes.editor.shematron
{
	public partial class WinEditAsserts : Window
	{
		private Dictionary<string, List<ShematronItemEdit>> map;
		private string curPath = null;

		public WinEditAsserts(Dictionary<string, List<ShematronItemEdit>> map1, string fnShema){
			InitializeComponent();
			tbShema.Text = fnShema;
			Width = 1700;
			Height = 1000;
			map = map1;
			var paths = getPathsFromMap();
			listBox1.ItemsSource = paths;
		}

		private List<string> getPathsFromMap(){
			var lst = new List<string>();
			foreach (var pair in map){
				lst.Add(pair.Key);
			}
			return lst;
		}

		static string getPath(XmlNode n){
			var lst = new List<string>();
			List<XmlNode> paths = XmlUtils.GetFullParentPath1(n);
			foreach (var p in paths){
				if (p.Name.Equals("xs:element")){
					string nameElem = XmlUtils.ReadAttr(p, "name", "unknown");
					lst.Add(nameElem);
				}
			}
			return string.Join("/", lst);
		}

		/// <summary>
		/// Expects "tag" children, each with a "name" attribute and "item" children; a repeated tag
		/// name makes Dictionary.Add throw.
		/// </summary>
		public static Dictionary<string, List<ShematronItemEdit>> loadFromNode(XmlNode n){
			var map = new Dictionary<string, List<ShematronItemEdit>>();
			XmlNodeList tags = n.SelectNodes("tag");
			foreach (XmlNode tag in tags){
				string name = XmlUtils.ReadAttr(tag, "name");
				XmlNodeList items = tag.SelectNodes("item");
				List<ShematronItemEdit> lst = new List<ShematronItemEdit>();
				foreach (XmlNode item in items){
					lst.Add(new ShematronItemEdit(item));
				}
				map.Add(name, lst);
			}
			return map;
		}

		
		public static Dictionary<string, List<ShematronItemEdit>> createShematronRulesFromShema(string fnShema, string rootPref, 
			IEditorPanel editor){
			var doc = new XmlDocument();
			// With no resolver set, external resources referenced by the schema are not fetched
			// while loading.
			doc.XmlResolver = null;
			var ns = new XmlNamespaceManager(doc.NameTable);
			ns.AddNamespace("usch", "http://www.unisoftware.ru/schematron-extensions");
			doc.Load(fnShema);
			// Matches the qualified name literally, so only asserts written with the "sch" prefix
			// are collected.
			XmlNodeList asserts = doc.GetElementsByTagName("sch:assert");
			var map = new Dictionary<string, List<ShematronItemEdit>>();
			// One counter runs over the whole document, so rule numbers are unique, follow
			// document order, and are what getNumbers and setCheckedRulesFromTest work with.
			int nRule = 0;
			foreach (XmlNode assert in asserts){
				XmlNode error = assert.SelectSingleNode("usch:error", ns);
				string path = getPath(assert);
				if (map.ContainsKey(path)){
					var var = new ShematronItemEdit(assert, error, nRule, path, rootPref, editor);
					var.Converted = convertLinks(var.Test, path, rootPref, editor);
					map[path].Add(var);
				} else{
					List<ShematronItemEdit> lst = new List<ShematronItemEdit>();
					var var = new ShematronItemEdit(assert, error, nRule, path, rootPref, editor);
					var.Converted = convertLinks(var.Test, path, rootPref, editor);
					lst.Add(var);
					map.Add(path, lst);
				}
				nRule++;
			}
			var frm = new WinEditAsserts(map, fnShema);
			var res = frm.ShowDialog();
			// ShowDialog returns bool?; a null or false result makes the method return null
			// instead of the map.
			if (res ?? false){
				return map;
			}
			return null;
		}

		private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e){
			if (listBox1.SelectedItem == null) return;
			string path = listBox1.SelectedItem as string;
			// Clearing the source first makes the list show the new path's rules even when the
			// source is reassigned.
			listView1.ItemsSource = null;
			listView1.ItemsSource = map[path];
			curPath = path;
		}

		private string getRootPrefix()
		{
			return "Файл/Документ";
		}

		private void copySelectedPath_Click(object sender, RoutedEventArgs e){
			if (listBox1.SelectedItem == null) return;
			Clipboard.SetText(listBox1.SelectedItem as string);
		}

		private void copyTest_Click(object sender, RoutedEventArgs e){
			if (listView1.SelectedItem == null) return;
			var shematronItem = listView1.SelectedItem as ShematronItemEdit;
			Clipboard.SetText(shematronItem.Test);
		}

		public static string convertLinks(string test, string curPa, string rootPr, IEditorPanel editor){
			// Each whitespace-separated token is converted on its own and the tokens are joined
			// again with single spaces, so the original spacing is not kept.
			var parts = test.Split(" \t\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			var lst = new List<string>();
			for (int i = 0; i < parts.Length; i++){
				var convertLinksOne1 = convertLinksOne(parts[i], curPa, rootPr, editor);
				lst.Add(convertLinksOne1);
			}
			var res = String.Join(" ", lst);
			return res;
		}

		/// <summary>
		/// Rewriters keyed by function name; convertNodes applies each one to every call of that
		/// function.
		/// </summary>
		private static Dictionary<string, Func<string, string>> mapFunc = new Dictionary<string, Func<string, string>>{
			{"count", count}, {"substring", substr}
		};
		/// <summary>
		/// Characters that end a reference when scanning right, and those that start it when
		/// scanning left.
		/// </summary>
		private static List<char> endSymbols = new List<char>() {',', ')', ' ', '=', '!'};
		private static List<char> startSymbols = new List<char>(){'(',' ','='};

		/// <summary>
		/// Each reference found is swapped for a #TEXTn# placeholder, which holds neither '/' nor
		/// '@', so the loop ends once every reference is taken out. Only the occurrence found is
		/// swapped; other copies are taken in later passes. Afterwards each placeholder becomes the bracketed
		/// reference, e.g. "../A=1" under a root-level path becomes "[/titul/A]=1".
		/// </summary>
		public static string convertLinksOne(string test, string curPa, string rootPr, IEditorPanel editor){
			var lst = new List<string>();
			while (test.Contains("/") || test.Contains("@")){
				int pos0 = test.IndexOf("/");
				string expr;
				int x1, x2;
				if (pos0 == -1){
					pos0 = test.IndexOf("@");
					expr = getExpressionAround(test, pos0, "@", out x1, out x2);
				} else{
					expr = getExpressionAround(test, pos0, "/", out x1, out x2);
				}
				string inner2 = test.Substring(x1, x2 - x1 + 1);
				// start is where the reference begins. Trace for "../A=1": pos0 = 2, expr =
				// "../A", and '/' sits at index 2 in expr, so start = 0 and the text becomes
				// "#TEXT0#=1".
				int start = pos0 - expr.IndexOf(test[pos0]);
				
					if (expr.Contains("../")){
						var getGlobalPath1 = getGlobalPath(expr, curPa, rootPr, editor);
						lst.Add(getGlobalPath1);
						test = test.Substring(0, start) + $"#TEXT{lst.Count - 1}#" + test.Substring(start + expr.Length);
					} else{
						lst.Add(expr);
						test = test.Substring(0, start) + $"#TEXT{lst.Count - 1}#" + test.Substring(start + expr.Length);
					}
			}
			for (int i = 0; i < lst.Count; i++){
				test = test.Replace($"#TEXT{i}#", "[" + (lst[i] as string).Trim() + "]");
			}
			// Function arguments are bracketed only after the references, so a count or substring
			// argument that is already bracketed is left unchanged.
			test = convertNodes(test);
			return test.Trim();
		}

		

		/// <summary>
		/// Identical calls are rewritten once through Replace, which changes every copy; a null
		/// result from a rewriter leaves that call unchanged.
		/// </summary>
		private static string convertNodes(string test1){
			foreach (var pair in mapFunc){
				var lst1 = getFunctions(test1, pair.Key);
				if (lst1.Count == 0) continue;
				var lst2 = lst1.Select(a => a).Distinct().ToList();
				foreach (var s in lst2){
					var res = pair.Value(s);
					if (res != null) test1 = test1.Replace(s, res);
				}
			}
			return test1;
		}

		/// <summary>
		/// Each match runs from the function name up to the next ')', so nested calls are cut
		/// short; the name is matched anywhere, even inside longer words.
		/// </summary>
		private static List<string> getFunctions(string test, string funcName){
			var res = new List<string>();
			int posBegin = 0;
			int pos = test.IndexOf(funcName, posBegin);
			if (pos == -1) return res;

			do{
				int pos2 = test.IndexOf(")", pos);
				if (pos2 == -1) break;
				string expr = test.Substring(pos, pos2 - pos + 1);
				res.Add(expr);
				posBegin = pos2;
				pos = test.IndexOf(funcName, posBegin);
			} while (pos != -1);
			return res;
		}

		/// <summary>
		/// "count(X)" becomes "count([X])", while "count([A/B])" gives null and stays unchanged.
		/// </summary>
		private static string count(string s){
			string begin;
			string inner = getInner(s, out begin);
			inner = inner.Trim();
			if (inner.StartsWith("[")) return null; //ссылка на константу
			var res = begin + "([" + inner + "])";
			return res;
		}

		/// <summary>
		/// Only the first argument is bracketed: "substring(X,1,2)" becomes "substring([X],1,2)".
		/// </summary>
		private static string substr(string s){
			string begin;
			string inner = getInner(s, out begin);
			var parts = inner.Split(',');
			parts[0] = parts[0].Trim();
			if (parts[0].StartsWith("[")) return null; //ссылка на константу
			parts[0] = "[" + parts[0] + "]";
			var res = begin + "(" + string.Join(",", parts) + ")";
			return res;
		}

		/// <summary>
		/// Takes the text between the first '(' and the first ')', with begin set to the text
		/// before '('.
		/// </summary>
		private static string getInner(string s, out string begin){
			int pos1 = s.IndexOf("(");
			int pos2 = s.IndexOf(")");
			string inner = s.Substring(pos1 + 1, pos2 - pos1 - 1);
			begin = s.Substring(0, pos1);
			return inner;
		}

		private static string getGlobalPath(string full, string curPath,
			string rootPref, IEditorPanel editor){
			// Each "../" is 3 characters long, so n is how many levels the reference climbs; e.g.
			// "../A" under "Файл/Документ/Раздел" drops one segment to leave "Файл/Документ", and
			// if that equals rootPref the result is "/titul/A".
			string s1 = full.Replace("../", "");
			int n = (full.Length - s1.Length) / 3;
			var lst = new List<string>(curPath.Split('/'));
			// RemoveRange throws if n is larger than the number of segments in curPath.
			lst.RemoveRange(lst.Count - n, n);
			string s2 = String.Join("/", lst);
			if (s2.Equals(rootPref)){
				return "/titul/" + s1;
			} else{
				return full;
			}
		}

		/// <summary>
		/// Strips a leading '/', drops the first segment when the editor reports no section by that
		/// name, and then restores the '/' only in that case.
		/// </summary>
		private static string setRealRazdelOnBeginIfNeeded(string s, IEditorPanel editor){
			s = s.Trim();
			bool needsBack = false;
			if (s.StartsWith("/")){
				s = s.Substring(1);
				needsBack = true;
			}
			string[] ss = s.Split('/');
			bool ok = editor.isRazdelExists(ss[0]);
			if (!ok){
				var ss2 = new string[ss.Length-1];
				Array.Copy(ss, 1, ss2, 0, ss2.Length);
				s = String.Join("/", ss2);
				if (needsBack) s = "/" + s;
			}
			return s;
		}

		/// <summary>
		/// Scans right from p+1 to an end symbol and left from p-1 to a start symbol, returning the
		/// left part, then div, then the right part, with the stop characters left out. x1 and x2
		/// hold those stop positions, or the string's ends when no stop is found.
		/// </summary>
		private static string getExpressionAround(string test, int p, string div, out int x1, out int x2){
			var sb1 = new StringBuilder();
			var sb2 = new StringBuilder();
			x1 = -1;
			x2 = -1;
			for (int i = p + 1; i < test.Length; i++){
				char ch = test[i];
				if (endSymbols.Contains(ch)){
					x2 = i;
					break;
				}
				sb1.Append(ch);
			}
			if (x2 == -1) x2 = test.Length - 1; // не найдено окончание в конце строки
			for (int i = p - 1; i >= 0; i--){
				char ch = test[i];
				if (startSymbols.Contains(ch)){
					x1 = i;
					break;
				}
				sb2.Insert(0, ch);
				
			}
			if (x1 == -1) x1 = 0; // не найдено окончание в начале строки
			sb2.Append(div);
			sb2.Append(sb1);
			var res = sb2.ToString();
			return res;
		}

		private void panel1_OnOkClick(object obj){
			// Setting DialogResult closes the window, and createShematronRulesFromShema then
			// returns the map.
			DialogResult = true;
		}

		void procRulez(Action<string, ShematronItemEdit> act){
			foreach (var pair in map){
				foreach (var rule in pair.Value){
					act(pair.Key, rule);
				}
			}
		}

		void clearRulesCheck(){
			procRulez((s, r) => {
				r.Checked = false;
			});
		}

		/// <summary>
		/// Numbers of checked rules, joined by commas, in map order and then list order.
		/// </summary>
		public string getNumbers(){
			var list = new List<string>();
			procRulez((s,r) => {
				if (r.Checked){
					list.Add(r.Number.ToString());
				}
			});
			var res = String.Join(",", list);
			return res;
		}

		/// <summary>
		/// All rules are unchecked first; e.g. "3, 7" then checks rules 3 and 7, and a blank string
		/// leaves every rule unchecked.
		/// </summary>
		public void setCheckedRulesFromTest(string p){
			clearRulesCheck();
			if (string.IsNullOrWhiteSpace(p)) return;
			string[] parts = p.Split(',');
			var lst = parts.Select(a => a.Trim()).ToList();
			procRulez((s, r) => {
				if (lst.Contains(r.Number.ToString()))
				r.Checked = true;
			});
		}

		private void copyConverted_Click(object sender, RoutedEventArgs e){
			if (listView1.SelectedItem == null) return;
			var shematronItem = listView1.SelectedItem as ShematronItemEdit;
			Clipboard.SetText(shematronItem.Converted);
		}
	}
}
