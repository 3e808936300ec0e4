/*
 * Holds one register and builds it from consecutive CSV rows. The constructor takes the operation
 * code from column 1. Each row goes to addSubline, which uses the number of leading empty cells to
 * add a new operation type, a new counterparty, or an extra confirming document. New items are
 * always attached to the latest element at each level. addLineFinal stores the totals, and write
 * emits the register attributes followed by its operation types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace csv_parser_lib.reestr
{
    public class UReestr : Uploader
    {
        public string o_ОбщСтНеоблОпВс;
        public string kodOper;
        public string o_ОбщСтТовВс;
        public string nomReestr;
        public List<USvedVidOper> listSvedVidOper = new List<USvedVidOper>();

        public UReestr(string[] sarr) {
            // If the first cell is shorter than 7 characters, kodOper stays null and is later
            // written as an empty attribute.
            if(sarr[0].Length >= 7) {
                kodOper = sarr[0].Substring(0, 7);
            }

            addSubline(sarr);
        }

        private int getStartEmptyCount(string[] sarr) {
            //начальные пустые ячейки в arr
            int stEmpty = 0;
            for(int i = 0; i < sarr.Length; i++) {
                if(String.IsNullOrWhiteSpace(sarr[i])) {
                    stEmpty++;
                } else {
                    break;
                }
            }
            return stEmpty;
        }

        private void addSubline(string[] sarr) {
            // For example, a row whose first three cells are blank gives 3 and adds a counterparty
            // to the latest contract group. Counts of 2, 5 or more than 6 add nothing. Last()
            // throws on an empty list, and ReestrKonverter records that exception.
            int stEmpty = getStartEmptyCount(sarr);
            /*
            начальные пустые ячейки могут быть
            0 или 1 - вид операции и новый контрагент
            3 - новый контрагент под тем же видом операции
            6 или 4 - добавление доков подтверждения к последнему контрагенту
            */
            if(stEmpty > 1) {
                if(stEmpty == 3) {
                    USvedKontrAgent k = getKontr(sarr);
                    listSvedVidOper.Last().listPred.Last().listKontragents.Add(k);
                } else if(stEmpty == 6 || stEmpty == 4) {
                    UDocPodtv doc = new UDocPodtv(sarr);
                    listSvedVidOper.Last().listPred.Last().listKontragents.Last().listDokPodtv.Add(doc);
                }
            } else {
                USvedVidOper svedVidOper = new USvedVidOper();
                // The exception message is reported by ReestrKonverter together with the line.
                if(String.IsNullOrWhiteSpace(sarr[2])) {
                    throw new Exception("[нет значения в столбце 3]");
                }
                UPredTipDog upr = new UPredTipDog();

                svedVidOper.obshStNeoblOp = ReestrKonverter.getDoubledString(sarr[2]);
                svedVidOper.vidOper = sarr[1].Trim();
                svedVidOper.listPred.Add(upr);
                listSvedVidOper.Add(svedVidOper);

                USvedKontrAgent kmpa = getKontr(sarr);
                upr.listKontragents.Add(kmpa);
            }
        }

        private USvedKontrAgent getKontr(string[] sarr) {
            USvedKontrAgent k = new USvedKontrAgent();
            // Column 10 holds the amount, columns 4–6 the party and columns 7–9 its first
            // confirming document.
            k.obshStTov = ReestrKonverter.getDoubledString(sarr[9]);
            k.svedOrg = new USvedOrg(sarr);
            UDocPodtv doc = new UDocPodtv(sarr);
            k.listDokPodtv.Add(doc);
            return k;
        }

        public void addLine(string[] sarr) {
            addSubline(sarr);
        }

        public void addLineFinal(string[] sarr) {
            // Totals come from the "Всего по коду:" row with commas removed.
            o_ОбщСтНеоблОпВс = ReestrKonverter.getDoubledString(sarr[2]);
            o_ОбщСтТовВс = ReestrKonverter.getDoubledString(sarr[9]);
        }


        protected override string getTag() {
            return "РеестрДокПОбНЛ";
        }

        public override void write(XmlTextWriter w) {
            w.WriteStartElement(getTag());
            runAtribRequired(w, "ОбщСтНеоблОпВс", o_ОбщСтНеоблОпВс);
            runAtribRequired(w, "КодОпер", kodOper);
            runAtribRequired(w, "ОбщСтТовВс", o_ОбщСтТовВс);
            runAtribRequired(w, "НомРеестр", nomReestr);
            foreach(var kagent in listSvedVidOper) {
                kagent.write(w);
            }
            w.WriteEndElement();
        }
    }
}
