using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CommonLib.util
{
    /// <summary>
    /// Поиск в сборках типов-наследников класса или реализаций интерфейса (загрузка плагинов).
    /// </summary>
    public static class AssemblyHelper
    {
        static bool fits(Type t, Type baseType)
        {
            if (t == baseType) return false;
            return baseType.IsInterface ? baseType.IsAssignableFrom(t) : t.IsSubclassOf(baseType);
        }

        static Type[] getTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>
        /// Типы из сборки типа where.
        /// </summary>
        public static List<Type> loadSomeTypes(Type where, Type baseType, bool includeAbstract = false)
        {
            return loadSomeTypes(where.Assembly, baseType, includeAbstract);
        }

        public static List<Type> loadSomeTypes(Assembly where, Type baseType, bool includeAbstract = false)
        {
            return getTypes(where).Where(t => fits(t, baseType) && (includeAbstract || !t.IsAbstract)).ToList();
        }

        /// <summary>
        /// func для каждого подходящего типа (и абстрактного); false из func прекращает обход.
        /// </summary>
        public static void processTypes2(Assembly a, Type baseType, Func<Type, bool> func)
        {
            foreach (Type t in getTypes(a))
            {
                if (!fits(t, baseType)) continue;
                if (!func(t)) break;
            }
        }
    }
}
