using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.engine;


namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Открывает папку утилит.
    /// </summary>
    [Plugin]
    public class AppUtilsPlugin : IActionPluginExt
    {
        /// <summary>
        /// Выполнение AppUtilsPlugin
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            // For an engine that is not a CourierEngine, the cast gives null and the next call
            // throws.
            return execute(engine as CourierEngine, parameter);
        }

        /// <summary>
        /// Выполняет действие, открывая папку утилит
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(CourierEngine engine, string parameter)
        {
            engine.getGUI().selectFolder("UTILS");
            return true;
        }
		
		/// <summary>
		/// Недоступно, если локальная организация - нотариат
		/// </summary>
		/// <returns></returns>
		public bool isAvailableInCurrentMode()
		{
            // The action is hidden only when the local organization type is exactly this string.
            return CourierEngine.Instance.LocalOrganization.type != "Нотариат";
		}
    }
}
