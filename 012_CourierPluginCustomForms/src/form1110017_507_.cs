using System.Windows.Forms;
using Courier.NET.VisualComponents;
using Courier.NET;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace CourierPluginCustomForms
{
    public partial class form1110017_507 : CourierExtDocForm
    {

		#region Классификаторы
		/// <summary>
		/// The codes are three-digit strings with leading zeros, so compare them as text. Readonly
		/// fixes only the array reference, so callers must not change its elements.
		/// </summary>
		public static readonly string[] COUNTRY_CODES_SNG = { "643", "112", "398", "051", "417" }; // Коды стран СНГ
        #endregion
    }
}
