/*
 * Declares the small data holders, two enums, a static routed command and a static string list
 * nested in the editor panel; apart from a few ToString overrides and one struct constructor they
 * hold no logic, so their behaviour comes from the panel code that fills and reads them.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using CommonLib;
using CommonWpfLib;
using MelveLin;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using Microsoft.Win32;
using Jint;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        /// <summary>
        /// Static, so a single list is shared by every panel instance for the life of the process.
        /// </summary>
        private static List<string> listGlobalRefs = new List<string>();

        public class HierarHelper
        {
            public object element;
            public List<object> parents;
            public string Name { get; set; }

            public override string ToString()
            {
                // The base ToString returns the full type name, so the result is that name, a
                // space and Name; a null or empty Name leaves a trailing space.
                return base.ToString() + " " + Name;
            }
        }

        public class AnguTableInfo
        {
            public string id;
            public GridSplittered2 grid;
        }

        private class FindHelper
        {
            public FrameworkElement fe;
            public TreeViewItem item;
        }

        public class NodeInfo
        {
            public TabHolder holder;
            public TreeViewItem item;
        }

        public class RoutedEventArgs2 : RoutedEventArgs
        {
            public string knd;
            public string ver;
            public string dir;
            /// <summary>
            /// Starts as true for every new instance; code that wants the other behaviour must
            /// clear it explicitly.
            /// </summary>
            public bool passFinslMessage = true;
        }

        private class ShemaData
        {
            public string shema { get; set; }
            public string mainPrefix { get; set; }
        }

        private enum ErrorLevel
        {
            normal = 0,
            warn = 1,
            error = 2
        }

        /// <summary>
        /// Static, so one command object is shared by all panels.
        /// </summary>
        public static RoutedCommand MyCommand = new RoutedCommand();

        private class XsdKeeper
        {
            public AttribFakeGeneric fake;
            public string path;
            public string guid { get; set; }

            public override string ToString()
            {
                // The null-conditional makes a missing fake add nothing, giving just the path
                // followed by "; ".
                return this.path + "; " + this.fake?.ToString();
            }
        }

        private enum TypeOfControl
        {
            jscheckers=0,
            jscondi = 1,
        }

        public class FieldInfo
        {
            public AttribFakeGeneric field { get; set; }
            public string path { get; set; }

            public override string ToString()
            {
                return this.path;
            }

        }

        private struct RsInfo
        {
            /// <summary>
            /// Argument order is ok, idf1, idp1, dt, reg, so the date comes before the region even
            /// though the properties are declared with regeon ahead of date; mixing these up would
            /// swap the two values silently.
            /// </summary>
            public RsInfo(string ok, string idf1, string idp1, string dt, string reg)
            {
                okud = ok;
                idf_form = idf1;
                idp = idp1;
                date = dt;
                regeon = reg;
            }

            public string okud { get; set; }
            public string idf_form { get; set; }
            public string idp { get; set; }
            public string regeon { get; set; }
            public string date { get; set; }
        }

        private class TemplateBackHelper
        {
            public TreeViewItem tvi;
            public FrameworkElement fr;
        }
    }
}
