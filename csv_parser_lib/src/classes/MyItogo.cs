using System;
using System.Linq;

namespace csv_parser_lib.classes
{
    public delegate double DelDouble(string s);

    /// <summary>
    /// Итоговые в строке по разделам 3,4 и 5. Там просто обертка.. которая пытается преобразовать это в десятичные.
    /// </summary>
    public class MyItogo
    {
        protected string stoim18,
        stoim10,
        stoim0,
        sum18,
        sum10,
        // итог строки как по НДС
        itogo;

        public MyItogo()
        {
        }

        /// <summary>
        /// округляет значения и запихивает их по строкам
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="provider"></param>
        public void setRounded(double[] sarr, IFormatProvider provider)
        {
            // The values are rounded in place before formatting, so the caller's array changes
            // too.
            NdsImporterGeneric.roundDoubleArray(sarr);
            runViaProvider(sarr, provider);
        }

        /// <summary>
        /// запихивает данные по строкам
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="provider"></param>
        protected virtual void runViaProvider(double[] sarr, IFormatProvider provider)
        {
            // sarr needs at least 6 items in fixed order: values at 18, 10 and 0 percent, VAT at
            // 18 and 10 percent, then the total. Fewer items throw IndexOutOfRange.
            stoim18 = sarr[0].ToString(provider);
            stoim10 = sarr[1].ToString(provider);
            stoim0 = sarr[2].ToString(provider);
            sum18 = sarr[3].ToString(provider);
            sum10 = sarr[4].ToString(provider);
            itogo = sarr[5].ToString(provider);
        }

        /// <summary>
        /// A parse failure is logged rather than thrown. Fields set before the failure keep their
        /// new values and the rest keep their old ones.
        /// </summary>
        public void setParsed(string[] sarr, IFormatProvider provider, DelDouble dblDel)
        {
            try
            {
                runViaDelegate(sarr, provider, dblDel);
            }
            catch (Exception)
            {
                RennefenLogger1.error("проблема преобразования в вещественное число одной из следующих строк:\r\n" + String.Join("\r\n", sarr));
            }
        }

        /// <summary>
        /// преобразует строки через делегат и запихивает данные по строкам (если массива нет - везде "?")
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="provider"></param>
        /// <param name="dblDel"></param>
        protected virtual void runViaDelegate(string[] sarr, IFormatProvider provider, DelDouble dblDel)
        {
            if (sarr == null)
            {
                // A null array marks every field "?" instead of failing.
                stoim18 = stoim10 = stoim0 = sum18 = sum10 = itogo = "?";
            }
            else
            {
                stoim18 = dblDel(sarr[0]).ToString(provider);
                stoim10 = dblDel(sarr[1]).ToString(provider);
                stoim0 = dblDel(sarr[2]).ToString(provider);
                sum18 = dblDel(sarr[3]).ToString(provider);
                sum10 = dblDel(sarr[4]).ToString(provider);
                itogo = dblDel(sarr[5]).ToString(provider);
            }
        }

        public override string ToString()
        {
            return string.Format("Стоим. продаж: 18%:{0}, 10%:{1}, 0%:{2}, Сумма НДС: 18%:{3}, 10%:{4}, Стоим. продаж осв.:{5}", stoim18, stoim10, stoim0, sum18, sum10, itogo);
        }

    }
}
