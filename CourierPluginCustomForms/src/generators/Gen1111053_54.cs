/*
 * Plugs Gen1111052's ПрПодп rule into Generator_SBUOR. It keeps its own reference to the form
 * because that rule reads npComboBox.
 */
using Courier.NET.DB;
using Courier.NET.VisualComponents;
namespace CourierPluginCustomForms.generators
{
    public class Gen1111053_54 : Generator_SBUOR
    {
        public Gen1111053_54(CourierExtDocForm form, CourierDocument document)
        : base(form, document)
        {
            this.form1 = form;
        }

        protected override string getPrPodp(CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            return Gen1111052.getPrPodpOnlyForUL(this.form1.npComboBox, podpisAbnEntry);
        }

        private CourierExtDocForm form1;
    }
}
