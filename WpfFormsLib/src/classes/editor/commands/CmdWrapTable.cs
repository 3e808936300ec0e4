/*
 * Undoable command that puts an existing table wrapper into the single cell of a new one-by-one
 * table, whose wrapper takes the old one's place in the parent. run notes the old index, builds
 * the grid, moves the wrapper into the cell's inner panel and inserts the new wrapper at that
 * index. undo empties that panel, puts the old wrapper back at its index and removes the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLib.util.undo;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdWrapTable : ICommand
    {
        EditorPanel2018 panel;

        GridWrapper wrapperInit; int indexInit;
        GridWrapper wrapperNew;

        Panel panelNew,parentInit;

        public CmdWrapTable(EditorPanel2018 panel1, GridWrapper w1)
        {
            wrapperInit = w1;
            panel = panel1;
        }

        public void run()
        {
            parentInit = wrapperInit.Parent as Panel;
            indexInit = -1;

            for (int j = 0; j < parentInit.Children.Count; j++)
            {
                if (parentInit.Children[j] == wrapperInit)
                {
                    indexInit = j; break;
                }
            }

            var g = panel.getGridDefaultWithSize("", 1, 1);
            // Auto height lets the single row size itself to the wrapped table.
            g.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
            var b = g.getBorder1(0, 0);
            // The cell's panel sits two Borders deep inside the cell border; any other nesting
            // makes these casts yield null.
            panelNew = ((b.Child as Border).Child as Border).Child as Panel;
            panel.makeExchange(panelNew, b, null);

            //give us panel back
            panelNew = ((b.Child as Border).Child as Border).Child as Panel;

            Panel parent1 = wrapperInit.Parent as Panel;
            // The wrapper must leave its old parent before being added to the new panel, since a
            // WPF element can have only one logical parent.
            if (parent1.Children.Contains(wrapperInit)) parent1.Children.Remove(wrapperInit);

            panelNew.Children.Add(wrapperInit);

            wrapperNew = panel.getNewGridWrapper(g);
            panel.setHandlerToWrapper(wrapperNew);

            parentInit.Children.Insert(indexInit, wrapperNew); //добавили на место в предке
        }

        public void undo()
        {
            // Clearing first also detaches wrapperInit from the cell, which WPF requires before it
            // can be inserted into parentInit.
            panelNew.Children.Clear(); //убрали разметку, чтобы не было одновременного отображения
            // Inserting at indexInit shifts the new wrapper one place right, and removing it then
            // leaves the siblings in their original order.
            parentInit.Children.Insert(indexInit, wrapperInit); //добавляем в родителя раньше гридвраппера
            parentInit.Children.Remove(wrapperNew); 
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
