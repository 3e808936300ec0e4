/*
 * Splits a container file name on underscores into prefix, sender, recipient, exchange id,
 * exchange type code, transaction type code and an optional document type code. Subclasses can
 * demand a particular first part by overriding getPrefix, while the base class accepts any. The
 * properties stay null until parse succeeds, and a failed parse leaves earlier values unchanged.
 */
using System;
using System.IO;

namespace MelveLin.transport
{
    /// <summary>
    /// Разбор имени файла транспортного контейнера вида
    /// ПРЕФИКС_отправитель_получатель_идентификаторДокументооборота_кодТипаДокументооборота_кодТипаТранзакции[_кодТипаДокумента].zip
    /// (например, SVERKA_1a2b_3c4d_0f1e..._51_01_01.zip). Префикс задает наследник (getPrefix); пустой - любой.
    /// </summary>
    public class Filename534Parser
    {
        public string Prefix { get; private set; }
        public string SenderId { get; private set; }
        public string RecipientId { get; private set; }
        public string ExchangeId { get; private set; }
        public string ExchangeTypeCode { get; private set; }
        public string TransactionTypeCode { get; private set; }
        public string DocTypeCode { get; private set; }

        /// <summary>
        /// An empty string turns the prefix check off.
        /// </summary>
        protected virtual string getPrefix()
        {
            return "";
        }

        public void parse(string filename)
        {
            // Directory and last extension are dropped first, e.g. "C:\in\SVERKA_a_b_c_51_01.zip"
            // gives six parts and an empty DocTypeCode.
            string[] parts = Path.GetFileNameWithoutExtension(Path.GetFileName(filename)).Split('_');
            string prefix = getPrefix();
            // The name is rejected if it has fewer than six parts, or if a required prefix differs
            // from the first part when case is ignored.
            if (parts.Length < 6 || (prefix != "" && !parts[0].Equals(prefix, StringComparison.OrdinalIgnoreCase)))
                throw new Exception("Имя файла " + filename + " не соответствует формату " + (prefix == "" ? "ПРЕФИКС" : prefix)
                    + "_отправитель_получатель_идентификатор_кодДокументооборота_кодТранзакции[_кодДокумента]");
            Prefix = parts[0];
            SenderId = parts[1];
            RecipientId = parts[2];
            ExchangeId = parts[3];
            ExchangeTypeCode = parts[4];
            TransactionTypeCode = parts[5];
            // A seventh part becomes DocTypeCode and any further parts are ignored, so an
            // underscore inside a field shifts every later field.
            DocTypeCode = parts.Length > 6 ? parts[6] : "";
        }
    }
}
