/*
 * A uni-format container whose constructor sets formatVersion to the reconciliation marker
 * "СВЕРКА:1.0".
 */
using MelveLin.transport;

namespace CourierPluginSverka.util
{
    public class SverkaUniContainer : UniFormatContainer
    {
        public const string FORMAT_VERSION_SVERKA_1_0 = "СВЕРКА:1.0";
        
        public SverkaUniContainer()
        {
            this.formatVersion = FORMAT_VERSION_SVERKA_1_0;
        }
    }
}
