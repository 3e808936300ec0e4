/*
 * ToolTip whose ToString returns Content when it is a string, otherwise null.
 */
using System.Windows.Controls;

namespace WpfFormsLib.classes.nabivalka
{
    public class ToolTip2 : ToolTip
    {
        public override string ToString()
        {
            return Content as string;
        }
    }
}
