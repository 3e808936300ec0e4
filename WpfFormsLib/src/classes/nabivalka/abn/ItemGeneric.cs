/*
 * Turns a subclass's string properties into XML and back by reflection. The XmlNode constructor
 * and write both follow the subclass's getNames list, so the position of each "a" element picks
 * the property it belongs to; the base getNames returns null, so a subclass must override it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CommonLib;
using CommonLib.util;

namespace WpfFormsLib.classes.nabivalka.abn {
	public class ItemGeneric {

		public ItemGeneric() {
		}
		/// <summary>
		/// Child "a" elements are matched by index: the i-th element fills the property named by
		/// the i-th entry of getNames, so the node may not have more "a" elements than there are
		/// names.
		/// </summary>
		public ItemGeneric(XmlNode n) {
			XmlNodeList lista = n.SelectNodes("a");
			Type t = GetType();
			for (int i = 0; i < lista.Count; i++) {
				List<string> vss = getNames();
				var prop = t.GetProperty(vss[i]);
				string vv = lista[i].InnerText;
				// Blank or whitespace-only text is not assigned, so the property keeps its current
				// value.
				if (string.IsNullOrWhiteSpace(vv)) {

				} else
					prop.SetValue(this, vv, null);
			}
		}
		protected virtual List<string> getNames() {
			return null;
		}

		internal void write(XmlTextWriter w) {
			List<string> vss = getNames();

			w.WriteStartElement("row");
			foreach (string s in vss) {
				w.WriteStartElement("a");
				var prop = GetType().GetProperty(s);
				string tt = (string)prop.GetValue(this, null);
				// Values are trimmed before writing; a null property still gives an empty "a"
				// element.
				if (tt != null) tt = tt.Trim();
				w.WriteString(tt);
				w.WriteEndElement();
			}

			w.WriteEndElement();
		}
	}






}
