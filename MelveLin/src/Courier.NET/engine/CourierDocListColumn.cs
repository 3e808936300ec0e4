/*
 * Describes one column of a document list view, and its nested cell type carries a row's display
 * text, icon name and color together with a raw value and a sort key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Courier.NET.engine
{
    /// <summary>
    /// Колонка описания списка документов (ListViews.xml).
    /// </summary>
    [Serializable]
    public class CourierDocListColumn
    {
        public string name;
        public string title;
        public string dbField;
        public string plugin;
        /// <summary>
        /// Defaults used when a column gives no width or alignment.
        /// </summary>
        public int width = 100;
        public int displayIndex = -1;
        public HorizontalAlignment align = HorizontalAlignment.Left;

        /// <summary>
        /// MemberwiseClone copies every field, and all of them are strings, numbers or an enum, so
        /// the copy can be changed without touching the original.
        /// </summary>
        public CourierDocListColumn Clone()
        {
            return (CourierDocListColumn)MemberwiseClone();
        }

        /// <summary>
        /// Ячейка строки списка: текст, иконка, цвет и исходное значение для сортировки.
        /// </summary>
        public class CourierDocListCell
        {
            public string text;
            public string iconName;
            public object dbValue;
            public object sortTag;
            public Color ForeColor = Color.Empty;

            public CourierDocListCell(string text)
            {
                this.text = text;
            }

            public CourierDocListCell(string text, string iconName)
            {
                this.text = text;
                this.iconName = iconName;
            }

            public override string ToString()
            {
                return text;
            }
        }
    }
}
