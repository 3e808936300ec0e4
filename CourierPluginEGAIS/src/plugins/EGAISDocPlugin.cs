/*
 * Document-type plugin for "ФСРАР" documents. It allows the RUK signature flags and turns off
 * editing and format checking. The transport container name it reports is the upper-cased file
 * name plus ".sig.zip.enc". That is the same name prepareToSend writes and the exchange action
 * exports.
 */
using System.Security.Cryptography.Pkcs;

using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin;

namespace CourierPluginEGAIS.plugins
{
    [CourierDocPluginAttribute]
    public class EGAISDocPlugin : DefaultDocumentPlugin
    {
        /// <summary>
        /// EGAIS plugins use this constant as their docType.
        /// </summary>
        public const string ALCO_DOC_TYPE = "ФСРАР";

        protected override void init()
        {
            docType = ALCO_DOC_TYPE;

            permittedSignFlags = DefaultSignDocPlugin.RUK_SIGN_FLAGS;

            isEditApplicable = false;
            isFormatCheckApplicable = false;
        }

        /// <summary>
        /// Must stay identical to the names used in EGAISExchangeDocPlugin and EGAISExchangeAction.
        /// </summary>
        protected override string getTransportContainerNameInFilestore()
        {
            return document.filename.ToUpper() + ".sig.zip.enc";
        }
    }
}
