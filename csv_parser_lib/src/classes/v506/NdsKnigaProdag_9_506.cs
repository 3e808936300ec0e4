/*
 * Converts rows of a sales-book CSV table into XML elements and checks their totals. The
 * constructor fixes the header list and the column indices i20 to iOsv. writeOneMultyTag writes
 * one row's element through writeMainAtribs. calcLocal adds each row's rate columns to running
 * sums, which initSumms resets and writeRootAttribs writes on the root. getItogoStrings formats
 * the table's own totals row and the computed sums through the same MyItogo type and compares the
 * two texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using csv_parser_lib.classes.itogo;
using csv_parser_lib.classes.y2018;


namespace csv_parser_lib.classes.v506
{
  public class NdsKnigaProdag_9_506 : NdsKnigaProdag_9_2018
  {
    /// <summary>
    /// These are column positions in a split CSV row, set by the constructor to 23 to 30, where the
    /// matching headers sit in listHeaders; every read of a rate column goes through them.
    /// </summary>
    public int        i20;     // * Стоимость продаж, облагаемых НДС, по ставке 20% /Стоимость продаж, освобождаемых от налога в т.ч./.
    public int        i18;     // * Стоимость продаж, облагаемых НДС, по ставке 18% /Стоимость продаж, освобождаемых от налога в т.ч./.
    public int        i10;     // * Стоимость продаж, облагаемых НДС, по ставке 10% /Стоимость продаж, освобождаемых от налога в т.ч./.
    public int        i0;     // * Стоимость продаж, облагаемых НДС, по ставке 0% /Стоимость продаж, освобождаемых от налога в т.ч./.

    public int        i20a;     // * Сумма НДС по свидетельству по ставке 20%
    public int        i18a;     // * Сумма НДС по свидетельству по ставке 18%
    public int        i10a;     // * Сумма НДС по свидетельству по ставке 10%

    public int        iOsv;     // * Стоимость продаж. Освобожденные

    // 1 уровень
    protected double stoimProd20;    // Стоимость продаж, облагаемых НДС, по ставке 20%
    /// <summary>
    /// These are running totals over all rows: calcLocal adds to them, initSumms zeroes them and
    /// writeRootAttribs outputs them.
    /// </summary>
    protected double sumNds20;      // Сумма НДС

    // 1 уровень
    protected string tagSumNds_Vsego_20;     // Сумма НДС по ставке 20%
    protected string tagStProd_Vsego_20;    // Стоимость продаж, облагаемых НДС, по ставке 20% из книги продаж

    public NdsKnigaProdag_9_506(Profiler profiler1, bool actualEarly) : base(profiler1, actualEarly)
    {

      // The list has thirty-one headers, index 0 to 30, and the index fields set below must point
      // at the same positions; for example, i20 = 23 is the 20% sales-value header.
      listHeaders =
               new List<string>()
              {
            "Номер", "Код вида операции", "Номер СФ продавца", "Дата СФ продавца", "Регистрационный номер таможенной декларации", "Код вида товара", "Номер исправления СФ продавца", "Дата исправления СФ продавца",
            "Номер корректировочного СФ продавца", "Дата корректировочного СФ продавца", "Номер исправления корректировочного СФ продавца", "Дата исправления корректировочного СФ продавца",
            "Наименование покупателя", "ИНН покупателя", "КПП покупателя", "Наименование посредника", "ИНН посредника", "КПП посредника", "Номер документа, подтверждающего оплату", "Дата документа, подтверждающего оплату",
            "Код валюты по ОКВ", "Стоимость продаж по СФ в валюте СФ", "Стоимость продаж по СФ в рублях и копейках",
            "Стоимость продаж, облагаемых налогом, по СФ, по ставке 20%", "Стоимость продаж, облагаемых налогом, по СФ, по ставке 18%", "Стоимость продаж, облагаемых налогом, по СФ, по ставке 10%", "Стоимость продаж, облагаемых налогом, по СФ, по ставке 0%",
            "Сумма НДС по СФ по ставке 20%", "Сумма НДС по СФ по ставке 18%", "Сумма НДС по СФ по ставке 10%", "Стоимость продаж"

              };

      i20 = 23;
      i18 = 24;
      i10 = 25;
      i0 = 26;
      i20a = 27;
      i18a = 28;
      i10a = 29;
      iOsv = 30;
    }


   protected override void writeMainAtribs(XmlTextWriter w, string[] sarr)
    {
        // The offsets 2, 6, 8 and 10 are the listHeaders positions of the seller invoice number,
        // its correction, the corrective invoice and that invoice's correction, each followed by
        // its date header.
        var sNomDate = new NomDate(sarr, 2);
        var sNomDateIsprSF = new NomDate(sarr, 6);
        var sNomDateKSF = new NomDate(sarr, 8);
        var sNomDateIspKSF = new NomDate( sarr, 10);

      // Order number and currency code go through the string check, while the money columns use
      // writeIfExists, so a blank cell adds no attribute.
      NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
      NdsImporterGeneric.writeAttribIfValueLegitime(w, "ОКВ", sarr[20]);
      writeIfExists(w, "СтоимПродСФВ", sarr[21]);
      writeIfExists(w, "СтоимПродСФ", sarr[22]);
      writeIfExists(w, "СтоимПродСФ20", sarr[i20]);
      writeIfExists(w, "СтоимПродСФ18", sarr[i18]);
      writeIfExists(w, "СтоимПродСФ10", sarr[i10]);
      writeIfExists(w, "СтоимПродСФ0", sarr[i0]);
      writeIfExists(w, "СумНДССФ20", sarr[i20a]);
      writeIfExists(w, "СумНДССФ18", sarr[i18a]);
      writeIfExists(w, "СумНДССФ10", sarr[i10a]);
      writeIfExists(w, "СтоимПродОсв", sarr[iOsv]);

      sNomDate.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
      sNomDateIsprSF.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
      sNomDateKSF.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
      sNomDateIspKSF.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
    }

    /// <summary>
    /// Blank or whitespace cells are skipped outright; anything else is parsed with getDoubleOrZero
    /// and left to writeDoubleAttributeIfLegitimeValue to decide whether it is written.
    /// </summary>
    protected void writeIfExists(XmlTextWriter w, string n, string v)
    {
      if (!string.IsNullOrWhiteSpace(v))writeDoubleAttributeIfLegitimeValue(w, n, getDoubleOrZero(v));
    }



    protected override void writeOneMultyTag(XmlTextWriter w, string[] sarr)
    {
      
      var sSchet = new NomDate(sarr, 18);
      var nameKontr = sarr[13];
      var innKontr = sarr[14];
      var nameKontrPosr=sarr[16];
      var innKontrPosr=sarr[17];


      // Attributes must be written right after WriteStartElement, before anything else goes into
      // the element, because XmlTextWriter rejects attributes once content has started.
      w.WriteStartElement(getMultitagName());
      writeMainAtribs(w, sarr);
      writeSimple(w, "КодВидОпер", sarr[getKodVidOperIndex()]);
      writeRegNomTD(w, sarr);
      writeSimple(w, "КодВидТовар", sarr[5]);
      writeNomerDataMulty(w, sSchet, "ДокПдтвОпл", "НомДокПдтвОпл", "ДатаДокПдтвОпл");
      writeKontraIfLegitime(w, "СвПокуп", nameKontr, innKontr);

      writeKontraIfLegitime(w, "СвПос", nameKontrPosr, innKontrPosr);

      w.WriteEndElement();
    }


    /// <summary>
    /// A derived class can override this to read another column or to write nothing.
    /// </summary>
    protected virtual void writeRegNomTD(XmlTextWriter w, string[] sarr)
    {
      writeSimple(w, "РегНомТД", sarr[4]);
    }


    #region "итого"


    /// <summary>
    /// индексы чисел, из которых будет браться итого
    /// </summary>
    /// <returns></returns>
    override protected int[] getMultyColIndices()
    {
      int[] sa = {1, 4, 5, 13, 14, 18, 19};
      return sa;
    }




    override protected void readItigoLocal(string[] sarr)
    {
      // The eight strings follow the slot order MyItogo506 reads: four sales values, three VAT
      // sums, then the exempt value.
      itogoFromTable = new string[8]
      {
        sarr[i20], sarr[i18], sarr[i10], sarr[i0], sarr[i20a], sarr[i18a], sarr[i10a], sarr[iOsv]
      };
    }

    protected override void initSumms()
    {
      // Only the two 20% totals are reset here, and the rest is left to base.initSumms.
      base.initSumms();
      stoimProd20 = sumNds20 = 0;
    }
    protected override void nameAttribs()
    {
      base.nameAttribs();
      tagSumNds_Vsego_20 = "СумНДСВсКПр20"; // * Сумма НДС, по операциям, облагаемым по ставке 20%
      tagStProd_Vsego_20 = "СтПродБезНДС20"; // * Стоимость продаж по операциям, облагаемым по ставке 20%
    }


    override protected void writeRootAttribs(XmlTextWriter w)
    {
      base.writeRootAttribs(w);
      writeDoubleAttributeIfLegitimeValue(w, tagStProd_Vsego_20, this.stoimProd20);
      writeDoubleAttributeIfLegitimeValue(w, tagSumNds_Vsego_20, this.sumNds20);
    }


    protected override string calcLocal(string[] sarr)
    {
      // Returns null on success or an error text that quotes the row. Any exception, including an
      // index past the end of a short row, lands in the catch, but values added before the throw
      // stay in the sums. For example, "100" at column 23 and "20" at column 27 add 100 to
      // stoimProd20 and 20 to sumNds20.
      try
      {
        stoimProd20 += getDoubleOrZero(sarr[i20]);
        stoimProd18 += getDoubleOrZero(sarr[i18]);
        stoimProd10 += getDoubleOrZero(sarr[i10]);
        stoimProd0 += getDoubleOrZero(sarr[i0]);
        sumNds20 += getDoubleOrZero(sarr[i20a]);
        sumNds18 += getDoubleOrZero(sarr[i18a]);
        sumNds10 += getDoubleOrZero(sarr[i10a]);
        itogo += getDoubleOrZero(sarr[iOsv]);
        // This runs inside the try, so an exception in a derived hook also becomes the error text.
        calcLocalMore(sarr);


        return null;
      }
      catch(Exception)
      {
        string s = "ошибка парсинга одного из вещественных чисел в строке [" + string.Join(";", sarr)+"]";
        return s;
      }


    }

    protected virtual void calcLocalMore(string[] sarr){}


    /// <summary>
    /// This must keep the same slot order as readItigoLocal, because the two MyItogo texts are
    /// compared as whole strings.
    /// </summary>
    protected virtual double[] getItogoCalcedArray()
    {
      return new[] {stoimProd20,stoimProd18,stoimProd10,stoimProd0,sumNds20,sumNds18,sumNds10,itogo};
    }

    /// <summary>
    /// The table side and the computed side both come from this one factory, so they print with the
    /// same labels and field layout.
    /// </summary>
    protected virtual MyItogo getMyItigo()
    {
      return new MyItogo506();
    }


    /// <summary>
    /// Выдать строки для вывода в сообщение об ошибке
    /// </summary>
    /// <param name="isEqual"></param>
    /// <returns></returns>
    public override string getItogoStrings(out bool isEqual)
    {

      // The table row may be missing, in which case setParsed gets null and prints "?".
      var sarr = itogoFromTable as string[];
      var myItogoText1 = getMyItigo();
      myItogoText1.setParsed(sarr, provider,d=> getDoubleOrZero(d));


      var sarr2 = getItogoCalcedArray();
      var myItogoText2 = getMyItigo();
      myItogoText2.setRounded(sarr2, provider);


      // Equality is by formatted text, not by double value, and both sides use the same provider;
      // for example, if both end up as the double 100, both print "100" and match.
      isEqual = myItogoText1.ToString()==myItogoText2.ToString();


      var sTableText = myItogoText1.ToString();
      var sCalcaledText = myItogoText2.ToString();

      // TEMPL_TABL gets the table text first and the computed text second, and the result is
      // logged and returned whether the two match or not.
      var sText = string.Format(TEMPL_TABL,sTableText,sCalcaledText);
      RennefenLogger1.info("\r\n"+sText);


      return sText;
    }




  #endregion

  /// <summary>
  /// Writes the same attributes as writeMainAtribs for a layout whose columns from 5 on sit one
  /// place earlier. NomDate starts at 5, 7 and 9, and the currency and amounts sit at 19 to 21,
  /// while the rate columns still come from i20 to iOsv.
  /// </summary>
  protected void writeMainAtribs508(XmlTextWriter w, string[] sarr)
  {
    var sNomDate = new NomDate(sarr, 2);
    var sNomDateIsprSF = new NomDate(sarr, 5);
    var sNomDateKSF = new NomDate(sarr, 7);
    var sNomDateIspKSF = new NomDate(sarr, 9);

      NdsImporterGeneric.writeAttribIfValueLegitime(w, "НомерПор", sarr[0]);
      NdsImporterGeneric.writeAttribIfValueLegitime(w, "ОКВ", sarr[19]);
    writeIfExists(w, "СтоимПродСФВ", sarr[20]);
    writeIfExists(w, "СтоимПродСФ", sarr[21]);
    writeIfExists(w, "СтоимПродСФ20", sarr[i20]);
    writeIfExists(w, "СтоимПродСФ18", sarr[i18]);
    writeIfExists(w, "СтоимПродСФ10", sarr[i10]);
    writeIfExists(w, "СтоимПродСФ0", sarr[i0]);
    writeIfExists(w, "СумНДССФ20", sarr[i20a]);
    writeIfExists(w, "СумНДССФ18", sarr[i18a]);
    writeIfExists(w, "СумНДССФ10", sarr[i10a]);
    writeIfExists(w, "СтоимПродОсв", sarr[iOsv]);

    sNomDate.writeAttribs(w, "НомСчФПрод", "ДатаСчФПрод");
    sNomDateIsprSF.writeAttribs(w, "НомИспрСчФ", "ДатаИспрСчФ");
    sNomDateKSF.writeAttribs(w, "НомКСчФПрод", "ДатаКСчФПрод");
    sNomDateIspKSF.writeAttribs(w, "НомИспрКСчФ", "ДатаИспрКСчФ");
  }
}
}
