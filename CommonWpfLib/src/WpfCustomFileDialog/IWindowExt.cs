// Stand-in for the two interfaces of the open-source WpfCustomFileDialog library (not served), which
// ControlAddOnBase implements: a WPF add-on panel hosted in the common file dialog.
using System.Windows.Interop;

namespace WpfCustomFileDialog
{
    public interface IWindowExt
    {
        HwndSource Source { set; }
        IFileDlgExt ParentDlg { set; }
    }

    public interface IFileDlgExt
    {
    }
}
