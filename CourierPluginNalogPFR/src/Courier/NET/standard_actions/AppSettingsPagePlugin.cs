/*
 * Names settings.htm as the local page to show and sets its ViPNet and CryptoPro placeholders to
 * "show" or "none", depending on whether a version of each provider could be read.
 */
using MelveLin.engine;
using Courier.NET.engine;
using CourierPluginStandard.standard_actions;

namespace Courier.NET.standard_actions
{
	/// <summary>
	/// Страничка с настройками приложения
	/// 
	/// Меню "Пуск" - > "Настройки"
	/// </summary>
	[PluginAttribute]
	public class AppSettingsPagePlugin : ShowLocalPagePlugin
	{
		protected override string getPageName ()
		{
			return "settings.htm";
		}

        protected override void addExtraInfo(System.Text.StringBuilder sb)
        {
            var cspVersion = CSPInfoUtil.getCryptoProVersionFromRegistry();
            // The registry lookup returns this "files not found" text instead of a version when
            // nothing is installed; blanking it makes the CryptoPro check below choose "none".
            if (cspVersion == "Файлы не обнаружены")
                cspVersion = "";

            var vipNetCspVersion = CSPInfoUtil.getVipNetVersion();
            sb.Replace("###showVipNetSettings###", string.IsNullOrEmpty(vipNetCspVersion) ? "none" : "show");

            sb.Replace("###showCryptoProSettings###", string.IsNullOrEmpty(cspVersion) ? "none" : "show");

        }
	}
}
