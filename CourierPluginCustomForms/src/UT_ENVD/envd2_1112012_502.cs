/*
 * Sets the document identity values, then, unless plugins are still loading, adjusts the inherited
 * controls and the form name; createGenerator pairs this form with the plugin's document for
 * XmlGeneratorEnvd2.
 */
using MelveLin.engine;
using Courier.NET.engine;

namespace CourierPluginCustomForms.UT_ENVD
{
    public partial class envd2_1112012_502 : envd1_1111022_502
    {
        public envd2_1112012_502()
            : base()
        {

            FileNamePrefix = "UT_ENVD2_";
            DocType = "UT229";
            DocCode = "1112012";
            DocVersion = "5.02";

            // The identity values are set before this return, so a form created during plugin
            // loading still carries them.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();

            // This must follow InitializeComponent, whose designer text would otherwise overwrite
            // it.
            tbNaimForm.Text = "Заявление о постановке на учет индивидуального предпринимателя в качестве налогоплательщика единого налога на вмененный доход для отдельных видов деятельности";
        }

        #region IFormatDocumentCreator Members

        public override IFormatXMLGenerator createGenerator()
        {
            return new XmlGeneratorEnvd2(this, docPlugin.getDocument() as Courier.NET.DB.CourierDocument);
        }

        #endregion
    }
}
