/*
 * Keeps the same twelve fields as MyItogo511 and only relabels them: stoim20 and sum20 print as
 * 22%, and stoim18 and sum18 print as 20/18%.
 */
namespace csv_parser_lib.classes.itogo
{
  public class MyItogo512 : MyItogo511
  {
    public override string ToString()
    {
      string s;
      s = "Стоим. продаж: 22%:" + stoim20 + ", 20/18%:" + stoim18 + ", 10%:" + stoim10 + ", 7%:" + stoim7 + ", 5%:" + stoim5
          + ", 0%:" + stoim0 + ", Сумма НДС: 22%:" + sum20 + ", 20/18%:" + sum18 + ", 10%:" + sum10 + ", 7%:" + sum7 + ", 5%:" + sum5 + ", Стоим. продаж осв.:" + itogo;

      return s;
    }
  }
}
