/*
 * Shows journal entries from the LOG table for one form and abonent as a list of user, date and
 * action, with a record count. Rows come from a single SQL query and are then filtered in code by
 * the pipe-separated LOG_EXT value. The list gets an alternating row style and replaces anything
 * already in grid1.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using CommonLib.SQL;
using CommonWpfLib.components;

namespace WpfFormsLib.classes.nabivalka {
	/// <summary>
	/// Логика взаимодействия для PanelJournal.xaml
	/// </summary>
	public partial class PanelJournal : UserControl {

		public PanelJournal(DinamicSQLGeneric sql, int form_id, int abn_id, int corr, string peronf) {
			InitializeComponent();
			grid1.Children.Clear();
			ListVewWpf lv = new ListVewWpf( new string[] { "Пользователь", "Дата", "Действие" }, null);
			// AlternationCount 2 makes AlternationIndex alternate between 0 and 1, which the
			// style's index trigger relies on.
			lv.AlternationCount = 2;
			lv.ItemContainerStyle = getStyle1();



			string query = "SELECT USR_NAME, ABN_NAME,LOG_DATE,LOG_ACTION, LOG_EXT FROM [LOG] left outer join [user] on LOG_USER_ID=USR_ID  left outer join abonent on abn_ID = log_abn_id where usr_deleted is null and LOG_FORM_ID=" + form_id;
			query += " and ABN_ID=" + abn_id;
			

			var v1 = sql.ExecuteQuery(query);
			foreach (var x in v1) {
				string s = x["LOG_EXT"].ToString();
				// LOG_EXT "edit 3|ab|p1" splits into corr 3 from the last word of part 0, the
				// prefix "ab/" for the user name and the peron "p1". That row is kept only when
				// corr is 3 and peronf is "p1". A value with no third part passes the peron check.
				string[] sarr = s.Split('|');
				string peron0 = "";
				if (sarr.Length > 1) peron0 = sarr[1].Trim()+"/";
				string peronfj = null;
				if (sarr.Length > 2) {
					peronfj = sarr[2].Trim();
				}
				if (peronfj != null && peronfj!=peronf) continue;

				string sfirstpart = sarr[0].Split(' ').Last();
				// Rows whose last word of the first part is not an integer are skipped.
				int corrf;
				if (!int.TryParse(sfirstpart, out corrf)) continue; //старое воплощение: x["CORR"].ToString(); - то поля БД которой не существовало и узнать её можно было только разбором строки (CORR когда=0 писалось в столбец а потом появился столбец в log_ - пришлось вот так вот состряпать)
				if (corrf != corr) continue;


			
				ListViewItem lvi = new ListViewItem() { Content = new string[] { peron0 + x["USR_NAME"].ToString(), x["LOG_DATE"].ToString(), getVerbAction( x["LOG_ACTION"].ToString()) } };
				lv.Items.Add(lvi);
			}
			tbCount.Text = "Записей: " + lv.Items.Count;
			grid1.Children.Add(lv);
		}

		Style getStyle1() {
			Style _alternatingStyle = new Style();

			// Rows with alternation index 1 get a light gray background, and a selected row in an
			// active selection gets white text on blue.
			Trigger _indexTrigger = new Trigger { Property = ItemsControl.AlternationIndexProperty, Value = 1 };
			_indexTrigger.Setters.Add(new Setter(BackgroundProperty, (SolidColorBrush)new BrushConverter().ConvertFrom("#f9f9f9")));
			MultiTrigger mt = new MultiTrigger();
			mt.Conditions.Add(new Condition(Selector.IsSelectedProperty, true));
			mt.Conditions.Add(new Condition(Selector.IsSelectionActiveProperty, true));
			mt.Setters.Add(new Setter(TextBlock.ForegroundProperty, Brushes.White));
			mt.Setters.Add(new Setter(BackgroundProperty, (SolidColorBrush)new BrushConverter().ConvertFrom("#FF419FD9")));
			_alternatingStyle.Triggers.Add(_indexTrigger);
			_alternatingStyle.Triggers.Add(mt);
			return _alternatingStyle;
		}

		string getVerbAction(string s) {
		 // Unknown codes are shown as they are.
		 if(s== "NEW") return "создание";
		 else if (s == "CHANGE") return "изменение";
		 else if (s == "DEL") return "удаление";
		 else return s;
		}
	}
}
