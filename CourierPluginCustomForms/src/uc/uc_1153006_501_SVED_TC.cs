/*
 * Hosts the designer-built vehicle details form as a Courier user control.
 */
namespace CourierPluginCustomForms.uc
{
    public partial class uc_1153006_501_SVED_TC : Courier.NET.VisualComponents.CourierUserControl
    {
        public uc_1153006_501_SVED_TC()
        {
            // All child controls stay null until this builds them.
            InitializeComponent();
        }
    }
}
