/*
 * Reuses the base local-page plugin, supplying only the page file name whatsnew.htm to show.
 */
using Courier.NET.engine;
using Courier.NET.GUI;
using MelveLin.engine;
using CourierPluginStandard.standard_actions;

namespace CourierPluginNalogPFR.standard_actions
{
	[PluginAttribute]
	public class WhatsNewPagePlugin : ShowLocalPagePlugin
	{
		protected override string getPageName()
		{
			return "whatsnew.htm";
		}
	}
}
