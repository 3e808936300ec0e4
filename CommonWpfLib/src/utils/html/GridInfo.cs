using System.Collections.Generic;

namespace CommonWpfLib.utils.html
{
    /// <summary>
    /// Состояние разбора одной html-таблицы: секция (thead/tfoot), текущая колонка и ячейки, растянутые на несколько строк.
    /// </summary>
    public class GridInfo
    {
        public bool IsThead { get; set; }
        public bool IsTfooter { get; set; }
        public bool IsColsFinished { get; set; }
        public int CurrCol { get; set; }

        readonly List<int[]> spans = new List<int[]>();

        public void addRowSpanInfo(int row, int rowSpan, int col, int colSpan)
        {
            spans.Add(new[] { row, rowSpan, col, colSpan });
        }

        /// <summary>
        /// Сколько колонок подряд, начиная с col, в строке row заняты ячейками предыдущих строк с rowspan.
        /// </summary>
        public int getJumpValue(int row, int col)
        {
            int jump = 0;
            while (spans.Exists(s => s[0] < row && row < s[0] + s[1] && col + jump >= s[2] && col + jump < s[2] + s[3]))
                jump++;
            return jump;
        }
    }
}
