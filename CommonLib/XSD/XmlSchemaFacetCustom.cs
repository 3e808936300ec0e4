using System;
using System.Globalization;
using System.Xml.Schema;
using CommonLib.util;

namespace CommonLib.XSD
{
    /// <summary>
    /// Свой фасет ограничения: проверка значения кодом. check: null - верно, иначе текст ошибки.
    /// Value у проверочных фасетов - "1" (включен); у года - наименьший год, у десятичного Росстата - "цифр.дробных".
    /// </summary>
    public abstract class XmlSchemaFacetCustom : XmlSchemaFacet
    {
        protected XmlSchemaFacetCustom()
        {
            Value = "1";
        }

        public abstract string check(string value);
    }

    /// <summary>ИНН юрлица или физлица.</summary>
    public class XmlSchemaFacetInn : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkINN(value); }
    }

    /// <summary>ИНН физлица (12 цифр).</summary>
    public class XmlSchemaFacetInnFL : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkINN_FL(value); }
    }

    /// <summary>ИНН физлица или двенадцать нулей (ИНН неизвестен).</summary>
    public class XmlSchemaFacetInnFLZero : XmlSchemaFacetCustom
    {
        public override string check(string value) { return value == "000000000000" ? null : CommonUtils.checkINN_FL(value); }
    }

    /// <summary>ИНН юрлица (10 цифр).</summary>
    public class XmlSchemaFacetInnUL : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkINN_UL(value); }
    }

    /// <summary>КПП вида NNNNPPNNN (PP - цифры или заглавные латинские буквы).</summary>
    public class XmlSchemaFacetKpp : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkKPP(value); }
    }

    /// <summary>КПП крупнейшего налогоплательщика: причина постановки 50.</summary>
    public class XmlSchemaFacetKpp50 : XmlSchemaFacetCustom
    {
        public override string check(string value)
        {
            string err = CommonUtils.checkKPP(value);
            if (err == null && value.Substring(4, 2) != "50") err = "КПП крупнейшего налогоплательщика должен иметь 50 в 5-6 знаках";
            return err;
        }
    }

    /// <summary>КПП в формах ПФР: девять цифр.</summary>
    public class XmlSchemaFacetKppPfr : XmlSchemaFacetCustom
    {
        public override string check(string value)
        {
            return value != null && value.Length == 9 && TextUtils.IsDigitString(value) ? null : "КПП должен содержать 9 цифр";
        }
    }

    /// <summary>ОГРН (13) или ОГРНИП (15) с контрольным числом.</summary>
    public class XmlSchemaFacetOgrn : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkOGRN(value); }
    }

    /// <summary>ОКПО с контрольным числом.</summary>
    public class XmlSchemaFacetOkpo : XmlSchemaFacetCustom
    {
        public override string check(string value) { return CommonUtils.checkOKPO(value); }
    }

    /// <summary>СНИЛС: 11 цифр (можно в виде XXX-XXX-XXX YY) с контрольным числом.</summary>
    public class XmlSchemaFacetSnils : XmlSchemaFacetCustom
    {
        public override string check(string value) { return checkSnils(value); }

        /// <summary>
        /// null - СНИЛС верен. Контроль: сумма цифр номера, умноженных на 9..1, по модулю 101 (100 и 101 дают 00);
        /// номера до 001-001-998 не контролируются.
        /// </summary>
        public static string checkSnils(string s)
        {
            string d = (s ?? "").Replace("-", "").Replace(" ", "");
            if (d.Length != 11 || !TextUtils.IsDigitString(d)) return "СНИЛС должен содержать 11 цифр";
            if (string.CompareOrdinal(d.Substring(0, 9), "001001998") <= 0) return null;
            int sum = 0;
            for (int i = 0; i < 9; i++) sum += (d[i] - '0') * (9 - i);
            int k = sum % 101;
            if (k == 100) k = 0;
            if (k != int.Parse(d.Substring(9))) return "неверное контрольное число СНИЛС";
            return null;
        }
    }

    /// <summary>Год из четырех цифр, не меньше Value (если Value задан годом).</summary>
    public class XmlSchemaFacetCustomYear : XmlSchemaFacetCustom
    {
        public XmlSchemaFacetCustomYear()
        {
            Value = "";
        }

        public override string check(string value)
        {
            int y, min;
            if (value == null || value.Length != 4 || !int.TryParse(value, out y)) return "год должен быть четырехзначным числом";
            if (int.TryParse(Value, out min) && min > 1000 && y < min) return "год не может быть меньше " + min;
            return null;
        }
    }

    /// <summary>Число Росстата: Value "цифр.дробных" - всего цифр не больше первого, после запятой не больше второго.</summary>
    public class XmlSchemaFacetRosstatDecimal : XmlSchemaFacetCustom
    {
        public override string check(string value)
        {
            decimal d;
            if (!decimal.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return "значение должно быть числом";
            string[] a = (Value ?? "").Split('.', ',');
            int total, frac = 0;
            if (!int.TryParse(a[0], out total)) return null;
            if (a.Length > 1) int.TryParse(a[1], out frac);
            string v = value.TrimStart('-', '+');
            int sep = v.IndexOfAny(new[] { '.', ',' });
            int fracLen = sep < 0 ? 0 : v.Length - sep - 1;
            int intLen = (sep < 0 ? v : v.Substring(0, sep)).TrimStart('0').Length;
            if (fracLen > frac) return "знаков после запятой не больше " + frac;
            if (intLen > total - frac) return "знаков до запятой не больше " + (total - frac);
            return null;
        }
    }
}
