/*
 * Edit form for the portal abonent, whose type is always "АлкоСервер". That is the type
 * EGAISImportDocPlugin's recipient query selects. Its designer adds a required Url field, which
 * EGAISExchangeAction opens after an export.
 */
using Courier.NET;
using Courier.NET.engine;
using MelveLin.util;
using Courier.NET.VisualComponents;
using MelveLin.engine;

namespace CourierPluginEGAIS
{
    public partial class EGAISServerForm : EditAbonentForm
    {
        public override string AbnType
        {
            get
            {
                return "АлкоСервер";
            }
            set
            {
                base.AbnType = value;
            }
        }

        public EGAISServerForm()
        {
            // Skips building controls during plugin loading, the same as the client form does.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();
        }
    }
}
