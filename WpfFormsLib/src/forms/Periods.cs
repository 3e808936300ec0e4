/*
 * Quarters are numbered 0 to 3 and months 4 to 15, so month N has the int value N+3.
 */
namespace WpfFormsLib.forms
{
    public enum Periods
    {
        kvartal_1=0,kvartal_2=1,kvartal_3=2,kvartal_4=3,month_1=4,month_2=5,month_3=6,month_4=7,month_5=8,month_6=9,month_7=10,month_8=11,month_9=12,month_10=13,month_11=14,month_12=15
    }

}
