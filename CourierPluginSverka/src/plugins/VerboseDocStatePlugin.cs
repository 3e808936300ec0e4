/*
 * Column plugin that turns document state codes into Russian display labels. It uses one static
 * dictionary shared with subclasses. init fills the built-in labels once, then replaces the
 * dictionary with what SimplePropertiesReader reads from ref/states.txt when that file exists. A
 * lookup falls back from the most specific key to the plain state, and finally to the raw code
 * when no label matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierNETLib;

namespace CourierPluginSverka.plugins
{
    [ColumnPluginAttribute()]
    public class VerboseDocStatePlugin : AbstractColumnPlugin
    {
        /// <summary>
        /// Static and shared with VerboseExtDocStatePlugin, which adds its own keys to the same
        /// instance; the reference itself is replaced when a states file is read.
        /// </summary>
        protected static Dictionary<string, string> states = new Dictionary<string, string>();
        
        /// <summary>
        /// Guards the Add calls, because Dictionary.Add throws on a key that is already present if
        /// init runs a second time.
        /// </summary>
        protected static bool initialized = false;
        public override void init()
        {
            if (initialized) return;
            initialized = true;
            states.Add("ANSWERED", "Получен ответ");
            states.Add("CHECKED", "Прошел ФЛК");
            states.Add("CHECKED_NOFLK", "Импортирован (без ФЛК)");
            states.Add("CRYPTED", "Подготовлен к отправке");
            states.Add("DELETED", "Удален");
            states.Add("DRAFT", "Черновик (не прошел ФЛК)");
            states.Add("PROCESSED", "Обработан");
            states.Add("RECEIVED", "Получен");
            states.Add("SENT", "Отправлен");
            states.Add("SIGNED", "Подписан");
            states.Add("SIGNING", "Зафиксирован (частично подписан)");
            states.Add("PROCESSING_ERROR", "ОШИБКА ОБРАБОТКИ");
            states.Add("HISTORY", "Предыдущая версия");

            // A relative path, so it is resolved against the process's current directory.
            if (File.Exists("ref/states.txt"))
            {
                states = SimplePropertiesReader.readProperties("ref/states.txt", states);
            }

        }

        public static string simpleVerboseState(string s)
        {
            try
            {
                string retVal;
                // A null state makes TryGetValue throw, and the catch then returns the input
                // unchanged.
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
        /// For docType "Сверка", code "Книга" and state "SENT", the keys tried are
        /// "Сверка_Книга_SENT", then "Сверка_SENT", then "SENT", and finally the raw "SENT" is
        /// returned.
        /// </summary>
        public static string verboseState(IGenericArmDocument doc)
        {
            try
            {
                /* Ищем сначала по коду, потом - по типу документа и его состоянию, затем - по состоянию, иначе - просто возвращаем состояние */
                string stateValue = doc.docType + "_" + doc.Code + "_" + doc.state;
                string retVal = "";
                if (states.TryGetValue(stateValue, out retVal))
                    return retVal;

                stateValue = doc.docType + "_" + doc.state;
                if (states.TryGetValue(stateValue, out retVal))
                    return retVal;
                if (states.TryGetValue(doc.state, out retVal))
                    return retVal;
                return doc.state;
            }
            catch (Exception)
            {
                return doc.state;
            }
        }

        public override string formatLine(object val, IGenericArmDocument doc)
        {
            // A non-empty extState is tried first as a combined key such as "SENT_ACCEPTED"; the
            // bare extState is never looked up here.
            if (!String.IsNullOrWhiteSpace(doc.extState))
            {
                string extStateValue = doc.state + "_" + doc.extState;
                if (states.ContainsKey(extStateValue))
                    return states[extStateValue];
            }

            return verboseState(doc);
        }

    }

}
