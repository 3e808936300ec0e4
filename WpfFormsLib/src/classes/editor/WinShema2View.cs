using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.components;
using WpfFormsLib.classes.editor.shema;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Picks an attribute of the schema for the selected field: the schema's attributes in a list
    /// with a filter, the one matching the field's path selected first. The choice either sets the
    /// field's restrictions or, with the box checked, is kept as an alias of the field's path.
    /// </summary>
    public class WinShema2View : Window
    {
        List<AtrInfo> list;
        TextBox tbFilter = new TextBox();
        ListBox lb = new ListBox { Height = 400 };
        CheckBox cbAlias = new CheckBox { Content = "Сохранить как алиас пути текущего поля" };

        public AtrInfo atrInfo { get; private set; }
        public bool IsSettingToCurrFake { get { return cbAlias.IsChecked == true; } }

        public WinShema2View(List<AtrInfo> list1, string xp, ExtraProcessor extraProc, string shemaPath)
        {
            list = list1;
            Title = "Схема: " + shemaPath;
            Width = 700; SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var stack = new StackPanel { Margin = new Thickness(5) };
            stack.Children.Add(new TextBlock { Text = "Поле: " + xp });
            stack.Children.Add(tbFilter);
            stack.Children.Add(lb);
            stack.Children.Add(cbAlias);
            var ok = new PanelOkCancel();
            ok.OnOkClick += o => { atrInfo = lb.SelectedItem as AtrInfo; DialogResult = true; };
            stack.Children.Add(ok);
            Content = stack;
            tbFilter.TextChanged += (s, e) => fill();
            fill();
            lb.SelectedItem = list.FirstOrDefault(a => xp != null && a.path != null && a.path.EndsWith(xp));
        }

        public void setFilter(string f)
        {
            tbFilter.Text = f ?? "";
        }

        public string getFilter()
        {
            return tbFilter.Text;
        }

        void fill()
        {
            string f = tbFilter.Text.Trim();
            lb.ItemsSource = list.Where(a => f == "" || (a.path ?? "").Contains(f) || (a.name ?? "").Contains(f)).ToList();
        }

        /// <summary>
        /// An attribute is required by use="required", an element unless minOccurs="0".
        /// </summary>
        public static bool isRequired(AtrInfo a)
        {
            var n = a.NodeAtrib;
            if (n.LocalName == "attribute") return n.Attributes["use"]?.Value == "required";
            return n.Attributes["minOccurs"]?.Value != "0";
        }
    }
}
