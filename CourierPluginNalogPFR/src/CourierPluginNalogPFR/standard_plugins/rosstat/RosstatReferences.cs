/*
 * Builds the "Росстат: ..." subject from a container file name, using the parsed name when it
 * parses and the bare name otherwise.
 */
using System;
using System.IO;
using MelveLin.transport;

namespace CourierPluginNalogPFR.standard_plugins.rosstat
{
    /// <summary>
    /// Тема сообщения обмена Росстата по имени файла контейнера.
    /// </summary>
    public static class RosstatReferences
    {
        public static string getSubjectRS(string attName, bool isIncoming)
        {
            string subject = Path.GetFileNameWithoutExtension(attName);
            try
            {
                Filename534Parser p = new Filename534Parser();
                p.parse(attName);
                // Incoming subjects name the sender with "от"; outgoing ones name the recipient
                // with "для".
                subject = p.Prefix + " " + p.ExchangeTypeCode + "/" + p.TransactionTypeCode
                    + (isIncoming ? " от " : " для ") + (isIncoming ? p.SenderId : p.RecipientId);
            }
            catch (Exception)
            {
            }
            // On a parse failure the subject is the name without extension, e.g. "abc.zip" gives
            // "Росстат: abc".
            return "Росстат: " + subject;
        }
    }
}
