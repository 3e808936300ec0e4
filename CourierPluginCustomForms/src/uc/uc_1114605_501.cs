/*
 * Builds a form section whose inputs each map to an ExternalXMLField name.
 */
namespace CourierPluginCustomForms.uc
{
    public partial class uc_1114605_501 : Courier.NET.VisualComponents.CourierUserControl
    {
        public uc_1114605_501()
        {
            // Must run first: it creates and nests all child controls.
            InitializeComponent();
        }
    }
}
