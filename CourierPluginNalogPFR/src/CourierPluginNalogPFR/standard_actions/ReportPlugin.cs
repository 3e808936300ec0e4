/*
 * Report action that keeps the inherited report behavior and only supplies Courier's own parameter
 * form.
 */
#region Using directives

using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;

#endregion

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class ReportPlugin : GenericReportPlugin
    {

        /// <summary>
        /// Each call returns a new form instance.
        /// </summary>
        protected override MelveLin.engine.IReportParamsForm createReportParamsForm()
        {
            return new Courier.NET.GUI.ReportParamsForm();
        }
    }
}
