using System;
using MelveLin.util;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;

namespace CourierNETLib.Utils {
	public static class CourierReferenceUtils {
		/// <summary>
		/// Выбор из справочника
		/// </summary>
		/// <param name="title">заголовок формы</param>
		/// <param name="referenceCategory">название категории</param>
		/// <param name="filter">условие фильтра</param>
		/// <param name="beforeChoose">позволяет произвести дополнительные действия с формой перед ее вызовом</param>
		/// <param name="clientFilter">дополнительный фильтр на стороне клиента</param>
		/// <param name="noRecordsWarningMsg"></param>
		public static CourierRefEntry selectFromReference(string title, string referenceCategory, string filter = "", Action<ReferenceForm> beforeChoose = null, Func<CourierRefEntry, bool> clientFilter = null, string noRecordsWarningMsg = "") {
			// Disposing the form when the using block ends is safe because only the selected entry
			// is returned, not the form.
			using (ReferenceForm form = new ReferenceForm()) {
				form.Engine = CourierEngine.Instance;
				form.NoRecordsWarningMsg = noRecordsWarningMsg;
				form.clientFilter = clientFilter;
				// Only the title and category are guarded: an unknown category throws here, and
				// the error is logged and rethrown as a message about references.xml.
				try {
					form.Text = title;
					form.CategoryName = referenceCategory;
				}
				catch(Exception ex){
					RennefenLogger.error("Ошибка вызова справочника по кнопке", ex);
					string addStr = "";
					throw new RegularExceptionWithMessage("Ошибка обращения к справочнику [" + referenceCategory + "]" + addStr + ":\r\n" + ex.Message + "\r\nВозможные причины - отсутствие нужной категории в файле references.xml, отсутствие выбранного ранее значения с заданным ключом.", "ERROR");
				}
				form.Filter = filter;
				// The callback runs after the filter is set, so it sees and may override the final
				// filter before the dialog opens.
				if(beforeChoose != null) {
					beforeChoose(form);
				}
				return form.showSelectSingleDialog();
			}
		}

	}
}
