/*
 * Extends the 502 form; it changes only the version and, outside plugin loading, the control
 * layout and a locked name field.
 */
using MelveLin.engine;
using Courier.NET.engine;

namespace CourierPluginCustomForms.UT_ENVD
{
    public partial class envd2_1112012_503 : envd2_1112012_502
    {
        public envd2_1112012_503() : base()
        {

            DocVersion = "5.03";

            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();

            tbNaimForm.Enabled = false;
        }
    }
}
