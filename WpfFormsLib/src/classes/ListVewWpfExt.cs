/*
 * Extends the sortable list view so a header click can sort according to the currently selected
 * direction. hea_Click asks the owner for that direction through the getSelectedDir event. If the
 * direction claims the column, it records the column and sort direction there and sorts with the
 * direction. Otherwise it sorts by a property name kept in the header's Tag.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using CommonWpfLib.components;
using CommonWpfLib.forms;
using System.Windows.Data;
using WpfFormsLib.classes.nabivalka.dirs;

namespace WpfFormsLib.classes {
    /// <summary>
    /// расширение для сортировки по дирректориям
    /// </summary>
    public class ListVewWpfExt : ListVewWpf {

        /// <summary>
        /// Must be subscribed before any header is clicked. When several handlers are attached,
        /// only the last one's result is used.
        /// </summary>
        public event Func<DirGeneric> getSelectedDir = null;

        public ListVewWpfExt() : base() {
        }

        override public void hea_Click(object sender, RoutedEventArgs e) {
            if (getSelectedDir == null) {
                engineLib.tell("Не задан делегат getSelectedDir");
                return;
            }

            GridViewColumnHeader gvch = sender as GridViewColumnHeader;
            // Headers without a column are ignored.
            if (gvch.Column == null) return; 

            ListSortDirection nDir = getDir(gvch);

            DirGeneric dir = getSelectedDir();
            bool hasCustom = dir.IsColNeedsCustom(gvch);
            if (hasCustom) {
                dir.setCol(gvch, nDir);
                runHeaderClick(nDir, sender, e, dir);

            } else {
                // When no Tag was set, the path of the column's DisplayMemberBinding is stored in
                // Tag, so later clicks reuse it. A column without such a binding reports an error
                // instead.
                if (gvch.Tag == null) {
                    Binding bin = gvch.Column.DisplayMemberBinding as Binding;
                    if (bin == null) {
                        engineLib.tell("Задайте Tag с именем свойства для хедера этой колонки!");
                        return;
                    }
                    var path = bin.Path;
                    string pr0 = path.Path;
                    gvch.Tag = pr0;
                }
                runHeaderClick(nDir, gvch, e, null);
            }
        }


        /// <summary>
        /// не ставить сортировку на колонку вида документа
        /// </summary>
        /// <param name="i"></param>
        override protected void setOneClicker(int i) {
            // A column headed "Вид документа" skips the base call, so no sorting is set up for it.
            // Every other header, including non-string content, goes through the base.
            var colo = base.GridView.Columns[i];
            GridViewColumnHeader gvch = colo.Header as GridViewColumnHeader;
            if (gvch != null) {
                if (gvch.Content is string) {
                    if (gvch.Content as string == "Вид документа") {
                        // сортировку здесь не ставим в любом случае
                        return;
                    }
                }
            }
            base.setOneClicker(i);
        }

        public void clearSortCol() {
            listViewSortCol = null;
        }


    }
}
