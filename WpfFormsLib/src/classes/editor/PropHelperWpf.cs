using System.Windows;
using CommonWpfLib.utils.proper;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Property editors for the fields of the designer (kept here, not in CommonWpfLib, because
    /// they take the designer's IFakeAttrib).
    /// </summary>
    public static class PropHelperWpf
    {
        /// <summary>
        /// An editor of one property of the field, by the property's name.
        /// </summary>
        public static FrameworkElement getPropPanel(IFakeAttrib fa, string propName)
        {
            return PanelProper.getPanel(fa.GetType().GetProperty(propName), fa, null);
        }
    }
}
