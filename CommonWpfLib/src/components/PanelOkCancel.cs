/*
 * A bottom bar for dialogs with OK and Cancel docked right and optional extra elements docked
 * left. OK only raises OnOkClick with the panel as argument, so the window stays open unless a
 * handler closes it or sets DialogResult; Cancel relies on WPF's IsCancel behaviour.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Кнопки OK и Отмена внизу диалога. OK вызывает OnOkClick (DialogResult ставит обработчик), Отмена закрывает окно.
    /// </summary>
    public class PanelOkCancel : DockPanel
    {
        StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
        Button btnOk = new Button { Content = "OK", Width = 80, Margin = new Thickness(5), IsDefault = true };
        Button btnCancel = new Button { Content = "Отмена", Width = 80, Margin = new Thickness(5), IsCancel = true };

        public event Action<object> OnOkClick;

        public PanelOkCancel()
        {
            // Without this the button panel, as the last child, would stretch over all the free
            // space.
            LastChildFill = false;
            SetDock(buttons, Dock.Right);
            buttons.Children.Add(btnOk);
            buttons.Children.Add(btnCancel);
            Children.Add(buttons);
            btnOk.Click += (s, e) => { if (OnOkClick != null) OnOkClick(this); };
        }

        public bool OkButtonEnable
        {
            get { return btnOk.IsEnabled; }
            set { btnOk.IsEnabled = value; }
        }

        /// <summary>
        /// Дополнительный элемент слева от кнопок.
        /// </summary>
        public void addElementLeft(UIElement e)
        {
            SetDock(e, Dock.Left);
            // Inserting at index 0 places the element before the button panel in docking order.
            Children.Insert(0, e);
        }

        public void hideButtonCancel()
        {
            btnCancel.Visibility = Visibility.Collapsed;
        }
    }
}
