/*
 * Border whose Edit flag switches its Background between white for editable and gray for not. The
 * Wheat background set by the constructor stays until Edit is first assigned, while Edit already
 * reads true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WpfFormsLib.classes.nabivalka
{
    /// <summary>
    /// панель с изменяемыми цветом
    /// </summary>
    public class PanelChanger : Border
    {
        Brush bEdit = Brushes.White;
        Brush bNonEdit = Brushes.Gray;
        bool edit = true;

        public PanelChanger()
        {
            Background = Brushes.Wheat;
        }


        public bool Edit
        {
            set
            {
                edit = value;
                if (edit) Background = bEdit;
                else Background = bNonEdit;
            }
            get { return edit; }
        }

    }
}
