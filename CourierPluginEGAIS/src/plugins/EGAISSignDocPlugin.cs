/*
 * Signs "ФСРАР" documents through CryptUtils.sign. The SignedCms it produces is discarded, and
 * only the returned bytes are kept. EGAISExchangeDocPlugin later requires exactly one such
 * signature.
 */
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin;
using MelveLin.util;

namespace CourierPluginEGAIS.plugins
{
    [CourierDocPluginAttribute]
    public class EGAISSignDocPlugin : DefaultSignDocPlugin
    {
        protected override void init()
        {
            docType = EGAISDocPlugin.ALCO_DOC_TYPE;
        }

        protected override byte[] signFile(byte[] docContent, X509Certificate2 cert)
        {
            SignedCms msg;

            return CryptUtils.sign(docContent, cert, out msg, false);
        }
    }
}
