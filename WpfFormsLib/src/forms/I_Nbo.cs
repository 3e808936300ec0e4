using System.Windows.Controls;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// To add to Form
    /// </summary>
    public interface I_Nbo
    {
        /// <summary>
        /// Sets the organisation name and tax code.
        /// </summary>
        void setNaimOrg(string nm);
        void setTaxCode(string tax);
    }
}
