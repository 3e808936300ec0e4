/*
 * Turns extended document-state codes into readable names and text colours for a document list
 * column. The static states dictionary inherited from the base plugin is extended once with the
 * extended codes and may then be overridden from ref/extStates.txt; the initializedExt flag keeps
 * this from repeating across instances and static callers. Lookups go from the most specific
 * composite key to the bare code and fall back to the code itself, and getCellData adds a colour
 * from a separate fixed table.
 */
using System;
using System.Collections.Generic;
using Courier.NET.engine;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.standard_plugins;
using System.IO;
using System.Drawing;


namespace CourierPluginNalogPFR.standard_plugins
{
    /// <summary>
    /// Плагин - выводит в текстовом поле листа документов вместо кода подробное
    /// наименование расширенного статуса документа; наименования могут быть
    /// переопределены в файле ref/extStates.txt.
    /// </summary>
    [ColumnPlugin]
    public class VerboseExtDocStatePlugin : VerboseDocStatePlugin
    {
        //проинициализирована ли структура расширенных статусов документа 
        protected static bool initializedExt = false;

        /// <summary>
        /// инициализация
        /// </summary>
        public override void init()
        {
            // The base plugin fills the shared states dictionary first, so the extended entries
            // are added on top of it.
            if (!initialized) base.init();
            if (initializedExt) return;
            initExtStates();
        }

        /// <summary>
        /// инициализация состояний экстендед
        /// </summary>
        public static void initExtStates()
        {
            // The flag is set before the entries are added, so later calls return here and each
            // key is added only once.
            if (initializedExt) return;
            initializedExt = true;
            states.Add("ACCEPTED", "Принят получателем");
            states.Add("CONFIRMED", "Подтверждение отправки");
            states.Add("DELIVERED", "Подтверждение доставки");
            states.Add("ANSWER", "Имеется ответ");
            states.Add("ANSWER_SENT", "Ответ отправлен");
            states.Add("PENDING", "Ожидает решения пользователя");
            states.Add("EOD_ERROR", "Отвергнут ЭОД (ошибка)");
            states.Add("CANCELLED", "Отменён");
            states.Add("EOD_OK", "Принят ЭОД");
            states.Add("EOD_UU", "Требование об уточнении от ЭОД");
            states.Add("ERROR", "Критическая ошибка");
            states.Add("REJECTED", "Отвергнут получателем");
            states.Add("UNREAD", "Не прочитан");
            states.Add("WITHDRAW", "Отозван");
            states.Add("NOFLK", "Без ФЛК");
            states.Add("UNREAD REJECTED", "Не прочитан (отвергнут)");
            states.Add("UNREAD CONFIRMED", "Не прочитан (подтвержден)");
            states.Add("UNREAD PENDING", "Не прочитан (ожидает решения пользователя)");
				
            // The path is relative to the current working directory; whatever readProperties
            // returns for the current dictionary replaces states.
            if (File.Exists("ref/extStates.txt"))
            {
                states = SimplePropertiesReader.readProperties("ref/extStates.txt", states);
            }
        }

        /// <summary>
        /// словесное отображение экстендед
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string verboseExtState(IGenericArmDocument doc)
        {
            // Static callers may arrive before any init(); this path adds the extended entries but
            // does not run the base initialization.
            if (!initializedExt) initExtStates();
            initializedExt = true;
            try
            {
                String value;
                // Lookup order, for docType T, Code C, state SENT and extState ACCEPTED:
                // T_C_SENT_ACCEPTED, then T_C_ACCEPTED, then T_ACCEPTED, then ACCEPTED, and
                // finally the raw code.
                string s = doc.docType + "_" + doc.Code + "_" + doc.state + "_" + doc.extState;
                if (states.TryGetValue(s,out value)) return value;
                s = doc.docType + "_" + doc.Code + "_" + doc.extState;
                if (states.TryGetValue(s, out value)) return value;
                s = doc.docType + "_" + doc.extState;
                if (states.TryGetValue(s, out value)) return value;
                if (states.TryGetValue(doc.extState, out value)) return value;
                return doc.extState;
            }
            catch (Exception)
            {
                // Any exception during the lookups yields the raw code, so the lookup itself does
                // not throw.
                return doc.extState;
            }
        }

        // словарь раскрашивания
        static Dictionary<string, Color> extStateColors = new Dictionary<string, Color>()
        {
            {"EOD_ERROR", Color.Red },{ "ERROR", Color.Red }, 
            { "REJECTED", Color.Red }, {"WITHDRAW", Color.Brown}, {"EOD_UU", Color.Brown}
        };

        /// <summary>
        /// данные для инициализации
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override CourierDocListColumn.CourierDocListCell getCellData(Object val, IGenericArmDocument doc)
        {
            Color c;
            Color fc = Color.Black;
            // The null check is required because Dictionary lookups throw on a null key; error and
            // rejection codes turn red, WITHDRAW and EOD_UU brown, all others stay black.
            if (doc.extState != null && CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin.extStateColors.TryGetValue(doc.extState, out c)) fc = c;
            return new CourierDocListColumn.CourierDocListCell(formatLine(val, doc)) { dbValue = val, ForeColor = fc };
        }

        /// <summary>
        /// словесное отображение состояния
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string simpleVerboseExtState(string s)
        {
            // Unlike verboseExtState, only the bare code is looked up, with no doc-type or code
            // prefixes.
            if (!initializedExt) initExtStates();
            initializedExt = true;
            try
            {
                String value;
                if (states.TryGetValue(s, out value)) return value;
                return s;
            }
            catch (Exception)
            {
                return s;
            }
        }

        /// <summary>
        /// форматирование
        /// </summary>
        /// <param name="val"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            // The cell value is ignored; the text comes from the document's own fields.
            return verboseExtState(doc);
        }
    }
}
