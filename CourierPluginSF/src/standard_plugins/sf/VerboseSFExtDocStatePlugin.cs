/*
 * Shows a document's external portal state as readable text by adding the portal's state codes to
 * the shared states map of VerboseDocStatePlugin. The entries are added once per process, guarded
 * by a static flag. Codes that are not in the map are shown unchanged.
 */
using System;

using Courier.NET.standard_plugins;

using MelveLin.engine;
using Courier.NET.standard_actions;

namespace CourierPluginSF.standard_plugins.sf {
    [ColumnPlugin]
    public class VerboseSFExtDocStatePlugin : VerboseDocStatePlugin {

        /// <summary>
        /// Static, so it is shared by every instance and by the static methods; it keeps the
        /// entries below from being added twice.
        /// </summary>
        protected static bool initializedExt = false;

        public override void init() {
            // The base table is set up first, so the portal codes are added to an already
            // initialised map.
            if (!initialized)
                base.init();

            if (initializedExt)
                return;

            initExtStates();
        }

        /// <summary>
        /// Can be called without an instance, as verboseExtState does, so the codes are present
        /// even before init() has run.
        /// </summary>
        public static void initExtStates() {

            if (initializedExt)
                return;
            initializedExt = true;

            states.Add("created", "Создан");
            states.Add("toSend", "Отправлен");
            states.Add("toSend_err", "Ошибка отправки");
            states.Add("delivered", "Доставлен");
            states.Add("acceptedepet", "Принят");
            states.Add("repeat", "Уточнен");
            states.Add("need_repeatrepet", "Требует уточнения");
            states.Add("need_repeatrepet_ok", "Требует уточнения (OK)");
            states.Add("processing", "Требует обработки");
            states.Add("rejected_nfd", "Отклонен");

            states.Add("received_pol", "Получен");
            states.Add("accepted_pol", "Принят");
            states.Add("need_repeat_pol", "На уточнении");
            states.Add("repeat_pol", "Уточнен");
            states.Add("processing_pol", "Требует обработки");

            states.Add("received_pol_nfd", "Получен");
            states.Add("accepted_pol_nfd", "Принят");
            states.Add("rejected_pol_nfd", "Отклонен");
        }

        public static String verboseExtState(string val) {
            if (!initializedExt)
                initExtStates();
            initializedExt = true;
            try {
                // A code that is not in the map throws, and the catch returns the raw code; for
                // example "unknown_x" is shown as "unknown_x".
                return states[val];
            } catch (Exception) {
                return val;
            }
        }

        /// <summary>
        /// Shows the document's extState, not the value passed in as val.
        /// </summary>
        public override string formatLine(Object val, IGenericArmDocument doc) {
            return verboseExtState(doc.extState);
        }
    }
}
