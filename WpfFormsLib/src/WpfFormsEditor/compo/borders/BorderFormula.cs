/*
 * Base tile for the formula row; it keeps a selection flag shown by its border colour (red when
 * selected, gray otherwise). A mouse down on any tile finds the enclosing WinEditFormula and lets
 * selectSpecBorder decide which other tiles stay selected.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;

using CommonWpfLib.utils;
using WpfFormsEditor.compo;


namespace WpfFormsEditor.compo.borders
{
    public abstract class BorderFormula : Border
    {
        private bool sel = false;

        public BorderFormula()
        {
            BorderBrush = Brushes.Gray;
            this.MouseDown += new MouseButtonEventHandler(BorderFormula_MouseDown);
        }

        public void select( bool sel )
        {
            this.sel = sel;
            BorderBrush = sel ? Brushes.Red : Brushes.Gray;
        }

        void BorderFormula_MouseDown( object sender, MouseButtonEventArgs e )
        {
            // The direct cast assumes the tile sits inside a WinEditFormula.
            WinEditFormula wef = (WinEditFormula) CommonHelper.getAncestor(typeof(WinEditFormula), this);
            wef.selectSpecBorder( this );
        }

        public bool isSelected
        {
            get { return this.sel; }
        }

        internal void setText( string s )
        {
            // Expects the TextBlock child that the tile-building code sets.
            TextBlock tb = this.Child as TextBlock;
            tb.Text = s;
        }

    }
}
