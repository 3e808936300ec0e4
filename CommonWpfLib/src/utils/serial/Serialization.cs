/*
 * Keeps the list of property names that serialization works with, each optionally paired with a
 * type. PropInfoExt holds a name and type and compares by both. SerializerBase fills a default
 * list in its constructor through the virtual initList, which subclasses can override. addProperty
 * appends further entries, skipping names it has already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace CommonWpfLib.utils.serial
{
    public class PropInfoExt:IEquatable<PropInfoExt>
    {
        public PropInfoExt(string s,Type t=null)
        {
            name = s;
            target = t;
        }

        string fu;
        Type fv;

        public string name { get => fu; set => fu = value; }
        public Type target { get => fv; set => fv = value; }

        /// <summary>
        /// Names are compared with ordinal string equality. A null target equals only another null
        /// target.
        /// </summary>
        public bool Equals(PropInfoExt other)
        {
            return other != null &&
                this.name.Equals(other.name) &&
                object.Equals(this.target, other.target);
        }

        public override string ToString()
        {
            return name;
        }
    }




    public class SerializerBase
    {

        protected List<PropInfoExt> listProps;
        /// <summary>
        /// Holds only the names added through addProperty. Names from initList are not in it, so
        /// adding "Text" again creates a second entry. The check ignores the target type, so a
        /// second "Fill" is skipped whatever its type.
        /// </summary>
        List<string> list1 = new List<string>();
        public SerializerBase()
        {
            // initList is virtual and called from here, so an override runs before the subclass's
            // constructor body.
            initList();
        }

        public List<PropInfoExt> getList()
        {
            // Returns the live list, so a caller's changes affect this serializer.
            return listProps;
        }

        public void addProperty(PropInfoExt pie)
        {
            if (list1.Contains(pie.name)) return;
            listProps.Add(pie);
            list1.Add(pie.name);
        }

        protected virtual void initList()
        {

            // BorderBrush, BorderThickness, Fill and TextAlignment carry a type. Every other entry
            // leaves target null.
            listProps = new List<PropInfoExt>()
            {
                new PropInfoExt("Text"),
                new PropInfoExt("HorizontalAlignment"),
                new PropInfoExt("VerticalAlignment"),
                new PropInfoExt("ShowGridLines"),
                new PropInfoExt("Foreground"),
                new PropInfoExt("Background"),
                new PropInfoExt("Padding"),
                new PropInfoExt("Margin"),
                new PropInfoExt("BorderBrush",typeof(Border)),
                new PropInfoExt("BorderThickness",typeof(Border)),
                new PropInfoExt("Header"),
                new PropInfoExt("FontStyle"),
                new PropInfoExt("FontSize"),
                new PropInfoExt("FontWeight"),
                new PropInfoExt("Width"),
                new PropInfoExt("Height"),
                new PropInfoExt("MinWidth"),
                new PropInfoExt("Fill",typeof(Shape)),
                new PropInfoExt("TextAlignment",typeof(TextBlock)),


            };

        }


    }
}
