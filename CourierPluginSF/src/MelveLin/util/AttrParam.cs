// MelveLin.util.AttrParam: the document type and signature right of SF invoices, as SFSignDocPlugin
// names them; the right 1024 is the one SF certificates get (SFClientEditForm) and the one checked.
namespace MelveLin.util {

    public static class AttrParam {

        /// <summary>
        /// Тип документа "Счет-фактура"
        /// </summary>
        public const string DTYPE_INVOICE = "СФ";

        /// <summary>
        /// Право подписи счетов-фактур (первая подпись)
        /// </summary>
        public const int FLAG_SIGNED1 = 1024;
    }
}
