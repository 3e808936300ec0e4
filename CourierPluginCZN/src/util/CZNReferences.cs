/*
 * Builds the message subject for a ЦЗН container from its file name. The name is parsed with
 * CZNFilenameParser, its exchange and transaction codes are turned into a title, and the other
 * party is added.
 */
using System;
using System.IO;

namespace CourierPluginCZN.util
{
    /// <summary>
    /// Тема сообщения обмена ЦЗН по имени файла контейнера: вид документооборота и транзакции (коды CZNConstants)
    /// и второй участник.
    /// </summary>
    public static class CZNReferences
    {
        public static string getSubject(string attName, bool isIncoming)
        {
            // The fallback subject is the bare file name. It stays in place if parsing throws.
            string subject = Path.GetFileNameWithoutExtension(attName);
            try
            {
                CZNFilenameParser p = new CZNFilenameParser();
                p.parse(attName);
                // An incoming letter gives "Письмо от " plus SenderId. The outgoing form uses "
                // для " plus RecipientId.
                subject = getTransactionName(p.ExchangeTypeCode, p.TransactionTypeCode) + (isIncoming ? " от " : " для ") + (isIncoming ? p.SenderId : p.RecipientId);
            }
            catch (Exception)
            {
            }
            return "ЦЗН: " + subject;
        }

        private static string getTransactionName(string exchangeCode, string transactionCode)
        {
            switch (exchangeCode)
            {
                case CZNConstants.EXCH_LETTER_CODE:
                    // Among letter transactions, only the receipt code gets the receipt title;
                    // every other code reads as a plain letter.
                    return transactionCode == CZNConstants.TRANS_LETTER_IZV_CODE ? "Извещение о получении письма" : "Письмо";
                case CZNConstants.EXCH_ERROR_CODE:
                    return "Уведомление об ошибке обработки пакета";
                case CZNConstants.EXCH_PDO_CODE:
                    return "Подтверждение даты отправки";
            }
            // Unknown exchange codes still produce a subject, for example "Документооборот X/Y".
            return "Документооборот " + exchangeCode + "/" + transactionCode;
        }
    }
}
