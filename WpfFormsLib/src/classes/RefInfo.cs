/*
 * Holds RefInfo, a count paired with string values; its constructor sets Count and Val1 only, so
 * Val2 stays null until assigned. RefKeeper and RefItem have no members.
 */
namespace WpfFormsLib.classes
{
    class RefKeeper
    {
        public RefKeeper()
        {
        }


    }

    public class RefInfo
    {
        public int Count { get; set; }
        public string Val1 { get; set; }
        public string Val2 { get; set; }

        public RefInfo(int c, string v)
        {
            this.Count = c;
            this.Val1 = v;
        }
    }

    class RefItem
    {
        public RefItem() {
        }
    }
}
