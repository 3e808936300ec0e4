/*
 * Holds one operation type: its code, a 1-based number set by ReestrKonverter, a total amount with
 * commas removed, and its contract groups. write emits these as one СведВидОпер element that wraps
 * each group in order.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class USvedVidOper : Uploader
    {
        public string vidOper;
        public string nomSvVidOp;
        public string obshStNeoblOp;
        public List<UPredTipDog> listPred = new List<UPredTipDog>();


        protected override string getTag() {
            return "СведВидОпер";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            runAtribRequired(w, "ВидОпер", vidOper);
            runAtribRequired(w, "НомСвВидОп", nomSvVidOp);
            runAtribRequired(w, "ОбщСтНеоблОп", obshStNeoblOp);
            foreach(var pred in listPred) {
                pred.write(w);
            }
            w.WriteEndElement();
        }

    }
}
