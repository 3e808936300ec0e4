/*
 * Adds the four customs-declaration columns to the issued-invoice journal and writes their
 * registration-number block right after the seller details.
 */
using System.Xml;
using static csv_parser_lib.NdsImporterGeneric;

namespace csv_parser_lib.classes.v508
{
    public class Importer_10_выставленных_508 : v505.Nds10Выставленных_505
    {
        public Importer_10_выставленных_508(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly) {
            ImporterProdag9_508.addHeadersForTD_2021(listHeaders);
        }

        protected override void writeAfterSvProd(XmlTextWriter w, string[] sarr)
        {
            ImporterProdag9_508.writeRegNomBlock_508(this, w, sarr);
        }

    }
}
