/*
 * Reads and writes a grid of input controls that implement ICheckPlugin, using XML. Each control
 * is linked to an XML element by its Name: writeTags writes one element per control inside a
 * "row", and setValue finds a control by the element's name and gives it the text. PanelEmplo uses
 * the same static helpers, and IsShowHeader switches the grid between caption view and edit view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

using CommonLib;
using CommonWpfLib;
using CommonWpfLib.utils;
using System.Windows.Controls.Primitives;
using CommonWpfLib.utils.check;
using System.Xaml;
using CommonLib.util.check;

namespace WpfFormsLib.classes.nabivalka.abn {
	/// <summary>
	/// Логика взаимодействия для PanelObosob.xaml
	/// </summary>
	public partial class PanelObosob : UserControl, IPanelObosob {
		public PanelObosob() {
			InitializeComponent();
			IsShowHeader = false;
		}

		/// <summary>
		/// Puts the given value into the control named inn.
		/// </summary>
		public PanelObosob(String inn) : this() {
			this.inn.Text = inn;
		}


		public Grid getGrid() {
			return g1;
		}
		/// <summary>
		/// Returns the first direct child at the given row and column, or null if there is none.
		/// </summary>
		private static UIElement getElemByCoords(Grid g, int r, int c) {
			foreach (UIElement u in g.Children)
				if (Grid.GetColumn(u) == c && Grid.GetRow(u) == r) {
					return u;
				}
			return null;
		}


		/// <summary>
		/// Walks every check control; when more than one has the name, the last match wins, and
		/// null means none was found.
		/// </summary>
		public static ICheckPlugin findPluginByName(Grid g, string s) {
			ICheckPlugin aa = null;
			processChecks(g, (p) => {
				if ((p as FrameworkElement).Name != null && (p as FrameworkElement).Name == s) {
					aa = p;
				}
			});
			return aa;
		}
	
		/// <summary>
		/// The XML element's name must match a control's Name, because the result of the lookup is
		/// used with no null check. Whitespace-only text is written as an empty string.
		/// </summary>
		public static void setValue(XmlNode r, Grid g1) {
			string s = string.IsNullOrWhiteSpace(r.InnerText) ? "" : r.InnerText;
			ICheckPlugin cp=findPluginByName(g1, r.Name);
			cp.setValue(s); 
	
        }
		
		/// <summary>
		/// A control needs a Name because it becomes the element tag; the value is trimmed before
		/// writing.
		/// </summary>
		public static void writeCheckAsFramework(XmlTextWriter w, UIElement ui) {
			FrameworkElement fr = ui as FrameworkElement;
			if (string.IsNullOrWhiteSpace(fr.Name)) throw new Exception("Не задано имя у элемента "+ui.GetType().Name);
			w.WriteStartElement(fr.Name);
			string val = (ui as ICheckPlugin).getValue().Trim();
			w.WriteString(val);
			w.WriteEndElement();
		}

			

		


		/// <summary>
		/// Passes every ICheckPlugin found by CommonHelper.processAllChild under the grid to the
		/// given action.
		/// </summary>
		private static void processChecks(Grid g, Action<ICheckPlugin> a) {
			CommonHelper.processAllChild(g, (UIElement u) => {
				if (u is ICheckPlugin) {
					a(u as ICheckPlugin);
				}
            }, false);
        }
		
		/// <summary>
		/// Elements are written in the order processChecks visits the controls.
		/// </summary>
		public static void writeTags(XmlTextWriter w, Grid g) {
			w.WriteStartElement("row");
			processChecks(g, (p) => {
				writeCheckAsFramework(w, p as UIElement);

            });
			w.WriteEndElement();
		}
		public void write(XmlTextWriter w) {
			writeTags(w, g1);
		}




        private bool showHeader;
		/// <summary>
		/// Acts only on direct TextBlock and TextBox children: captions show in header mode and
		/// edit boxes show otherwise.
		/// </summary>
		public bool IsShowHeader
		{
			get
			{
				return showHeader;
			}
			set
			{
				showHeader = value;
				foreach(UIElement u in g1.Children)
				{
					if (u is TextBlock)
					{
						if (showHeader)
						{
							u.Visibility = Visibility.Visible;
							
						}
						else
						{
							u.Visibility = Visibility.Collapsed;
						}
					}

					if (u is TextBox)
					{
						if (showHeader)
						{
							u.Visibility = Visibility.Collapsed;

						}
						else
						{
							u.Visibility = Visibility.Visible;
						}
					}
				}
			}
		}
	}
}
