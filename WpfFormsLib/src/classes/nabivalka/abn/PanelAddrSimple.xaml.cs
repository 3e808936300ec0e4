/*
 * Shows an AddrItem as a single line of text and keeps the item so the owner can read it back
 * through Addr.
 */
using CommonLib;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.utils;
using CommonLib.util;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Controls.Primitives;

namespace WpfFormsLib.classes.nabivalka.abn
{
	/// <summary>
	/// Логика взаимодействия для PanelAddrSimple.xaml
	/// </summary>
	public partial class PanelAddrSimple : UserControl
	{
		AddrItem ai;
		/// <summary>
		/// The text is filled once, here; later changes to the item do not update it.
		/// </summary>
		public PanelAddrSimple(AddrItem ai1)
		{
			InitializeComponent();
			ai = ai1;
			tb1.Text = ai1.getOneString();
		}
		public AddrItem Addr
		{
			get
			{
				return ai;
			}
		}
	}


}
