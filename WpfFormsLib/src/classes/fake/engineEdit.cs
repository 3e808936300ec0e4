/*
 * Builds editor elements from XML by matching each element's tag name to a type found by
 * reflection in the executing assembly. The type list is filled lazily on the first getIFake call.
 * loadTabToStack uses it to create, initialise and wrap each child of a tab node into a panel.
 */
using System;
using System.Collections.Generic;
using WpfFormsLib.classes.editor;
using System.Windows.Controls;
using System.Windows;
using System.Xml;

namespace WpfFormsLib.classes.fake
{
    public static class engineEdit
    {
        private static List<Type> listTypeIFakes;
        public const string STYLE_WIDE_FULL = "wide_full";

        public static bool is2018
        {
            get;set;
        }


        public static List<Type> getIFakeTypes()
        {
            return listTypeIFakes;
        }
        public static IFake getIFake(string name)
        {
            // getIFakeTypes returns null until this first load, and a later loadTypes call with
            // another interface replaces the list searched here.
            if (listTypeIFakes == null) loadTypes(typeof(IFake));
            foreach (Type itype in listTypeIFakes)
            {
                if (itype.Name == name)
                {
                    // Needs a parameterless constructor; matching is by simple type name, so the
                    // first listed type with that name wins.
                    IFake fake = Activator.CreateInstance(itype) as IFake;
                    return fake;
                }
            }
            throw new Exception("неизвестный тип: " + name);
        }
        public static void loadTypes(Type intType)
        {
            string interfaceName = intType.Name;
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Type[] types = assembly.GetTypes();
            listTypeIFakes = new List<Type>();
            foreach (Type type in types)
            {
                // Matches by interface name only, so any implemented interface with the same
                // simple name also qualifies.
                if (type.GetInterface(interfaceName) != null)
                {
                    listTypeIFakes.Add(type);
                }
            }
        }

        public static void loadTabToStack(XmlNode nodeTab, Panel stack)
        {
            foreach (XmlNode nodeChild in nodeTab.ChildNodes)
            {
                IFake fake = getIFake(nodeChild.Name);
                fake.initFromXml(nodeChild);
                // Cast with as, so a fake that isn't a GridSplittered2 reaches GridWrapper as
                // null.
                GridWrapper wrapper = new GridWrapper(fake as GridSplittered2);
                stack.Children.Add(wrapper);
            }
        }

        public static FrameworkElement getMainElementOfTab(TabItem ti)
        {
            if (ti.Content is TabControlFake) return ti.Content as TabControlFake;
            ScrollViewer sc = ti.Content as ScrollViewer;
            FrameworkElement elem = sc.Content as FrameworkElement;
            return elem;
        }
    }
}
