/*
 * User control that places its XAML child content into the inner surfaceContent presenter and
 * raises OnOkButtPress when its button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CommonWpfLib.components
{
    /// <summary>
    /// Логика взаимодействия для WindowSurface.xaml
    /// </summary>
    [ContentProperty("SurfaceContent")]
    public partial class WindowSurface : UserControl
    {
        public WindowSurface()
        {
            InitializeComponent();
        }

        public Object SurfaceContent
        {
            get { return surfaceContent.Content; }
            set { surfaceContent.Content = value; }
        }
        /*************************************
      * 1 Вызывает событие нажатия кнопки ОК
      * 
      **************************************/
        public event Action OnOkButtPress;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The event is raised only when at least one handler is subscribed; with none, the
            // click does nothing.
            if (OnOkButtPress != null) OnOkButtPress();
        }

    }
}
