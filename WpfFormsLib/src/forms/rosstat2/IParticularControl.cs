/*
 * Declares two bool methods over the same RsControlHelper3 argument: isMatch and getResult.
 */
using CommonWpfLib.utils;
using System.Windows.Controls;
using System.Windows;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.forms.rosstat2
{
    public interface IParticularControl
    {
        bool isMatch(WpfFormsLib.classes.editor.RsControlHelper3 c);
        bool getResult(WpfFormsLib.classes.editor.RsControlHelper3 c);
    }
}
