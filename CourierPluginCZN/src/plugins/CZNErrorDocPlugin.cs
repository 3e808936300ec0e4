/*
 * Handles incoming package-processing error notices. It sets its own type and code in place of the
 * parent's, turns off the CHECK_SIGNATURES action, and leaves every other action to the base
 * plugin.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using System.Windows.Forms;
using Courier.NET.GUI;
using MelveLin.GUI;
using MelveLin.util;
using CourierPluginCZN.util;

namespace CourierPluginCZN.plugins
{
    /// <summary>
    /// Плагин для документов типа "ОшибкаОбработкиПакета".
    /// </summary>
    [CourierDocPlugin]
    public class CZNErrorDocPlugin : CZNDocPlugin
    {

        /// <summary>
        /// Инициализирует общие параметры плагина.
        /// </summary>
        protected override void init()
        {
			this.docType = CZN_TYPE_PREFIX + @"_ОшибкаОбработкиПакета_IN";
			this.code = @"уведомлениеОбОшибке";
        }

        public override bool isActionEnabled(string actionName)
        {
            if ("CHECK_SIGNATURES".Equals(actionName))
				return false;

            return base.isActionEnabled(actionName);
        }
	}
}
