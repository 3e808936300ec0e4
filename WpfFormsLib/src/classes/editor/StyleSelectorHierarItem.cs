/*
 * Picks a style for each hierarchy item from the kind of element it wraps. A split grid gets red
 * without a tag name and green with one. A split border gets the stack or grid style by its panel
 * type. Anything else gets the default style.
 */
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor
{
    public class StyleSelectorHierarItem : StyleSelector
    {
        public Style Style0 { get; set; }
        public Style StyleRed { get; set; }
        public Style StyleGreen { get; set; }
        public Style StyleStack { get; set; }
        public Style StyleGrid { get; set; }

            
        


        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Every item must be a HierarHelper; any other type leaves hh null.
            var hh = item as EditorPanel2018.HierarHelper;
            if (hh.element is GridSplittered2)
            {
                var sp = hh.element as GridSplittered2;
                if (string.IsNullOrWhiteSpace(sp.TagName))
                    return StyleRed;
                else return StyleGreen;
            }
            else if (hh.element is BorderSplit)
            {
                var bord = hh.element as BorderSplit;
                if (bord.Panel is System.Windows.Controls.StackPanel) return StyleStack;
                else if (bord.Panel is System.Windows.Controls.Grid) return StyleGrid;
                else return Style0;
            }
            return Style0;
        }
    }
}
