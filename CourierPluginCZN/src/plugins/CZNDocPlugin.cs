/*
 * Sets up the base plugin for CZN letters. It builds the document type from the shared prefix,
 * switches format checking off, and maps the incoming variant (the type plus "_IN") to this same
 * plugin.
 */
using System.Collections.Generic;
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
    /// Плагин для документов типа запрос.
    /// </summary>
    [CourierDocPlugin]
    public class CZNDocPlugin : DefaultDocumentPlugin
    {

        /// <summary>
        /// Shared prefix that every CZN plugin here puts in front of its docType string.
        /// </summary>
        public static string CZN_TYPE_PREFIX = "ЦЗН";

        /// <summary>
        /// Инициализирует общие параметры плагина.
        /// </summary>
        protected override void init()
        {
            this.docType = CZN_TYPE_PREFIX + @"_письмо";
            isFormatCheckApplicable = false;
        }

        public override List<string> getPluginAliasTypes()
        {
            List<string> ss = new List<string>();
            ss.Add(this.docType + "_IN");

            return ss;
        }

    }
}
