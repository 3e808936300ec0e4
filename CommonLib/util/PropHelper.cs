using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;

namespace CommonLib.util
{
    /// <summary>
    /// Свойства объектов через отражение: чтение, запись из строк, обмен с xml.
    /// </summary>
    public static class PropHelper
    {
        /// <summary>
        /// "4" или "1,2,3,4" (через запятую или пробел).
        /// </summary>
        public static Thickness getThickness(string s)
        {
            return (Thickness)new ThicknessConverter().ConvertFromInvariantString(s.Trim());
        }

        /// <summary>
        /// Свойства интерфейса вместе со свойствами его базовых интерфейсов.
        /// </summary>
        public static PropertyInfo[] GetAllPropsOfInterface(Type t)
        {
            var list = new List<PropertyInfo>(t.GetProperties());
            foreach (Type i in t.GetInterfaces()) list.AddRange(i.GetProperties());
            return list.ToArray();
        }

        public static List<string> GetAllPropsOfInterfaceAsStrings(Type t)
        {
            return GetAllPropsOfInterface(t).Select(p => p.Name).Distinct().ToList();
        }

        /// <summary>
        /// Строки "имя=значение" по свойствам интерфейса t; при skipNulls свойства без значения пропускаются.
        /// </summary>
        public static List<string> getValuesOfAllPropsOfInterface(FrameworkElement fe, Type t, bool skipNulls)
        {
            var res = new List<string>();
            foreach (string name in GetAllPropsOfInterfaceAsStrings(t))
            {
                object v = getPropValue(fe, name);
                if (v == null && skipNulls) continue;
                res.Add(name + "=" + v);
            }
            return res;
        }

        public static object getPropValue(object o, string prop)
        {
            PropertyInfo pi = o.GetType().GetProperty(prop);
            if (pi == null) return null;
            return pi.GetValue(o, null);
        }

        /// <summary>
        /// Присваивает свойству значение, преобразованное из строки к типу свойства.
        /// </summary>
        public static void setValue(object o, string prop, string value)
        {
            PropertyInfo pi = o.GetType().GetProperty(prop);
            if (pi == null) throw new ArgumentException("нет свойства " + prop + " у " + o.GetType().Name);
            pi.SetValue(o, getObjectFromString(pi.PropertyType, value), null);
        }

        /// <summary>
        /// Строка в значение типа t (Nullable, перечисления, числа в любой культуре, типы с TypeConverter - Thickness, Brush ...).
        /// </summary>
        public static object getObjectFromString(Type t, string s)
        {
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null)
            {
                if (string.IsNullOrEmpty(s)) return null;
                t = u;
            }
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(double)) return CommonUtils.getDoubleFromAnyCulture(s);
            if (t == typeof(bool) && (s == "1" || s == "0")) return s == "1";
            return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(s);
        }

        /// <summary>
        /// act(имя, значение) для каждого открытого свойства объекта.
        /// </summary>
        public static void processProps(object o, Action<string, object> act)
        {
            foreach (PropertyInfo pi in o.GetType().GetProperties())
            {
                if (!pi.CanRead || pi.GetIndexParameters().Length > 0) continue;
                act(pi.Name, pi.GetValue(o, null));
            }
        }

        public static void initFromXmlNode(Type t, object o, XmlNode n)
        {
            initFrom(GetAllPropsOfInterfaceAsStrings(t), o, n);
        }

        /// <summary>
        /// Свойства из списка берутся из одноименных атрибутов узла; отсутствующие атрибуты не трогают свойства.
        /// </summary>
        public static void initFrom(List<string> names, object o, XmlNode n)
        {
            foreach (string name in names)
            {
                string v = XmlUtils.ReadAttr(n, name, true);
                if (v == null) continue;
                PropertyInfo pi = o.GetType().GetProperty(name);
                if (pi == null || !pi.CanWrite) continue;
                pi.SetValue(o, getObjectFromString(pi.PropertyType, v), null);
            }
        }

        public static void writePropsOfInterface(XmlTextWriter w, Type t, object o)
        {
            writeAttribs(w, GetAllPropsOfInterfaceAsStrings(t), o);
        }

        /// <summary>
        /// Пишет свойства из списка атрибутами текущего элемента; null не пишется.
        /// </summary>
        public static void writeAttribs(XmlTextWriter w, List<string> names, object o)
        {
            foreach (string name in names)
            {
                object v = getPropValue(o, name);
                if (v == null) continue;
                string s = v is IFormattable ? ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture) : v.ToString();
                w.WriteAttributeString(name, s);
            }
        }
    }
}
