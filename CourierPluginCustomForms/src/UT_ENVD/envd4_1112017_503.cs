/*
 * Sets up the envd4 form: the constructor fixes its document identity, the reason combo switches
 * the end date and activity group, and init adds the first activity tab.
 */
using System;
using Courier.NET.VisualComponents;
using Courier.NET.engine;

namespace CourierPluginCustomForms.UT_ENVD
{
    public partial class envd4_1112017_503 : CourierExtDocForm
    {
        public envd4_1112017_503()
        {
            this.FileNamePrefix = "UT_ENVD4_";
            this.DocType = "UT229";
            this.DocCode = "1112017";
            this.DocVersion = "5.03";

            // Identity fields are set before this return, so they exist even while plugins load
            // and no controls are built.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();
        }

        private void courierComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 2 is the item valued 3, which disables the end date and makes it optional;
            // index 3, valued 4, is the only choice that enables groupBox2.
            if (courierComboBox1.SelectedIndex == 2)
            {
                ДатаПрекрЕНВД.Required = false;
                ДатаПрекрЕНВД.Enabled = false;
            }
            else
            {
                ДатаПрекрЕНВД.Required = true;
                ДатаПрекрЕНВД.Enabled = true;
            }

            groupBox2.Enabled = courierComboBox1.SelectedIndex == 3;
        }

        public override void init(CourierEngine engine)
        {
            base.init(engine);
            // Runs only after base.init has finished.
            СвПредДеят.addClonedPage();
        }
    }
}
