/*
 * Part of the abstract form processor that supplies lookup helpers and overridable hooks. The
 * lookups walk the visual tree: findAtribByTagname uses processElements, and
 * findObjectByXpathFromElement climbs through PanelMul ancestors to resolve backslash-separated
 * relative paths. findObjectByXpath turns an element found by findElementByXpath into its text.
 * Most other members are virtual hooks whose base bodies do nothing or return a fixed default
 * (null, false or an empty string) for derived forms to override. The rest are setters for the
 * loader and view string, and reflection-based calls to public methods chosen by name.
 */
using CommonWpfLib.utils;
using WpfFormsEditor.classes;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.shematron;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.interfaces.loaders;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka.shematron;
using WpfFormsLib.classes.procInfos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Documents;
using CommonLib;
using WpfFormsLib.classes.interfaces;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Plain Id/value pair; as a struct it is copied on assignment, so changing a copy leaves the
    /// original untouched.
    /// </summary>
    public struct FilterPair
    {
        public string Id { get; set; }

        public string Val { get; set; }
    }

    /// <summary>
    /// Groups a DirGeneric with a list of ProcInfo entries kept beside it.
    /// </summary>
    public class DIR_KEEPER
    {
        public DirGeneric Dir { get; set; }
        public List<ProcInfo> ProcInfoList { get; set; }
    }

    public abstract partial class FormProcGeneric
    {
        #region utils
        /// <summary>
        /// Returns the first IEditableAtrib under pageFirst whose TagName equals p exactly
        /// (case-sensitive), or null if there is none. processElements still visits every element,
        /// but the ret == null test keeps the first match.
        /// </summary>
        IEditableAtrib findAtribByTagname(FrameworkElement pageFirst, string p)
        {
            IEditableAtrib ret = null;
            processElements(pageFirst, delegate (UIElement u)
            {
                if (u is IEditableAtrib && (u as IEditableAtrib).TagName.Equals(p) && ret == null)
                {
                    ret = u as IEditableAtrib;
                }
            });
            return ret;
        }

        /// <summary>
        /// Counts ".." segments anywhere in the array, not only at the start; {"..","..","a"} gives
        /// 2.
        /// </summary>
        private int getCountOfPoints(string[] sarr)
        {
            int ret = 0;
            foreach (string s in sarr)
            {
                if (s == "..") ret++;
            }
            return ret;
        }

        /// <summary>
        /// Resolves a path such as "[..\..\name]" relative to o. Each leading ".." moves up to the
        /// next PanelMul ancestor, and the remaining segments are joined and handed to that panel's
        /// findElementByLink. Paths that do not start with ".." throw NotImplementedException.
        /// </summary>
        public object findObjectByXpathFromElement(string sub, object o)
        {
            // A leading "[" removes both the first and the last character, so a closing "]" is
            // expected at the end.
            if (sub.StartsWith("[")) sub = sub.Substring(1, sub.Length - 2);
            string[] sarr = sub.Split('\\');
            if (sarr[0] == "..")
            {
                int cnt = getCountOfPoints(sarr);
                DependencyObject ob = o as DependencyObject;
                object objSub = null;
                // Each pass searches up from the PanelMul found by the previous pass, so two ".."
                // segments reach the second PanelMul above o.
                for (int i = 0; i < cnt; i++)
                {
                    objSub = CommonHelper.getAncestorByType(typeof(PanelMul), ob);
                    ob = objSub as DependencyObject;
                }
                PanelMul pm = objSub as PanelMul;
                List<string> lst = new List<string>(sarr);
                // Drops the first cnt segments, which are the ".." parts when they all lead;
                // "..\..\x\y" leaves "x\y".
                lst.RemoveRange(0, cnt);
                string[] sarr2 = lst.ToArray();
                object ret = pm.findElementByLink(String.Join("\\", sarr2), this);
                return ret;
            }
            else
            {
                throw new NotImplementedException("не реализован поиск если не с двух точек начинается");
            }
        }

        /// <summary>
        /// Gives null when nothing is found, and "" when the attribute's text is null or
        /// whitespace; any element that is not an IEditableAtrib throws NotImplementedException.
        /// </summary>
        public object findObjectByXpath(string sub)
        {
            object o = findElementByXpath(sub);
            if (o == null) return null;
            else if (o is IEditableAtrib)
            {
                string val2 = (o as IEditableAtrib).getText();
                if (String.IsNullOrWhiteSpace(val2)) return ""; else return val2;
            }
            else throw new NotImplementedException("findElementByXpath процессора вернула " + o.GetType().Name);
        }

        public ShematronItemEdit getShematronRuleByNumber(string s)
        {
            ShematronItemEdit r = shematronHelper.getRuleByNumber(s);
            return r;
        }
        #endregion

        #region reader utils
        public virtual List<string> uploadSeveralFiles(bool onlyNames)
        {
            return null;
        }

        public virtual bool isSeveralOutputFiles()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Returns the first history entry whose Corr equals x, or null when the history is empty
        /// or has no such entry.
        /// </summary>
        protected FormHistoryInfo getCorrByNumber(int x)
        {
            List<FormHistoryInfo> lst = FormInfo.getListHistory();
            if (lst.Count == 0)
            {
                return null;
            }
            var query = from a in lst
                        where a.Corr == x
                        select a;
            List<FormHistoryInfo> q = query.ToList<FormHistoryInfo>();
            if (q.Count > 0) return q[0]; else return null;
        }

        public virtual bool matchCondiPass(string condiPass)
        {
            return false;
        }

        public virtual bool isPassEmptyPanel(PanelMul panelMul)
        {
            return false;
        }

        public bool IsLoadingExternal { get; set; }
        /// <summary>
        /// Holds text fields for a person, position, document and organisation; setFio assigns its
        /// three arguments to f, i and o in that order.
        /// </summary>
        public struct PODPISANT
        {
            public string f { get; set; }
            public string i { get; set; }
            public string o { get; set; }
            public string dolgnost { get; set; }
            public string doc { get; set; }

            public string org { get; set; }

            public void setFio(string s1, string s2, string s3)
            {
                f = s1;
                i = s2;
                o = s3;
            }
        }
        /// <summary>
        /// Stores the loader in the shared loader field, where other members of the processor read
        /// it.
        /// </summary>
        public void setLoader(IFormLoader loader1)
        {
            loader = loader1;
        }

        public virtual void afterClearRef(TextBox1 t, Button b)
        {
        }

        public virtual string getExtraFunctionsForEvaluator2018()
        {
            return "";
        }

        public virtual void correctBeforeCloneIfNeeded(XmlDocument doc)
        {
        }

       

        public virtual void afterVisualize(string htmlFullPath)
        {
        }

        public virtual void beforeUpload()
        {
        }

        public virtual void beforeUploadExt(string full)
        {
        }
        public virtual string getReasonToNotEditKbk()
        {
            return null;
        }

        /// <summary>
        /// Ignores p and only raises OnTextChanging when it has subscribers.
        /// </summary>
        internal void setMody(bool p)
        {
            if (OnTextChanging != null) OnTextChanging();
        }
        public virtual bool writeManualPanelLight(XmlTextWriter w, PanelLight sub)
        {
            return false;
        }

        internal void setProcView(string procview1)
        {
            procview = procview1;
        }

        /// <summary>
        /// Looks up a public method named s on the runtime type and calls it with no arguments; if
        /// there is none, engineLib.tell reports it. Every exception goes to engineLib.runEx,
        /// including an ambiguous match from overloads and a failure inside the invoked method.
        /// </summary>
        public void invokeMethod(string s)
        {
            try
            {
                var mi = this.GetType().GetMethod(s);
                if (mi != null)
                {
                    mi.Invoke(this, null);
                }
                else
                {
                    engineLib.tell("Не найден метод " + s);
                }
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Same as invokeMethod, but passes rb as the only argument; a target that does not take
        /// one RefButton-compatible parameter makes Invoke throw, and that is caught too.
        /// </summary>
        public void invokeMethod2(string s, RefButton rb)
        {
            try
            {
                var mi = this.GetType().GetMethod(s);
                if (mi != null)
                {
                    mi.Invoke(this, new object[] { rb });
                }
                else
                {
                    engineLib.tell("Не найден метод " + s);
                }
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
        }
    }
}
