/*
 * Adds the customs-declaration columns to the received-invoice journal and writes their block
 * after the base extras.
 */
using System.Xml;
using static csv_parser_lib.NdsImporterGeneric;

namespace csv_parser_lib.classes.v508
{
    public class Importer_11_полученных_508 : v505.Nds11Полученных_505
    {
        public Importer_11_полученных_508(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
        {
            ImporterProdag9_508.addHeadersForTD_2021(listHeaders);

        }


        protected override string getRequiredErrors(string[] sarr)
        {
            // A blank column 20 is reported as "14" straight away, without running the base
            // checks.
            if (string.IsNullOrWhiteSpace(sarr[20]))
                return "14";
            else
                return base.getRequiredErrors(sarr);
        }
        protected override void writeExtra(XmlTextWriter w, string[] sarr)
        {
            // The base extras are written first, so the registration-number elements come after
            // them inside the same element.
            base.writeExtra(w, sarr);
            ImporterProdag9_508.writeRegNomBlock_508(this, w, sarr);
        }

    }
}
