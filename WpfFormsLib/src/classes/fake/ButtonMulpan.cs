/*
 * A Button marked with IMulpanelButton that adds no members of its own.
 */
using System.Windows.Controls;

namespace WpfFormsLib.classes.fake
{
    public class ButtonMulpan : Button, IMulpanelButton
    {
    }
}
