/*
 * Replaces only the ПрПодп rule of Generator_SBUOR; all other signer and taxpayer output is
 * inherited. The parent rule is computed first, then any selection other than index 0 overrides it
 * using the length of the first token of the combo-box text.
 */
using Courier.NET.VisualComponents;
using MelveLin.util;
using System.Windows.Forms;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins;
namespace CourierPluginCustomForms.generators
{
    public class Generator_SBUOR_Ext : Generator_SBUOR
    {
        public Generator_SBUOR_Ext(CourierExtDocForm form, CourierDocument document)
            : base(form, document)
        {
        }

        protected override string getPrPodp(CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            bool isWarr = (form.npComboBox.SelectedIndex > 0) || FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);
            string prPodp = (senderAbn.code.Length == 12) ? (isWarr ? "2" : "1") :
                (isWarr ? "4" : "3");
            info("RES = "+prPodp);


            // This also runs for index -1, when nothing is selected. Example: the text "1234567890
            // Name" splits to a 10-character first token and gives "4". A first token of any other
            // non-zero length gives "2", and an empty first token keeps the computed value.
            if (form.npComboBox.SelectedIndex!=0)
            {
                info("ВЫБРАНО ПРЕДСТ ЛИЦО");
                string[] ss = form.npComboBox.Text.Split();
                if (ss.Length!=0){
                    string inn = ss[0].Trim();
                    if (inn.Length > 0)
                        prPodp = (inn.Length == 10)?"4":"2";                    
                }
                info("измененный res=" + prPodp);
            }
                
            return prPodp;
        }
    }
}
