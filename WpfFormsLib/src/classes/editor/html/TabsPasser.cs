/*
 * Walks the editor's tree of sections on a DispatcherTimer, selecting one section per tick and
 * producing its HTML on the following tick. run collects the section holders, keeps them with a
 * position and flags in a TimerHelper stored in the timer's Tag, calls the tick handler once at
 * once and then starts the timer. After the last section's HTML is made, the timer stops and the
 * output is written either as an Angular project or, when OnlineGenerator.isRest2 is set, as a
 * single all_templates.xml file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using WpfFormsLib.classes.fake;
using System.IO;
using System.Text;

namespace WpfFormsLib.classes.editor.html
{
    /// <summary>
    /// заставляет таймер проходить последовательно все разделы.
    /// </summary>
    public static class TabsPasser
    {
        private class TimerHelper
        {
            public List<TabHolderHelper> list;
            public EditorPanel2018 editor;
            public int cur_index = 0;
            public bool last=false;
            public bool start=true;
        }

        private class TabHolderHelper
        {
            public TabHolder holder;
            public TreeViewItem treeViewItem;
        }

        private static bool allHtml;


        /// <summary>
        /// Shared across runs and cleared at the start of each one; gains one entry per section as
        /// the walk proceeds.
        /// </summary>
        private static List<HtmlRazdelInfo> templates=new List<HtmlRazdelInfo>();

        /// <summary>
        /// Запустить бесконечный обход
        /// </summary>
        public static void run(EditorPanel2018 editor,int msec,bool allHtml1)
        {
            if (!engineLib.ask("запустить таймер, последовательно выгружающий разделы для онлайн?"))
            {
                return;
            }

            if (editor.currFilename == null)
            {
                engineLib.tell("сначала надо сохранить документ");
                return;
            }

            allHtml = allHtml1;

            List<TabHolderHelper> list = new List<TabHolderHelper>();

            editor.processNodes(editor.tree1,
                (ho, ite) =>
                {
                    // An entry with index -1 is skipped when it would be first in the list, and
                    // also whenever it is hidden.
                    if (ho.index == -1 && list.Count == 0) return;
                    if (ho.index == -1 && ho.hidden) return;
                    list.Add(new TabHolderHelper { holder=ho, treeViewItem=ite });
                });

            TimerHelper th = new TimerHelper
            {
                list = list,
                editor = editor
            };

            DispatcherTimer timer = new DispatcherTimer();
            timer.Tag = th;
            timer.Interval = TimeSpan.FromMilliseconds(msec);
            templates.Clear();
            timer.Tick += new EventHandler(timer_Tick);
            timer_Tick(timer, null);

            timer.Start();
        }

        /// <summary>
        /// Trace for three sections: the call from run selects 0; tick 1 makes HTML for 0 and
        /// selects 1; tick 2 makes HTML for 1, selects 2 and sets last; tick 3 makes HTML for 2 and
        /// stops the timer.
        /// </summary>
        private static void timer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            TimerHelper th = timer.Tag as TimerHelper;



            TabHolderHelper h = th.list[th.cur_index];
            if (!th.start)
            {
                var templInfo = th.editor.createHtml1(h.holder, false, false, true, th.editor.dirNumber);
                templates.Add(templInfo);

                if (th.last)
                {
                    timer.Stop();
                    List<EditorPanel2018.AnguTableInfo> aslist =
                        new List<EditorPanel2018.AnguTableInfo>();

                    foreach (TabHolderHelper hh in th.list)
                    {
                        // Expects each tab's content to be a ScrollViewer holding a StackPanel
                        // whose first child is the GridWrapper.
                        var gws = ((hh.holder.tabitem.Content as ScrollViewer).Content as StackPanel).Children[0] as GridWrapper;
                        GridSplittered2 newT = gws.getTable();
                        aslist.Add(new EditorPanel2018.AnguTableInfo { grid = newT, id = hh.holder.guid });
                    }

                    string dir_proj = th.editor.getDirProject ();
                    if(!OnlineGenerator.isRest2) OnlineGenerator.createAngular(th.editor,aslist,  dir_proj,true);
                    if(OnlineGenerator.isRest2)
                    {
                        saveAllTemplates(templates,dir_proj);
                    }

                    th.editor.tell("обход разделов завершен, последняя " + h.holder.guid);
                    {
                        return;
                    }
                }

                th.cur_index++;
                h = th.list[th.cur_index];
            }
            h.treeViewItem.IsSelected = true;

            th.start = false;

            if (th.cur_index == th.list.Count - 1)
            {
                th.last = true;
            }
        }

        /// <summary>
        /// Writes one item per template, guid in an attribute and template text in a CDATA section,
        /// in windows-1251.
        /// </summary>
        public static void saveAllTemplates(List<HtmlRazdelInfo> templates,string dir_p)
        {
            string fileTempl = Path.Combine(dir_p, "all_templates.xml");
            StringBuilder sb=new StringBuilder("<?xml version='1.0' encoding='windows-1251'?><root>");
            templates.ForEach (te =>
            {
               sb.Append("<item guid='"+te.guid+"' ><![CDATA[" + te.templ + "]]></item>"); 
            });
            sb.Append("</root>");

            File.WriteAllText(fileTempl, sb.ToString(), Encoding.GetEncoding(1251));
        }
    }

    public class HtmlRazdelInfo
    {
        public string guid;
        public string templ;
    }
}
