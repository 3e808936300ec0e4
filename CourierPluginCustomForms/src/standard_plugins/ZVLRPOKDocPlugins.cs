using Courier.NET.engine;
using CourierPluginNalogPFR.standard_plugins.nalog534.ut229;

namespace CourierPluginCustomForms.standard_plugins
{
    /// <summary>
    /// Создание заявления о ввозе товаров (тип TCZAYAV534, как его называют форма form1110017_508 и команда импорта
    /// "IMPORTNP TCZAYAV534"): форма документа, получатель - НО из формы, транспортный файл ON_ZVLRPOK_ по генератору формы.
    /// </summary>
    [CourierDocPlugin]
    public class CreateZVLRPOKDocPlugin : CreateUT229DocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = "TCZAYAV534";
        }
    }

    /// <summary>Редактирование заявления о ввозе товаров (TCZAYAV534): новый транспортный файл по форме.</summary>
    [CourierDocPlugin]
    public class EditZVLRPOKDocPlugin : EditUT229Plugin534
    {
        protected override void init()
        {
            base.init();
            docType = "TCZAYAV534";
        }
    }
}
