/*
 * Checks the reconciliation rules on purchase books built in memory. Parse turns
 * semicolon-separated rows into book XML and runs KnigaPokupokSaxParser over it. The tests then
 * pass the parsers, or the per-vendor extracts they collect, to KnigaComparer and VypiskaComparer
 * and check the messages returned. The last test stores an invitation and checks that
 * updateExtStateByPriority, ranked by SverkaDocPlugin.getStatePriority, keeps the stored state
 * from moving back to an earlier stage.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.documents;
using CourierPluginSverka.plugins;
using CourierPluginSverka.util;
using Xunit;

namespace Plugin017.Tests
{
    /// <summary>
    /// Shares the "host" fixture with the other classes in that collection, and xUnit runs tests in
    /// one collection one after another, so they use one engine and database in turn.
    /// </summary>
    [Collection("host")]
    public class RuleTests
    {
        /// <summary>
        /// Keys have the form INN_KPP: Parse splits each key at the underscore into the seller's
        /// ИННЮЛ and КПП, and the comparers report them back as "ИНН … КПП …".
        /// </summary>
        private const string Vendor1 = "7702000001_770201001", Vendor2 = "7703000002_770301001", Vendor3 = "7704000003_770401001";

        /// <summary>A purchase book (NO_NDS.8) parsed: rows of vendor key, invoice number, date, cost and VAT
        /// (object: no plugin type in a signature, which the test discovery reads before the plugin is found)</summary>
        internal static object Parse(HashSet<string> extractsFor, params string[] rows)
        {
            StringBuilder sb = new StringBuilder("<Файл ИдФайл=\"NO_NDS.8_test\" ВерсФорм=\"5.04\"><Документ КНД=\"1151001\"><КнигаПокуп>");
            foreach (string row in rows)
            {
                // Each row must have five fields (key, number, date, cost, VAT) and a key
                // containing an underscore; otherwise the indexing below throws.
                string[] r = row.Split(';');
                string[] innKpp = r[0].Split('_');
                // Fields go into the attributes as they are, so rows must hold plain text without
                // quotes or angle brackets.
                sb.Append("<КнПокСтр НомСчФПрод=\"" + r[1] + "\" ДатаСчФПрод=\"" + r[2] + "\" СтоимПокупВ=\"" + r[3] + "\" СумНДСВыч=\"" + r[4] + "\">"
                    + "<КодВидОпер>01</КодВидОпер><СвПрод><СведЮЛ ИННЮЛ=\"" + innKpp[0] + "\" КПП=\"" + innKpp[1] + "\"/></СвПрод></КнПокСтр>");
            }
            sb.Append("</КнигаПокуп></Документ></Файл>");
            Assert.NotNull(Host.Engine);
            KnigaSaxParser parser = new KnigaPokupokSaxParser();
            // extractsFor names the vendor keys whose extracts the parser collects into vypiski;
            // the book comparison passes null.
            parser.parse(new MemoryStream(Encoding.UTF8.GetBytes(sb.ToString())), extractsFor, null, null, null);
            return parser;
        }

        [Fact]
        public void BookComparison_MatchingRowsPass_DifferentSumsAndMissingCounterpartiesReported()
        {
            var mine = (KnigaSaxParser)Parse(null, Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;50.00;9.00", Vendor2 + ";3;15.05.2026;200.00;36.00");
            var other = (KnigaSaxParser)Parse(null, Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;50.00;9.00", Vendor2 + ";3;15.05.2026;210.00;36.00",
                Vendor3 + ";4;20.05.2026;10.00;1.80");

            // The same rows in a different order compare with no messages, so row order plays no
            // part.
            Assert.Empty(new KnigaComparer().compare(mine, (KnigaSaxParser)Parse(null, Vendor1 + ";2;12.05.2026;50.00;9.00", Vendor1 + ";1;10.04.2026;100.00;18.00",
                Vendor2 + ";3;15.05.2026;200.00;36.00")));
            // The vendor found only in the other book is reported first, then the cost difference
            // for Vendor2: 200.00 here against 210.00 there.
            Assert.Equal(new[] {
                "В выписке локального участника не обнаружен СФ " + Vendor3,
                "Расхождение значения 'Общая сумма сделок ': 200.00 против 210.00 по контрагенту ИНН 7703000002 КПП 770301001" },
                new KnigaComparer().compare(mine, other));
        }

        [Fact]
        public void ExtractComparison_ThroughTheExtractFiles_FindsTheInvoiceThatDiffers()
        {
            var vendor1 = new HashSet<string> { Vendor1 };
            // Only Vendor1's extract is requested, and each book holds only Vendor1 rows.
            VypiskaXmlDocument mine = ((KnigaSaxParser)Parse(vendor1, Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;50.00;9.00")).vypiski[Vendor1];
            VypiskaXmlDocument same = ((KnigaSaxParser)Parse(vendor1, Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;50.00;9.00")).vypiski[Vendor1];
            VypiskaXmlDocument other = ((KnigaSaxParser)Parse(vendor1, Vendor1 + ";1;10.04.2026;100.00;18.00", Vendor1 + ";2;12.05.2026;55.00;9.00")).vypiski[Vendor1];
            // Each extract is turned into XML, so getXmlContent below has content to return.
            foreach (VypiskaXmlDocument v in new[] { mine, same, other }) v.generateXml();

            VypiskaXmlDocument received = new VypiskaXmlDocument();
            // The differing extract is read back from its XML, as a received file would be.
            received.parse(other.getXmlContent());
            Assert.Equal("9000001", received.knd);
            Assert.Empty(new VypiskaComparer().compare(mine, same));
            // Two messages: the invoice total, 100.00 + 50.00 = 150.00 against 100.00 + 55.00 =
            // 155.00, then the line of invoice 2.
            List<string> errs = new VypiskaComparer().compare(mine, received);
            Assert.Equal(2, errs.Count);
            Assert.Contains("'Общая сумма СФ': 150.00 против 155.00", errs[0]);
            Assert.Contains("'Сумма': 50.00 против 55.00 в СФ 2 от 12.05.2026", errs[1]);
        }

        [Fact]
        public void ExtractWithoutRows_KeepsItsRoleInTheFile()
        {
            // Vendor2 is requested but the book holds only a Vendor1 row, so its extract has no
            // rows.
            VypiskaXmlDocument empty = ((KnigaSaxParser)Parse(new HashSet<string> { Vendor2 }, Vendor1 + ";1;10.04.2026;100.00;18.00")).vypiski[Vendor2];
            empty.generateXml();
            VypiskaXmlDocument received = new VypiskaXmlDocument();
            received.parse(empty.getXmlContent());
            Assert.Equal("Покупатель", received.Role);
        }

        [Fact]
        public void InvitationState_MovesOnlyToALaterStage()
        {
            CourierEngine engine = Host.Engine;
            CourierDocument inv = new CourierDocument(engine.getDBConnection(), engine);
            inv.init("Сверка", "Приглашение", "1.0", "SVERKA_INVITATION_test.xml", "Приглашение", engine.LocalOrganization.Id, engine.LocalOrganization.Id, "SENT");
            inv.insert();
            engine.PluginsManager.getDocPlugin(inv);

            // DELIVERED comes after ACCEPTED; the stored state must remain ACCEPTED, so DELIVERED
            // may not rank above it.
            inv.updateExtStateByPriority("ACCEPTED", SverkaDocPlugin.getStatePriority, true);
            inv.updateExtStateByPriority("DELIVERED", SverkaDocPlugin.getStatePriority, true);
            // A fresh object read from the database, so the check sees the stored value and not
            // the in-memory one.
            CourierDocument stored = new CourierDocument(engine.getDBConnection(), engine);
            stored.getById(inv.Id);
            Assert.Equal("ACCEPTED", stored.extState);
            // A state ranked higher than ACCEPTED is taken.
            inv.updateExtStateByPriority("EOD_UU", SverkaDocPlugin.getStatePriority, true);
            Assert.Equal("EOD_UU", inv.extState);
        }
    }
}
