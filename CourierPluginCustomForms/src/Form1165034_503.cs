/*
 * Declares a form for document code 1165034 version 5.03 that inherits all behaviour from the 5.02
 * form and changes only its file name prefix, identifiers and layout sizes.
 */
using System.Windows.Forms;
using System.Xml.XPath;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginCustomForms.uc;
using Courier.NET;
using System.Security.Cryptography.X509Certificates;

namespace CourierPluginCustomForms
{
    public partial class Form1165034_503 : CourierPluginNalogPFR.Form1165034_502
    {
        public Form1165034_503()
        {            
           this.FileNamePrefix = "ON_OPDOCNO_";
            this.DocType = "UT229";
            this.DocCode = "1165034";
            this.DocVersion = "5.03";
            // While plugins are loading, the constructor stops after setting the identifying
            // properties and builds no controls.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
            initControls();
        }
    }
}
