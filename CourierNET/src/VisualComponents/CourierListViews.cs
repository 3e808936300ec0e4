/*
 * Two owner-drawn ListView variants that, in Details view, paint alternating row backgrounds, a
 * selection color and an optional 16-pixel icon themselves, while headers and other views keep
 * default drawing; the derived one also grays out the text of items picked by a predicate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Список с чередующимся цветом строк и цветом выделения.
    /// </summary>
    public class RennefenListView : ListView
    {
        public Color EvenBackColor { get; set; } = Color.White;
        public Color OddBackColor { get; set; } = Color.FromArgb(0xF4, 0xF7, 0xFB);
        public Color SelectedItemColor1 { get; set; } = Color.FromArgb(0xC0, 0xD8, 0xF0);
        public Color SelectedItemColor2 { get; set; } = Color.FromArgb(0xA0, 0xC0, 0xE8);

        public RennefenListView()
        {
            DoubleBuffered = true;
            FullRowSelect = true;
            OwnerDraw = true;
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Outside Details view items use default drawing; in Details view all painting happens
            // in OnDrawSubItem.
            if (View != View.Details) e.DrawDefault = true;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Row parity follows the item index: index 0 gets EvenBackColor, index 1 gets
            // OddBackColor, and a selected row gets SelectedItemColor1 whatever its index.
            Color back = e.Item.Selected ? SelectedItemColor1 : (e.ItemIndex % 2 == 0 ? EvenBackColor : OddBackColor);
            using (Brush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, e.Bounds);
            Rectangle r = e.Bounds;
            if (e.ColumnIndex == 0 && SmallImageList != null && e.Item.ImageIndex >= 0 && e.Item.ImageIndex < SmallImageList.Images.Count)
            {
                // The 16x16 icon is centred vertically, so in a 20-pixel row it starts 2 pixels
                // below the top; the text then starts 18 pixels further right.
                e.Graphics.DrawImage(SmallImageList.Images[e.Item.ImageIndex], r.Left + 1, r.Top + (r.Height - 16) / 2, 16, 16);
                r = new Rectangle(r.Left + 18, r.Top, r.Width - 18, r.Height);
            }
            // An empty subitem color falls back to the list's ForeColor.
            Color fore = e.SubItem.ForeColor.IsEmpty ? ForeColor : e.SubItem.ForeColor;
            TextRenderer.DrawText(e.Graphics, e.SubItem.Text, e.Item.Font ?? Font, r, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.Left);
        }
    }

    /// <summary>
    /// Список с чередующимся цветом строк; "серые" строки выводятся бледным текстом.
    /// </summary>
    public class ComitaListView : RennefenListView
    {
        public Predicate<ListViewItem> IsItemGrayed { get; set; }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // The gray is stored on the subitem itself, and the base draw then uses it as the text
            // color.
            if (IsItemGrayed != null && IsItemGrayed(e.Item)) e.SubItem.ForeColor = Color.Gray;
            base.OnDrawSubItem(e);
        }
    }
}
