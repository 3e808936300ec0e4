/*
 * Another constants-only type with isPeriodNeeded off, so its files carry no period, end date or
 * quarter in XML or headers.
 */
using MelveLin.util;

namespace CourierPluginSverka.documents {
    public class SverkaBooksCmpXmlDocument: SverkaXmlDocBase {
        public SverkaBooksCmpXmlDocument() {
            this.knd = "9000012";
            this.formatVersion = "1.00";
            this.sverkaNodeName = "ПротоколСравненияКниг";
            prefix = "SVERKA_COMPAREBOOKS";
            isPeriodNeeded = false;
        }
    }
}
