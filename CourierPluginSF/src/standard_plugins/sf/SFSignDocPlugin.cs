using Courier.NET.engine;
using MelveLin.util;
using MelveLin.GUI;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using MelveLin.engine;
using System.Security.Cryptography;
using System;

namespace CourierPluginSF.standard_plugins.sf
{
    /// <summary>
    /// Параметризуемый плагин для подписания документа счет-фактура, наследуется от SignDocPlugin
    /// <br>параметры: общие параметры подписи</br>
    /// </summary>
    [CourierDocPlugin]
    public class SFSignDocPlugin : DefaultSignDocPlugin
    {
        /// <summary>
        /// Более ничего не инициализируем
        /// </summary>
        protected override void init()
        {
            docType = AttrParam.DTYPE_INVOICE;
            permittedSignFlags = AttrParam.FLAG_SIGNED1;
        }

        /// <summary>
        /// Проверка должна проверять только одну ПЭП, так как для обычных абонентов вторую ставит оператор
        /// </summary>
        public override bool checkSignaturesSet()
        {
            // Only the 1024 flag is required, because for ordinary subscribers the second
            // signature is added by the operator.
            int invFlag = AttrParam.FLAG_SIGNED1;
            return ((getSignatureFlags() & invFlag) == invFlag);
        }

        protected override int getRequiredSignRights()
        {
            // Must match the flag that checkSignaturesSet tests, so that the rights asked for and
            // the signature checked agree.
            return AttrParam.FLAG_SIGNED1;
        }

        protected override byte[] signFile(byte[] docContent, X509Certificate2 cert)
        {
            SignedCms signedCms = null;
            // The CMS content is the GOST hash of the document, not the document itself, and the
            // signature is detached, so verification has to hash the file the same way.
            byte[] docHash = GOST94Hash.CalcGOST94(docContent);
            ContentInfo contentInfo = new ContentInfo(docHash);

            signedCms = new SignedCms(contentInfo, true);
            CmsSigner cmsSigner = new CmsSigner(cert);
            // Only the signer's certificate is embedded; the chain is not included.
            cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;

            try
            {
                // The second argument is silent mode: when no PIN prompt is set up, signing is
                // first tried without UI.
                signedCms.ComputeSignature(cmsSigner, !CryptUtils.FixContainerPinPrompt);
            }
            catch (Exception e)
            {
                if (!CryptUtils.FixContainerPinPrompt) //при отсутствии UI пробуем подписать с ним по новой, так как возможно была ошибка, которую пользователь может ввести сам
                {
                    RennefenLogger.warn("Ошибка подписи с параметром Silent: " + e.Message + ", пробуем без него...");
                    // The retry allows the PIN dialog; if it fails too, that exception goes to the
                    // caller, and a success also shows the user a warning.
                    signedCms.ComputeSignature(cmsSigner, false);
                    GenericArmGUI.getInstance().showWarningMessage("Документ удалось подписать лишь при включенной опции запроса пин-кода контейнера. "
                        + "Если это предупреждение будет возникать и дальше, зайдите в Настройки и включите опцию \"Выводить окно ввода PIN\".");
                }
                else throw new Exception(e.Message);
            }

            return signedCms.Encode();
        }

    }

}
