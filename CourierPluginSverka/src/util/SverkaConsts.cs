/*
 * Constants for the counterparty reconciliation exchange and its error reports, each paired with a
 * two-digit code string. The groups are the container type, its document types, the transport
 * container kinds, the error container with its own transport kind and document types, and the
 * subscriber types. Codes are kept as strings so that leading zeros such as "01" survive
 * concatenation into keys. ATT_NAME_PREFIX is the one constant the other classes here read.
 * SverkaFilenameParser uses it as the file name prefix, and SverkaReference starts every subject
 * with it.
 */
using System;

namespace CourierPluginSverka.util
{
    public class SverkaConsts
    {
        /// <summary>
        /// Shared by SverkaFilenameParser.getPrefix and SverkaReference.getSubject, so getSubject
        /// returns subjects like "SVERKA-..." for matching file names.
        /// </summary>
        public const String ATT_NAME_PREFIX       = "SVERKA";
        
        // Тип контейнера
        public const String EXCH_SVERKA             = "СверкаСКонтрагентом";
        public const String EXCH_SVERKA_CODE        = "51";

        // Тип документа EXCH_SVERKA = "СверкаСКонтрагентом" (код 51)
        public const String DOCTYPE_SVERKA_INVITE                   = "приглашение";
        /// <summary>
        /// Document type codes restart at "01" and repeat values used by the transport and error
        /// groups. A code therefore identifies a document only together with its container code,
        /// for example "51" with "01".
        /// </summary>
        public const String DOCTYPE_SVERKA_INVITE_CODE              = "01";
        public const String DOCTYPE_SVERKA_DESCRIPTION              = "описание";
        public const String DOCTYPE_SVERKA_DESCRIPTION_CODE         = "02";
        public const String DOCTYPE_SVERKA_ATTACHEMENT              = "приложение";
        public const String DOCTYPE_SVERKA_ATTACHEMENT_CODE         = "03";
        public const String DOCTYPE_SVERKA_PDO                      = "подтверждениеДатыОтправки";
        public const String DOCTYPE_SVERKA_PDO_CODE                 = "04";
        public const String DOCTYPE_SVERKA_UVED_POSITIVE            = "уведомлениеОСогласии";
        public const String DOCTYPE_SVERKA_UVED_POSITIVE_CODE       = "05";
        public const String DOCTYPE_SVERKA_UVED_NEGATIVE            = "уведомлениеОбОтказе";
        public const String DOCTYPE_SVERKA_UVED_NEGATIVE_CODE       = "06";
        public const String DOCTYPE_SVERKA_IZV                      = "извещениеОПолучении";
        public const String DOCTYPE_SVERKA_IZV_CODE                 = "07";
        public const String DOCTYPE_SVERKA_RESULT                   = "результатСверки";
        public const String DOCTYPE_SVERKA_RESULT_CODE              = "08";
        public const String DOCTYPE_SVERKA_VYPISKA                  = "выписка";
        public const String DOCTYPE_SVERKA_VYPISKA_CODE             = "09";

        // Вид транспортного контейнера
        public const String TRANS_SVERKA_INVITE                     = "ПриглашениеИС";
        /// <summary>
        /// Transport kind codes share the "01".."06" range with the document codes above, so they
        /// must be read in their own position.
        /// </summary>
        public const String TRANS_SVERKA_INVITE_CODE                = "01";
        public const String TRANS_SVERKA_INVITE_CONFIRM_SOS         = "ПодтверждениеПриглашениеСОС";
        public const String TRANS_SVERKA_INVITE_CONFIRM_SOS_CODE    = "02";
        public const String TRANS_SVERKA_IZV_INVITE_US              = "ИзвещениеПриглашениеУС";
        public const String TRANS_SVERKA_IZV_INVITE_US_CODE         = "03";
        public const String TRANS_SVERKA_INVITE_RESPONSE            = "РезультатПриемаПриглашениеУС";
        public const String TRANS_SVERKA_INVITE_RESPONSE_CODE       = "04";
        public const String TRANS_SVERKA_INVITE_PROCESS_RESULT      = "РезультатОбработкиПриглашениеУС";
        public const String TRANS_SVERKA_INVITE_PROCESS_RESULT_CODE = "05";
        public const String TRANS_SVERKA_RESULT                     = "РезультатСверкиИС";
        public const String TRANS_SVERKA_RESULT_CODE                = "06";

        // Контейнеры для отправки ошибок
        // Тип контейнера = 07 - ОшибкаОбработкиПакета
        public const String EXCH_ERROR                              = "ОшибкаОбработкиПакета";
        /// <summary>
        /// This container code "07" is on the container type level, the same level as "51". It must
        /// not be confused with the reconciliation document code "07".
        /// </summary>
        public const String EXCH_ERROR_CODE                         = "07";
        // Вид транспортного контейнера
        public const String TRANS_ERROR_SOOBSHENIE_OB_OSHIBKE       = "СообщениеОбОшибке";
        public const String TRANS_ERROR_SOOBSHENIE_OB_OSHIBKE_CODE  = "01";
        // Тип документа
        public const String DOCTYPE_ERROR_OPISANIE_OSHIBKI              = "сообщениеОбОшибке";
        /// <summary>
        /// The error document codes "01" and "02" are the same strings as the first two
        /// reconciliation document codes. They are distinct only under EXCH_ERROR_CODE.
        /// </summary>
        public const String DOCTYPE_ERROR_OPISANIE_OSHIBKI_CODE         = "01";
        public const String DOCTYPE_ERROR_OPISANIE_OSHIB_PAKETA         = "описаниеОшибочногоПакета";
        public const String DOCTYPE_ERROR_OPISANIE_OSHIB_PAKETA_CODE    = "02";

        // Типы абонентов
        public const String ABN_TYPE_US           = "УчастникСверки";
        /// <summary>
        /// The subscriber types have names only, with no code constant beside them.
        /// </summary>
        public const String ABN_TYPE_SOS          = "Спецоператор";
        }
    }
