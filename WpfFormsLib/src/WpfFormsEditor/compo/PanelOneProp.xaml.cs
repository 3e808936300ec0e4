/*
 * Builds an editor row for one reflected property: the PropertyInfo picks a CheckBox for bool, a
 * TextBox for string or int, and a red TextBlock naming the type for anything else. setValue1
 * loads the property's value from an object into that field, and getValue1 reads it back in the
 * property's type. Clicks and text edits raise OnChange with the new value, and text edits also
 * show the star until hideStar is called. Enter, paste, applyText and addText raise OnEnterPress.
 * The fields f and pi are shared by every member, so the members that read pi need the
 * PropertyInfo constructor.
 */
using CommonLib.util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace WpfFormsEditor.compo
  {
  /// <summary> Панель с пропертей. </summary>
  public partial class PanelOneProp : UserControl
    {
    /// <summary>(PanelOneProp, newValue). </summary>
    public event Action<PanelOneProp, object> OnChange = null;

    /// <summary> Нажат Enter. </summary>
    public event Action OnEnterPress = null;

    public PanelOneProp()
      {
      InitializeComponent();
      // The star is hidden at start, and isNonsaved reads its visibility, so a fresh panel counts
      // as saved.
      tbStar.Visibility = Visibility.Hidden;
      // Collapsed rather than hidden, so the description takes no space until addDescription shows
      // it.
      tbDescr.Visibility = Visibility.Collapsed;
      }

    FrameworkElement f;
    PropertyInfo pi;
    /// <summary> . => setField( => getField( ) ). </summary>
    public PanelOneProp( PropertyInfo pi1 ) : this()
      {
      // pi must be set before getField, which branches on its type.
      pi = pi1;
      tbPropName.Text = pi.Name;
      var fe = getField();
      setField( fe );
      }
    /// <summary> Заглушка. </summary>
    public void setExtraControls()
      {
      }
    /// <summary> Заглушка. </summary>
    public void setTooltip()
      {
      }
    FrameworkElement getField()
      {

      // Exact type match: bool? or long, for example, fall through to the red TextBlock.
      if ( pi.PropertyType == typeof( bool ) )
        {
        var cb = new CheckBox();
        // Only the CheckBox is wired here; TextBox handlers are attached in setField, so a field
        // passed in from outside gets them too.
        cb.Click += cb_Click;
        return cb;
        }
      else if ( pi.PropertyType == typeof( string ) || pi.PropertyType == typeof( int ) )
        {
        var t = new TextBox();
        t.Height = 20;
        return t;
        }
      else return new TextBlock() { Text = pi.PropertyType.Name, Foreground = Brushes.Red };
      }
    /// <summary> Пересобирается визуальная часть. </summary>
    public void setField( FrameworkElement fe )
      {
      f = fe;
      // Clearing first leaves exactly one child, which the copy and paste handlers read as
      // Children[0].
      panel1.Children.Clear();
      panel1.Children.Add( f );
      if ( f is TextBox )
        {
        var t = f as TextBox;
        t.KeyDown += PanelOneProp_KeyDown;
        t.TextChanged += t_TextChanged;
        }
      }
    void PanelOneProp_KeyDown( object sender, KeyEventArgs e )
      {
      // Only Return raises OnEnterPress; the value itself is reported through TextChanged.
      if ( e.Key == Key.Return )
        if ( OnEnterPress != null )
          OnEnterPress();
      }

    public string Name1 { get { return pi.Name; } }
    /// <summary> При реинициализации устанавливается null. </summary>
    public void clearHandler()
      {
      // Removes every OnChange subscriber at once, so a reinitialised panel stops reporting to
      // earlier listeners.
      OnChange = null;
      }
    /// <summary> Устанавливает ошибку. </summary>
    public void setError( string s )
      {
      // An empty or whitespace-only message clears the error: black text and no tooltip.
      if ( string.IsNullOrWhiteSpace( s ) )
        {
        ( f as Control ).Foreground = Brushes.Black;
        f.ToolTip = null;
        }
      else
        {
        ( f as Control ).Foreground = Brushes.Red;
        f.ToolTip = new ToolTip() { Content = s };
        }
      }
    void cb_Click( object sender, RoutedEventArgs e )
      {
      if ( OnChange != null )
        OnChange( this, getValue1() );
      }
    /// <summary> Есть несохранённые изменения. </summary>
    public Boolean isNonsaved
      {
      get
        {
        return tbStar.Visibility == Visibility.Visible;
        }
      }
    public void hideStar()
      {
      tbStar.Visibility = Visibility.Hidden;
      }
    void t_TextChanged( object sender, TextChangedEventArgs e )
      {
      // Set before OnChange runs, so a listener already sees isNonsaved as true; text written by
      // setValue1, settext and addText also lands here.
      tbStar.Visibility = Visibility.Visible;
      if ( OnChange != null )
        OnChange( this, getValue1() );
      }

    /// <summary> Возвращает значение. </summary>
    public object getValue1()
      {
      // An int property returns null here when its text is not a number.
      if ( pi.PropertyType == typeof( bool ) )
        return ( f as CheckBox ).IsChecked == true;
      else if ( pi.PropertyType == typeof( string ) )
        return ( f as TextBox ).Text;
      else if ( pi.PropertyType == typeof( int ) )
        {
        int n;
        // For example, the text "12" returns a boxed 12.
        if ( int.TryParse( ( f as TextBox ).Text, out n ) )
          return n;
        }
      return null;
      }
    public void setBool( Boolean s )
      {
      if ( pi.PropertyType == typeof( bool ) )
        ( f as CheckBox ).IsChecked = s;
      }
    public void settext( string s )
      {
      if ( pi.PropertyType == typeof( string ) )
        ( f as TextBox ).Text = s;
      }
    /// <summary> Значение объекта o задается полю. </summary>
    public void setValue1( object o )
      {
      // Cleared first so that a null property value leaves an empty box rather than the previous
      // object's text; bool and int fields keep their old state on null.
      if ( pi.PropertyType == typeof( string ) )
        ( f as TextBox ).Text = "";

      Type t = o.GetType();
      // o must be an instance of the property's declaring type, or reflection throws.
      var v = pi.GetValue( o, null );
      if ( v == null )
        return;
      if ( pi.PropertyType == typeof( bool ) )
        {
        ( f as CheckBox ).IsChecked = (Boolean)v;
        }
      else if ( pi.PropertyType == typeof( string ) || pi.PropertyType == typeof( int ) )
        {
        ( f as TextBox ).Text = v.ToString();
        ( f as TextBox ).Foreground = Brushes.Black;

        // Every field except the one named "restr" mirrors its value in a tooltip.
        if ( Name1 != "restr" )
          ( f as TextBox ).ToolTip = v.ToString();
        }
      }

    public bool IsMatch( PropertyInfo pi1 )
      {
      // Matches on the name only, so a same-named property of another type also matches.
      return pi1.Name == pi.Name;
      }
    /// <summary> Для текстбокс вставить. </summary>
    void btnPaste_Click( object sender, RoutedEventArgs e )
      {
      // Acts only when the field is a TextBox; the whole text is replaced, then OnEnterPress is
      // raised as if Enter were pressed.
      if ( panel1.Children.Count > 0 )
        if ( panel1.Children[ 0 ] is TextBox )
          {
          ( panel1.Children[ 0 ] as TextBox ).Text = Clipboard.GetText();
          enterPress();
          }
      }
    /// <summary> Вызывает OnEnter  . </summary>
    public void enterPress()
      {
      if ( OnEnterPress != null )
        OnEnterPress();
      }
    /// <summary>  Для текстбокс скопировать. </summary>
    void btnCopy_Click( object sender, RoutedEventArgs e )
      {
      if ( panel1.Children.Count > 0 )
        if ( panel1.Children[ 0 ] is TextBox )
          {
          Clipboard.SetText( ( panel1.Children[ 0 ] as TextBox ).Text );
          }
      }
    public TextBox getTextBox()
      {
      return f as TextBox;
      }
    /// <summary> Возвращается TextBox, непригодный для проверок. </summary>
    public TextBox getElementAsTextBox()
      {
      return f as TextBox;
      }
    public FrameworkElement getElement()
      {
      return f;
      }
    public void applyText( string p )
      {
      // settext writes only for string properties, but enterPress is raised either way.
      settext( p );
      enterPress();
      }
    public string getText()
      {
      var tb = f as TextBox;
      return tb.Text;
      }
    public void addText( string p, bool passIfExists )
      {
      if ( pi.PropertyType == typeof( string ) )
        {
        var tb = f as TextBox;
        // Skips only when passIfExists is set and p already occurs as a substring, so "ab" counts
        // as present in "abc".
        if ( tb.Text.Contains( p ) & passIfExists )
          return;
        string s;
        // For example, an empty box plus "x" gives "x", and "a" plus "x" gives "a x".
        if ( string.IsNullOrWhiteSpace( tb.Text ) )
          s = p;
        else
          s = " " + p;
        // Appending fires TextChanged, so the star and OnChange come before OnEnterPress.
        tb.Text += s;
        enterPress();
        }
      }
    /// <summary>  Добавление дополнительных элементов вроде кнопок. </summary>
    public void addElems( FrameworkElement fe )
      {
      gridAdd.Children.Add( fe );
      }
    /// <summary> список добавленных элементов </summary>
    public List<FrameworkElement> getExtraElements()
      {
      List<FrameworkElement> l = new List<FrameworkElement>();
      // Returned in the order the elements were added by addElems.
      foreach ( var v in gridAdd.Children )
        l.Add( v as FrameworkElement );
      return l;
      }
    public void addDescription( string p )
      {
      tbDescr.Text = p;
      tbDescr.Visibility = Visibility.Visible;
      }
    }
  }
