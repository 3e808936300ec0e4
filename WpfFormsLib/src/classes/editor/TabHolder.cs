using System.Windows.Controls;
using CommonLib;
using WpfFormsLib.classes;

namespace WpfFormsLib.classes.editor
{
    //холдер одного раздела с номером и его листами
    public class TabHolder
    {
        public TabItem tabitem;
        public string refmarkup;
        public string guid;
        public string tag;
        public string display;
        public bool clonable { get; set; }
        public bool transparent { get; set; }
        public bool expanded { get; set; }
        public string extraFile;
        public string extraRoot;
        /// <summary>
        /// Only loaded on an explicit request, as the trailing comment on this line says.
        /// </summary>
        public string extraLoadPrefix { get; set; } //если раздел является внешним, ссылаемся на него у этого элемента. Такой раздел если и загружается, то только по явному требованию
        public string saxonRazdel { get; set; }
        public string pagewidth { get; set; }
        public bool isTemplate = false;
        public int index;
        public bool hidden;
        public bool child_exclude;
        public string razdelExtraData { get; set; }

        public override string ToString()
        {
            return "tag: " + this.tag;
        }
    }

    public class MarkInfo
    {
        public string razdelTag;
        /// <summary>
        /// Saved as a truncated integer, so fractional offsets are lost after a save and load.
        /// </summary>
        public double offset;
        public string descr;
    }
}
