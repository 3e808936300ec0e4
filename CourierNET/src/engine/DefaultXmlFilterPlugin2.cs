using System.Windows.Forms;
using System.Xml;
using Courier.NET.GUI;

using MelveLin.util;

namespace Courier.NET.engine
{
    /// <summary>
    /// Дефолтный фильтр 2 - фильтрация по названиям тегов.
    /// Основан на плагинах для бюджетных документов - т.к. у документов есть чем 
    /// руководствоваться по поводу вырезания тегов. 
    /// </summary>
    public class DefaultXmlFilterPlugin2 : GenericDocPlugin, IXMLFilterPlugin2
    {
        // Тег, который фильтруется плагином - нужно, чтобы отличать его от других тегов (у которых
        // subtagFilterProcedure=true) 
        public string filterableTagName = "";
        // Общий для всего рабочего класса объект - подавляем тем самым создание контейнеров
        // для данных на каждый вызов filterContent(). Вызов filterContent происходит на каждый
        // тег (пникайтесь).
        // Это, наверное, не особо хорошо для всяких там многопоточных конструкций, но этот класс видимо 
        // и так не будет работать в многопоточной среде
        protected XmlDocument work = new XmlDocument() { XmlResolver = null };

        /// <summary>
        /// Для DefaultXmlFilterPlugin2 возвращет true при совпадении tagName c filterableTagName
        /// </summary>
        public bool isTagFilterable(string tagName)
        {
            // The names must match exactly, including case; with the default empty name only an
            // empty tag name matches.
            return tagName == filterableTagName;
        }

        protected virtual bool preFilter(string outerXml)
        {
            return true;
        }
        /// <summary>
        /// Фильтрация по тегу. 
        /// </summary>
        /// <param name="parentNode">Родительский нод, в котором "спрятан" тот, который экспортируем</param>
        /// <param name="outerXml">Экспортируемый нод (с его содержимым) в виде строки</param>
        /// <returns></returns>
        public XmlNode appendIfTagNeeded(XmlNode parentNode, string outerXml)
        {
            if (!preFilter(outerXml)) return null;
            // The shared document is loaded again on every call, so results from a previous call
            // are overwritten and calls must not overlap.
            work.LoadXml(outerXml); // выполняем парсинг
            // The returned node is a copy placed under parentNode, so it does not depend on the
            // shared work document being reused.
            if (!isTagNeeded(work.DocumentElement)) // дефолтная реализация - всегда true 
                return null;
            // Копируем в parentNode
            return XmlUtil.CopyNode(work.DocumentElement, work.DocumentElement.Name,parentNode);
        }

        /// <summary>
        /// Условия для фильтра - boolean-метод, распознающий при каком-то условии необходимость помещения тега
        /// в исходящий документ.
        /// </summary>
        /// <param name="node">Фильтруемый нод вообще</param>
        /// <returns></returns>
        public bool isTagNeeded(XmlNode node)
        {
            // This always returns true, so appendIfTagNeeded filters only through preFilter.
            return true;
        }

        /// <summary>
        /// Реализация плагина по умолчанию всегда возвращает true - при парсинге 
        /// интересующих нод происходит проверка module.isTagFilterable(node.Name).
        /// Если эта проверка возвращает true, то проверка деталей вызовом module.filterContent,
        /// иначе - без вопросов экспорт из такого тега в местоназначение   
        /// </summary>
        public bool isTagFilterable(XmlNode node)
        {
            // This overload always returns false, while the string overload compares against
            // filterableTagName.
            return false;
        }

        /// <summary>
        /// Фильтрованный документ показывать юзеру? По умолчанию у нас документ уходит
        /// только вовне не показывая его пользователю.
        /// </summary>
        /// <returns></returns>
        public bool showFilterForm()
        {
            return false;
        }


    }
}
