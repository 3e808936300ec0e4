/*
 * Saves a WPF element tree to XML and rebuilds it. serialize walks the tree depth-first and writes
 * one element per UIElement. Each element carries its full type name in t, the listProps
 * properties that apply as invariant strings, Grid cell attachment when the parent is a Grid, and
 * a Grid's column and row sizes. A Panel's children, a Decorator's Child or a ContentControl's
 * UIElement content become nested elements. Deserializer resolves t in its assembly list, creates
 * each type with its parameterless constructor, applies the attributes and attaches nested
 * elements to the same kind of container. Serializer expects serialize on the root once and then
 * close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using CommonLib.util;

namespace CommonWpfLib.utils.serial
{
    /// <summary>
    /// Пишет дерево WPF-элементов в xml (cp1251): элемент на объект (имя - тип, атрибут t - полное имя типа),
    /// атрибуты - свойства из listProps и Grid.Row/Column/RowSpan/ColumnSpan, у Grid - колонки и строки.
    /// </summary>
    public class Serializer : SerializerBase
    {
        /// <summary>
        /// Wraps the caller's stream and is never disposed here, so the caller keeps ownership of
        /// the stream.
        /// </summary>
        XmlTextWriter w;

        public Serializer(Stream s)
        {
            w = new XmlTextWriter(s, Encoding.GetEncoding(1251));
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
        }

        public void serialize(UIElement ui)
        {
            Type t = ui.GetType();
            w.WriteStartElement(t.Name);
            w.WriteAttributeString("t", t.FullName);
            foreach (PropInfoExt pie in listProps)
            {
                if (pie.target != null && !pie.target.IsAssignableFrom(t)) continue;
                PropertyInfo pi = t.GetProperty(pie.name);
                // Read-only and indexed properties are skipped because Deserializer can only
                // restore a value through a plain setter.
                if (pi == null || !pi.CanWrite || pi.GetIndexParameters().Length > 0) continue;
                object v = pi.GetValue(ui, null);
                // UIElement values are not written as attributes; ContentControl content of that
                // kind is written as a nested element instead.
                if (v == null || v is UIElement) continue;
                w.WriteAttributeString(pie.name, TypeDescriptor.GetConverter(v.GetType()).ConvertToInvariantString(v));
            }
            if (VisualTreeHelperParentIsGrid(ui))
            {
                w.WriteAttributeString("Grid.Row", Grid.GetRow(ui).ToString());
                w.WriteAttributeString("Grid.Column", Grid.GetColumn(ui).ToString());
                w.WriteAttributeString("Grid.RowSpan", Grid.GetRowSpan(ui).ToString());
                w.WriteAttributeString("Grid.ColumnSpan", Grid.GetColumnSpan(ui).ToString());
            }
            Grid g = ui as Grid;
            if (g != null)
            {
                var conv = new GridLengthConverter();
                // For example star width 2, Auto and 100 pixels become "2*;Auto;100", the form
                // that GridLengthConverter reads back.
                w.WriteAttributeString("cols", string.Join(";", g.ColumnDefinitions.Select(c => conv.ConvertToInvariantString(c.Width))));
                w.WriteAttributeString("rows", string.Join(";", g.RowDefinitions.Select(r => conv.ConvertToInvariantString(r.Height))));
            }
            if (ui is Panel)
                foreach (UIElement c in ((Panel)ui).Children) serialize(c);
            else if (ui is Decorator && ((Decorator)ui).Child != null)
                serialize(((Decorator)ui).Child);
            else if (ui is ContentControl && ((ContentControl)ui).Content is UIElement)
                serialize((UIElement)((ContentControl)ui).Content);
            w.WriteEndElement();
        }

        static bool VisualTreeHelperParentIsGrid(UIElement ui)
        {
            FrameworkElement fe = ui as FrameworkElement;
            // Parent is the logical parent, so only an element placed directly in a Grid gets
            // Grid.* attributes; others are restored with row 0, column 0 and spans of 1.
            return fe != null && fe.Parent is Grid;
        }

        public void close()
        {
            w.WriteEndDocument();
            w.Flush();
        }
    }

    /// <summary>
    /// Восстанавливает дерево, записанное Serializer; типы ищутся в WPF и в добавленных сборках.
    /// </summary>
    public class Deserializer
    {
        List<Assembly> assemblies = new List<Assembly> { typeof(UIElement).Assembly, typeof(FrameworkElement).Assembly };

        public void addAssembly(Assembly a)
        {
            assemblies.Add(a);
        }

        public object load(MemoryStream ms)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(ms);
            return create(doc.DocumentElement);
        }

        UIElement create(XmlElement e)
        {
            string tn = e.GetAttribute("t");
            // The first assembly that knows the full name wins, and the WPF assemblies are checked
            // before added ones.
            Type t = assemblies.Select(a => a.GetType(tn)).FirstOrDefault(x => x != null);
            if (t == null) throw new Exception("не найден тип " + tn);
            UIElement ui = (UIElement)Activator.CreateInstance(t);
            var conv = new GridLengthConverter();
            foreach (XmlAttribute a in e.Attributes)
            {
                string n = a.Name;
                if (n == "t") continue;
                if (n.StartsWith("Grid."))
                {
                    // A non-numeric value throws; an unrecognized Grid.* name is parsed but
                    // ignored.
                    int v = int.Parse(a.Value);
                    if (n == "Grid.Row") Grid.SetRow(ui, v);
                    else if (n == "Grid.Column") Grid.SetColumn(ui, v);
                    else if (n == "Grid.RowSpan") Grid.SetRowSpan(ui, v);
                    else if (n == "Grid.ColumnSpan") Grid.SetColumnSpan(ui, v);
                }
                else if (ui is Grid && n == "cols")
                {
                    // Empty entries are dropped, so a Grid saved without definitions gets none.
                    foreach (string s in a.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        ((Grid)ui).ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)conv.ConvertFromInvariantString(s) });
                }
                else if (ui is Grid && n == "rows")
                {
                    foreach (string s in a.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        ((Grid)ui).RowDefinitions.Add(new RowDefinition { Height = (GridLength)conv.ConvertFromInvariantString(s) });
                }
                else
                {
                    PropertyInfo pi = t.GetProperty(n);
                    // Attributes that name no property of the type are ignored.
                    if (pi != null) pi.SetValue(ui, getObjectFromProp(pi, a.Value), null);
                }
            }
            // A Decorator or ContentControl keeps only the last nested element, and children of
            // any other element are created but not attached.
            foreach (XmlElement c in e.ChildNodes.OfType<XmlElement>())
            {
                UIElement child = create(c);
                if (ui is Panel) ((Panel)ui).Children.Add(child);
                else if (ui is Decorator) ((Decorator)ui).Child = child;
                else if (ui is ContentControl) ((ContentControl)ui).Content = child;
            }
            return ui;
        }

        /// <summary>
        /// Строка (как пишет Serializer) в значение типа свойства.
        /// </summary>
        public static object getObjectFromProp(PropertyInfo pi, string s)
        {
            return PropHelper.getObjectFromString(pi.PropertyType, s);
        }
    }
}
