/*
 * Writes one counterparty as a СведКАгент element: first its total amount attribute, then its
 * organization or person element, then each confirming document in list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class USvedKontrAgent : Uploader
    {
        public USvedOrg svedOrg;
        public string obshStTov;
        public List<UDocPodtv> listDokPodtv = new List<UDocPodtv>();

        protected override string getTag() {
            return "СведКАгент";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            runAtribRequired(w, "ОбщСтТов", obshStTov);
            svedOrg.write(w);
            foreach(var docsPodtv in listDokPodtv) {
                docsPodtv.write(w);
            }
            w.WriteEndElement();
        }
    }
}
