/*
 * Adds a shared, static list of five three-digit code strings to the form class.
 */
using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms
{
    public partial class form1110017_508 : CourierExtDocForm
    {
        /// <summary>
        /// Stored as strings, so codes such as "051" keep their leading zero.
        /// </summary>
        public static readonly string[] COUNTRY_CODES_SNG = new string[] { "643", "112", "398", "051", "417" };
    }
}
