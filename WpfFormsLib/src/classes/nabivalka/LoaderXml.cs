using CommonLib;

namespace WpfFormsLib.classes.nabivalka {
	/// <summary>
	/// выбор файла для загрузки справочника (загрузка не реализована)
	/// </summary>
	public abstract class LoaderXml {
		/// <summary>
		/// Only shows the file dialog; its result is not used and nothing is loaded.
		/// </summary>
		public void run() {
			Microsoft.Win32.OpenFileDialog f = new Microsoft.Win32.OpenFileDialog();
			f.Title = "Загрузка для " + GetType().Name;
			f.ShowDialog();
		}


		protected void load() {
		}



	}
}
