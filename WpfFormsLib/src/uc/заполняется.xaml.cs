using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.uc {
	/// <summary>
	/// Логика взаимодействия для заполняется.xaml
	/// </summary>
	public partial class заполняется : UserControl {
		public заполняется() {
			// Loads the companion XAML markup; without it the control stays empty.
			InitializeComponent();
		}
	}
}
