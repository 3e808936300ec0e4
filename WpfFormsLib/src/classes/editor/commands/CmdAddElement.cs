/*
 * Undoable editor commands that change the children of panels in a form grid; each has run, undo
 * and a name taken from its runtime class. CmdAddElement and its paste variant leave run empty and
 * only reverse an addition in undo, rebuilding the panel as its former type when needed.
 * CmdFakesDelete removes elements and puts them back, and CmdSpanAdd_Bottom merges the cells below
 * a span into it. After each change the affected panel's row is rechecked with
 * GridSplittered2.resetRowIfNeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonLib.util.undo;
using CommonWpfLib.components;
using WpfFormsLib.classes.fake;


namespace WpfFormsLib.classes.editor.commands
{
    /// <summary>
    /// Добавление элемента в сетку
    /// </summary>
    public class CmdAddElement : ICommand
    {
        /// <summary>
        /// Panel type before the addition; undo compares it with the current type to decide whether
        /// the panel must be rebuilt.
        /// </summary>
        private Type typeOld;
        private string serializedPanel;

        private EditorPanel2018 editor;
        private Panel pan;
        private UIElement u;

        public CmdAddElement(Panel pan1, UIElement u1, string
            serializedPanel1, 
            EditorPanel2018 editor1,
            
            Type tOld1
            )
        {
            typeOld = tOld1;
            editor = editor1;
            u = u1;
            pan = pan1;

            UIElementCollection col = pan.Children;
            this.serializedPanel = serializedPanel1;
        }

        public void run()
        {
            
        }

        /// <summary>
        /// Removes u from pan. If pan's type now differs from typeOld, a new panel of typeOld gets
        /// the saved alignment text and replaces pan inside its parent BorderSplit, and pan is then
        /// pointed at it so the row check below works on the rebuilt panel.
        /// </summary>
        public virtual void undo()
        {
            pan.Children.Remove(u);

            Type curr = pan.GetType();
            if (curr != typeOld)
            {
                IFake fake = u as IFake;
                //convert back
                BorderSplit br1 = editor.getParentalBorderSplitFromPanel(pan);
                var newPan1 = EditorPanel2018.getPanelByType(typeOld);
                GridSplittered2.readPanelAlignmentFromString(serializedPanel, newPan1);

                editor.setExchangeToBorder(br1, newPan1);

                pan = newPan1;
            }

            //перепровести валидность строки
            GridSplittered2.resetRowIfNeeded(pan);
        }

        
        public string name { get { return GetType().Name; } }
    }


    /// <summary>
    /// Человек может залить в пад панель несколько штук, а может не выбрать никого и залить в пад один
    /// </summary>
    public class CmdAddElementPaste : CmdAddElement
    {
        private List<ElemInfo> listCuted;


        /// <summary>
        /// Each cut element's parent panel and index are read here, so this must be built while
        /// they are still in their panels; an element whose parent is not a Panel makes the index
        /// lookup throw a NullReferenceException.
        /// </summary>
        public CmdAddElementPaste(Panel pan1, UIElement u1, string
            serializedPanel1, 
            EditorPanel2018 editor1, 
            Type tOld1,
            List<IFake> listCuted1
            
            ):base(pan1, u1, serializedPanel1, editor1,tOld1)
        {
            listCuted=new List<ElemInfo>();
            if (listCuted1 != null)
            {
                //cut lights
                foreach (IFake fake2 in listCuted1)
                {
                    ElemInfo v = new ElemInfo();
                    v.fake = fake2 as FrameworkElement;
                    int i = ((fake2 as FrameworkElement).Parent as Panel).Children.IndexOf(fake2 as FrameworkElement);
                    v.index = i;
                    v.panel = (fake2 as FrameworkElement).Parent  as Panel;
                    listCuted.Add(v);
                }
            }
        }

        /// <summary>
        /// Runs the base undo first, then reinserts the cut elements at their recorded indexes in
        /// list order, and rechecks the row of the first element's panel only.
        /// </summary>
        public override void undo()
        {
            base.undo();

            foreach (ElemInfo info in listCuted)
            {
                info.panel.Children.Insert(info.index, info.fake);
            }
            if (listCuted.Count > 0)
            {
                GridSplittered2.resetRowIfNeeded(listCuted[0].panel);
            }
        }

        class ElemInfo
        {
            public FrameworkElement fake { get; set; }
            public int index { get; set; }
            public Panel panel { get; set; }
        }
    }

    /// <summary>
    /// удаление элементов
    /// </summary>
    public class CmdFakesDelete : ICommand
    {
        private EditorPanel2018 editor;
        private List<IFake> fakes;

        private List<TablePanelInfo> list = new List<TablePanelInfo>();

        /// <summary>
        /// The list passed in is kept, not copied, so run clearing it also empties the caller's
        /// list.
        /// </summary>
        public CmdFakesDelete(List<IFake> list1, EditorPanel2018 editor1)
        {
            fakes = list1;
            this.editor = editor1;
        }

        /// <summary>
        /// Запоминаем индекс в панели
        /// </summary>
        public void run()
        {
            // For each element the highlight is turned off, then panel, index and element are
            // recorded before removal; the index is taken after earlier removals, which is why
            // undo walks the record backwards.
            foreach (IFake fake in fakes)
            {
                fake.light(false);
                FrameworkElement fr = fake as FrameworkElement;
                Panel panel = fr.Parent as Panel;
                int index1 = panel.Children.IndexOf(fr);

                TablePanelInfo inf=new TablePanelInfo();
                inf.panel = panel;
                inf.index = index1;
                inf.wrapper = fr;
                panel.Children.Remove(fr);
                list.Add(inf);

                //валидность строки
                GridSplittered2.resetRowIfNeeded(panel);

            }

            // With the list cleared, a second run finds nothing to remove; the editor is also
            // asked to clear its value text boxes.
            if (fakes.Count > 0)
            {
                fakes.Clear();
                editor.clearIFakeValuesInTextboxes();
            }

        }

        public void undo()
        {
            // Reverse order makes each index mean what it did at removal: if A was removed at 1
            // and then B at 2 (originally 3), B goes back at 2 and A at 1, leaving A at 1 and B at
            // 3.
            for (int i = list.Count -1; i >=0; i--)
            {
                TablePanelInfo q = list[i];
                q.panel.Children.Insert(q.index, q.wrapper);

                //валидность строки
                GridSplittered2.resetRowIfNeeded(q.panel);
            }

        }

        public string name { get { return GetType().Name; } }
    }

    


    /// <summary>
    /// Grows the span of the selected cell downward by absorbing the cells directly under it; undo
    /// puts them back and restores the old span.
    /// </summary>
    public class CmdSpanAdd_Bottom : ICommand
    {
        GridSplittered2 g;
        private UIElement[] elems;
        private UIElement[] elems2;
        int rowSpan;

        public CmdSpanAdd_Bottom(GridSplittered2 g1)
        {
            g = g1;
        }

        public void run()
        {
            int currRow = g.getCurrRow();
            int currCol = g.getCurrCol();
            elems = GridExGenericBase.findElements(g, currRow, currCol);
            // With no element at the current cell, run stops and changes nothing.
            if (elems.Length == 0) return;

            //ищем низ
            rowSpan = Grid.GetRowSpan(elems[0]);

            // The cells just below the span are removed and the span grows by their own row span.
            // For example, rowSpan 2 at row 3 removes the cells at row 5 and becomes 3.
            elems2 = GridExGenericBase.findElements(g, currRow+ rowSpan, currCol);
            if (elems2.Length == 0)
            {
                return;
            }

            for (int i = 0; i < elems2.Length; i++)
            {
                g.Children.Remove(elems2[i]);
            }

            for (int i = 0; i < elems.Length; i++)
            {
                // Every selected element gets the combined span, with the added part taken from
                // the first removed cell only.
                Grid.SetRowSpan(elems[i], rowSpan + Grid.GetRowSpan(elems2[0]));
            }
            

        }

        /// <summary>
        /// If run returned early, elems2 can be null, and undo then does nothing.
        /// </summary>
        public void undo()
        {
            if (elems2 == null) return;
            // The removed cells are appended to the end of Children; their Grid row and column
            // values were never changed, so they return to the same cells.
            for (int i = 0; i < elems2.Length; i++)
            {
                g.Children.Add(elems2[i]);
            }

            for (int i = 0; i < elems.Length; i++)
            {
                Grid.SetRowSpan(elems[i], rowSpan);
            }
        }

        public string name { get { return GetType().Name; } }
    }
}
