/*
 * Wraps one GridSplittered2 in a StackPanel under a header strip, so the header shows above the
 * table. The editor plugs its behaviour in through the setters: selection, marking as modified,
 * style lookup and passing handlers on to nested frames. Until a setter is called, its handler is
 * null and the matching action does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// The designer's frame around one table (GridSplittered2): a header with the selection box, the
    /// table's tag (edited in place) and its info, and the table under it. A click on the frame
    /// selects the table in the editor; the editor's handlers are passed on to nested frames.
    /// </summary>
    public class GridWrapper : StackPanel
    {
        GridSplittered2 table;
        /// <summary>
        /// IsChecked can be null on a CheckBox; IsSelected counts only true as selected.
        /// </summary>
        CheckBox cbSelect = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
        TextBox tbTag = new TextBox { MinWidth = 80, Margin = new Thickness(4, 0, 4, 0) };
        TextBlock tbInfo = new TextBlock { VerticalAlignment = VerticalAlignment.Center };
        Border header;

        Action<GridSplittered2, bool> handlerSelect;
        Action<bool> handlerMody;
        Action<GridWrapper> handlerToSetHandler;
        Func<string, TableStyle> handlerGetTableStyle;

        public EditorPanel2018 editor;
        public Func<Panel, string> getInfoForCopy;
        public Action<GridWrapper, string> OnButtonClick;

        public GridWrapper(GridSplittered2 g)
        {
            table = g;
            var wp = new WrapPanel();
            wp.Children.Add(cbSelect);
            wp.Children.Add(tbTag);
            wp.Children.Add(tbInfo);
            header = new Border { Child = wp, Background = Brushes.Gainsboro, BorderThickness = new Thickness(1) };
            Children.Add(header);
            Children.Add(table);
            // The Ctrl state goes to the handler, so the editor can tell adding to the selection
            // apart from replacing it.
            header.MouseLeftButtonDown += (s, e) =>
            {
                if (handlerSelect != null) handlerSelect(table, Keyboard.Modifiers.HasFlag(ModifierKeys.Control));
            };
            tbTag.KeyDown += (s, e) =>
            {
                // Only Enter commits; leaving the box without Enter keeps the text but does not
                // change the table.
                if (e.Key != Key.Enter) return;
                table.TagName = tbTag.Text.Trim();
                // The table is marked modified before OnButtonClick runs, so that listener already
                // sees the new tag and the modified state.
                if (handlerMody != null) handlerMody(true);
                if (OnButtonClick != null) OnButtonClick(this, "TagName");
            };
            // At this point handlerGetTableStyle is not set yet, so a missing style is not flagged
            // until updateInfo is called again after setHandlerGetTableStyle.
            updateInfo();
        }

        public GridSplittered2 getTable()
        {
            return table;
        }

        public IFake getIFake()
        {
            return table;
        }

        public bool IsSelected
        {
            get { return cbSelect.IsChecked == true; }
        }

        public void clearSelectedCheckBox()
        {
            cbSelect.IsChecked = false;
        }

        public void updateInfo()
        {
            tbTag.Text = table.TagName ?? "";
            string style = "";
            if (!string.IsNullOrWhiteSpace(table.StyleName))
                style = ", стиль: " + table.StyleName + (handlerGetTableStyle != null && handlerGetTableStyle(table.StyleName) == null ? " (не найден)" : "");
            tbInfo.Text = string.Format("{0}x{1}, {2}{3}", table.RowDefinitions.Count, table.ColumnDefinitions.Count, table.getInfo(), style);
        }

        public void light(bool on)
        {
            // Only the brush changes; the thickness stays 1, so highlighting does not shift the
            // layout.
            header.BorderBrush = on ? Brushes.Red : Brushes.Transparent;
        }

        public void setHandlerSelect(Action<GridSplittered2, bool> h) { handlerSelect = h; }
        public void setHandlerMody(Action<bool> h) { handlerMody = h; }
        public void setHandlerToSetHandler(Action<GridWrapper> h) { handlerToSetHandler = h; }
        public void setHandlerGetTableStyle(Func<string, TableStyle> h) { handlerGetTableStyle = h; }

        /// <summary>
        /// A frame made inside this one gets the editor's handlers too.
        /// </summary>
        public void setHandler1(GridWrapper gw)
        {
            // With no handler set, a nested frame gets nothing and stays inert.
            if (handlerToSetHandler != null) handlerToSetHandler(gw);
        }
    }
}
