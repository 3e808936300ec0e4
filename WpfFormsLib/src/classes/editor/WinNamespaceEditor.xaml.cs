/*
 * Edits a list of XML namespace declarations, one PanelOneNamespace row (prefix, value, trans) per
 * entry in stack1. Rows come from the caller's list, from the input boxes, or from xmlns:prefix
 * attributes parsed out of clipboard text. getListNamespaces reads the rows back in display order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor
{
	public partial class WinNamespaceEditor : Window
	{
		public WinNamespaceEditor(List<NamespaceInfo> list1)
		{
			InitializeComponent();

			Width = 1024;
			Height = 768;
			foreach (NamespaceInfo ns1 in list1)
			{
				PanelOneNamespace pon = new PanelOneNamespace(ns1.prefix, ns1.value, ns1.trans);
				stack1.Children.Add(pon);
			}
		}

		internal List<NamespaceInfo> getListNamespaces()
		{
			List<NamespaceInfo> ret = new List<NamespaceInfo>();
			foreach (PanelOneNamespace pon in stack1.Children)
			{
				ret.Add(new NamespaceInfo() { prefix = pon.getPrefix(), value = pon.getValue(), trans = pon.getTrans() });
			}
			return ret;
		}

		private void PanelOkCancel_OnOkClick(object obj)
		{
			// Text still pending in the input boxes is committed as a row before the dialog
			// closes.
			add();
			DialogResult = true;
		}

		private bool isPairExists()
		{
			string s1 = tbPrefix.Text.Trim();
			string s2 = tbValue.Text.Trim();
			return isPairExists(s1, s2);
		}

		/// <summary>
		/// A duplicate needs both the same prefix and the same value; the same prefix with a
		/// different value is added as a new row.
		/// </summary>
		private bool isPairExists(string s1, string s2)
		{
			foreach (PanelOneNamespace pon in stack1.Children)
			{
				if (s1 == pon.getPrefix() && s2 == pon.getValue()) return true;
			}
			return false;
		}

		private void add_Click(object sender, RoutedEventArgs e)
		{
			add();
		}

		private void add()
		{
			// Prefix and value are required and trans may be empty; after adding, prefix and value
			// are cleared but trans keeps its text.
			if (tbPrefix.Text.Trim().Length == 0 || tbValue.Text.Trim().Length == 0) return;
			if (isPairExists()) return;
			PanelOneNamespace pon = new PanelOneNamespace(tbPrefix.Text.Trim(), tbValue.Text.Trim(), tbTrans.Text.Trim());
			stack1.Children.Add(pon);
			tbPrefix.Text = tbValue.Text = "";
		}

		private void parseFromAtribsString_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				test();
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.ToString());
			}
		}

		/// <summary>
		/// Scans quoted attribute values: i marks where the name segment starts, j is the opening
		/// quote and i1 the closing one. For example, from xmlns:a="u1" id="5" the name "xmlns:a"
		/// (trimmed of spaces, '=', CR and LF) with value "u1" adds row (a, u1), and id is skipped.
		/// A plain xmlns without a prefix is not added. An unmatched quote makes Substring throw,
		/// and the caller shows the exception.
		/// </summary>
		private void test()
		{
			string s = "";
			s = Clipboard.GetText();
			int i = 0;
			int j = s.IndexOf("\"", i);
			while(j != -1)
			{
				int i1 = s.IndexOf("\"", j + 1);
				string hs= s.Substring(i, j - i).Trim(" =\r\n".ToCharArray());
				string hs1 = s.Substring(j + 1, i1 - j - 1);
				if(hs.StartsWith("xmlns:"))
				{
					string prefName = hs.Substring("xmlns:".Length);
					if (!isPairExists(prefName, hs1))
					{
						PanelOneNamespace pon = new PanelOneNamespace(prefName, hs1,"");
						stack1.Children.Add(pon);
					}
				}
				i = i1 + 1;
				j = s.IndexOf("\"", i);
			}
		}

		private void deleteAll_Click(object sender, RoutedEventArgs e)
		{
			if (!engineLib.ask("Удалить все панели?")) return;
			stack1.Children.Clear();
		}

		private void insertXsi_Click(object sender, RoutedEventArgs e)
		{
			// Fills the boxes with the xsi prefix and the XML Schema instance namespace and adds
			// them; nothing is added if that pair is already present.
			tbPrefix.Text = "xsi";
			tbValue.Text = "http://www.w3.org/2001/XMLSchema-instance";
			add();
		}
	}
}
