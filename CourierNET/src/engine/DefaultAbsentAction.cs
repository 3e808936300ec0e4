/*
 * This action is never publicly available and never available in the current mode; run on a
 * document, it warns that no loaded plugin provides the action and returns false.
 */
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.GUI;

namespace Courier.NET.engine {
	public class DefaultAbsentAction : CourierAction {

		protected override bool isActionPubliclyAvailableByDesign() {
			return false;
		}

		public override bool isAvailableInCurrentMode() {
			return false;
		}

		protected override bool executeDocAction(IGenericArmDocument doc, string parameter, int totalCnt) {
			CourierGUI.Instance.showWarningMessage("Данное действие не может быть выполнено по причине отсутствия в имеющихся плагинах!");
			return false;
		}
	}
}
