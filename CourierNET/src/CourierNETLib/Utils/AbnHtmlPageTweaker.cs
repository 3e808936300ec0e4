using System.Text;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierNETLib.Utils
{
    /// <summary>
    /// Подставляет в html-страницу сведения об организации: ###orgname###, ###inn### и ###code### (код),
    /// ###codeField### (название поля кода по типу абонента), ###extraFieldName###/###extraField###
    /// (первое доп. поле типа и его значение, если оно есть) - как их заполняют страницы ShowLocalPagePlugin.
    /// </summary>
    public static class AbnHtmlPageTweaker
    {
        public static string tweakPage(string html, CourierAbonent abn)
        {
            if (abn == null)
                return html;
            StringBuilder sb = new StringBuilder(html);
            sb.Replace("###orgname###", abn.Name.filterHTML());
            sb.Replace("###inn###", abn.code.filterHTML());
            sb.Replace("###code###", abn.code.filterHTML());
            if (html.Contains("###codeField###") || html.Contains("###extraField"))
            {
                AbnTypeReference atr = new AbnTypeReference(abn.type);
                sb.Replace("###codeField###", atr.codeFieldName.filterHTML());
                string extraText = string.IsNullOrEmpty(atr.extraColumns[0].colXPath) ? "" : abn.getExtProperty(atr.extraColumns[0].colXPath);
                sb.Replace("###extraFieldName###", string.IsNullOrEmpty(extraText) ? "" : (atr.extraColumns[0].colName + ":").filterHTML());
                sb.Replace("###extraField###", extraText.filterHTML());
            }
            return sb.ToString();
        }
    }
}
