/*
 * Supplies the fixed file prefix, form version and Knd value for a default variant of the
 * generic_nbo form.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.Schema;
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using CommonWpfLib;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace WpfFormsLib.forms {
	public class generic_nbo_default : generic_nbo {

		protected override string getFilePrefix() {
			return "NO_NBO";
		}

		protected override string getVersForm() {
			return "5.01";
		}

		public override string Knd {
			get { return "1112233"; }
		}
	}
}
