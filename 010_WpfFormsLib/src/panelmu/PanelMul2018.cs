using System.Windows.Controls;
using CommonLib.utils;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using CUFormGenLib;
using CUFormGenLib.calc;
using CUFormGenLib.fake;
using CUFormGenLib.forms;
using CUFormGenLib.logs;
using CUFormGenLib.panelmu;
using WpfFormsEditor.compo.borders;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.logs;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.selects;
using WpfFormsLib.uc;

namespace WpfFormsLib.panelmu {
	public class PanelMul2018 : PanelMul {


		public PanelMul2018() : base() {
		}

	}
}
