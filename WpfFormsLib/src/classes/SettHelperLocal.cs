/*
 * Settings object on SettHelper that adds an online help address, preset to a fixed URL in the
 * constructor.
 */
using CommonLib.util;

namespace WpfFormsLib.classes
{
    public class SettHelperLocal : SettHelper
    {
        public SettHelperLocal(string s) : base(s) {
            UrlHelpOnline = "http://help.example/files/creport/Spb/CourierNET/help/FAQ/index.html?uchet.htm";
        }
        public string UrlHelpOnline { get; set; }
    }
}
