using System.Windows;

namespace ValmeVex
{
    /// <summary>
    /// Начало программы: открывает главное окно WindowRennefen.xaml.
    /// </summary>
    public partial class App : Application
    {
    }
}
