using System;
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Кнопки OK и Отмена внизу диалога. OK вызывает OnOkClick (DialogResult ставит обработчик), Отмена закрывает окно.
    /// </summary>
    public class PanelOkCancel : StackPanel
    {
        Button btnOk = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
        Button btnCancel = new Button { Content = "Отмена", Width = 80, Margin = new Thickness(5), IsCancel = true };

        public event Action<object> OnOkClick;

        public PanelOkCancel()
        {
            Orientation = Orientation.Horizontal;
            HorizontalAlignment = HorizontalAlignment.Right;
            Children.Add(btnOk);
            Children.Add(btnCancel);
            btnOk.Click += (s, e) => { if (OnOkClick != null) OnOkClick(this); };
        }

        public bool OkButtonEnable
        {
            get { return btnOk.IsEnabled; }
            set { btnOk.IsEnabled = value; }
        }

        public void hideButtonCancel()
        {
            btnCancel.Visibility = Visibility.Collapsed;
        }
    }
}
