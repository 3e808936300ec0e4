/*
 * Exposes a squaring helper and, on construction, records via reflection the names of every public
 * method, inherited ones included, which getMethods returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using WpfFormsLib.classes;
using CommonWpfLib.utils;

using Jint;
using CommonWpfLib;

using CommonLib;
using Jint.Native;
using Jint.Native.Object;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.forms {
    public class CalcedEngine {
		List<String> listMethods;
		/// <summary>
		/// Squares the parsed number: "3" gives 9.
		/// </summary>
		public double mul(string s) {
			double res = double.Parse(s);
			return res * res;
		}

		public CalcedEngine() {

			var methods = GetType().GetMethods();
			listMethods = methods.Select(m => m.Name).ToList();

		}

		public List<string> getMethods() {
			return listMethods;
		}

		private void log(string p) {
		}
	}
}
