using MelveLin.engine;
using Courier.NET.engine;

namespace Courier.NET.engine
{
	/// <summary>
	/// Модификация GUI в соответствии с профилем организации (список документов, меню, панель инструментов и т.п.)
	/// </summary>
	[PluginAttribute]
	public class DefaultTweakGUIAction : IActionPlugin
	{
		/// <summary>
		/// Hook left without effect; execute always reports success.
		/// </summary>
		public DefaultTweakGUIAction() { }
		
		public bool execute (GenericArmEngine engine, string parameter)
		{
			return true;
		}
	}
}
