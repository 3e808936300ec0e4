/*
 * Switches the active user account through a retry loop. It asks for a login and organization,
 * then calls the engine's switchUserAccount until it succeeds. An empty login aborts with false. A
 * failed attempt either ends the program or, if the user agrees, retries. Success shows the new
 * active user and organization.
 */
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.GUI;

namespace CourierPluginNalogPFR.standard_actions
{
	[PluginAttribute]
	public class SwitchUserPlugin : IActionPlugin
	{
		#region IActionPlugin Members

		public bool execute(GenericArmEngine engine, string parameter)
		{
			return execute(engine as Courier.NET.engine.CourierEngine, parameter);
		}

		public bool execute(Courier.NET.engine.CourierEngine engine, string parameter)
		{
			CourierGUI gui = GenericArmGUI.getInstance() as CourierGUI;

			// These values persist across loop passes, so only the first pass prompts for a login.
			bool authorisedNewUser = false;
			string prevuesLogin = "";
			int prevuesOrgId = 0;
			
			while (authorisedNewUser==false)
			{
				using (Courier.NET.ChooseOrgLoginForm choseOrgLoginForm = new Courier.NET.ChooseOrgLoginForm())
				{
					// Later passes reuse the first login, so a retry repeats the same choice.
					string loginToUse = string.IsNullOrEmpty( prevuesLogin ) ? choseOrgLoginForm.chooseLogin():prevuesLogin ;
					if (string.IsNullOrEmpty( loginToUse)==true) return false;

					prevuesLogin = loginToUse;
					if( prevuesOrgId==0) prevuesOrgId = choseOrgLoginForm.choosenAbnId;
					
					// The login is passed by ref, so the engine may change it, but prevuesLogin
					// keeps the value chosen before the call.
					authorisedNewUser = engine.switchUserAccount(ref loginToUse, prevuesOrgId);

					// If no user was logged in before, a failure exits at once; otherwise
					// declining the warning exits.
					if (authorisedNewUser==false)
					{
						//Если не было авторизованного пользователя, то вообще завершаем крахом
						if (engine.User==null || gui.showWarningDlg(
							"Вам не удалось авторизоваться под другой учетной записью.\r\nПопробовать еще раз (отказ приведет к выходу из программы)?",null	)==false)
						{
							MelveLin.util.RennefenLogger.fatal("Аварийный выход!");
							//выходим острыми роликами
							CourierGUI.isFatalErrorShutDown = true;
							Application.Exit();
							return false;
						}
					}
				}

			}

			//Сообщаем о прохождении авторизации 
			engine.getGUI().showMessage("Активный пользователь: [" + engine.User.login + "] " + engine.User.name + "\r\n"
				+ "Активная организация: " + engine.LocalOrganization.code + " " + engine.LocalOrganization.Name,"Смена учетной записи",null);

			return true;
		}

		#endregion
	}
}
