/*
 * Named string setting with index and subindex, both 0 unless set; the three-argument constructor
 * sets subindex but leaves index at 0.
 */
namespace WpfFormsLib.forms {
    public class LinkSetting {
        public string name;
        public string value;
        public int index = 0;
        public int subindex = 0;
        public LinkSetting() {
        }
        public LinkSetting(string name1, string val, int sub1) {
            name = name1;
            value = val;
            subindex = sub1;
        }
    }
}
