/*
 * Signs XML by inserting a base64 detached CMS signature as the first child of each signed
 * element, verifies such signatures, and computes a hash through an external command-line utility.
 * signXml prefixes every node with ed, and signXmlNode canonicalizes an n1-renamed copy, signs it
 * and inserts the SigValue. Verification removes the SigValue, repeats that canonicalization and
 * checks the CMS against supplied certificates. A root whose name ends in PacketEPD has each
 * direct child handled separately. In developer mode, intermediate bytes are written to disk and
 * reread after a dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using MelveLin.util;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using MelveLin.GUI;
using Courier.NET.DB;
using MelveLin.engine;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Courier.NET.engine;


namespace CourierPluginBank.util
{
    public class PBRCryptUtils
    {

        /// <summary>
        /// Moves the root's default namespace to the ed prefix and prefixes every node with ed,
        /// then signs and serializes in code page 1251. This ed form is what canonicalizeXmlNode
        /// expects when it swaps ed for n1.
        /// </summary>
        public static byte[] signXml(byte[] content, X509Certificate2 cert)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(content));
            
            // The URI is copied to xmlns:ed before xmlns is removed; in the other order the value
            // could no longer be read from the root.
            XmlUtil.setAttrValue(doc.DocumentElement, "xmlns:ed", XmlUtil.getAttrValue(doc.DocumentElement, "xmlns"));
            doc.DocumentElement.RemoveAttribute("xmlns");
            setPrefixes(doc.DocumentElement, "ed");

            // For a packet only the direct children are signed, and the packet root gets no
            // SigValue of its own.
            if (!doc.DocumentElement.Name.EndsWith("PacketEPD")) signXmlNode(cert, doc.DocumentElement); else  //случай общего пакета типа PacketEPD
            {
                XmlNodeList ndl = doc.DocumentElement.ChildNodes;
                foreach (XmlNode nd in ndl)
                {
                    signXmlNode(cert, nd);
                }
            }

            byte[] resultData = serialize(doc);

            RennefenLogger.info("Файл с подписями:\r\n" + doc.OuterXml);
            // The signed bytes are saved to a temp file and, if the user answers Yes, reread so
            // that manual edits become the result.
            if (GenericArmEngine.devMode)
            {
                string tempf = Application.StartupPath + "/tmp/xmlSigned" + TextUtils.getGUIDNoDashes() + ".xml";
                File.WriteAllBytes(tempf, resultData);

                if (Courier.NET.GUI.CourierGUI.Instance.showConfirmDlgYesNo("Хотите внести изменения в файл подписи " + tempf + "?\r\n(Внесите их до нажатия кнопки <Да>)")) resultData = File.ReadAllBytes(tempf);

            }

            return resultData;
        }

        /// <summary>
        /// The true argument keeps the content out of the CMS, so a verifier must supply the same
        /// bytes again, as checkSignature does.
        /// </summary>
        public static byte[] sign(byte[] content, X509Certificate2 myCert, out SignedCms signedCms)
        {
            if (myCert == null) throw new Exception("Не задан или не обнаружен сертификат подписи (возможно, он случайно удален из хранилища Личные)");

            ContentInfo contentInfo = new ContentInfo(content);
            signedCms = new SignedCms(contentInfo, true);
            CmsSigner cmsSigner = new CmsSigner(myCert);
            // No certificates are embedded, so verification depends on the candidates that
            // checkSignature passes as an extra store.
            cmsSigner.IncludeOption = X509IncludeOption.None;
            cmsSigner.DigestAlgorithm = new Oid("1.2.643.7.1.1.2.2"); //ГОСТ_Р3411-2012-256 http://tk26.ru/methods/trust-list/XML_Schema/ELMTyps.xsd

            cmsSigner.SignerIdentifierType = SubjectIdentifierType.IssuerAndSerialNumber;
            try
            {
                // The second argument is the silent flag: with FixContainerPinPrompt off, the
                // first attempt runs without any PIN prompt.
                signedCms.ComputeSignature(cmsSigner, !CryptUtils.FixContainerPinPrompt);
            }
            catch (Exception ex)
            {
                // Only a silent attempt is retried, now allowing the prompt, and the user is
                // advised to enable the PIN option. A failure with prompting already on is
                // rethrown carrying the same message.
                if (!CryptUtils.FixContainerPinPrompt)
                {
                    RennefenLogger.warn("Ошибка подписи с параметром Silent: " + ex.Message + ", пробуем без него...");
                    signedCms.ComputeSignature(cmsSigner, false);
                    GenericArmGUI.getInstance().showWarningMessage("Документ удалось подписать лишь при включенной опции запроса пин-кода контейнера. Если это предупреждение будет возникать и дальше, зайдите в Настройки и включите опцию \"Выводить окно ввода PIN\".");
                }
                else throw new Exception(ex.Message);
            }
            return signedCms.Encode();

        }

        /// <summary>
        /// The writer is closed before ToArray so buffered output reaches the stream; ToArray still
        /// works on a closed MemoryStream.
        /// </summary>
        private static byte[] serialize(XmlDocument xml)
        {
            MemoryStream ms = new MemoryStream();
            XmlTextWriter xtw = new XmlTextWriter(ms, Encoding.GetEncoding(1251));
            xtw.Formatting = Formatting.None;
            xml.WriteTo(xtw);
            xtw.Close();
            ms.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// checkXmlNodeSignature searches for the literal qualified name dsig:SigValue, so these
        /// constants must keep producing that name.
        /// </summary>
        public const String SIG_VALUE_TAG = "SigValue";
        public const String DSIG_PREFIX = "dsig";

        /// <summary>
        /// The element is canonicalized before its SigValue exists, so the signed bytes exclude it.
        /// The SigValue is then inserted into the caller's live tree.
        /// </summary>
        private static void signXmlNode(X509Certificate2 cert, XmlNode signNode)
        {
            byte[] encoded;

            encoded = canonicalizeXmlNode(signNode);

            if (GenericArmEngine.devMode)
            {
                string tempf = Application.StartupPath + "/tmp/canonicalizedTag" + TextUtils.getGUIDNoDashes() + ".xml";
                File.WriteAllBytes(tempf, encoded);
                MessageBox.Show("Можно отредактировать содержимое проверяемого xml:\r\n" + Path.GetFileName(tempf));
                encoded = File.ReadAllBytes(tempf);
            }

            SignedCms signedCms;
            byte[] signature = sign(encoded, cert, out signedCms);

            if (GenericArmEngine.devMode)
            {
                File.WriteAllBytes(@"c:\rennefen\1.xml", encoded);
                File.WriteAllBytes(@"c:\rennefen\1.sig", signature);
                MessageBox.Show(@"Подпишите файл c:\rennefen\1.xml => c:\rennefen\1.sig");
                signature = File.ReadAllBytes(@"c:\rennefen\1.sig");
            }

            // Every signature is also kept under tmp in the startup folder in any mode; if that
            // folder is missing, WriteAllBytes throws and signing stops.
            File.WriteAllBytes(Application.StartupPath+"/tmp/signature" + TextUtils.getGUIDNoDashes() + ".sgn", signature);

            String strSignature = Convert.ToBase64String(signature, Base64FormattingOptions.None);

            XmlElement signNode2 = signNode.OwnerDocument.CreateElement(DSIG_PREFIX, SIG_VALUE_TAG, "urn:cbr-ru:dsig:v1.1");
            signNode2.InnerText = strSignature;
            if (signNode.HasChildNodes) signNode.InsertBefore(signNode2, signNode.ChildNodes[0]); else
                signNode.AppendChild(signNode2);
        }

        /// <summary>
        /// Loads raw bytes and canonicalizes the root with the same ed-to-n1 swap used for signing.
        /// </summary>
        public static byte[] canonicalizeXmlContent(byte[] xmlDocContent)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(xmlDocContent));
            return canonicalizeXmlNode(doc.DocumentElement);
        }

        /// <summary>
        /// Serializes a copy as UTF-8 without a declaration or indentation; with NewLineChars
        /// empty, line breaks in text are dropped, e.g. "a\nb" is written as "ab". No prefix swap
        /// or C14N is applied here.
        /// </summary>
        public static byte[] canonicalizeXmlNode2(XmlNode signNode)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(signNode.OuterXml);
            MemoryStream ms = new MemoryStream();

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Encoding = Encoding.UTF8;
            settings.Indent = false;
            settings.NewLineHandling = NewLineHandling.Replace;
            settings.NewLineChars = "";

            XmlWriter xw = XmlWriter.Create(ms, settings);
            doc.WriteTo(xw);
            xw.Close();
            return ms.ToArray();
        }


        /// <summary>
        /// Works on a standalone copy loaded from OuterXml. The ed declaration becomes xmlns:n1,
        /// every node is renamed to n1, and then inclusive C14N without comments runs. For example,
        /// ed:Doc declaring xmlns:ed becomes n1:Doc declaring xmlns:n1 with the same URI. The
        /// prefix is part of the canonical bytes, so signing and verifying must both use this
        /// method.
        /// </summary>
        public static byte[] canonicalizeXmlNode(XmlNode signNode)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(signNode.OuterXml);


            XmlUtil.setAttrValue(doc.DocumentElement, "xmlns:n1", XmlUtil.getAttrValue(doc.DocumentElement, "xmlns:ed"));

            doc.DocumentElement.RemoveAttribute("xmlns:ed");
            setPrefixes(doc.DocumentElement, "n1");

            XmlDsigC14NTransform transform = new XmlDsigC14NTransform();
            transform.LoadInput(doc);
            Stream stream = (Stream)(transform.GetOutput(typeof(Stream)));
            MemoryStream ms = new MemoryStream();
            int b = stream.ReadByte();
            while (b >= 0)
            {
                ms.WriteByte((byte)b);
                b = stream.ReadByte();
            }
            return ms.ToArray();
        }


        /// <summary>
        /// Recurses over ChildNodes only, so attributes keep their prefixes. Setting Prefix on text
        /// nodes does nothing, and on elements it changes only the written prefix, not the
        /// namespace URI.
        /// </summary>
        private static void setPrefixes(XmlNode xmlElement, string prefix)
        {
            xmlElement.Prefix = prefix;
            foreach (XmlNode xnd in xmlElement.ChildNodes)
            {
                setPrefixes(xnd, prefix);
            }

        }



        /// <summary>
        /// Matches SigValue in any namespace and copies the matches into a list first, since
        /// removing nodes while enumerating the live XmlNodeList would change it mid-loop.
        /// </summary>
        public static byte[] removeAllSignTagsAndCanonicalize(byte[] signedXmlContent)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(signedXmlContent));
            XmlNodeList ndl = doc.GetElementsByTagName(SIG_VALUE_TAG, "*");
            List<XmlNode> sigNodes = new List<XmlNode>();
            foreach (XmlNode nd in ndl) sigNodes.Add(nd);
            foreach (XmlNode nd in sigNodes)
            {
                nd.ParentNode.RemoveChild(nd);
            }
            return canonicalizeXmlNode(doc.DocumentElement);
        }

        /// <summary>
        /// Checks the root, or each direct child of a PacketEPD root, gathers every failure message
        /// and throws once listing them all. The check removes each SigValue from the loaded tree,
        /// so on success the returned bytes contain no signature elements.
        /// </summary>
        public static byte[] verifySignedXml(byte[] signedDocContent, List<X509Certificate2> knownCerts)
        {
            bool resultFine = true;
            StringBuilder resultString = new StringBuilder();

            XmlDocument doc = new XmlDocument();
            doc.Load(new MemoryStream(signedDocContent));

            if (!doc.DocumentElement.Name.EndsWith("PacketEPD")) try
            {

                checkXmlNodeSignature(doc.DocumentElement, knownCerts);
            }
            catch (Exception e)
            {
                RennefenLogger.error("Ошибка проверки ЭП", e);
                resultFine = false;
                resultString.AppendLine("Ошибка проверки ЭП в корневом тэге " + doc.DocumentElement + ": " + e.Message);
            }
            else
            {
                // nrecs counts every child node, including text or comment nodes, so "#3" in a
                // message means the packet's third child node.
                int nrecs = 0;
                XmlNodeList ndl = doc.DocumentElement.ChildNodes;
                foreach (XmlNode nd in ndl)
                {
                    try
                    {
                        nrecs++;
                        checkXmlNodeSignature(nd, knownCerts);
                    }
                    catch (Exception e)
                    {
                        RennefenLogger.error("Ошибка проверки ЭП", e);
                        resultString.AppendLine("Ошибка проверки ЭП в тэге " + nd.Name + "#" + nrecs + ": " + e.Message);
                    }

                }
            }

            string resString = resultString.ToString();
            if (!resultFine || !string.IsNullOrEmpty(resString)) throw new Exception("Ошибка проверки ЭЦП: " + resString);

            return serialize(doc); //неактивно, если throw выше
        }

        /// <summary>
        /// Reads the first dsig:SigValue, removes it from the live tree, canonicalizes the rest as
        /// signing did, verifies the CMS, and then requires the signer to match one of knownCerts.
        /// </summary>
        private static void checkXmlNodeSignature(XmlNode signNode, List<X509Certificate2> knownCerts)
        {
            XmlNode sigXmlNode = XmlUtil.getFirstSubnodeByTag(signNode, "dsig:SigValue");
            if (sigXmlNode == null)
            {
                foreach (XmlNode xnd in signNode.ChildNodes) RennefenLogger.infoDevMode("Вложенный тэг: " + xnd.Name);
                throw new Exception("Не обнаружено тэга SigValue внутри элемента, подлежащего подписанию!");
            }

            byte[] signature = Convert.FromBase64String(sigXmlNode.InnerText);
            // Removal must come before canonicalization because the signature was computed over
            // the element before its SigValue was inserted.
            sigXmlNode.ParentNode.RemoveChild(sigXmlNode);
            byte[] encoded = canonicalizeXmlNode(signNode);
            RennefenLogger.infoDevMode("Проверяем ЭЦП в тэге " + Encoding.UTF8.GetString(encoded));
            if (GenericArmEngine.devMode)
            {
                string tempf = Application.StartupPath + "/tmp/" + TextUtils.getGUIDNoDashes() + ".xml";
                File.WriteAllBytes(tempf, encoded);
                MessageBox.Show("Можно отредактировать содержимое проверяемого xml:\r\n" + Path.GetFileName(tempf));
                encoded = File.ReadAllBytes(tempf);
            }

            SignedCms signedCms;
            checkSignature(encoded, signature, knownCerts, out signedCms);

            // Only the first signer is matched. The cast below requires an issuer-and-serial
            // identifier, as sign creates, and any other identifier type throws
            // InvalidCastException.
            SignerInfo si = signedCms.SignerInfos[0];

            X509IssuerSerial xser = (X509IssuerSerial)si.SignerIdentifier.Value;

            RennefenLogger.warn("Не можем получить информацию о подписанте!");

            // When the SignerInfo carries no certificate, the key is serial, a space and issuer
            // name; e.g. serial 01AB and issuer CN=Test give "01AB CN=Test". That key is compared
            // with each known certificate's SerialNumber + " " + IssuerName.Name.
            string serialOrThumbprint = si.Certificate != null ? si.Certificate.Thumbprint : xser.SerialNumber + " " + xser.IssuerName;
            bool certFound = false;
            foreach (X509Certificate2 cert in knownCerts)
            {
                if (cert.Thumbprint.Equals(serialOrThumbprint) || serialOrThumbprint.Equals(cert.SerialNumber + " " + cert.IssuerName.Name)) { RennefenLogger.infoDevMode("Сравнили отпечаток и/или серийник подписанта с сертификатом из учетной записи (совпадение): " + serialOrThumbprint); certFound = true; break; } else RennefenLogger.infoDevMode("Сравнили отпечаток и/или серийник подписанта с сертификатом из учетной записи (НЕСОВПАДЕНИЕ): " + serialOrThumbprint + " против " + cert.Thumbprint + " " + cert.SerialNumber + " " + cert.IssuerName.Name);
            }

            if (!certFound) throw new Exception("Сертификат с отпечатком/серийником "+ serialOrThumbprint+ " не обнаружен среди сертификатов подписанта");

        }


        /// <summary>
        /// Treats sign as a detached CMS over data and logs each signer's details. The decoded
        /// object comes back through cms; decoding or verification failures throw
        /// CryptographicException.
        /// </summary>
        public static void checkSignature(byte[] data, byte[] sign, List<X509Certificate2> possibleCerts, out SignedCms cms)
        {
            cms = new SignedCms(new ContentInfo(data), true);
            cms.Decode(sign);

            RennefenLogger.infoDevMode("Информация о подписантах: ");

            foreach(SignerInfo si in cms.SignerInfos)
            {
                RennefenLogger.infoDevMode(si.SignerIdentifier.Value.ToString());
                try
                {
                    X509IssuerSerial xser = (X509IssuerSerial)si.SignerIdentifier.Value;
                    RennefenLogger.infoDevMode(xser.SerialNumber + " " + xser.IssuerName);
                }
                catch (Exception ex)
                {
                    RennefenLogger.warn(ex.Message);
                }

                try
                {
                    RennefenLogger.infoDevMode("Алгоритм хэширования: " + si.DigestAlgorithm.FriendlyName + " " + si.DigestAlgorithm.Value);
                }
                catch (Exception ex)
                {
                    RennefenLogger.warn(ex.Message);
                }

                if (si.Certificate != null) RennefenLogger.infoDevMode("Сертификат: " + si.Certificate.Thumbprint);
            }

            // In dev mode requires the folder c:\rennefen to exist, or verification fails before the check.
            X509Certificate2Collection xc = new X509Certificate2Collection(possibleCerts.ToArray());
            foreach (X509Certificate2 xc2 in xc) RennefenLogger.infoDevMode("Передаем сертификат в экстра-хранилище: "+ xc2.Thumbprint+ " " + xc2.SerialNumber);

            if (GenericArmEngine.devMode)
            {
                File.WriteAllBytes(@"c:\rennefen\1.xml",data);
                File.WriteAllBytes(@"c:\rennefen\1.sig", sign);
                MessageBox.Show(@"Данные и подпись сохранены в каталоге c:\rennefen\");
            }

            // verifySignatureOnly is false, so the signer certificate and its chain are validated
            // too; an invalid chain throws even when the signature itself matches.
            cms.CheckSignature(xc, false);

        }

        /// <summary>
        /// Looks up each thumbprint in the current user's AddressBook store. Missing certificates
        /// are skipped, or with failIfMissing the first missing one throws; an empty input gives an
        /// empty list.
        /// </summary>
        public static List<X509Certificate2> getX509CertsList(List<CourierCert> certs, bool failIfMissing = false)
        {
            List<X509Certificate2> result = new List<X509Certificate2>();

            foreach (CourierCert cert in certs)
            {
               X509Certificate2 xcert = CryptUtils.getCertFromStore(cert.Thumbprint, StoreName.AddressBook, StoreLocation.CurrentUser);
                if (xcert != null) result.Add(xcert);
                else if (failIfMissing) throw new Exception("Сертификат с отпечатком "+cert.Thumbprint+" не найден в хранилище 'Другие пользователи'");

            }
            
            return result;
        }

        /// <summary>
        /// The character class has digits and uppercase A-F but no lowercase letters, so lowercase
        /// hex output is not found.
        /// </summary>
        private static Regex hashmatch = new Regex(@"[0-9,A-F]{64}", RegexOptions.Compiled);

        /// <summary>
        /// Вычисляет НОВЫЙ хэш, т.е. 512/2^3=64 hex digits
        /// </summary>
        public static byte[] createGOST2012Hash(byte[] data)
        {
            // Hashes a temp copy of data with an external utility in the configured folder, which
            // is also its working directory, and then parses the hex run in its output.
            CourierEngine engine = CourierEngine.Instance;

            string relativeFolder = engine.getSetting("SKAD_Signature", "Path", "c:/program files/MDPREI/spki");
            string guid = TextUtils.getGUIDNoDashes();

            string tempInput = GenericArmEngine.TempPath + "/" + guid + ".data";

            File.WriteAllBytes(tempInput, data);

            string tempOutput = GenericArmEngine.TempPath + "/" + guid + ".hash";

            string fname = relativeFolder + "/" + "spki1utl.exe";
            string args = string.Format("-hash -data \"{0}\"", tempInput);

            ProcessStartInfo psi = new ProcessStartInfo(fname, args);

            psi.WorkingDirectory = relativeFolder;
            psi.WindowStyle = ProcessWindowStyle.Normal;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.StandardOutputEncoding = System.Text.Encoding.GetEncoding(866);
            psi.StandardErrorEncoding = System.Text.Encoding.GetEncoding(866);

            var procExecCmd = new Process();
            procExecCmd.StartInfo = psi;
            // Output redirection requires UseShellExecute to be false, set on StartInfo before
            // Start.
            procExecCmd.StartInfo.UseShellExecute = false;
            procExecCmd.Start();

            StringBuilder sb = new StringBuilder();

            // stdout is read to the end while stderr is collected asynchronously; stderr is
            // appended after stdout.
            StringBuilder sbErr = new StringBuilder();
            procExecCmd.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (sbErr) sbErr.AppendLine(e.Data); };
            procExecCmd.BeginErrorReadLine();
            // Draining stdout to the end before WaitForExit keeps the utility from blocking on a
            // full output pipe.
            sb.Append(procExecCmd.StandardOutput.ReadToEnd());
            procExecCmd.WaitForExit();
            lock (sbErr) sb.Append(sbErr.ToString());

            string strStatus = sb.ToString();

            // The checks run in order: a nonzero exit code, then no "OK" anywhere in the combined
            // output, then no hash match; each throws with the full output.
            if (procExecCmd.ExitCode != 0) throw new Exception("spki1utl.exe отработал с ошибкой (код ошибки " + procExecCmd.ExitCode + "). Вывод в консоль: " + strStatus+". Хэш вычислить не удалось!");

            RennefenLogger.infoDevMode(strStatus);

            if (!strStatus.Contains("OK")) throw new Exception("Ошибка вычисления хэша: " + strStatus);

            // The first match wins, and stdout text comes before stderr text, so a hash printed to
            // stdout is taken first.
            Match hmatch = hashmatch.Match(strStatus);
            if (!hmatch.Success) throw new Exception("Не обнаружен хэш на выходе: " + strStatus);

            string hstring = hmatch.Value;

            using(MemoryStream ms = new MemoryStream())
            {
                // Each pair of hex digits becomes one byte: characters 0-1 give byte 0 and 62-63
                // give byte 31, 32 bytes in all; e.g. "A3" becomes 0xA3, which is 163.
                for (int i = 0; i < 64; i += 2)
                { ms.WriteByte(System.Convert.ToByte(hstring.Substring(i, 2),16)); }

                byte[] buff = ms.ToArray();

                if(GenericArmEngine.devMode) File.WriteAllBytes(tempOutput, buff);

                return buff;
            }

        }
    }
}
