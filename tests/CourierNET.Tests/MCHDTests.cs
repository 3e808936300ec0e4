/*
 * Writes a power-of-attorney XML with one organization as principal and two individuals as
 * representatives, then imports it with MCHDUtil.importMCHDFile. It then reads the "МЧД" reference
 * back, matching REF_VALUE to the document number. One row is expected per representative, with
 * the full name in Val2 and the principal's details plus the powers text in Val4.
 */
using System.IO;
using System.Linq;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierNETLib.Utils;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Импорт машиночитаемой доверенности (МЧД, формат 003) в справочник "МЧД".</summary>
    [Collection("start")]
    public class MCHDTests
    {
        private CourierStartFixture f;

        public MCHDTests(CourierStartFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void PowerOfAttorney_ImportedIntoReference_OneRowPerPrincipalAndRepresentative()
        {
            // The НомДовер value written below is the key the rows are later selected by.
            string file = Path.Combine(f.Dir, "ON_EMCHD_20240101_test.xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Доверенность><Документ>"
                + "<Довер><СвДов НомДовер=\"0f5c2a3e-1111-2222-3333-444455556666\" ДатаВыдДовер=\"2024-01-01\" СрокДейст=\"2025-01-01\"/>"
                + "<СвДоверит><Доверит><РосОргДовер><СвРосОрг НаимОрг=\"ООО Ромашка\" ИННЮЛ=\"7701234567\" КПП=\"770101001\"/></РосОргДовер></Доверит></СвДоверит>"
                + "<СвУпПред><Пред><СведФизЛ ИННФЛ=\"500100732259\" СНИЛС=\"112-233-445 95\"><СведФЛ><ФИО Фамилия=\"Иванов\" Имя=\"Иван\" Отчество=\"Иванович\"/></СведФЛ></СведФизЛ>"
                + "<СведФизЛ ИННФЛ=\"771234567890\"><СведФЛ><ФИО Фамилия=\"Петров\" Имя=\"Петр\"/></СведФЛ></СведФизЛ></Пред></СвУпПред>"
                + "<СвПолн><ТекстПолн>Подписание отчетности</ТекстПолн></СвПолн></Довер></Документ></Доверенность>");
            MCHDUtil.importMCHDFile(file);
            CourierRefEntry[] rows = CourierEngine.Instance.Reference.getAllEntries("МЧД", "REF_VALUE='0f5c2a3e-1111-2222-3333-444455556666'").ToArray();
            // Sorting makes the check independent of the order the reference returns rows in. The
            // second representative has no Отчество, so that name has two words.
            Assert.Equal(new[] { "Иванов Иван Иванович", "Петров Петр" }, rows.Select(r => r.Val2).OrderBy(n => n).ToArray());
            Assert.All(rows, r => Assert.Contains("ООО Ромашка\t7701234567\t770101001\tМЧД003\tПодписание отчетности", r.Val4));
        }
    }
}
