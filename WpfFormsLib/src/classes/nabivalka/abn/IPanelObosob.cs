using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Передавать в форму с абонентом. Нужен для абонента "Кнопка" или абонента "Печать".
    /// </summary>
    public interface IPanelObosob
    {
        /// <summary>
        /// Gives the form the grid of the panel.
        /// </summary>
        Grid getGrid();
    }
}
