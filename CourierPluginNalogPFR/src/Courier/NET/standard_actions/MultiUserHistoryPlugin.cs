using MelveLin.engine;
using Courier.NET.engine;

namespace Courier.NET.standard_actions
{	
    /// <summary>
    /// История работа с локальной базой
    /// "Пуск" -> Мои документы" -> "История локальной работы с базой"
    /// </summary>
    [PluginAttribute]
    public class MultiUserHistoryPlugin : IActionPlugin
    {
        /// <summary>
        /// The cast yields null for a non-Courier engine.
        /// </summary>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }

        public bool execute(CourierEngine engine, string parameter)
        {
            engine.getGUI().showOrgHistoryForm();
            // Returns false, unlike the other page actions, after opening the history form.
            return false;
        }
    }
}
