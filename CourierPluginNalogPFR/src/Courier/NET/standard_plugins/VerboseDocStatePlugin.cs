/*
 * Turns a document's state codes into display text and a colour for one column of the document
 * list. A shared static table is filled by init with built-in texts, and then, if ref/states.txt
 * exists, replaced by what SimplePropertiesReader.readProperties returns for that file and the
 * built-in table. Every lookup reads this table, so before init runs it is empty and the raw state
 * comes back. formatLine and verboseState try keys from the most specific to the least, and
 * getCellData pairs the text with a colour.
 */
using MelveLin.engine;
using Courier.NET.engine;
using MelveLin.util;
using System.Collections.Generic;
using System;
using System.Drawing;

namespace Courier.NET.standard_plugins
{
	[ColumnPluginAttribute]
	public class VerboseDocStatePlugin : AbstractColumnPlugin
	{
    /**
     * Дешифровщик формата яч.state + "_" + яч.extState входящих документов (документов к отображению в списке)
     * файл ищется с.CourierNET\ref\states.txt
     * 
     * При отсутствии - выполняется получение значений по-умолчанию
     * 
     * [состояние] = [выводимое в списке слово]
     * 
     * состояние - двухсоставное, ключи формируется так:
     * 
     * xxxxx_yyyyyy , например: EXTENDED_REPORT_DECLINED
     * 
     * xxxx - первая часть соответствует ДОКУМЕНТ::state входящего документа
     * 
     * yyyy - вторая часть соответствует кодированию из ДОКУМЕНТ::extContent входящего документа, дешифровщику предоставляется не всё содержание поля, а только первое слово из него
     * (используется для определенных типов сообщений, содержащих в себе этот код)
     * 
     * по сути формат такой: [ДОКУМЕНТ::state]_[первое слово из ДОКУМЕНТ::extContent]
     */

    protected static Dictionary<string, string> states = new Dictionary<string, string>();
    /// <summary>
    /// Set before the defaults are added so they are added once; a second run of Dictionary.Add
    /// with the same keys would throw on the duplicates.
    /// </summary>
    protected static bool initialized = false;


    /// <summary>
    /// Only these two states get their own colour; getCellData draws every other state in black.
    /// </summary>
    private static Dictionary<string, Color> stateColors = new Dictionary<string, Color>{
                        {"PROCESSING_ERROR", Color.Red},
                        {"SEND_BLOCKED", Color.Brown}
                    };
            
		
		public override void init ()
		{
			
			if (initialized) {
				return;
			}
			
			initialized = true;
			
			// состояния по умолчанию
			states.Add("ANSWERED", "Получен ответ");
			states.Add("CHECKED", "Прошел ФЛК");
			states.Add("CHECKED_NOFLK", "Импортирован, ФЛК не проводился");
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
            states.Add("SEND_BLOCKED", "ОТПРАВКА БЛОКИРОВАНА ВРУЧНУЮ");

            // The relative path resolves against the process's current directory.
            if (System.IO.File.Exists("ref/states.txt"))
            {
                states = SimplePropertiesReader.readProperties("ref/states.txt", states);

            }
			
		}

        /// <summary>
        /// Looks up a bare key. An unknown key returns the input unchanged, and so does a null key,
        /// because TryGetValue throws on null and the catch returns it.
        /// </summary>
        public static string simpleVerboseState(string s)
        {
            try
            {
                string res;
                if (states.TryGetValue(s, out res))
                {
                    return res;
                }
                return s;
            }
            catch (Exception)
            {
                return s;
            }
        }
		
		/// <summary>
		/// Tries four keys in turn. For example, with docType "D", Code "C", state "SENT" and
		/// extState "X", the keys are "D_C_SENT", "D_SENT", "SENT_X" and "SENT". If none of them
		/// matches, the raw state is returned.
		/// </summary>
		public static string verboseState(IGenericArmDocument doc)
		{

            try
            {
                string compS = doc.docType + "_" + doc.Code + "_" + doc.state;
                string res = "";

                if (states.TryGetValue(compS, out res))
                {
                    return res;
                }

                compS = doc.docType + "_" + doc.state;
                if (states.TryGetValue(compS, out res))
                {
                    return res;
                }

                compS = doc.state + "_" + doc.extState;
               
                if (states.TryGetValue(compS, out res))
                {
                    return res;
                }

                // A null state makes TryGetValue throw here, and the catch returns that null state
                // as it is.
                if (states.TryGetValue(doc.state, out res))
                {
                    return res;
                }
                return doc.state;
            }
            catch(Exception)
            {
                return doc.state;
            }
		}

        /// <summary>
        /// The cell text comes from formatLine, while dbValue keeps the raw column value passed in.
        /// </summary>
        public override CourierDocListColumn.CourierDocListCell getCellData(object val, IGenericArmDocument doc)
        {
            Color color;

            if (stateColors.ContainsKey(doc.state))
                color = stateColors[doc.state];
            else
                color = Color.Black;

            return new CourierDocListColumn.CourierDocListCell(formatLine(val, doc)) { dbValue = val, ForeColor = color };
        }	

        public override string formatLine(object val, IGenericArmDocument doc)
        {
            // A non-blank extState puts the state_extState key ahead of the docType-based keys
            // that verboseState checks first. A blank extState goes straight to verboseState.
            if (!string.IsNullOrWhiteSpace(doc.extState))
            {
                string extStateName = doc.state + "_" + doc.extState;
                if (states.ContainsKey(extStateName))
                    return states[extStateName];
            }
           
            return verboseState(doc);
        }
	}
}
