/*
 * A Button carrying one extra settable boolean flag, IsHasHandler.
 */
using System.Windows.Controls;

namespace WpfFormsLib.classes.fake.boxes
{
    public class ButtonRef : Button
    {
        public bool IsHasHandler { get; set; }
    }
}
