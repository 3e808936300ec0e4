/*
 * Extends the totals with 7 and 5 percent columns, giving twelve slots. These are six sales values
 * (20, 18, 10, 7, 5 and 0 percent), five VAT sums (20, 18, 10, 7 and 5 percent) and the exempt
 * value. Both fill methods override the parent's without calling it and set every field, inherited
 * ones included, so the parent's eight-slot mapping is not used by this class.
 */
using System;

namespace csv_parser_lib.classes.itogo
{
  public class MyItogo511 : MyItogo506
  {
    protected string stoim7; 
    protected string sum7;
    protected string stoim5;
    protected string sum5;


    protected override void runViaDelegate(string[] sarr, System.IFormatProvider provider, DelDouble dblDel)
    {
      if (sarr == null)
      {
        // With no row, the new 7 and 5 percent fields are set to "?" along with the inherited
        // ones.
        stoim0 = stoim10 = stoim18 = stoim20 = sum10 = sum18 = sum20 = sum7 = sum5 = stoim5 = stoim7 = itogo = "?";
      }
      else
      {
        stoim20 = dblDel(sarr[0]).ToString(provider);
        stoim18 = dblDel(sarr[1]).ToString(provider);
        stoim10 = dblDel(sarr[2]).ToString(provider);
        stoim7 = dblDel(sarr[3]).ToString(provider);
        stoim5 = dblDel(sarr[4]).ToString(provider);
        stoim0 = dblDel(sarr[5]).ToString(provider);

        // The sums start at slot 6 here, not at slot 4 as in MyItogo506, because the two extra
        // sales columns come first.
        sum20 = dblDel(sarr[6]).ToString(provider);
        sum18 = dblDel(sarr[7]).ToString(provider);
        sum10 = dblDel(sarr[8]).ToString(provider);
        sum7 = dblDel(sarr[9]).ToString(provider);
        sum5 = dblDel(sarr[10]).ToString(provider);
        itogo = dblDel(sarr[11]).ToString(provider);
      }
    }

    protected override void runViaProvider(double[] sarr, System.IFormatProvider provider)
    {
      stoim20 = sarr[0].ToString(provider);
      stoim18 = sarr[1].ToString(provider);
      stoim10 = sarr[2].ToString(provider);
      stoim7 = sarr[3].ToString(provider);
      stoim5 = sarr[4].ToString(provider);
      stoim0 = sarr[5].ToString(provider);

      sum20 = sarr[6].ToString(provider);
      sum18 = sarr[7].ToString(provider);
      sum10 = sarr[8].ToString(provider);
      sum7 = sarr[9].ToString(provider);
      sum5 = sarr[10].ToString(provider);
      itogo = sarr[11].ToString(provider);
    }


    public override string ToString()
    {
      string s;
      s =  "Стоим. продаж: 20%:" + stoim20 + ", 18%:" + stoim18 + ", 10%:" + stoim10 + ", 7%:" + stoim7 + ", 5%:" + stoim5
           + ", 0%:" + stoim0 + ", Сумма НДС: 20%:" + sum20 + ", 18%:" + sum18 + ", 10%:" + sum10 + ", 7%:" + sum7 + ", 5%:" + sum5 + ", Стоим. продаж осв.:" + itogo;
      return s;
    }
  }
}
