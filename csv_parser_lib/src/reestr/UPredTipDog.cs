/*
 * Holds one contract-type group inside an operation type: its 1-based number, an optional file
 * name and its counterparties. When written, the group becomes one ПредТипДог element that wraps
 * each counterparty.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class UPredTipDog : Uploader
    {
        public string nomTipDog;
        public string imaFailaDog = null;
        public List<USvedKontrAgent> listKontragents = new List<USvedKontrAgent>();

        protected override string getTag() {
            return "ПредТипДог";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            runAtribRequired(w, "НомТипДог", nomTipDog);
            // The file name attribute is left out when blank, instead of being written as an empty
            // value.
            if(!String.IsNullOrWhiteSpace(imaFailaDog))
                runAtribRequired(w, "ИмяФайлДог", imaFailaDog);
            foreach(var kagent in listKontragents) {
                kagent.write(w);
            }
            w.WriteEndElement();
        }
    }
}
