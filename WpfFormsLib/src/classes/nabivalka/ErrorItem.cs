/*
 * Holds one validation message tied to a UI element, with a level where 0 (LVL_ERROR) is an error
 * and 1 (LVL_WARN) a warning. The static create helpers chain the element itself first and then
 * the given parts. Each chained part's ToString is appended to a private text, so create(tb, "Bad
 * ", 5) gives the list [tb, "Bad ", 5] and the text tb.ToString() + "Bad 5". addError and
 * addErrorOrWarn build such an item and append it to a caller's list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace WpfFormsLib.classes.nabivalka {
	/// <summary>
	/// отдельная запись об ошибке
	/// </summary>
	public class ErrorItem {
		public static int LVL_ERROR = 0;
		public static int LVL_WARN = 1;

		int level;
		UIElement ui;
		List<object> list = new List<object>();
		string verb = "";
		public ErrorItem(UIElement ui1, int lvl = 0) {
			level = lvl;
			ui = ui1;
			Foreground = Brushes.Black;
		}


		/// <summary>
		/// для генерирования ошибок
		/// </summary>
		public static void addError(List<ErrorItem> list, UIElement ui, params object[] arr) {
			addErrorOrWarn(list, ui, LVL_ERROR, arr);
		}


		/// <summary>
		/// для генерирования ошибок и варнингов
		/// </summary>
		public static void addErrorOrWarn(List<ErrorItem> list, UIElement ui, int lvl, params object[] arr) {
			ErrorItem ei = ErrorItem.create(ui, arr);
			ei.setLevel(lvl);
			list.Add(ei);
		}

		/// <summary>
		/// Sets text only; the chained list stays empty and so does the text that ToString prints.
		/// </summary>
		public ErrorItem(UIElement ui1, string text1):this(ui1, 0) {
			text = text1;
		}


		public void setLevel(int x) {
			level = x;
		}

		//для конкретных случаев
		public static ErrorItem createDoubleBAd(UIElement ui) {
			return create(ui, new object[] { "Значение не подходит для преобразования в double" });
		}




		//факторка
		public static ErrorItem create(UIElement ui, params object[] arr) {
			ErrorItem ei = new ErrorItem(ui);
			ei.addChain(new object[] { ui });
			ei.addChain(arr);
			return ei;
		}



		public static ErrorItem createWarn(UIElement ui, params object[] arr) {
			ErrorItem ei = create(ui, arr);
			ei.setLevel(LVL_WARN);
			return ei;
		}


		public Brush Foreground {
			get;
			set;
		}
		public int LevelCrit {
			get { return level; }


		}
		public void addChain(params object[] arr) {
			foreach (object c in arr) addItem(c);
		}
		public void addItem(object o) {
			// Null parts are kept in the list but add nothing to the text.
			if (o != null) verb += o.ToString();
			list.Add(o);
		}


		public List<object> getList() {
			return list;
		}
		public void setFirstElement(object o) {
			// Only ui changes; the list still starts with the element chained by create. Anything
			// that is not a UIElement sets ui to null.
			ui = o as UIElement;
		}

		public UIElement getUI() {
			return ui;
		}
		public string text {
			get;

			set;
		}

		public override string ToString() {
			return string.Format("Part:{0}, Lvl:{1}, {2}, Elem: {3}", partName, LevelCrit, verb, ui == null ? "NULL" : ui.GetType().Name);
		}

		string partName; //правило выдавшее ошибку
		/// <summary>
		/// имя правила выдавшего ошибку
		/// </summary>
		public void setPartName(string n) {
			// Null keeps the previous name; any other name is stored trimmed.
			if (n == null) return;
			partName = n.Trim();
		}

		public string getPartName() {
			return partName;
		}

		public Exception Exception {
			get;
			set;
		}
	}
}
