/*
 * Streams a purchase or sales book through XmlReader and condenses its rows per contragent without
 * loading the whole file. Subclasses supply the tag names and the buyer and vendor roles. parse
 * walks the XML once and builds an entry per row. At the end of each row it either appends the
 * entry to the extract of a requested contragent or merges it into contragentData. Totals, date
 * bounds, quarter counts and seen operation codes sit in public fields that parse resets, so they
 * describe only the last call. getDigest is a separate, capped pass that reads header attributes
 * and the latest invoice date.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MelveLin.util;
using MelveLin.engine;
using MelveLin.GUI;

using CourierPluginSverka.plugins;
using System.IO;
using CourierPluginSverka.documents;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using System.Xml;
using System.Xml.XPath;
using System.Globalization;
using Courier.NET.engine;
using Courier.NET.DB;

using CourierPluginNalogPFR;

namespace CourierPluginSverka.util
{
    /// <summary>
    /// An instance holds the results of one book at a time. Note that parse and getDigest both
    /// overwrite endDate and MaxFoundDate.
    /// </summary>
    public abstract class KnigaSaxParser
    {
        /// <summary>
        /// Дайджест по контрагентам
        ///     key — InnKpp
        ///     value — КнигаДайджест по контрагенту
        /// </summary>
        public Dictionary<string, KnigaDigestEntry> contragentData;

        /**
         * Наборы выписок
         */
        public Dictionary<string, VypiskaXmlDocument> vypiski;

        /// <summary>
        /// кварталы с количеством строк в них
        /// </summary>
        public Dictionary<string, int> Quaters;

        #region Фильтры обработки

        /// <summary>
        /// Inclusive SF-date bounds that rows must fall within to reach contragentData or an
        /// extract. parse sets wide fixed bounds when no period is given, and getDigest reuses
        /// endDate as its running latest date.
        /// </summary>
        private DateTime startDate, endDate;
        /// <summary>
        /// Copy of the filter passed to parse; InitExtract hands it to each extract.
        /// </summary>
        private List<string> OperationCodes;
        #endregion

        #region Полезные результаты
        /// <summary>
        /// Span of parsed SF dates over all rows, inside or outside the period. parse starts them
        /// inverted (Min at endDate, Max at startDate) so the first parsed date replaces both. If
        /// no date parses, they stay inverted.
        /// </summary>
        public DateTime MaxFoundDate;
        public DateTime MinFoundDate;
        /// <summary>
        /// These totals cover every row read, counted before the date, operation-code and
        /// contragent filters are applied.
        /// </summary>
        public decimal TotalSum;
        public decimal TotalNDS;
        public decimal TotalDeals;
        #endregion


        #region Наименования тегов

        /// <summary>
        /// Empty here. Each subclass constructor must set the row, NDS, sum and contragent-block
        /// names before parsing, otherwise no element matches the empty row name.
        /// </summary>
        protected string KnigaStrTagName = "";
        protected string NdsTagName = "";
        protected string SumTagName = "";
        protected string SFProdDateTagName = "ДатаСчФПрод";
        protected string SFProdNumTagName = "НомСчФПрод";
        protected string InnerSvedTagName = "";
        protected string InnerSvedINNULAttrName = "ИННЮЛ";
        protected string InnerSvedINNFLAttrName = "ИННФЛ";
        protected string ContragentOrgTagName = "СведЮЛ";
        protected string ContragentFLTagName = "СведИП";

        protected string DigestHeaderTagName = "";
        #endregion

        /// <summary>
        /// Taken from the engine when the parser is created; the sales subclass uses it as the
        /// vendor of extracts.
        /// </summary>
        public CourierAbonent LocalParticipant = CourierEngine.Instance.LocalOrganization;
        /// <summary>
        /// Amounts in the book use a dot separator, so decimals are parsed with en-US rules.
        /// </summary>
        private CultureInfo nfi = CultureInfo.CreateSpecificCulture("en-US");

        /// <summary>
        /// Every КодВидОпер value met in the last parse, whether or not it matched the filter.
        /// </summary>
        public HashSet<string> FoundOperationCodes = new HashSet<string>();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="INNs">Контрагенты. Ключ имеет формат ИНН, либо ИНН_КПП (если это ЮЛ). Следующие коды операций превращают выписку в выписку локального участника </param>
        public void parse(Stream stream, HashSet<string> INNs = null, HashSet<string> operCodes = null, DateTime? periodStart = null, DateTime? periodEnd = null)
        {

            // The finally below hides this form on every exit from the try, including cancellation
            // and errors.
            GenericArmGUI.showProgressFormWithCancel("Просмотр книги...");

            try
            {
                // This must be set before the extracts are built below, because InitExtract copies
                // the reference into each one.
                OperationCodes = (operCodes == null ? null : new List<string>(operCodes));

                // InitExtract reads these bounds, which is why they are set before any extract is
                // created.
                startDate = (periodStart == null ? new DateTime(2000, 1, 1) : periodStart.Value);
                endDate = (periodEnd == null ? new DateTime(3000, 1, 1) : periodEnd.Value);
                RennefenLogger.info("Выбран период с " + startDate + " по " + endDate);

                MinFoundDate = endDate;
                MaxFoundDate = startDate;
                TotalDeals = 0;
                TotalSum = 0;
                TotalNDS = 0;

                FoundOperationCodes = new HashSet<string>();

                contragentData = new Dictionary<string, KnigaDigestEntry>();

                vypiski = new Dictionary<string, VypiskaXmlDocument>();

                // числа кварталов (с количеством строк)
                Quaters = new Dictionary<string, int>();

                // инициируем выписки
                if (INNs != null)
                {
                    // One extract per requested key, stored under that key exactly as given:
                    // INN_KPP for an organization or a bare INN for an individual.
                    foreach (var innKpp in INNs)
                    {
                        VypiskaXmlDocument vyp = InitExtract(innKpp);
                        vypiski.Add(innKpp, vyp);
                    }
                }

                // Forward-only reading keeps memory use flat on large books; state between reader
                // events lives in the locals below.
                XmlReader reader = XmlReader.Create(stream);
                KnigaDigestEntry ent = new KnigaDigestEntry();

                // True between the start of the contragent block and its end, or an СвПос element,
                // so INN attributes are taken only inside that block.
                bool isInSvedPos = false;
                bool isOpFound = false;
                // INN is the row's key and INN_alter a fallback tried against INNs; both are
                // cleared at every row start.
                string INN = "", INN_alter = "";
                // Name of the last opened element. Text events are matched against it to pick up
                // operation codes.
                string elementQName = "";

                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            elementQName = reader.Name;

                            if (reader.Name == KnigaStrTagName) // Книга продаж
                            {
                                // Each row starts a fresh entry with Count 1, so merging later
                                // only has to add the counts.
                                ent = new KnigaDigestEntry();
                                ent.Count++;

                                string val = reader.GetAttribute(NdsTagName);

                                ent.Sum = parseDecimalValueSafe(reader.GetAttribute(SumTagName));
                                ent.NDS = parseDecimalValueSafe(reader.GetAttribute(NdsTagName));
                                ent.SFNum = reader.GetAttribute(SFProdNumTagName);

                                // The subclass hook runs before the totals are updated, so any
                                // amount it adds to the entry is included in them.
                                extractMoreData(reader, ref ent);

                                TotalDeals += 1;
                                TotalSum += ent.Sum;
                                TotalNDS += ent.NDS;

                                // Every 100th row refreshes the progress form. A true return means
                                // the user cancelled, and the exception aborts the parse with the
                                // result fields only partly filled.
                                if ((TotalDeals % 100) == 0) // показываем, что происходит
                                {
                                    if (GenericArmGUI.showProgressFormWithCancel("Просмотр книги (найдено сделок: " + TotalDeals + ")"))
                                    {
                                        throw new RegularExceptionWithMessage("Обработка прервана пользователем!", "WARN");
                                    }
                                }

                                // With no code filter, every row qualifies. Otherwise the flag
                                // starts false, and a matching КодВидОпер text inside the row sets
                                // it.
                                isOpFound = (operCodes == null || operCodes.Count == 0); // либо коды операций не фильтруем (null или если задан нулевой список), либо фильтруем

                                val = reader.GetAttribute(SFProdDateTagName);

                                // дата СФ (продажи)
                                if (!String.IsNullOrWhiteSpace(val)) // в документах НАЛОГ534 Соглашение об обмене книгами по продажам от 26.07.2013 обязательно заполнялась дата СФ
                                {
                                    DateTime sfDate;
                                    // An unparseable date is skipped with a warning: the entry's
                                    // dates are not set here, and the bounds and quarter counts
                                    // are not touched.
                                    if (DateTime.TryParseExact(val, "dd.MM.yyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out sfDate))
                                    {
                                        ent.MaxDate = sfDate;
                                        ent.MinDate = sfDate;
                                        ent.SFDate = sfDate;

                                        // Bounds and quarter counts cover every dated row, ahead
                                        // of the period and code filters applied at the row end.
                                        MinFoundDate = (MinFoundDate > ent.SFDate ? ent.SFDate : MinFoundDate);
                                        MaxFoundDate = (MaxFoundDate < ent.SFDate ? ent.SFDate : MaxFoundDate);

                                        // getQuater gives the bucket key. A new key starts at 1
                                        // and each further row in that quarter adds one.
                                        string qDate = VypiskaComparer.getQuater(sfDate);
                                        if (Quaters.ContainsKey(qDate))
                                        {
                                            Quaters[qDate] = Quaters[qDate] + 1;
                                        }
                                        else
                                        {
                                            Quaters.Add(qDate, 1);
                                        }
                                    }
                                    else { RennefenLogger.warn("Не смогли разобрать дату " + val + " - пропускаем!"); }
                                }

                                INN = "";
                                INN_alter = "";
                            }
                            else if (reader.Name == InnerSvedTagName)
                            {
                                isInSvedPos = true;
                            }
                            else if (isInSvedPos && reader.Name == ContragentOrgTagName)
                            {
                                // Organizations are keyed INN_KPP. The fallback key uses KPP
                                // 000000000, so a requested key stored with a zero KPP still
                                // matches.
                                INN = reader.GetAttribute(InnerSvedINNULAttrName) + "_" + reader.GetAttribute("КПП");
                                INN_alter = reader.GetAttribute(InnerSvedINNULAttrName) + "_000000000";
                            }
                            else if (isInSvedPos && reader.Name == ContragentFLTagName)
                            {
                                // Individuals have no KPP, so both keys are the bare INN.
                                INN = reader.GetAttribute(InnerSvedINNFLAttrName);
                                INN_alter = reader.GetAttribute(InnerSvedINNFLAttrName); // если в книге не указан КПП, а в базе он есть как 0, то указываем просто инн. см. #3449
                            }
                            else if (reader.Name == "СвПос")
                            {
                                // An СвПос element also ends the contragent block, so later СведЮЛ
                                // or СведИП elements are ignored until the block opens again.
                                isInSvedPos = false;
                            }
                            break;

                        case XmlNodeType.Text:
                            if (elementQName == "КодВидОпер")
                            {
                                // A row can carry several codes, kept in order; the list is
                                // created when the first code arrives.
                                if (ent.OperationCodes == null) ent.OperationCodes = new List<string>();

                                string v = reader.Value;
                                ent.OperationCodes.Add(v);

                                // отметим, что мы такое попадание нашли!
                                if (!FoundOperationCodes.Contains(v)) FoundOperationCodes.Add(v);

                                // The check runs only until a match is found, so one matching code
                                // among several is enough.
                                if (!isOpFound) isOpFound = operCodes.Contains(v); // если файл сделки содержит код операции, соответствующий заданному локальному участнику (продажа, покупка и т.д.), то добавляем данные по сделке в выписку
                            }
                            break;

                        case XmlNodeType.EndElement: //Display the end of the element.
                            if (reader.Name == KnigaStrTagName) // Книга (продаж)
                            {
                                // At the row end, the row needs an SF date inside the inclusive
                                // period and a code match. Rows that pass but have no contragent
                                // INN are dropped without logging.
                                if (ent.SFDate >= startDate && ent.SFDate <= endDate && isOpFound)
                                {
                                    if (!String.IsNullOrWhiteSpace(INN))
                                    {
                                        ent.INN = INN;
                                        ent.KPP = "";

                                        // The key is split at the first underscore, so
                                        // 1234567890_123456789 gives INN 1234567890 and KPP
                                        // 123456789, and a bare INN keeps an empty KPP. Because
                                        // the test is z > 0, a key starting with an underscore is
                                        // not split.
                                        int z = INN.IndexOf("_");
                                        if (z > 0)
                                        {
                                            ent.INN = INN.Substring(0, z);
                                            ent.KPP = INN.Substring(z + 1);
                                        }

                                        // Rows for requested contragents go only to their extract,
                                        // never to contragentData. The exact key wins over the
                                        // fallback when both are requested.
                                        if (INNs != null && (INNs.Contains(INN) || INNs.Contains(INN_alter)))
                                        {
                                            String innToPut = (INNs.Contains(INN) ? INN : INN_alter);
                                            VypiskaXmlDocument vyp = vypiski[innToPut];
                                            RennefenLogger.info("добавляем строчку по " + innToPut);
                                            addLineToVypiska(vyp, ent);
                                        }
                                        else
                                        {
                                            // Rows sharing a key are merged: counts, sums and NDS
                                            // add up. A later-dated row raises MaxDate and leaves
                                            // MinDate unchanged.
                                            if (contragentData.ContainsKey(INN)) // контрагент заявлен, накапливаем данные
                                            {
                                                KnigaDigestEntry k = contragentData[INN];
                                                k.Count++;
                                                k.MaxDate = (k.MaxDate.CompareTo(ent.MaxDate) > 0 ? k.MaxDate : ent.MaxDate);
                                                k.MinDate = (k.MinDate.CompareTo(ent.MinDate) < 0 ? k.MinDate : ent.MinDate);
                                                k.NDS += ent.NDS;
                                                k.Sum += ent.Sum;
                                                // Codes are merged without duplicates, and only when
                                                // both lists exist.
                                                if (k.OperationCodes != null && ent.OperationCodes != null)
                                                {
                                                    foreach (var s in ent.OperationCodes)
                                                    {
                                                        if (!k.OperationCodes.Contains(s))
                                                        {
                                                            k.OperationCodes.Add(s);
                                                        }
                                                    }
                                                }
                                                // The accumulated entry is written back under the
                                                // same key.
                                                contragentData[INN] = k;
                                            }
                                            else
                                            {
                                                // The first row for a key becomes the stored entry.
                                                // Its code list is made non-null first, so later
                                                // merges can add to it.
                                                KnigaDigestEntry k = ent;
                                                if (ent.OperationCodes == null) ent.OperationCodes = new List<string>();
                                                k.OperationCodes = new List<string>(ent.OperationCodes);
                                                contragentData.Add(INN, ent);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Rows rejected by the date or code filter are logged only in
                                    // dev mode.
                                    if (GenericArmEngine.devMode)
                                    {
                                        RennefenLogger.info("ДатаСФ " + ent.SFDate + " (" + ent.SFNum + ") не входит в диапазон " + startDate + " - " + endDate);
                                    }
                                }

                            }
                            else if (reader.Name == InnerSvedTagName)
                            {
                                // Closing the contragent block stops INN capture until the next
                                // block opens.
                                isInSvedPos = false;
                            }
                            break;
                    }
                }

            }
            finally
            {
                GenericArmGUI.hideProgressForm();
            }
        }

        private VypiskaXmlDocument InitExtract(string innkppContragent)
        {
            // Splits at the first underscore like the row keys do; a bare INN gives an empty KPP.
            string inn = innkppContragent, kpp = "";
            int z = innkppContragent.IndexOf("_");
            if (z > 0)
            {
                inn = innkppContragent.Substring(0, z);
                kpp = innkppContragent.Substring(z + 1);
            }

            VypiskaXmlDocument vyp = new VypiskaXmlDocument();

            // A start in year 2000 or earlier, including the default used when no period is given,
            // leaves the extract's start open.
            vyp.periodStart = (startDate.Year > 2000 ? (DateTime?)startDate : null);
            vyp.periodEnd = endDate;

            // In every extract the local organization is the sender and the contragent, with an
            // empty name, is the recipient; buyer and vendor are set by the subclass.
            vyp.Sender = (AbonentInfo)CourierEngine.Instance.LocalOrganization.getAbonentInfo();

            AbonentInfo ap = new AbonentInfo("", inn, kpp);
            vyp.Recipient = ap;

            setBuyerAndVendor(vyp, ap);

            vyp.OperationCodes = this.OperationCodes;
            vyp.softwareVersion = GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion;
            return vyp;
        }

        /// <summary>
        /// Subclasses can override how a row is written to an extract; the default passes it to
        /// appendSF.
        /// </summary>
        protected virtual void addLineToVypiska(VypiskaXmlDocument vyp, KnigaDigestEntry entry)
        {
            vyp.appendSF(entry);
        }

        protected abstract void setBuyerAndVendor(VypiskaXmlDocument doc, AbonentInfo contragent);

        /// <summary>
        /// Hook for reading extra row attributes into the entry. It gets the reader positioned on
        /// the row element, before the totals are updated.
        /// </summary>
        protected virtual void extractMoreData(XmlReader reader, ref KnigaDigestEntry entry) { }

        /// <summary>
        /// Returns 0 for empty, whitespace or unparseable text, and logs only the last case. en-US
        /// Float rules accept 1234.56 or 1.5E3 but reject 1,234.56 and 1 234,56, which both give 0.
        /// </summary>
        protected decimal parseDecimalValueSafe(string val)
        {
            decimal d = 0;
            if (String.IsNullOrWhiteSpace(val))
                return 0;
            else
                if (Decimal.TryParse(val, NumberStyles.Float, nfi, out d))
                    return d;
                else
                {
                    if (!String.IsNullOrEmpty(val)) RennefenLogger.warn("Не смогли разобрать значение " + val);
                    return 0;
                }
        }

        private void GenerateXmlHeader(XmlDocument xml)
        {
            XmlUtil.AppendNode(xml, "Выписка", null);
        }

        /// <summary>
        /// считываем дайджест из книги
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>атрибуты заголовка книги и дата последнего СФ</returns>
        public virtual Dictionary<string, string> getDigest(Stream stream)
        {
            // Rows are capped by the MaxDealLookup setting, 1000 by default. The scan stops after
            // the row that exceeds the cap, so in a long book only the first rows count toward the
            // date.
            int maxDeals = CourierEngine.Instance.getIntSetting("SverkaParams", "MaxDealLookup", 1000);
            Dictionary<string, string> headerAttribs = new Dictionary<string, string>();

            // endDate is reused as the running latest SF date, so this pass overwrites the period
            // bound left by parse.
            endDate = new DateTime(1900, 1, 1);

            using (XmlReader reader = XmlReader.Create(stream))
            {
                int i = 0;
                int totalDeals = 0;
                bool stop = false;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.

                            // The first four element nodes are treated as header elements. For an
                            // attribute name that repeats, the first value read is the one kept.
                            if (i < 4) // первые четыре элемента - явно элементы заголовка
                            {
                                for (int ai = 0; ai < reader.AttributeCount; ai++)
                                {
                                    reader.MoveToAttribute(ai);
                                    if (!headerAttribs.ContainsKey(reader.Name))
                                        headerAttribs.Add(reader.Name, reader.Value);
                                }
                            }
                            else
                            {
                                if (reader.Name == KnigaStrTagName) // строка
                                {
                                    string val = reader.GetAttribute(SFProdDateTagName);
                                    try
                                    {
                                        // The empty catch skips missing or malformed dates. Only a
                                        // strictly later date replaces the stored one, so the text
                                        // kept under the SF-date tag name is that of the latest
                                        // date seen.
                                        DateTime sfDate = DateTime.ParseExact(val, "dd.MM.yyyy", nfi);
                                        if (sfDate > endDate)
                                        {
                                            endDate = sfDate;
                                            headerAttribs[SFProdDateTagName] = val;
                                        }
                                    }
                                    catch { }

                                    totalDeals++;
                                    // With the default cap of 1000, the 1001st row sets stop. The
                                    // break inside the switch only ends the case, so the flag is
                                    // what ends the loop.
                                    if (totalDeals > maxDeals)
                                    {
                                        stop = true;
                                    }
                                }
                            }
                            i++;
                            break;
                    }
                    if (stop)
                    {
                        break;
                    }
                }
            }

            // If no row date parsed, MaxFoundDate stays at the low starting value.
            MaxFoundDate = endDate;

            return headerAttribs;
        }


    }
}
