/*
 * Reads a register table from CSV, converting Excel files to CSV first, and turns its rows into a
 * tree of registers, operation types, contract groups, counterparties and confirming documents.
 * Rows before the column-number header are ignored. After that, a row with a non-empty first cell
 * opens a register, rows with an empty first cell are added to it, and a "Всего по коду:" row
 * closes it with totals. Row problems are collected in bad and parsing goes on. Once every line is
 * read, the constructor numbers all levels from 1, and export writes the tree under the document
 * and signer header elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class ReestrKonverter
    {
        /// <summary>
        /// {0} is the error description and {1} is the raw CSV line.
        /// </summary>
        public static string ERR_TEMPL = "ошибка {0} при обработке строки {1}";

        /// <summary>
        /// The path that is actually read: the file given, or the CSV produced from it when it is
        /// an Excel file.
        /// </summary>
        public string fnImported;
        /// <summary>
        /// Messages for rows that are incomplete or failed; a row that fails to parse is still
        /// skipped afterwards.
        /// </summary>
        public List<string> bad = new List<string>();
        /// <summary>
        /// Registers that were closed by a total row, in file order.
        /// </summary>
        public List<UReestr> listReestrs = new List<UReestr>();

        public ReestrKonverter(string fn1) {
            // The extension check ignores case because both sides are upper-cased.
            if(fn1.ToUpper().EndsWith(".XLS") || fn1.ToUpper().EndsWith(".XLSX")) {
                fnImported = NdsImporterGeneric.convertExcel2CsvViaSaveAs(fn1);
            } else {
                fnImported = fn1;
            }
            string[] lines = File.ReadAllLines(fnImported, NdsImporterGeneric.enc1251);
            bad = new List<string>();
            // Title rows above the column-number header are never parsed.
            bool started = false;
            // The register being built; null between a total row and the next row that has a
            // non-empty first cell.
            UReestr current = null;
            foreach(string line in lines) {
                // Any exception while handling a line, including those thrown from the UReestr
                // constructor or its methods, is recorded with the line, and the loop continues.
                try {
                    //строка с номерами столбцов - начало данных
                    if(line.StartsWith("1,2,3,4,5,6,7,8,9,10")) {
                        // The header row itself carries no data.
                        started = true;
                        continue;
                    }
                    if(started) {
                        string[] cells = getCells(line);
                        // Only rows that split into exactly 10 cells are processed; other counts
                        // are reported below.
                        if(cells.Length == 10) {
                            // Rows that are wholly blank are skipped without a message.
                            if(isEmpty(cells)) {
                                continue;
                            }
                            // A total row stores its column 3 and column 10 sums even when they
                            // are blank; blanks only add a warning. If no register is open, the
                            // row is ignored.
                            if(cells[0].Contains("Всего по коду:")) {
                                if(current != null) {
                                    if(String.IsNullOrWhiteSpace(cells[9])) {
                                        bad.Add(string.Format(ERR_TEMPL, "[нет значения в столбце 10(Всего)]", line));
                                    }
                                    if(String.IsNullOrWhiteSpace(cells[2])) {
                                        bad.Add(string.Format(ERR_TEMPL, "[нет значения в столбце 3(Всего)]", line));
                                    }
                                    current.addLineFinal(cells);
                                    // A register is only kept once its total row is seen.
                                    listReestrs.Add(current);
                                    // The next detail row must have a non-empty first cell to open
                                    // a new register.
                                    current = null;
                                }
                                continue;
                            }
                            // A missing column 10 is reported, but the row is still added.
                            if(String.IsNullOrWhiteSpace(cells[9])) {
                                bad.Add(string.Format(ERR_TEMPL, "[нет значения в столбце 10]", line));
                            }
                            // A non-empty first cell starts a new register and replaces current,
                            // whether or not the previous one was closed.
                            if(!String.IsNullOrWhiteSpace(cells[0])) {
                                current = new UReestr(cells);
                            } else {
                                // UReestr.addLine places the row in the tree according to how many
                                // leading cells are empty.
                                current.addLine(cells);
                            }
                        } else {
                            bad.Add(string.Format("неверное число ячеек в строке (должно быть 10 а здесь {0}): {1}", cells.Length, line));
                        }
                    }
                } catch(Exception ex) {
                    bad.Add(string.Format(ERR_TEMPL, ex.Message, line));
                }
            }
            // Numbers are 1-based at each level. For example, the second register gets "2" and its
            // first operation type gets "1".
            for(int i = 0; i < listReestrs.Count; i++) {
                UReestr reestr = listReestrs[i];
                reestr.nomReestr = (i + 1).ToString();
                for(int j = 0; j < reestr.listSvedVidOper.Count; j++) {
                    USvedVidOper svedVidOper = reestr.listSvedVidOper[j];
                    svedVidOper.nomSvVidOp = (j + 1).ToString();
                    for(int k = 0; k < svedVidOper.listPred.Count; k++) {
                        UPredTipDog pred = svedVidOper.listPred[k];
                        pred.nomTipDog = (k + 1).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Removes every comma and nothing else, so "1,234.50" becomes "1234.50".
        /// </summary>
        public static string getDoubledString(string s) {
            s = s.Replace(",", "");
            return s;
        }

        /// <summary>
        /// Returns true when every cell is null, empty or whitespace. An empty array also counts as
        /// empty.
        /// </summary>
        private bool isEmpty(string[] sarr) {
            bool empty = true;
            foreach(string s in sarr) {
                if(!String.IsNullOrWhiteSpace(s)) {
                    empty = false;
                }
            }
            return empty;
        }

        /// <summary>
        /// Splits on commas outside double quotes and drops the quote characters. For example,
        /// a,"b,c",d gives a | b,c | d. Doubled quotes are swapped for a placeholder so they do not
        /// toggle quoting, and are restored afterwards as two quote characters. For example,
        /// "x""y",z gives x""y | z.
        /// </summary>
        private string[] getCells(string s) {
            StringBuilder sb = new StringBuilder();
            if(s.Contains("\"\"")) {
                s = s.Replace("\"\"", "☻");
            }
            bool inQuotes = false;
            int pos = 0;
            while(pos < s.Length) {
                char ch = s[pos];
                if(ch == '"') {
                    inQuotes = !inQuotes;
                } else {
                    //запятая внутри кавычек не разделяет ячейки
                    if(inQuotes && ch == ',') ch = '☺';
                    sb.Append(ch);
                }
                pos++;
            }
            // A trailing comma yields an empty last cell, so the cell count follows the number of
            // separators.
            string[] cells = sb.ToString().Split(',');
            for(int i = 0; i < cells.Length; i++) {
                if(cells[i].Contains("☺")) {
                    cells[i] = cells[i].Replace("☺", ",");
                }
                if(cells[i].Contains("☻")) {
                    cells[i] = cells[i].Replace("☻", "\"\"");
                }
            }
            return cells;
        }

        public string export(FormInfo f, string dirOut) {
            // The GUID makes file names unique between exports made on the same day with the same
            // codes.
            string idFile = "KO_RROBNL_" + f.taxcode1 + "_" + f.taxcode2 + "_" + f.inn + f.kpp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Guid.NewGuid().ToString("N");
            string path = Path.Combine(dirOut, idFile + ".xml");
            using(XmlTextWriter w = NdsImporterGeneric.getXmlTextWriter(path)) {
                w.WriteStartElement("Файл");
                w.WriteAttributeString("ВерсФорм", "5.02");
                w.WriteAttributeString("ВерсПрог", NdsImporterGeneric.VERS_PROG);
                w.WriteAttributeString("ИдФайл", idFile);
                w.WriteStartElement("Документ");
                // XmlTextWriter only accepts attributes before any child element is opened, so the
                // document attributes must be written before runSvNp.
                runDocumentAtribs(w, f);
                runSvNp(w, f);
                runPodpisant(w, f);
                foreach(UReestr reestr in listReestrs) {
                    reestr.write(w);
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.Flush();
                w.Close();
            }
            return path;
        }

        /// <summary>
        /// Blank optional values are left out. ДатаДок uses the current date in the current
        /// culture's short date format.
        /// </summary>
        private void runDocumentAtribs(XmlTextWriter w, FormInfo f) {
            if(!String.IsNullOrWhiteSpace(f.nomcorr)) w.WriteAttributeString("НомКорр", f.nomcorr);
            w.WriteAttributeString("КНД", "1155127");
            if(!String.IsNullOrWhiteSpace(f.year)) w.WriteAttributeString("ОтчетГод", f.year);
            if(!String.IsNullOrWhiteSpace(f.period)) {
                w.WriteAttributeString("Период", f.period);
            }
            w.WriteAttributeString("ДатаДок", DateTime.Now.ToShortDateString());
            w.WriteAttributeString("КодНО", f.taxcode2);
            w.WriteAttributeString("ИмяФайлТреб", f.filetreb);
        }

        private void runSvNp(XmlTextWriter w, FormInfo f) {
            w.WriteStartElement("СвНП");
            string inn, kpp;
            // useInn2 chooses which INN/KPP pair identifies the taxpayer.
            if(f.useInn2) {
                inn = f.inn2;
                kpp = f.kpp2;
            } else {
                inn = f.inn;
                kpp = f.kpp;
            }
            // A 10-character INN is written as an organization with its KPP. Any other length is
            // written as a person whose name is split from naimorg.
            if(inn.Length == 10) {
                w.WriteStartElement("НПЮЛ");
                w.WriteAttributeString("ИННЮЛ", inn);
                w.WriteAttributeString("КПП", kpp);
                w.WriteAttributeString("НаимОрг", f.naimorg);
                w.WriteEndElement();
            } else {
                w.WriteStartElement("НПФЛ");
                w.WriteAttributeString("ИННФЛ", inn);
                w.WriteStartElement("ФИО");
                USvedOrg fio = USvedOrg.getTrickyFIO(f.naimorg);
                w.WriteAttributeString("Фамилия", fio.fam);
                w.WriteAttributeString("Имя", fio.ima);
                if(!String.IsNullOrWhiteSpace(fio.otch)) w.WriteAttributeString("Отчество", fio.otch);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        private void runPodpisant(XmlTextWriter w, FormInfo f) {
            w.WriteStartElement("Подписант");
            w.WriteAttributeString("ПрПодп", f.prizn);
            w.WriteStartElement("ФИО");
            w.WriteAttributeString("Фамилия", f.podpfam);
            w.WriteAttributeString("Имя", f.podpima);
            if(!String.IsNullOrWhiteSpace(f.podpotch)) w.WriteAttributeString("Отчество", f.podpotch);
            w.WriteEndElement();
            // The СвПред element with the representative's document and organization is written
            // only when prizn is "2".
            if(f.prizn == "2") {
                w.WriteStartElement("СвПред");
                w.WriteAttributeString("НаимДок", f.doc);
                w.WriteAttributeString("НаимОрг", f.org);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }
    }
}
