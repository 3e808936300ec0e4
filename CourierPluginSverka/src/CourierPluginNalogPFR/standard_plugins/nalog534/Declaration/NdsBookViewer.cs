/*
 * Filters the purchase and sales book rows (КнПокСтр, КнПродСтр) of a VAT declaration XML and
 * shows an HTML view of the result. NdsFilterForm.matches reads the form's text boxes on every
 * call, so filterize applies whatever they hold at that moment. filterize writes a trimmed copy of
 * the XML to a temporary file. barcodesAndLastInfo counts the rows left in such a file and appends
 * that count to an HTML page, which view1 opens through the shell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.Declaration
{
    /// <summary>
    /// Отбор строк при просмотре XML-файла: отчетный период (код 21-24 - квартал) и год, ИНН контрагента, номер счета-фактуры
    /// </summary>
    public class DefaultViewXMLFilterForm : SimpleOKCancelForm
    {
        public TextBox PeriodBox = new TextBox { Location = new Point(150, 12), Width = 60 };
        public TextBox YearBox = new TextBox { Location = new Point(150, 40), Width = 60 };
        public TextBox InnBox = new TextBox { Location = new Point(150, 68), Width = 200 };
        public TextBox NumBox = new TextBox { Location = new Point(150, 96), Width = 200 };

        public DefaultViewXMLFilterForm()
        {
            Text = "Параметры отбора";
            string[] labels = { "Период (код):", "Год:", "ИНН контрагента:", "Номер СФ:" };
            for (int i = 0; i < labels.Length; i++)
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 28 * i), AutoSize = true });
            Controls.AddRange(new Control[] { PeriodBox, YearBox, InnBox, NumBox });
        }

        /// <summary>
        /// True only when the dialog closes with OK; Cancel or any other result gives false.
        /// </summary>
        public bool showFilterForm()
        {
            return ShowDialog() == DialogResult.OK;
        }
    }

    /// <summary>
    /// Отбор строк книги покупок/продаж (разделы 8, 9 декларации по НДС)
    /// </summary>
    public class NdsFilterForm : DefaultViewXMLFilterForm
    {
        public bool showFilterForm(string period, string year)
        {
            PeriodBox.Text = period;
            YearBox.Text = year;
            return showFilterForm();
        }

        /// <summary>
        /// Строка книги (КнПокСтр, КнПродСтр) подходит под отбор: дата СФ в квартале периода, ИНН контрагента и номер СФ содержат заданное
        /// </summary>
        public bool matches(XmlElement row)
        {
            // The period test applies only when the code has two characters and it, the year and
            // the invoice date all parse; otherwise the row is not rejected here. The second
            // character is the quarter: code 23, year 2020 and date 15.08.2020 give (8-1)/3+1 = 3,
            // so the row passes.
            int quarter, year;
            DateTime date;
            if (PeriodBox.Text.Trim().Length == 2 && int.TryParse(PeriodBox.Text.Trim().Substring(1), out quarter) && int.TryParse(YearBox.Text.Trim(), out year)
                && DateTime.TryParseExact(row.GetAttribute("ДатаСчФПрод"), "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                && (date.Year != year || (date.Month - 1) / 3 + 1 != quarter))
                return false;
            if (NumBox.Text.Trim() != "" && !row.GetAttribute("НомСчФПрод").Contains(NumBox.Text.Trim()))
                return false;
            // With an INN given, a row passes only if some grandchild СведЮЛ or СведИП has ИННЮЛ
            // or ИННФЛ containing it; a row with no such node fails.
            if (InnBox.Text.Trim() == "") return true;
            foreach (XmlElement sved in row.SelectNodes("*/СведЮЛ|*/СведИП"))
                if ((sved.GetAttribute("ИННЮЛ") + sved.GetAttribute("ИННФЛ")).Contains(InnBox.Text.Trim())) return true;
            return false;
        }
    }

    /// <summary>
    /// Просмотр книг покупок/продаж декларации по НДС формата 5.04 с отбором строк
    /// </summary>
    public static class EditNalogNDS_504_Plugin
    {
        /// <summary>Сколько строк показывается, если не задано иное</summary>
        public const int DEFAULT_RECORDS_LIMIT = 1000;
        /// <summary>Наибольший размер HTML, который показывает просмотрщик</summary>
        public const long MAX_HTML_SIZE = 50L * 1024 * 1024;

        public static NdsFilterForm getFilter11(bool withContragent)
        {
            NdsFilterForm form = new NdsFilterForm();
            // A disabled box keeps its text, which is empty on a new form, so the INN test is
            // skipped.
            form.InnBox.Enabled = withContragent;
            return form;
        }

        /// <summary>
        /// Копия файла только со строками книги, подходящими под отбор (не более recordsCount, -1 - DEFAULT_RECORDS_LIMIT),
        /// во временном файле; имя файла - результат
        /// </summary>
        public static string filterize(Stream input, NdsFilterForm form, string filename, out int count, out bool skippedAny, int recordsCount = -1)
        {
            // Only -1 maps to the default; 0 or another negative value keeps no rows.
            if (recordsCount == -1) recordsCount = DEFAULT_RECORDS_LIMIT;
            XmlDocument xml = new XmlDocument();
            // With a null resolver, no external DTDs or entities are fetched while loading.
            xml.XmlResolver = null;
            xml.Load(input);
            count = 0;
            skippedAny = false;
            // Rows are copied to a list first so that they are not removed from the tree while the
            // selection itself is being enumerated.
            List<XmlElement> rows = new List<XmlElement>();
            foreach (XmlElement row in xml.SelectNodes("/Файл/Документ/*/КнПокСтр|/Файл/Документ/*/КнПродСтр")) rows.Add(row);
            foreach (XmlElement row in rows)
            {
                // Matching rows are kept until count reaches the limit. Later matches are removed
                // and set skippedAny; non-matching rows are removed without setting it. With a
                // limit of 2 and three matches, the third is removed and skippedAny becomes true.
                if (form.matches(row) && count < recordsCount)
                {
                    count++;
                    continue;
                }
                skippedAny |= form.matches(row);
                row.ParentNode.RemoveChild(row);
            }
            // The GUID suffix gives each call its own file, written in Windows-1251 and not
            // deleted here.
            string result = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filename) + "_" + TextUtils.getGUIDNoDashes() + ".xml");
            File.WriteAllBytes(result, XmlUtil.getXmlByteArray(xml, Encoding.GetEncoding(1251), false));
            return result;
        }

        /// <summary>Индекс раздела декларации по имени файла: NO_NDS.8 - 0000080, NO_NDS.9 - 0000090 ...</summary>
        public static string getIndexByFilename(string filename)
        {
            string name = Path.GetFileName(filename);
            // The index is the text between the first dot and the next underscore:
            // "NO_NDS.8_x.xml" gives "8", padded to "000008" plus "0". A name with no underscore
            // after the dot makes Substring throw.
            int start = name.IndexOf('.') + 1, end = name.IndexOf('_', start);
            return name.Substring(start, end - start).PadLeft(6, '0') + "0";
        }

        public static void checkHtmlMaxAvailableSize(long size)
        {
            // The message shows whole megabytes by integer division, so 60,000,000 bytes reads as
            // 57.
            if (size > MAX_HTML_SIZE)
                throw new RegularExceptionWithMessage("Представление слишком велико для просмотра (" + size / 1024 / 1024 + " МБ), уточните параметры отбора", "WARN");
        }

        /// <summary>
        /// Дописывает в конец HTML-представления сведения об источнике: файл и число показанных строк (страница page)
        /// </summary>
        public static void barcodesAndLastInfo(string htmlFile, string xmlFile, int page)
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(xmlFile);
            int rows = xml.SelectNodes("/Файл/Документ/*/КнПокСтр|/Файл/Документ/*/КнПродСтр").Count;
            string html = File.ReadAllText(htmlFile);
            string info = "<p>Файл " + XmlUtil.getAttrValue(xml.DocumentElement, "ИдФайл") + ", показано строк: " + rows + (page > 0 ? ", страница " + page : "") + "</p>";
            // The paragraph goes before the last </body>, matched in any case, or at the end if
            // there is none; a page of 0 or less omits the page part.
            int i = html.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            File.WriteAllText(htmlFile, i < 0 ? html + info : html.Insert(i, info));
        }
    }

    /// <summary>
    /// Показ HTML-представления документа
    /// </summary>
    public static class ParReader
    {
        public static void view1(string htmlFile, string title)
        {
            RennefenLogger.info("Просмотр " + title + ": " + htmlFile);
            GenericArmEngine.viewInShell(htmlFile);
        }
    }
}
