/*
 * Wraps one X.509 certificate with two caller-supplied flags and a separate key stamp. Both
 * constructors store the raw bytes and then call parseCertFromBlob. That call builds the
 * certificate and fills the subject fields, validity dates and thumbprint, so every property is
 * set once construction returns.
 */
using MelveLin.util;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Text;


namespace CourierPluginMaintaince.LANLENOR
{
    public class TaxAbnCert
    {
        public bool cryptFlag { get; set; }
        public int signFlags { get; set; }
        public byte[] Blob { get; set; }
        public X509Certificate2 Certificate { get; set; }
        public Dictionary<string, string> SubjectData { get; set; }
        public string Thumb { get; set; }
        public string FIO { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string Position { get; set; }
        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }

        /// <summary>
        /// Kept exactly as passed in and never compared with Thumb, which is computed from the
        /// certificate itself.
        /// </summary>
        public string ThumbInCard { get; set; }

        protected SqlConnection conn = null;
        protected SqlTransaction transaction = null;

        public TaxAbnCert(string certContent, bool cryptFlag, int signFlags, string keyStamp)
        {
            // ASCII encoding keeps only ASCII text, such as Base64, unchanged; any other character
            // becomes '?'.
            this.Blob = Encoding.ASCII.GetBytes(certContent);
            this.ThumbInCard = keyStamp;
            this.cryptFlag = cryptFlag;
            this.signFlags = signFlags;
            parseCertFromBlob(this.Blob);
        }

        public TaxAbnCert(byte[] certByte, bool cryptFlag, int signFlags, string keyStamp)
        {
            this.Blob = certByte;
            this.ThumbInCard = keyStamp;
            this.cryptFlag = cryptFlag;
            this.signFlags = signFlags;
            parseCertFromBlob(this.Blob);
        }


        /// <summary>
        /// Returns an empty string instead of failing when the key is absent, SubjectData is null
        /// or the stored value is null.
        /// </summary>
        protected string getSubjData(string key)
        {
            string result = "";
            try
            {
                result = SubjectData[key];
            }
            catch (Exception) { }
            if (result == null)
                result = "";
            return result;
        }

        public X509Certificate2 parseCertFromBlob(byte[] blob)
        {
            // Throws if the bytes are not a readable certificate, and the exception escapes the
            // constructors; on success every field below is overwritten.
            this.Certificate = new X509Certificate2(blob);
            SubjectData = ASN1Parser.parse(Certificate.Subject);
            FIO = ASN1Parser.getName(SubjectData);
            Email = ASN1Parser.getEmail(SubjectData);
            Position = ASN1Parser.getTitle(SubjectData);
            Company = ASN1Parser.getCompany(SubjectData);
            NotBefore = Certificate.NotBefore;
            NotAfter = Certificate.NotAfter;
            Thumb = Certificate.GetCertHashString();
            return Certificate;
        }

    } // Tax Abn Cert
}
