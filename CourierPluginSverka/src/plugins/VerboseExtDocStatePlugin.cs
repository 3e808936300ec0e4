/*
 * Column plugin that shows a document's external state as a Russian label. It adds external-state
 * labels to the dictionary shared with VerboseDocStatePlugin. initExtStates is guarded by
 * initializedExt and is also called lazily by the static helpers, so they work even when init has
 * not run. An optional ref/extStates.txt is read over the combined dictionary.
 */
using System;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierNETLib;
using System.IO;

namespace CourierPluginSverka.plugins
{
    [ColumnPluginAttribute()]
    public class VerboseExtDocStatePlugin : VerboseDocStatePlugin
    {
        protected static bool initializedExt = false;
        public override void init()
        {
            // Base labels, and any ref/states.txt overrides, are loaded before the external-state
            // keys are added on top.
            if (!initialized)
                base.init();
            if (initializedExt) return;

            initExtStates();
        }

        public static void initExtStates()
        {
            // A second call would otherwise repeat the Add calls and throw on the duplicate keys.
            if (initializedExt) return;
            initializedExt = true;
            states.Add("ACCEPTED", "Приглашение принято");
            states.Add("CONFIRMED", "Подтверждение отправки");
            states.Add("DELIVERED", "Подтверждение доставки");
            states.Add("ANSWER", "Имеется ответ");
            states.Add("EOD_ERROR", "Отвергнут контрагентом (ошибка)");
            states.Add("EOD_OK", "СВЕРКА ПРОЙДЕНА УСПЕШНО");
            states.Add("EOD_UU", "ОБНАРУЖЕНЫ РАСХОЖДЕНИЯ");
            states.Add("VYPISKA_RCVD", "Получена выписка");
            states.Add("ERROR", "Критическая ошибка");
            states.Add("REJECTED", "ПРИГЛАШЕНИЕ ОТВЕРГНУТО");
            states.Add("UNREAD", "Не прочитан");
            states.Add("WITHDRAW", "Отозван");
            states.Add("FINISHED", "Обработка завершена");
            states.Add("CANCELLED", "Отменен");
            // Keys containing a space, such as "UNREAD REJECTED", are matched literally against
            // the whole extState value.
            states.Add("UNREAD REJECTED", "Не прочитан (отвергнут автоматически)");
            states.Add("UNREAD CONFIRMED", "Не прочитан (подтвержден автоматически)");

            // readProperties receives the dictionary that already holds both base and external
            // labels.
            if (File.Exists("ref/extStates.txt"))
            {
                states = SimplePropertiesReader.readProperties("ref/extStates.txt", states);
            }

        }

        /// <summary>
        /// Uses the same fallback order as verboseState but keyed on extState, e.g.
        /// "Сверка_Книга_EOD_OK", then "Сверка_EOD_OK", then "EOD_OK"; a null extState ends in the
        /// catch and returns null.
        /// </summary>
        public static string verboseExtState(IGenericArmDocument doc)
        {
            if (!initializedExt) initExtStates();
            initializedExt = true;
            try
            {
                /* Ищем сначала по коду, потом - по типу документа и его состоянию, затем - по состоянию, иначе - просто возвращаем состояние */
                string stateValue = doc.docType + "_" + doc.Code + "_" + doc.extState;
                string retVal = "";
                if (states.TryGetValue(stateValue, out retVal))
                    return retVal;

                stateValue = doc.docType + "_" + doc.extState;
                if (states.TryGetValue(stateValue, out retVal))
                    return retVal;

                if (states.TryGetValue(doc.extState, out retVal))
                    return retVal;
                
                return doc.extState;
            }
            catch (Exception)
            {
                return doc.extState;
            }
        }

        public static string simpleVerboseExtState(string s)
        {
            if (!initializedExt) initExtStates();
            initializedExt = true;
            try
            {
                string retVal;
                if (states.TryGetValue(s, out retVal))
                    return retVal;
                return s;
            }
            catch (Exception)
            {
                return s;
            }
        }

        /// <summary>
        /// The val argument is ignored; the column shows only the external-state label.
        /// </summary>
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            return verboseExtState(doc);
        }

    }
}
