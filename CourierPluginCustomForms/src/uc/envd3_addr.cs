/*
 * Hosts the designer-built activity code picker and address block as a Courier user control.
 */
namespace CourierPluginCustomForms.uc
{
    public partial class envd3_addr : Courier.NET.VisualComponents.CourierUserControl
    {
        public envd3_addr()
        {
            InitializeComponent();
        }
    }
}
