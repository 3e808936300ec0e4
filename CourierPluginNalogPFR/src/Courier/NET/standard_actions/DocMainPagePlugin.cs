using MelveLin.engine;
using Courier.NET.engine;
using CourierPluginStandard.standard_actions;

namespace Courier.NET.standard_actions
{
	/// <summary>
	/// Страничка с приветствием "Работа с бюджетными документами"
	/// Меню "Пуск" - > "Работа с документами"
	/// </summary>	
	[PluginAttribute]
	public class DocMainPagePlugin : ShowLocalPagePlugin
	{
		
		protected override string getPageName ()
		{
			return "docsmain.htm";
		}
	}
}
