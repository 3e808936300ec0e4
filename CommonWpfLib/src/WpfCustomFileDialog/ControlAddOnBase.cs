/*
 * A WPF user control that holds a window source and a parent file dialog reference, both set from
 * outside.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace WpfCustomFileDialog
{
	public class ControlAddOnBase : UserControl,IWindowExt
	{
		private HwndSource _source;
		private IFileDlgExt _parentDlg;
      
		/// <summary>
		/// Write-only: the assigned source is kept in a private field and has no getter.
		/// </summary>
		public HwndSource Source
		{
			set
			{
				_source = value;
			}
		}

		public IFileDlgExt ParentDlg { get => _parentDlg; set => _parentDlg = value; }
	}
}
