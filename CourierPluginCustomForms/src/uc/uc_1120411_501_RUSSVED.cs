/*
 * Shows five required organisation fields, each written out as an external XML attribute.
 */
namespace CourierPluginCustomForms.uc
{
    public partial class uc_1120411_501_RUSSVED : Courier.NET.VisualComponents.CourierUserControl
    {
        public uc_1120411_501_RUSSVED()
        {
            // Creates the fields, so they stay null until this runs.
            InitializeComponent();
        }
    }
}
