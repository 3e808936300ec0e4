/*
 * Subclasses PanelMul without adding or overriding anything, so behaves identically.
 */
using CommonWpfLib.utils;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib
{
    public class PanelMulPfr:PanelMul
    {
       
    }
}
