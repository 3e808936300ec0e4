/*
 * Resolves a bracketed path reference from a formula to the attribute it names. getAtrib asks
 * getSourcePanel for the panel the path starts from, then asks that panel's findAtrib to resolve
 * the part that is left. The prefix picks the start: "[*" starts at the root of the hierarchy,
 * "[@" at the tab panel, and "[.." walks from the source element through getOneOfParental. Any
 * other reference is read relative to the tab panel. On a miss, getAtrib returns null and fills
 * err with a PanelError, tied to the top-level section that getParentLast finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.classes.nabivalka.panelext
{
    public static class CalcedUni2
    {
        /// <summary>
        /// Picks the word for the error text: the panel word for a PanelLight, the attribute word
        /// for anything else.
        /// </summary>
        static string getVerbosedTypeSrc(object src)
        {
            if (src is PanelLight)
                return "панель";
            return "атрибут";           
        }


        /// <summary>
        /// On success err stays null and the attribute is returned. On either failure the result is
        /// null and err is set, so callers can test either one.
        /// </summary>
        public static PanelAtrib getAtrib(string s, ICondiReq src, WpfFormsLib.forms.FormProcGeneric proc, PanelLight panelVkladka, out PanelError err)
        {
            err = null;
            string s1;
            var panelSource = getSourcePanel(s, src, panelVkladka, out s1);
            if (panelSource == null)
            {
                PanelHierar panelParentOrHim=    getParentLast(src);
                err = new PanelError()
                {
                    Text = getVerbosedTypeSrc(src) + " " + src.TagName  + ": не найден элемент по пути" + s
                };
                if (panelParentOrHim != null)
                {
                    err.TreeViewItem = panelParentOrHim.ParentTreeViewItem;
                    err.RazdelName = panelParentOrHim.DisplayName;
                }
                     
                return null;
            }

            // s1 is what remains of the reference after getSourcePanel has taken its part; the
            // panel resolves it, and proc is passed through.
            var res = panelSource.findAtrib(s1, proc);
                
            if ( res == null)
            {
                string path;
                if (src is PanelLight) {
                    path = PanelAtrib.getPath1( src as PanelLight);
                    }
                else path = (src as PanelAtrib).getPath();
                // The error is tied to a section only when getParentLast returns non-null. An
                // attribute with no parent panel still gets the error reported.
                PanelHierar panelParentOrHim = getParentLast(src);
                    err = new PanelError()
                {
                    Text = "не найден атрибут " + s,
                    Path = path
                    
                };
                if (panelParentOrHim != null)
                {
                    err.TreeViewItem = panelParentOrHim.ParentTreeViewItem;
                    err.RazdelName = panelParentOrHim.DisplayName;
                }
                return null;
            }
            return res;

        }

        /// <summary>
        /// Climbs Parent links from the tab's hierarchy node to the topmost node, the one with no
        /// Parent. When the first Parent is already null, the tab's own node is the root.
        /// </summary>
        static PanelHierar getHierarRoot(PanelLight panelVkladka)
        {
            PanelHierar p;
            if (panelVkladka.ParentHierar.Parent == null)
            {
                p = panelVkladka.ParentHierar;
            }
            else
            {
                p = panelVkladka.ParentHierar.Parent;
                while (true)
                {
                    var p1 = p.Parent;
                    if (p1 == null)
                        break;
                    p = p1;
                }
            }
            return p;
        }

        /// <summary>
        /// Returns the panel to start from, and through rest the part that this panel must still
        /// resolve.
        /// </summary>
        static PanelLight getSourcePanel(string s, ICondiReq src, PanelLight panelVkladka, out string rest)
        {
            rest = s;
            PanelLight res = null;
            if (s.StartsWith("[*"))
            {
                var root = getHierarRoot(panelVkladka);
                // Drops "[*", the character after it and the closing bracket. For example,
                // "[*\A\x]" becomes "A\x", which gives rest "x" and the path ["A"] below the root
                // panel, while "[*\x]" returns the root panel with rest "x".
                s = s.Substring(3, s.Length - 4);
                var arr = s.Split('\\');
                if (arr.Length == 1)
                {
                    rest = arr[0];
                    return root.Light;
                }
                List<string> list = new List<string>(arr);
                rest = list.Last(); 
                list.RemoveAt(list.Count - 1);
                res = root.Light.getPanelByXpath(root.Light, list);
            }
            else if (s.StartsWith("[@"))
            {
                // Here rest keeps the whole reference, brackets included, for the tab panel to
                // resolve.
                res = panelVkladka;
            }
            else if (s.StartsWith("[.."))
            {
                res = getOneOfParental(s, src, out rest);
            }
            else
            {
                // Without a prefix the path is relative to the tab: "[A\x]" gives rest "x" and
                // looks up ["A"] below panelVkladka, and "[x]" returns the tab itself.
                s = s.Substring(1, s.Length - 2);
                var arr = s.Split('\\');
                if (arr.Length == 1)
                {
                    rest = arr[0];
                    return panelVkladka;
                }
                List<string> list = new List<string>(arr);
                rest = list.Last();
                list.RemoveAt(list.Count - 1);
                res = panelVkladka.getPanelByXpath(panelVkladka, list);
            }
            return res;

        }

        /// <summary>
        /// An attribute is replaced by its parent panel, or gives null when it has none. Parent
        /// links are then climbed to the topmost panel, and that panel's ParentHierar is returned.
        /// </summary>
        public static PanelHierar getParentLast(ICondiReq src)
        {

            var p = src as PanelLight;
            if (p == null)
            {
                PanelAtrib pa = src as PanelAtrib;
                if (pa.Parent == null)
                {
                    return null;
                }
                p = pa.Parent;
            }

            if (p.Parent == null)
            {
                return p.ParentHierar;
            }

            var rootInHierar = p.Parent;
            while (true)
            {
                if (rootInHierar.Parent == null)
                {
                    break;
                }
                rootInHierar = rootInHierar.Parent;
            }
            return rootInHierar.ParentHierar;
        }

        static PanelLight getOneOfParental(string s, ICondiReq src, out string rest)
        {
            rest = "";
            s = s.Trim("[]".ToCharArray());
            string[] arrs = s.Split("\\".ToCharArray());
            if (arrs.Length == 2)
            {
                rest = "["+arrs[1] + "]";
                return src.Parent;
            }
            List<string> list = new List<string>(arrs);
            if (!list.Last().Trim().StartsWith("@"))
            {
                rest = list.Last().Trim();
                list.RemoveAt(list.Count - 1);
            }



            ICondiReq p = src;
            while (list.Count > 0)
            {
                if (list.Count == 1 && list[0].Trim().StartsWith("@"))
                {
                    rest = list[0];
                    break;
                }



                if (list[0] == "..")
                {
                    // A panel with no Parent panel steps up through its hierarchy node, landing on
                    // that node's parent panel.
                    if (p.Parent == null)
                    {
                        PanelHierar hp =( p as PanelLight).ParentHierar;
                        p = hp.Parent.Light;
                    }
                    else
                        p = p.Parent;
                }
                else
                {
                    var p1 = (p as PanelLight).getPanelByXpath(list[0]);
                    if (p1 == null)
                    {
                        // An unknown segment ends the walk with null, which getAtrib reports as a
                        // path that was not found.
                        return null;
                    }
                    p = p1;
                }
                list.RemoveAt(0);
            }
            return p as PanelLight;
        }
    }
}
