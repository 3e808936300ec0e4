/*
 * ListView that builds one column per public property of a given type, each with a PanelHeader in
 * its header. Clicking a header sorts the default collection view by that property, highlights
 * only that header and flips its direction for the next click. setSource must run before any
 * header click, because the click handler reads the grid view that setSource creates.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CommonWpfLib.components.uni
{
    public class ListUniversal : ListView
    {
        private GridView g;

        public void setSource(IEnumerable enumerable1, Type t)
        {
            g = new GridView();
            var pis = t.GetProperties();
            foreach (var pi in pis)
            {
                GridViewColumn gcol = new GridViewColumn();
                GridViewColumnHeader gcolh = new GridViewColumnHeader();
                gcolh.Click += header_Click;

                PanelHeader ph = new PanelHeader(pi.Name);
                gcolh.Content = ph;

                gcol.Header = gcolh;
                gcol.DisplayMemberBinding = new Binding(pi.Name);
                g.Columns.Add(gcol);
            }
            this.View = g;
            this.ItemsSource = enumerable1;
        }

        private void header_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = sender as GridViewColumnHeader;
            PanelHeader ph = headerClicked.Content as PanelHeader;

            foreach (GridViewColumn c in g.Columns)
            {
                ((c.Header as GridViewColumnHeader).Content as PanelHeader).setLight(false);
            }

            ph.setLight( true);


            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ItemsSource);
            // Cleared so that only the clicked column sorts.
            dataView.SortDescriptions.Clear();

            SortDescription sd = new SortDescription(ph.NameOfProp, ph.Dir);

            dataView.SortDescriptions.Add(sd);

            // The direction flips after sorting, so the colour and the applied sort match: the
            // first click sorts ascending (green), the next one descending (blue).
            ph.changeDir();
        }
    }
}
