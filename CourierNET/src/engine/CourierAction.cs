using System;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET.engine
{
    /// <summary>
    /// Файл конфигурации Courier.xml, тэг Actions.
    /// </summary>
    public class CourierAction : GenericArmAction
    {
        /// <summary>
        /// Возвращает TRUE для действий, которые должны всегда быть видны GUI приложения
        /// Остальные действия видны только с разрешения или запрета от диспетчера сервисов
        /// </summary>
        protected override bool isActionPubliclyAvailableByDesign()
        {
            // Case-sensitive exact tag names. Any tag not listed here is shown only when the
            // service dispatcher permits it.
            if (actionTagName.Equals("HELP")) return true;
            if (actionTagName.Equals("FIND")) return true;
            if (actionTagName.Equals("RELOGIN")) return true;
            if (actionTagName.Equals("COMMON_HISTORY")) return true;
            if (actionTagName.Equals("USERS")) return true;
            if (actionTagName.Equals("ABONENTS_INFO")) return true;
            if (actionTagName.Equals("QUICK_REPORT")) return true;
            if (actionTagName.Equals("SYSINFO")) return true;
            if (actionTagName.Equals("APP_SETTINGS")) return true;
            if (actionTagName.Equals("UTILS")) return true;
            if (actionTagName.Equals("REPORTS")) return true;
            if (actionTagName.Equals("RUN_UTIL")) return true;
            return false;
        }           
        
        public CourierAction()
        {
        }

        /// <summary>
        /// The tag name, title and both flags are handed to the base action unchanged.
        /// </summary>
        public CourierAction(string actionTagName, string actionTitle, bool enabled, bool advertised) : base(actionTagName, actionTitle, enabled, advertised)
        {
        }

        /// <summary>
        /// Данный конструктор - обычно используется для создания действий, его можно не использовать
        /// </summary>
        public CourierAction(GenericArmActions actionList)
        {
            // Only links the action to its owning list; no tag name or title is set here.
            this.actionList = actionList;
        }        
    }
}
