using System.IO;
using System.Xml;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Обмен налогоплательщика (НП) с ФНС через портал; при генерации конфигурации утилиты мониторинга почты
    /// начинает config/AutoMailCheck.xml, к которому GenerateMailCheckConfigActionPlugin добавляет учетные записи других систем.
    /// </summary>
    [Plugin]
    public class FNSEGRNExchangeAction : FNSHttpExchangeAction
    {
        public const string AUTO_MAIL_CHECK_FILE = "config/AutoMailCheck.xml";

        public override bool execute(CourierEngine engine, string parameter)
        {
            if (parameter != "GENERATEAUTOCHECKXML")
            {
                return base.execute(engine, parameter);
            }
            checkMailConfigXml = new XmlDocument();
            checkMailConfigXml.AppendChild(checkMailConfigXml.CreateElement("AutoMailCheck"));
            bool res = base.execute(engine, parameter);
            File.WriteAllBytes(AUTO_MAIL_CHECK_FILE, XmlUtil.saveIn1251(checkMailConfigXml));
            return res;
        }
    }
}
