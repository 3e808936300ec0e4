using System;
using Courier.NET.GUI;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.engine;


namespace CourierPluginNalogPFR.standard_actions
{
    /// <summary>
    /// Помечает как архивные документы старше заданного числа дней.
    /// </summary>
    [Plugin]
    public class AutoArchiveAction : IActionPlugin 
    {
        /// <summary>
        /// Выполнение AutoArchiveAction
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool execute(GenericArmEngine engine, string parameter)
        {
            return execute(engine as CourierEngine, parameter);
        }
		
		/// <summary>
		/// Выполняет действие, после подтверждения помечая старые документы как архивные
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="parameter">число дней</param>
		/// <returns></returns>
		public bool execute(CourierEngine engine, string parameter)
		{
		    // The parameter must be an integer number of days; a non-numeric value throws before
		    // any dialog is shown.
		    int days = int.Parse(parameter.Trim());
		    if (engine.getGUI().showWarningDlg("Пометить как архивные все документы старше " + days.ToString() + " дней?\r\n"
		                            + "Документ, помеченный как архивный, не будет виден в основных папках и отчетах!"))
		    {
		        // The update touches only documents not yet archived, so the returned count covers
		        // only newly archived ones. The day count is passed as a parameter and subtracted
		        // from the database's current date.
		        int n = DBHelper.execute("UPDATE DOCS SET DOC_ARCHIVED=" + engine.dbAdapter.SQLTRUE + " WHERE DOC_CREATE_DATE<("
		                                       + engine.dbAdapter.SQLDATE + " - @param1) AND DOC_ARCHIVED=0", days);
                GenericArmGUI.getInstance().showMessage("Перенесено в архив " + TextUtils.verboseDocNum(n));
                // The list is refreshed so that the newly archived documents drop out of the main
                // folders.
                GenericArmGUI.getInstance().refreshDocList1();
		        return true;
		    }
		    return false;
		}
    }
}
