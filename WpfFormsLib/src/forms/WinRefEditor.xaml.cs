/*
 * Edits the references stored in the [ref] table, whose rows hold a type, a key and a value. The
 * constructor loads them at once through refreshFromDB, which groups the rows by type and passes
 * them to panelRefView1. updateToDb lets the panel write them back through the same connection and
 * shows its result. One button inserts two fixed test reference sets and another deletes all rows
 * after confirmation; both reload the view.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using CommonLib.util;
using CommonWpfLib;

namespace WpfFormsLib.forms {
	/// <summary>
	/// Interaction logic for WinRefEditor.xaml
	/// </summary>
	public partial class WinRefEditor : Window {
		CommonLib.SQL.DinamicSQLGeneric sql = null;
		public WinRefEditor(CommonLib.SQL.DinamicSQLGeneric sql1) {
			InitializeComponent();
			this.sql = sql1;
			refreshFromDB();
		}

		private void Button_Click(object sender, RoutedEventArgs e) {
			try {
				string ss = "test_ref";
				// Adds three rows of type test_ref and three of type test_ref1.
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', '001', 'первый из базы')", ss));
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', '002', 'второй из базы')", ss));
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', '003', 'третий из базы')", ss));
				ss = "test_ref1";
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', 'AA', 'aa первый из базы')", ss));
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', 'BB', 'bb второй из базы')", ss));
				sql.ExecuteNonQuery(string.Format("insert into [ref] (ref_type, ref_key, ref_val) values ('{0}', 'CC', 'cc третий из базы')", ss));
				this.refreshFromDB();
			} catch (Exception e1) {
				engineLib.tell(e1.Message);
			}
		}

		private void deleteRefsFromDB_Click(object sender, RoutedEventArgs e) {
			if(!engineLib.ask("Удалить все справочники из базы?")) return;
			string sql1 = "delete from [ref]";
			// The number of deleted rows is shown to the user after the reload.
			int rowscount = sql.ExecuteNonQuery(sql1);
			refreshFromDB();
			engineLib.tell("Удалено: {0}", rowscount);
		}

		public void updateToDb() {
			engineLib.tell(panelRefView1.updateToDb(sql).ToString());
		}

		/// <summary>
		/// The references kept in the [ref] table, one "key-value" line per row (the form
		/// updateToDb writes them back from).
		/// </summary>
		private void refreshFromDB() {
			var map = new System.Collections.Generic.Dictionary<string, string>();
			foreach (var row in sql.ExecuteQuery("select ref_type, ref_key, ref_val from [ref] order by ref_type, ref_key")) {
				string type = row["REF_TYPE"] as string;
				string line = row["REF_KEY"] + "-" + row["REF_VAL"];
				// Lines of one type are joined with CRLF in key order, e.g. rows (t,001,a) and
				// (t,002,b) give map["t"] = "001-a\r\n002-b".
				map[type] = map.ContainsKey(type) ? map[type] + "\r\n" + line : line;
			}
			panelRefView1.setRefsToXmlDocument(map);
		}

		private void PanelOkCancel_OnOkClick(object obj) {
			this.DialogResult = true;
		}
	}
}
