/*
 * Holds only an internal enum of three colour names used as background choices.
 */
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor.win
{
    enum MyCols  //это для Background
    {
        black,red,green
    }
}
