using System.Windows.Input;

namespace WpfFormsLib.forms
{
    /// <summary>Интерфейс, чтобы закрывать панель в методе close_panel_Click. Многие используют этот интерфейс в формах</summary>
    public interface IPanelNabivalka
    {
        /// <summary>
        /// Returns whether the panel closed.
        /// </summary>
        bool close_panel_Click(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// True when there are unsaved changes.
        /// </summary>
        bool IsMody { get; }
    }
}
