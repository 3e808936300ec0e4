/*
 * Holds one row of sales-book totals as display strings. The eight slots, in order, are the sales
 * values at 20, 18, 10 and 0 percent, the VAT sums at 20, 18 and 10 percent, and the exempt sales
 * value. Both fill methods read the first eight slots in this order, and ToString joins the fields
 * into one labelled line.
 */
namespace csv_parser_lib.classes.itogo
{
  public class MyItogo506 : MyItogo
  {
    protected string stoim20;
    protected string sum20;
    

    protected override void runViaDelegate(string[] sarr, System.IFormatProvider provider, DelDouble dblDel)
    {
      // A null row stands for totals that were not found, so every field shows "?" and the text
      // still prints.
      if (sarr == null)
      {
        stoim0 = stoim10 = stoim18 = stoim20 = 
          sum10 = sum18 = sum20 = itogo = "?";
      }
      else
      {
        stoim20 = dblDel(sarr[0]).ToString(provider);
        stoim18 = dblDel(sarr[1]).ToString(provider);
        stoim10 = dblDel(sarr[2]).ToString(provider);
        stoim0 = dblDel(sarr[3]).ToString(provider);

        sum20 = dblDel(sarr[4]).ToString(provider);
        sum18 = dblDel(sarr[5]).ToString(provider);
        sum10 = dblDel(sarr[6]).ToString(provider);
        itogo = dblDel(sarr[7]).ToString(provider);
      }
    }

    /// <summary>
    /// Uses the same slot order as runViaDelegate, but the values are already doubles and are only
    /// formatted with provider.
    /// </summary>
    protected override void runViaProvider(double[] sarr, System.IFormatProvider provider)
    {
      stoim20 = sarr[0].ToString(provider);
      stoim18 = sarr[1].ToString(provider);
      stoim10 = sarr[2].ToString(provider);
      stoim0 = sarr[3].ToString(provider);

      sum20 = sarr[4].ToString(provider);
      sum18 = sarr[5].ToString(provider);
      sum10 = sarr[6].ToString(provider);
      itogo = sarr[7].ToString(provider);

    }


    public override string ToString()
    {
      return string.Format(
        "Стоим. продаж: 20%:{0}, 18%:{1}, 10%:{2}, 0%:{3}, Сумма НДС: 20%:{4}, 18%:{5}, 10%:{6}, Стоим. продаж осв.:{7}", stoim20, stoim18, stoim10, stoim0, sum20, sum18, sum10, itogo);
    }
  }
}
