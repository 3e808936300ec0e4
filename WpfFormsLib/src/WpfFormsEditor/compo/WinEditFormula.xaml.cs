/*
 * Builds a formula from a row of clickable tiles in wrap1 and edits the resulting text in tb1.
 * setFake appends a tile for a fake's Id, puts a "+" sign tile between operands, and prefixes the
 * Id with the top-level table's TagName when the fake sits on another tab. Sign, bracket and
 * plain-text buttons add or change tiles, and each tile keeps its own selection flag, which is set
 * through selectSpecBorder. The two compose handlers join the tile texts in order into tb1, and
 * expandMacros replaces #Name# markers using the list given to setJavaList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using System.Collections.ObjectModel;

using WpfFormsEditor.compo.borders;
using CommonWpfLib.utils;
using WpfFormsLib;

namespace WpfFormsEditor.compo
{
    public partial class WinEditFormula : Window
    {
        /// <summary>
        /// Raised by Window_Closing with this window as the argument.
        /// </summary>
        public event Action<WinEditFormula> onClose = null;
        /// <summary>
        /// Tab holding the fake the window was opened for; setFake compares against it to decide
        /// whether a TagName prefix is needed, and it stays null with the string-only constructor.
        /// </summary>
        TabItem tabItem;
        /// <summary>
        /// tb1 text saved just before macro expansion so reternText_Click can restore it; null
        /// until expandMacros runs with a list set.
        /// </summary>
        string last;
        /// <summary>
        /// Macro definitions; while null, expandMacros does nothing.
        /// </summary>
        ObservableCollection<WpfFormsLib.classes.editor.JavaItem> listJava;

        public WinEditFormula( WpfFormsLib.classes.fake.IFake ff , string txt )
        {
            InitializeComponent();
            tb1.Text = txt;
            this.tabItem = this.getTabItem( ff );
            // The combo lists PropertyInfo objects, and Button_Click_2 later reads the selected
            // item's Name.
            PropertyInfo[] p = typeof(WpfFormsLib.classes.Abonent).GetProperties();
            this.cbAbonentProps.ItemsSource = p;
        }

        TabItem getTabItem( WpfFormsLib.classes.fake.IFake ff )
        {
            // The as-casts yield null when no TabItem ancestor is returned.
            DependencyObject o = CommonHelper.getAncestor(typeof(TabItem), ff as DependencyObject);
            TabItem tab = o as TabItem;
            return tab;
        }

        /// <summary>
        /// Leaves tabItem null and the property combo empty.
        /// </summary>
        public WinEditFormula(string s)
        {
            InitializeComponent();
            tb1.Text = s;
        }


        public string getText()
        {
            return tb1.Text;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            // Set before Close so code reacting to the close already sees true.
            this.OkResult = true;
            Close();
        }

        public bool OkResult { get; set; }

        private void Window_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            if( onClose != null ) onClose(this); 
        }

        private void cbAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns selected tiles in their wrap1 order.
        /// </summary>
        private List<BorderFormula> getSelBords()
        {
            List<BorderFormula> lst = new List<BorderFormula>();

            procBorders( (b) =>
            {
                if( b.isSelected )
                {
                    lst.Add( b );
                }
            } );

            return lst;
        }

        private void clearSelectionOfBorders()
        {
            this.procBorders( bb=> bb.select(false) );
        }

        public void selectSpecBorder( BorderFormula b )
        {
            // Only the left Ctrl key extends the selection; without it the clicked tile becomes
            // the sole selection.
            bool ctrl = Keyboard.IsKeyDown(Key.LeftCtrl);
            if( !ctrl) clearSelectionOfBorders();
            b.select(true);
        }

        private void procBorders( Action<BorderFormula> act )
        {
            for( int i = 0; i < this.wrap1.Children.Count; i++ )
            {
                // A child that is not a BorderFormula reaches act as null.
                BorderFormula b = wrap1.Children[i] as BorderFormula;
                act(b);
            }
        }

        /// <summary>
        /// These subclasses add nothing, and only their type matters: compose brackets BorderLink
        /// tiles, and setFake and changeSign_Click look for BorderSign.
        /// </summary>
        class BorderLink : BorderFormula 
        {
        }

        class BorderText : BorderFormula 
        {
        }

        class BorderSign : BorderFormula 
        {
        }

        class BorderBra : BorderFormula 
        {
        }


        private void addSign( string s )
        {
            this.addText(s, () => { return new BorderSign(); } );
        }

        private Border getBordWithData( string s , Func<Border> getBorder=null )
        {
            Border br;
            // Without a factory the tile is a BorderLink; setText and the compose handlers rely on
            // Child being this TextBlock.
            if( getBorder != null ) br = getBorder(); else br = new BorderLink();
            TextBlock tb = new TextBlock();
            tb.Text = s;
            br.Child = tb;
            br.BorderThickness = new Thickness(1);
            br.Background = Brushes.Wheat;
            br.Padding = new Thickness(3);
            br.Margin = new Thickness( 3 );
            return br;
        }

        private void addText( string s, Func<Border> getBorder = null )
        {
            Border br = this.getBordWithData(s, getBorder);
            this.wrap1.Children.Add(br);
        }

        private void warn( string s )
        {
        }


        public void setFake( WpfFormsLib.classes.fake.IFake fake )
        {
            // Clicks on fakes add tiles only while cbAdd is checked.
            if( this.cbAdd.IsChecked == false ) return;
            TabItem newTabItem = this.getTabItem(fake);

            string prefix = "";
            if( newTabItem != this.tabItem )
            {
                WpfFormsLib.classes.editor.GridWrapper g = this.getGridWrapper(newTabItem);
                WpfFormsLib.classes.fake.GridSplittered2 table = g.getTable();
                if( !table.IsHasTagName )
                {
                    warn("у таблицы верхнего уровня не задан TagName");
                    return;
                }
                // E.g. a fake with Id "x" on another tab whose table TagName is "T" yields the
                // tile text "T\x".
                prefix = table.TagName + @"\";
            }

            // A "+" is added only when the last tile is not already a sign, so after a, "-" a new
            // operand b gives a - b, while after a alone it gives a + b.
            if( this.wrap1.Children.Count > 0 && !(this.wrap1.Children[this.wrap1.Children.Count - 1] is BorderSign) )
            {
                addSign("+");
            }

            addText( prefix + fake.Id );

            warn("");
        }

        private WpfFormsLib.classes.editor.GridWrapper getGridWrapper( TabItem t )
        {
            // Expects the tab content to be a ScrollViewer holding a StackPanel whose first child
            // is the GridWrapper.
            WpfFormsLib.classes.editor.GridWrapper g = (((t.Content as ScrollViewer).Content) as StackPanel).Children[0] as WpfFormsLib.classes.editor.GridWrapper;
            return g;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if( this.wrap1.Children.Count == 0 ) return;
            // Removes the last tile, whatever its kind.
            this.wrap1.Children.RemoveAt(this.wrap1.Children.Count - 1);
        }

        public bool IsIdFromLineCode
        {
            get
            {
                // An indeterminate (null) checkbox counts as false.
                return this.cbAutoId.IsChecked == true;
            }
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Object o1 = e.Source;
            Object o2 = e.OriginalSource;
            if( e.Source is WinEditFormula )
            {
                // if click to empty place - deselect all borders
                clearSelectionOfBorders();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Composes in the bracketed-link form, then closes with OkResult true.
            compose_Click(null, null);
            this.PanelOkCancel_OnOkClick(null);
        }

        private void changeSign_Click( object sender, RoutedEventArgs e )
        {
            Button b = sender as Button;
            // The button's caption is the sign text.
            string textOfSign = b.Content as String;
            List<BorderFormula> lbs = this.getSelBords();
            if( lbs.Count == 0 )
            {
                // With nothing selected a new sign tile is appended; otherwise only selected sign
                // tiles get the new text, and other selected tiles are left as they are.
                addSign( textOfSign );
            }
            else
            {
                procBorders( (bo) =>
                {
                    if( (bo is BorderSign) && bo.isSelected ) bo.setText(textOfSign);
                } );
            }
        }

        private void insertBra( string s , int x )
        {
            Border br = getBordWithData( s , () => { return new BorderBra(); } );

            this.wrap1.Children.Insert(x, br);
        }

        private void brakets_Click( object sender, RoutedEventArgs e )
        {
            if( this.wrap1.Children.Count == 0 ) return;
            int x1 = -1;
            for( int i = 0; i < this.wrap1.Children.Count; i++ )
            {
                BorderFormula b = wrap1.Children[i] as BorderFormula;
                if( b.isSelected )
                {
                    x1 = i;
                    break;
                }
            }
            // No selection means no brackets; once x1 is found the backward scan is sure to find a
            // selected tile, so x2's default is never used.
            if( x1 == -1 ) return;
            int x2 = this.wrap1.Children.Count-1;
            for( int i = this.wrap1.Children.Count-1; i >=0; i-- )
            {
                BorderFormula b = wrap1.Children[i] as BorderFormula;
                if( b.isSelected )
                {
                    x2 = i;
                    break;
                }
            }
            this.insertBra( "(", x1 );
            // The "(" insert shifts later tiles by one, so ")" goes at x2+2: tiles a,+,b with a
            // and b selected give x1=0, x2=2, and ")" lands at index 4, giving ( a + b ).
            this.insertBra( ")", x2+2 );
        }

        private void insertText_Click( object sender, RoutedEventArgs e )
        {
            // Empty or whitespace-only text adds no tile.
            if( String.IsNullOrWhiteSpace( tbSimpleText.Text ) ) return;
            this.addText( tbSimpleText.Text, () => new BorderText() );
        }

        private void help_Click( object sender, RoutedEventArgs e )
        {
            UIElement ctrl = WpfFormsLib.engineLib.getHelpEditor();
            CommonWpfLib.forms.WindowShowHelp win = new CommonWpfLib.forms.WindowShowHelp(ctrl);
            win.Owner = this;
            win.ShowDialog();
        }

        private void expandMacros_Click( object sender, RoutedEventArgs e )
        {
            if( this.listJava == null ) return;
            last = tb1.Text;
            int cnt = 0;
            // Full passes repeat while any '#' remains, so macro text that holds further #Name#
            // markers is expanded on later passes; the cap of 100 passes stops the loop when a '#'
            // has no matching name.
            while( tb1.Text.Contains("#") )
            {
                foreach( WpfFormsLib.classes.editor.JavaItem j in this.listJava )
                {
                    string s = "#" + j.Name + "#";
                    tb1.Text = tb1.Text.Replace(s, j.Text);
                }
                cnt++;
                if( cnt == 100 ) return;
            }
        }

        public void setJavaList( ObservableCollection<WpfFormsLib.classes.editor.JavaItem> listJava1 )
        {
            this.listJava = listJava1;
        }

        private void reternText_Click(object sender, RoutedEventArgs e)
        {
            // Restores the text saved by the last expansion.
            tb1.Text = last;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if( this.cbAbonentProps.SelectedItem == null ) return;
            PropertyInfo pi = this.cbAbonentProps.SelectedItem as PropertyInfo;
            // Replaces the whole text with a placeholder such as ${abn.Name} for the chosen
            // property.
            this.tb1.Text = "${abn." + pi.Name + "}";
        }

        private void compose_Click(object sender, RoutedEventArgs e)
        {
            string s = "";
            procBorders( (BorderFormula b)=>
                        {
                            string ss = (b.Child as TextBlock).Text;
                            // E.g. tiles "T\x", "+", "y" give [T\x]+[y]; sign, bracket and text
                            // tiles are copied as they are.
                            if( b is BorderLink ) ss = "[" + ss + "]";
                            s += ss;
                        } );
            this.tb1.Text = s;
        }

        private void compose2018_Click(object sender, RoutedEventArgs e)
        {
            string s = "";
            procBorders( (BorderFormula b)=>
                        {
                            string ss = (b.Child as TextBlock).Text;
                            // Link tiles become a quoted reference instead, so tile x gives
                            // "[..\@x]" with the double quotes.
                            if( b is BorderLink ) ss = "\"[..\\@" + ss + "]\"";
                            s += ss;
                        } );
            this.tb1.Text = s;
        }
    }
}
