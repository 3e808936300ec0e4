/*
 * Maps document state codes to display text for list columns. Both plugins use one static
 * dictionary, because the derived class adds its extended codes to the base class's field. A flag
 * guards each group of entries, since Dictionary.Add throws on a repeated key. Unknown codes are
 * shown unchanged.
 */
using System;
using System.Collections.Generic;
using MelveLin.engine;

namespace Courier.NET.engine
{
    /// <summary>
    /// Формат отображения состояний документа
    /// </summary>
    [ColumnPlugin]
    public class GenericVerboseDocStatePlugin : AbstractColumnPlugin
    {
        protected static Dictionary<string,string> states = new Dictionary<string, string>();
        protected static volatile bool initialized = false;
        public override void init()
        {
            if (initialized) return;
            // The flag is set before the entries are added, so a repeated init call returns at
            // once instead of adding duplicates.
            initialized = true;
            states.Add("ANSWERED", "Получен ответ" );
            states.Add("CHECKED", "Прошел ФЛК" );
            states.Add("CRYPTED", "Подготовлен к отправке" );
            states.Add("DELETED", "Удален" );
            states.Add("DRAFT", "Черновик (не прошел ФЛК)" );
            states.Add("PROCESSED", "Обработан" );
            states.Add("RECEIVED", "Получен" );
            states.Add("SENT", "Отправлен" );
            states.Add("SIGNED", "Подписан" );
            states.Add("SIGNING", "Зафиксирован (частично подписан)" );
            states.Add("PROCESSING_ERROR", "ОШИБКА ОБРАБОТКИ" );
        }
        public static string verboseState(string val)
        {
            try
            {
                string result = null;
                // An unknown code falls back to the raw value. A null code makes TryGetValue
                // throw, and the catch block then returns that null.
                if (!states.TryGetValue(val, out result))
                    result = val;

                return result;
            }
            catch (Exception)
            {
                return val;
            }
        }
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            return verboseState( doc.state );
        }
    }

    /// <summary>
    /// Формат отображения состояний документа
    /// </summary>
    [ColumnPlugin]
    public class GenericVerboseExtDocStatePlugin : GenericVerboseDocStatePlugin
    {
        protected static volatile bool initializedExt = false;
        public override void init()
        {            
            // Base codes are loaded first, then the extended ones, all into the same shared
            // dictionary.
            if (!initialized) base.init();

            if (initializedExt) return;
            initExtStates();
        } 
        public static void initExtStates( )
        {
            if (initializedExt ) return;
            initializedExt = true;

            states.Add("ACCEPTED", "Принят получателем" );
            states.Add("CONFIRMED", "Подтверждение отправки" );
            states.Add("DELIVERED", "Подтверждение доставки" );
            states.Add("EOD_ERROR", "Отвергнут Получателем (ошибка)" );
            states.Add("EOD_OK", "Принят Получателем" );
            states.Add("EOD_UU", "Требование об уточнении от ЭОД" );
            states.Add("ERROR", "Критическая ошибка" );
            states.Add("REJECTED", "Отвергнут получателем" );
            states.Add("UNREAD", "Не прочитан" );
            states.Add("UNREAD REJECTED", "Не прочитан (отвергнут автоматически)" );
            states.Add("UNREAD CONFIRMED", "Не прочитан (подтвержден автоматически)" );
            states.Add("WITHDRAW", "Отозван" );           
        }

        public static string verboseExtState(string val)
        {
            // Loads only the extended codes; base codes resolve here only if the base plugin's
            // init ran earlier.
            if (!initializedExt ) initExtStates();            
            initializedExt = true;

            try
            {
                // The indexer throws KeyNotFoundException for an unknown code and
                // ArgumentNullException for null; the catch block returns the input unchanged.
                return states[val];
            }
            catch (Exception)
            {
                return val;
            }
        }

        public override string formatLine(object val, IGenericArmDocument doc)
        {
            return verboseExtState(doc.extState);
        }
    }
}
