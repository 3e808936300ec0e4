/*
 * Subclass of PanelMul with no members of its own; its constructor only calls the base
 * constructor.
 */
using System.Windows.Controls;
using CommonWpfLib.components;
using CommonWpfLib.utils;
using WpfFormsEditor.compo.borders;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.uc;

namespace WpfFormsLib.panelmu {
	public class PanelMul2018 : PanelMul {


		public PanelMul2018() : base() {
		}

	}
}
