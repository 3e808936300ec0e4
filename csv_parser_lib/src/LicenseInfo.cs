using System;

namespace csv_parser_lib
{
    /// <summary>
    /// The licence file is read by MelveLin.engine.LicenseInfo (the one reader of the suite, shared with Courier.NET);
    /// this class only shows it through engineLib.
    /// </summary>
    public class LicenseInfo : MelveLin.engine.LicenseInfo
    {
        public LicenseInfo() { }

        public LicenseInfo(byte[] content) : base(content) { }

        public new void showLicenseInfo()
        {
            var str = "";
            if (this.To.CompareTo(DateTime.Now.Date) < 0)
            {
                str = "\r\nЛицензия просрочена!";
            }
            engineLib.tell(
            "ЛИЦЕНЗИЯ" +
            "\r\n" +
            "Продукт: " + Product + " " + Edition +
            "\r\n" +
            "Срок действия: с " + From.ToString("dd.MM.yyyy") + " по " + To.ToString("dd.MM.yyyy") +
            "\r\n" +
            "Абонент: " + AbnCode + " " + AbnSubjIdentifier + " " + AbnType + " " + AbnName +
            str
            );
        }
    }
}
