using System.Windows.Forms;
using Courier.NET.VisualComponents;
using Courier.NET;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// The 5.07 customs application: of it only its designer part exists (form1110017_507.cs, out of the build). Built
    /// here as far as the 5.07 user controls that the 5.08 form declares (uc_1110017_507_sv_contr_pr,
    /// uc_1110017_507_sv_plat_doc) reach into it; abstract, so the plugin manager does not register it as a form.
    /// </summary>
    public abstract partial class form1110017_507 : CourierExtDocForm
    {
        public CourierDatePicker docDateDP;

        public static bool columnHeaderTextCompare(CourierGridView cgv, DataGridViewCellValidatingEventArgs e, string text)
        {
            return form1110017_508.columnHeaderTextCompare(cgv, e, text);
        }

        public string checkRegionRef(CourierCheckBox cb, ReferencePicker picker, string err = null)
        {
            if (cb.Checked && picker.getValue() != form1110017_508.COUNTRY_CODE_398)
                return err ?? "Признак Байконура может быть выставлен только для кода 398";
            return "";
        }

		#region Классификаторы
		/// <summary>
		/// The codes are three-digit strings with leading zeros, so compare them as text. Readonly
		/// fixes only the array reference, so callers must not change its elements.
		/// </summary>
		public static readonly string[] COUNTRY_CODES_SNG = { "643", "112", "398", "051", "417" }; // Коды стран СНГ
        #endregion
    }
}
