/*
 * Runs the engine's signature check on the currently selected document as a plugin action.
 */
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.engine;
using Courier;
using System.Windows.Forms;

namespace CourierPluginNalogPFR.standard_actions
{
    [Plugin]
    public class CheckSignaturesPlugin : IActionPlugin
    {
        /// <summary>
        /// Выполнение
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }
        /// <summary>
        /// Leaves all checking and any reporting to the engine and returns true regardless, so the
        /// result says nothing about whether the signatures were valid.
        /// </summary>
        public bool execute(CourierEngine engine, string parameter)
        {
            engine.checkCurrentDocSignatures();
            return true;
        }
    }
}
