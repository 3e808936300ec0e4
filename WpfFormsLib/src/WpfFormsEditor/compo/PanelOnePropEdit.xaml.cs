/*
 * Builds one editor for a style property from a PropertyInfo, reading the initial value from a
 * StyleInfo when one is given: enums, FontWeight and FontStyle become combo boxes, Thickness
 * becomes four text boxes, double becomes a text box with buttons, and any other type becomes a
 * red TextBlock. Each editor's handlers report edits through check as (valid, property, value),
 * and the panel never writes the value back to the StyleInfo itself. fieldType records which
 * editor was chosen. Because the editors are built inside the constructor, their first change
 * events fire before any check subscriber can be attached.
 */
using CommonLib.util;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsEditor.classes;

namespace WpfFormsEditor.compo
  {
  /// <summary> Одно поле - выбор из сложных групп, перечислений, вещественное число. </summary>
  public partial class PanelOnePropEdit : UserControl
    {
    /// <summary> Вызывает EventHandler, что означает, что будет выбрано новое значение дл анного класса.
    /// Используется в окне res дл сохранени в файл и соответственного перепарсиван si. </summary>
    public event EventHandler handler = null;

    /// <summary>  bool - коректность bool, PropertyInfo - поле, object - значение. Вызывает только при вводе некорректных данных, иначе загружается сразу значение. </summary>
    public event Action<bool, PropertyInfo, object> check = null;

    public Action act;

    PropertyInfo piMain;
    public PanelOnePropEdit()
      {
      InitializeComponent();
      }
    public PanelOnePropEdit( PropertyInfo pi, StyleInfo si )
      : this()
      {
      // Set first because every builder below reads piMain.
      piMain = pi;

      tbName.Text = pi.Name;
      FrameworkElement fe;
      if ( pi.PropertyType.IsEnum )
        {
        fe = getEnumeratedList( si );
        fieldType = FieldType.Enum;
        }
      else if ( pi.PropertyType == typeof( Thickness ) )
        {
        fe = getThickness( si );
        fieldType = FieldType.Thickness;
        }
      else if ( pi.PropertyType == typeof( FontWeight ) )
        {
        // FontWeight values are static properties of FontWeights, so the list is built from that
        // class's properties rather than from FontWeight itself.
        fe = getStaticClassList( typeof( FontWeights ), si );
        fieldType = FieldType.Static;
        }
      else if ( pi.PropertyType == typeof( FontStyle ) )
        {
        fe = getStaticClassList( typeof( FontStyles ), si );
        fieldType = FieldType.Static;
        }
      else if ( pi.PropertyType == typeof( Double ) )
        {
        fe = getDoubleTextBox( si );
        fieldType = FieldType.Dbl;
        }
      else
        {
        fe = new TextBlock() { Text = pi.PropertyType.Name, Foreground = Brushes.Red };
        fieldType = FieldType.error;
        }

      // gridInner holds only the editor; the Thickness handler reads gridInner.Children[0] as the
      // panel of four boxes.
      gridInner.Children.Clear();
      gridInner.Children.Add( fe );
      }
    public void run()
      {
      }
    FrameworkElement getStaticClassList( Type t, StyleInfo si )
      {
      var pi = piMain;
      FontWeight f = FontWeights.Black;

      var fs = t.GetProperties();

      ComboBox cb = new ComboBox();
      // The Tag keeps the class so the selection handler can fetch the static value again.
      cb.Tag = t;
      ComboBoxItem cbiCur = null;
      foreach ( PropertyInfo fi in fs )
        {
        ComboBoxItem cbi = new ComboBoxItem();
        cbi.Tag = fi;
        cbi.Content = fi.Name;
        cb.Items.Add( cbi );

        if ( si != null )
          {
          // Matched by text: the current value is selected when its ToString equals the property
          // name.
          var o = pi.GetValue( si, null );
          if ( o.ToString() == fi.Name )
            cbiCur = cbi;
          }
        }

      // Attached before the initial selection, but inside the constructor check has no subscriber,
      // so the loaded value is not reported.
      cb.SelectionChanged += comboStatic_SelectionChanged;
      if ( cb.Items.Count > 0 )
        if ( cbiCur == null )
          cb.SelectedIndex = 0;
        else
          cb.SelectedItem = cbiCur;
      return cb;
      }
    void comboStatic_SelectionChanged( object s, SelectionChangedEventArgs e )
      {
      ComboBox cb = s as ComboBox;
      ComboBoxItem c = cb.SelectedItem as ComboBoxItem;
      PropertyInfo fi = c.Tag as PropertyInfo;
      Type t = cb.Tag as Type;
      var pi = t.GetProperty( fi.Name );
      // A null target works because the properties are static.
      var s1 = pi.GetValue( null, null );

      if ( check != null )
        check( true, piMain, s1 );
      }
    FrameworkElement getThickness( StyleInfo si )
      {
      var pi = piMain;
      object to = null;

      if ( si != null )
        {
        to = pi.GetValue( si, null );
        }

      WrapPanel wp = new WrapPanel();

      // Four boxes in the order Left, Top, Right, Bottom; the Tag holds the index so the handler
      // knows which side changed.
      for ( Int32 i = 0; i < 4; i++ )
        {
        TextBox tb = new TextBox();
        tb.Width = 25;
        tb.Tag = i;
        tb.TextChanged += tbThickness_TextChanged;
        // Selecting everything on focus makes typing replace the old number.
        tb.GotFocus += ( se, ev ) =>
        {
          ( se as TextBox ).SelectAll();
        };

        if ( to == null )
          tb.Text = "0";
        else
          {
          Thickness tti = ( Thickness )to;

          //Тут в дд формате.
          if ( i == 0 )
            {
            tb.Text = tti.Left.ToString();
            }
          else if ( i == 1 )
            {
            tb.Text = tti.Top.ToString();
            }
          else if ( i == 2 )
            {
            tb.Text = tti.Right.ToString();
            }
          else if ( i == 3 )
            {
            tb.Text = tti.Bottom.ToString();
            }
          }

        wp.Children.Add( tb );
        }

      return wp;
      }

    private Double getBigDouble( string s )
      {
      // Uses the same separator conversion as isDouble, so text that passed isDouble parses here.
      var s2 = CommonUtils.getStringWithCultureSeparator( s );
      // Unlike TryParse, this throws on text that does not parse, so the handler checks all four
      // boxes first.
      var d = Double.Parse( s2 );
      return d;
      }
    private Boolean isDouble( string s )
      {
      Double d;
      return Double.TryParse( CommonUtils.getStringWithCultureSeparator( s ), out d );
      }
    void tbThickness_TextChanged( object s, TextChangedEventArgs e )
      {
      var tb = s as TextBox;
      var s1 = CommonUtils.getStringWithCultureSeparator( tb.Text );
      Double f;
      // b covers only the box that changed.
      Boolean b = Double.TryParse( s1, out f );

      if ( check != null )
        {
        object o = null;
        if ( b == true )
          {
          Panel p = gridInner.Children[ 0 ] as Panel;
          var tb0 = p.Children[ 0 ] as TextBox;
          var tb1 = p.Children[ 1 ] as TextBox;
          var tb2 = p.Children[ 2 ] as TextBox;
          var tb3 = p.Children[ 3 ] as TextBox;

          // If any one of the four boxes does not parse, check gets (false, piMain, null), so a
          // partial Thickness is never reported.
          if ( !isDouble( tb0.Text ) || !isDouble( tb1.Text ) || !isDouble( tb2.Text ) || !isDouble( tb3.Text ) )
            {
            check( false, piMain, null );
            return;
            }

          // For example, boxes "1", "2", "3", "4" give Thickness(1,2,3,4); the changed side is
          // then rewritten with f, the same parsed value.
          o = new Thickness( getBigDouble( tb0.Text ), getBigDouble( tb1.Text ), getBigDouble( tb2.Text ), getBigDouble( tb3.Text ) );
          var tt = ( Thickness )o;
          int number = ( int )( s as TextBox ).Tag;

          if ( number == 0 )
            tt.Left = f;

          if ( number == 1 )
            tt.Top = f;

          if ( number == 2 )
            tt.Right = f;

          if ( number == 3 )
            tt.Bottom = f;

          o = tt;
          }

        // When the changed box is invalid, b is false and o stays null.
        check( b, piMain, o );
        }
      }

    FrameworkElement getEnumeratedList( StyleInfo si )
      {
      var pi = piMain;
      // CreateInstance on an enum type gives its zero value, used here only for its type.
      Enum e = ( Enum )Activator.CreateInstance( pi.PropertyType );
      System.Array a = System.Enum.GetValues( e.GetType() );

      ComboBox cb = new ComboBox();
      // The Tag holds the PropertyInfo, which the handler reports against.
      cb.Tag = pi;
      ComboBoxItem cbiCur = null;
      foreach ( Enum ee1 in a )
        {
        ComboBoxItem cbi = new ComboBoxItem();
        cbi.Tag = ee1;
        cbi.Content = ee1;
        cb.Items.Add( cbi );

        if ( si != null )
          {
          string s = ee1.ToString();
          var o1 = pi.GetValue( si, null );
          // Compared as text, e.g. a value of HorizontalAlignment.Center selects the item
          // "Center".
          if ( o1.ToString() == ee1.ToString() )
            cbiCur = cbi;
          }
        }

      cb.SelectionChanged += cbEnumerate_SelectionChanged;
      if ( cb.Items.Count > 0 )
        if ( si != null && cbiCur != null )
          {
          cb.SelectedItem = cbiCur;
          }
        else
          cb.SelectedIndex = 0;
      return cb;
      }

    void cbEnumerate_SelectionChanged( object sender, SelectionChangedEventArgs e )
      {
      ComboBox cb = sender as ComboBox;
      // SelectedItem is null when the selection is cleared, and nothing is reported then.
      if ( cb.SelectedItem == null )
        return;
      ComboBoxItem c = cb.SelectedItem as ComboBoxItem;

      PropertyInfo fi = cb.Tag as PropertyInfo;

      if ( check != null )
        {
        // The item's Tag holds the boxed enum value itself.
        object o = c.Tag;

        check( true, fi, o );
        }
      }

    void findValue( ComboBox cb, PropertyInfo pi )
      {
      }

    enum FieldType {error, Dbl, Static, Enum, Thickness };
    /// <summary>
    /// Starts as error; each branch of the constructor overwrites it.
    /// </summary>
    private FieldType fieldType = FieldType.error;
    FrameworkElement getDoubleTextBox( StyleInfo si )
      {
      var pi = piMain;
      TextBox t = new TextBox();
      t.Width = 100;
      t.Background = Brushes.Lavender;
      t.TextChanged += tbDouble_TextChanged;

      if ( si != null )
        {
        var o = pi.GetValue( si, null );
        // Writing Text fires tbDouble_TextChanged during construction, when check has no
        // subscriber, so only the text colour is set.
        t.Text = o.ToString();
        }

      WrapPanel wp = new WrapPanel();
      wp.Children.Add( t );

      var btn1 = new Button() { Content = "+" };
      wp.Children.Add( btn1 );

      btn1 = new Button() { Content = "-" };
      wp.Children.Add( btn1 );

      var btn2 = new Button() { Content = "NaN" };
      wp.Children.Add( btn2 );

      btn2.Click += ( se, ev ) =>
      {
        // Goes through tbDouble_TextChanged like typed text.
        t.Text = Double.NaN.ToString();
      };

      return wp;
      }

    void tbDouble_TextChanged( object s, TextChangedEventArgs e )
      {
      var tb = s as TextBox;
      Double f;
      var s1 = CommonUtils.getStringWithCultureSeparator( tb.Text );
      // Valid text reports the boxed double; invalid text reports (false, piMain, null).
      Boolean b = Double.TryParse( s1, out f );
      if ( check != null )
        {
        object o = null;
        if ( b == true )
          o = ( Double )f;
        check( b, piMain, o );
        }

      // The colour is updated even when check has no subscribers.
      tb.Foreground = b == true ? Brushes.Black : Brushes.Red;
      }
    }
  }
