/*
 * Holds the string constants of the ЦЗН format: version markers, a subject prefix, ABN_TYPE names,
 * an extra-property name, and name/code pairs for exchanges, transactions and document types.
 * Being const, each value is copied into calling assemblies when they compile, so those callers
 * must be rebuilt after a change.
 */
using System;

namespace CourierPluginCZN.util
{
    public static class CZNConstants
    {
        // Версия формата ЦЗН этого плагина
        public const String FORMAT_VERSION_CZN_1_0 = "ЦЗН:1.0";
        /// <summary>
        /// Bare version number, kept apart from the prefixed format string above.
        /// </summary>
        public const String TRANSPORT_CONTAINER_VERSION = "1.0";

        public const String SUBJECT_PREFIX = "czn";

        public const String ABN_TYPE_CLIENT = "работодатель";
        public const String ABN_TYPE_OPERATOR = "оператор";
        public const String ABN_TYPE_CZN = "ЦЗН";

        // Имя доп. свойства в абонентах
        public const String ABN_EXT_PROP_PWD = "Пароль";

        /// <summary>
        /// The same text "письмо" also appears in DOCTYPE_LETTER_LETTER and TRANS_LETTER, so a
        /// value alone does not show which group it came from.
        /// </summary>
        public const String EXCH_LETTER = "письмо";
        public const String EXCH_LETTER_CODE = "1";

        public const String DOCTYPE_LETTER_LETTER = "письмо";
        public const String DOCTYPE_LETTER_DESC = "описаниеПисьма";
        public const String DOCTYPE_LETTER_ATT = "приложениеПисьма";
        public const String DOCTYPE_LETTER_CONFIRM_SOS = "подтверждениеОператора";
        public const String DOCTYPE_LETTER_IZV = "извещениеОПолучении";

        public const String TRANS_LETTER = "письмо";
        public const String TRANS_LETTER_IZV = "извещение";

        /// <summary>
        /// Code "1" repeats in EXCH_LETTER_CODE, TRANS_SOS_CONFIRM_CODE and TRANS_ERROR_CODE, so a
        /// code means something only together with its group.
        /// </summary>
        public const String TRANS_LETTER_CODE = "1";
        public const String TRANS_LETTER_IZV_CODE = "2";

        public const String TRANS_SOS_CONFIRM = "подтверждениеДатыОтправки";
        public const String TRANS_SOS_CONFIRM_CODE = "1";

        // КИ для служебных уведомлений
        public const String EXCH_ERROR = "ОшибкаОбработкиПакета";
        public const String EXCH_ERROR_CODE = "5";

        public const String EXCH_PDO = "ПДО";
        public const String EXCH_PDO_CODE = "10";

        public const String TRANS_ERROR = "уведомлениеОбОшибке";
        public const String TRANS_ERROR_CODE = "1";

        // Типы документов для уведомления об ошибке
        public const String DOCTYPE_ERROR_DESC = "описаниеОшибки";
        public const String DOCTYPE_ERROR_ORIG_PKG = "описаниеОшибочногоПакета";

    }
}
