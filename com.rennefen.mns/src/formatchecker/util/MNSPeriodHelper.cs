/*
 * Converts reporting-period codes, a period type and a year into calendar start and end dates and
 * into readable Russian labels. A code takes one of three shapes. Plain numbers are read according
 * to the type: type 1 uses the number as a month, type 3 treats it as a quarter, and type 99 has
 * its own tables. Two-letter codes are decoded by getMonthFor2Letters, and letter-plus-digit codes
 * by getPeriod12 through the shared codes string set in the static constructor. getPeriodStart and
 * getPeriodEnd each pick a month, cap it at 12 and build a date from it, and getPeriodEnd logs its
 * path through MNSXMLChecker.log. getReadablePeriod only formats text and does not use the date
 * methods.
 */
using com.rennefen.mns.formatchecker;
using java.lang;
using java.util;

namespace com.rennefen.mns.formatchecker.util
{
  /// <summary>
  /// Holds only static helpers; instances carry no state.
  /// </summary>
  public class MNSPeriodHelper : Object
  {
    /// <summary>
    /// Lookup string for getPeriod12, where a character's 1-based position is the month: '1'..'9'
    /// give 1 to 9, '0' gives 10, 'A' gives 11 and 'B' gives 12.
    /// </summary>
    internal static string codes;

    public static int getMonthFor2Letters(string code)
    {
      // An empty code defaults to January rather than failing.
      if (String.instancehelper_isEmpty(code))
        return 1;
      try
      {
        // A purely numeric code is returned as parsed, with no range check, so "07" gives 7 and
        // "15" gives 15; the date methods cap values above 12. A parse exception is swallowed and
        // the letter table is tried next.
        return Integer.parseInt(code);
      }
      catch (Exception)
      {
      }
      int month = 1;
      // The first letter picks a quarter (A first through D fourth) and the second letter picks
      // the month inside it (C, D, E), so month = 3 × (quarter − 1) + position; "BD" gives 3 + 2 =
      // 5.
      if (String.instancehelper_equals(code, "AC"))
        return 1;
      if (String.instancehelper_equals(code, "AD"))
        return 2;
      if (String.instancehelper_equals(code, "AE"))
        return 3;
      if (String.instancehelper_equals(code, "BC"))
        return 4;
      if (String.instancehelper_equals(code, "BD"))
        return 5;
      if (String.instancehelper_equals(code, "BE"))
        return 6;
      if (String.instancehelper_equals(code, "CC"))
        return 7;
      if (String.instancehelper_equals(code, "CD"))
        return 8;
      if (String.instancehelper_equals(code, "CE"))
        return 9;
      if (String.instancehelper_equals(code, "DC"))
        return 10;
      if (String.instancehelper_equals(code, "DD"))
        return 11;
      if (String.instancehelper_equals(code, "DE"))
        return 12;
      // Unrecognised codes are logged and fall back to January, the same as empty input.
      MNSXMLChecker.log(new StringBuilder().append("Не смогли определить цифробуквенный период для ").append(code).toString());
      return month;
    }

    /// <summary>
    /// True for any two-character string whose first character, after upper-casing, lies from 'A'
    /// to 'F' (ASCII 65–70); the second character is not checked.
    /// </summary>
    public static bool isNewAlphanumericCode(string s)
    {
      if (s == null || String.instancehelper_length(s) != 2)
        return false;
      s = String.instancehelper_toUpperCase(s);
      int letter = (int) String.instancehelper_charAt(s, 0);
      return letter >= 65 && letter <= 70;
    }

    public static int getPeriod12(string code)
    {
      // Reads only the second character. A digit, 'A' or 'B' is looked up in codes, e.g. "B0": '0'
      // sits at index 9, giving month 10. Any other second character sends the whole code to
      // getMonthFor2Letters. The code must have at least two characters or charAt throws.
      int symbol = (int) String.instancehelper_charAt(code, 1);
      return symbol >= 48 && symbol <= 57 || symbol == 65 || symbol == 66 ? String.instancehelper_indexOf(MNSPeriodHelper.codes, symbol) + 1 : MNSPeriodHelper.getMonthFor2Letters(code);
    }

    public static string addLeadingZeros(string val, int len)
    {
      // Pads on the left until the length reaches len; longer strings come back unchanged, e.g.
      // ("7", 2) gives "07".
      while (String.instancehelper_length(val) < len)
        val = new StringBuilder().append("0").append(val).toString();
      return val;
    }

    /// <summary>
    /// Returns midnight on day 1 of the chosen month in perYear, in the default time zone used by
    /// GregorianCalendar.
    /// </summary>
    public static Date getPeriodStart(string perNumS, int perType, int perYear)
    {
      int day = 1;
      int month = 1;
      // A two-character code whose first character is 'A' or any higher code point is treated as a
      // letter code; this tests the first character, while getPeriodEnd tests the second.
      if (String.instancehelper_length(perNumS) == 2 && (int) String.instancehelper_charAt(perNumS, 0) >= 65)
        month = MNSPeriodHelper.getMonthFor2Letters(perNumS);
      else if (!String.instancehelper_isEmpty(perNumS))
      {
        // Unlike getPeriodEnd, this parse is not wrapped, so a non-numeric code raises the parse
        // exception to the caller. Types not listed in the switch keep January.
        int number = Integer.parseInt(perNumS);
        switch (perType)
        {
          case 1:
            month = number;
            break;
          case 3:
            // Converts a quarter number to its first month, e.g. quarter 3 gives 1 + 2 × 3 = 7.
            month = 1 + (number - 1) * 3;
            break;
          case 6:
            month = 1;
            break;
          case 99:
            // Each type-99 range maps twelve consecutive numbers to months 1–12 (35 → 1, 68 → 12,
            // 82 → 12). The inner switch then gives fixed start months to single codes, and codes
            // matching neither, such as 13 or 50, keep January.
            if (number <= 12)
              month = number;
            if (number >= 35 && number <= 46)
              month = number - 34;
            if (number >= 57 && number <= 68)
              month = number - 56;
            if (number >= 71 && number <= 82)
              month = number - 70;
            switch (number)
            {
              case 22:
                month = 4;
                break;
              case 23:
                month = 7;
                break;
              case 24:
                month = 10;
                break;
              case 26:
                month = 4;
                break;
              case 27:
                month = 7;
                break;
              case 28:
                month = 10;
                break;
              case 54:
                month = 4;
                break;
              case 55:
                month = 7;
                break;
              case 56:
                month = 10;
                break;
              case 83:
                month = 1;
                break;
              case 84:
                month = 4;
                break;
              case 85:
                month = 7;
                break;
              case 86:
                month = 10;
                break;
            }
            break;
        }
      }
      // Caps out-of-range results such as type 1 with 15, or type 3 with 5 (1 + 4 × 3 = 13), at
      // December.
      if (month > 12)
        month = 12;
      // GregorianCalendar months are zero-based, hence month − 1.
      return ((Calendar) new GregorianCalendar(perYear, month - 1, day)).getTime();
    }

    /// <summary>
    /// Returns midnight on the last day of the chosen month. For type 99, codes 50, 95, 96 and 99
    /// return the current moment or the year end directly.
    /// </summary>
    public static Date getPeriodEnd(string perNumS, int perType, int perYear)
    {
      int number = 0;
      int month = 12;
      MNSXMLChecker.log(new StringBuilder().append("Код периода в декларации (определение конца периода): ").append(perNumS).toString());
      // A two-character code whose second character is 'C' or higher goes to the letter table;
      // codes like "AB" or "A1" fall through to the alphanumeric branch below.
      if (String.instancehelper_length(perNumS) == 2 && (int) String.instancehelper_charAt(perNumS, 1) >= 67)
      {
        month = MNSPeriodHelper.getMonthFor2Letters(perNumS);
        MNSXMLChecker.log(new StringBuilder().append("Определили месяц по буквенным кодам (определение конца периода): ").append(month).toString());
      }
      else
      {
        try
        {
          // A non-numeric code leaves number at 0, which becomes 1 below unless the alphanumeric
          // branch takes over.
          number = Integer.parseInt(perNumS);
        }
        catch (Exception)
        {
        }
        // E.g. "AB": 'B' is below 'C' so the letter path is skipped, parsing fails,
        // isNewAlphanumericCode is true, and getPeriod12 gives 12.
        if (MNSPeriodHelper.isNewAlphanumericCode(perNumS))
        {
          month = MNSPeriodHelper.getPeriod12(perNumS);
          MNSXMLChecker.log(new StringBuilder().append("Определили месяц по цифробуквенным кодам (определение конца периода): ").append(month).toString());
        }
        else
        {
          // An empty or zero code counts as period 1, so type 3 then ends in March.
          if (number == 0)
            number = 1;
          switch (perType)
          {
            case 0:
              month = 12;
              break;
            case 1:
              month = number;
              break;
            case 3:
              // Converts a quarter number to its last month, e.g. quarter 2 gives 6.
              month = number * 3;
              break;
            case 6:
              month = 6;
              break;
            case 9:
              month = 9;
              break;
            case 99:
              // These codes end at the current date and time rather than at a month end, and they
              // skip the cap and month arithmetic below.
              if (number == 50 || number == 95 || number == 96)
                return new Date();
              if (number == 99)
              {
                // The period ends on 31 December of perYear when that day is already past,
                // otherwise now, judged by the current clock.
                GregorianCalendar yearEnd = new GregorianCalendar(perYear, 11, 31);
                GregorianCalendar now = new GregorianCalendar();
                return yearEnd.before(now) ? yearEnd.getTime() : now.getTime();
              }
              // Numbers 13–34 default to December before the single codes below override some of
              // them; unmatched numbers above 34 keep the initial December.
              if (number <= 12)
                month = number;
              else if (number <= 34)
                month = 12;
              if (number >= 35 && number <= 46)
                month = number - 34;
              if (number >= 57 && number <= 68)
                month = number - 56;
              if (number >= 71 && number <= 82)
                month = number - 70;
              // Single codes replace the range results with fixed end months; numbers up to 34
              // that are not listed, such as 19 or 29, stay December.
              switch (number)
              {
                case 13:
                  month = 3;
                  break;
                case 14:
                  month = 6;
                  break;
                case 15:
                  month = 9;
                  break;
                case 16:
                  month = 12;
                  break;
                case 17:
                  month = 6;
                  break;
                case 18:
                  month = 9;
                  break;
                case 20:
                  month = 3;
                  break;
                case 21:
                  month = 3;
                  break;
                case 22:
                  month = 6;
                  break;
                case 23:
                  month = 9;
                  break;
                case 24:
                  month = 12;
                  break;
                case 25:
                  month = 3;
                  break;
                case 26:
                  month = 6;
                  break;
                case 27:
                  month = 9;
                  break;
                case 28:
                  month = 12;
                  break;
                case 31:
                  month = 6;
                  break;
                case 33:
                  month = 9;
                  break;
                case 47:
                  month = 6;
                  break;
                case 48:
                  month = 9;
                  break;
                case 51:
                  month = 3;
                  break;
                case 52:
                  month = 6;
                  break;
                case 53:
                  month = 9;
                  break;
                case 54:
                  month = 6;
                  break;
                case 55:
                  month = 9;
                  break;
                case 56:
                  month = 12;
                  break;
                case 83:
                  month = 3;
                  break;
                case 84:
                  month = 6;
                  break;
                case 85:
                  month = 9;
                  break;
                case 86:
                  month = 12;
                  break;
                case 91:
                  month = 3;
                  break;
                case 92:
                  month = 6;
                  break;
                case 93:
                  month = 9;
                  break;
              }
              break;
          }
        }
      }
      // Caps the month, e.g. type 3 with code 5 gives 15, which becomes 12.
      if (month > 12)
        month = 12;
      // Starts at the first of the month, adds one month and steps back one day. Month 2 lands on
      // the 28th, or the 29th in a leap year; month 12 rolls into January and back to 31 December.
      GregorianCalendar calendar = new GregorianCalendar(perYear, month - 1, 1);
      calendar.add(Calendar.MONTH, 1);
      calendar.add(Calendar.DAY_OF_MONTH, -1);
      return ((Calendar) calendar).getTime();
    }

    public static string getReadablePeriod(string percode, string pertype, string peryear)
    {
      // The fallback label keeps the caller's original code because it is built before an empty
      // code is replaced with "1". Every other label ends with the year followed by "г.".
      string result = new StringBuilder().append("Период не распознан (код ").append(percode).append(")").toString();
      if (String.instancehelper_length(percode) == 0)
        percode = "1";
      int type = 0;
      try
      {
        // A missing or non-numeric type leaves 0, which formats as a year-only label.
        type = new Integer(pertype).intValue();
      }
      catch (Exception)
      {
      }
      switch (type)
      {
        case 0:
          result = new StringBuilder().append(peryear).append("г.").toString();
          break;
        case 1:
          // Pads the month to two digits, so code "3" gives "03." followed by the year.
          result = new StringBuilder().append(MNSPeriodHelper.addLeadingZeros(percode, 2)).append(".").append(peryear).append("г.").toString();
          break;
        case 3:
          string quarter = "Неизвестный ";
          // A non-numeric code throws here, as it does in the type 6 and 99 branches; numbers
          // outside 1–4 get the unknown-quarter prefix.
          int quarterNumber = new Integer(percode).intValue();
            switch (quarterNumber)
            {
                case 1:
                    quarter = "I";
                    break;
                case 2:
                    quarter = "II";
                    break;
                case 3:
                    quarter = "III";
                    break;
                case 4:
                    quarter = "IV";
                    break;
            }
          result = new StringBuilder().append(quarter).append(" кв. ").append(peryear).append("г.").toString();
          break;
        case 6:
          // "02" is rewritten to "1" before parsing, so it is labelled as the first half. Other
          // codes print exactly as given, so "01" appears as "01-е".
          if (String.instancehelper_equals(percode, "02"))
            percode = "1";
          int halfNumber = new Integer(percode).intValue();
          // Only 1 or 2 produce a numbered half-year label; any other number gets the unknown
          // wording.
          if (halfNumber == 1 || halfNumber == 2)
          {
            result = new StringBuilder().append(percode).append("-е п/г ").append(peryear).append("г.").toString();
            break;
          }
          result = new StringBuilder().append("Неизвестное п/г ").append(peryear).append("г.").toString();
          break;
        case 9:
          result = new StringBuilder().append("9 мес. ").append(peryear).append("г.").toString();
          break;
        case 99:
          int periodCode = new Integer(percode).intValue();
          // Codes 35–45 are labelled as that many months of the year, and 46 as the year alone.
          // Unlisted codes such as 13 or 21 keep the fallback label built at the start.
          switch (periodCode)
          {
            case 35:
              result = new StringBuilder().append("1 месяц ").append(peryear).append("г.").toString();
              break;
            case 36:
              result = new StringBuilder().append("2 месяца ").append(peryear).append("г.").toString();
              break;
            case 37:
              result = new StringBuilder().append("3 месяца ").append(peryear).append("г.").toString();
              break;
            case 38:
              result = new StringBuilder().append("4 месяца ").append(peryear).append("г.").toString();
              break;
            case 39:
              result = new StringBuilder().append("5 месяцев ").append(peryear).append("г.").toString();
              break;
            case 40:
              result = new StringBuilder().append("6 месяцев ").append(peryear).append("г.").toString();
              break;
            case 41:
              result = new StringBuilder().append("7 месяцев ").append(peryear).append("г.").toString();
              break;
            case 42:
              result = new StringBuilder().append("8 месяцев ").append(peryear).append("г.").toString();
              break;
            case 43:
              result = new StringBuilder().append("9 месяцев ").append(peryear).append("г.").toString();
              break;
            case 44:
              result = new StringBuilder().append("10 месяцев ").append(peryear).append("г.").toString();
              break;
            case 45:
              result = new StringBuilder().append("11 месяцев ").append(peryear).append("г.").toString();
              break;
            case 46:
              result = new StringBuilder().append(peryear).append("г.").toString();
              break;
            case 50:
              result = new StringBuilder().append("последний налоговый период при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 51:
              result = new StringBuilder().append("1 квартал при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 52:
              result = new StringBuilder().append("полугодие при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 53:
              result = new StringBuilder().append("9 месяцев при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 54:
              result = new StringBuilder().append("2 квартал при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 55:
              result = new StringBuilder().append("3 квартал при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 56:
              result = new StringBuilder().append("4 квартал при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 90:
              result = new StringBuilder().append("год при реорганизации (ликвидации) организации (ликвидационная отчетность) ").append(peryear).append("г.").toString();
              break;
            case 91:
              result = new StringBuilder().append("1 квартал при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 92:
              result = new StringBuilder().append("полугодие при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 93:
              result = new StringBuilder().append("9 месяцев при реорганизации (ликвидации) организации ").append(peryear).append("г.").toString();
              break;
            case 94:
              result = new StringBuilder().append("год при реорганизации (ликвидации) организации (промежуточная отчетность) ").append(peryear).append("г.").toString();
              break;
            case 95:
              result = new StringBuilder().append("Последний налоговый период при переходе на иной режим налогобложения ").append(peryear).append("г.").toString();
              break;
            case 96:
              result = new StringBuilder().append("Последний налоговый период при прекращении предпринимательской деятельности ").append(peryear).append("г.").toString();
              break;
            case 99:
              result = new StringBuilder().append("Иной период ").append(peryear).append("г.").toString();
              break;
          }
          break;
        default:
          // Any other type, e.g. 2, gets a label that echoes the code and the year.
          result = new StringBuilder().append("Неизвестный период (код ").append(percode).append(") ").append(peryear).append("г.").toString();
          break;
      }
      return result;
    }

    public MNSPeriodHelper()
    {
    }

    static MNSPeriodHelper()
    {
      // Character order matters: each character's position + 1 is the month that getPeriod12
      // returns.
      MNSPeriodHelper.codes = "1234567890AB";
    }
  }
}
