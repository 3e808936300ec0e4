// Stand-in for WindowsFormsAero (Aero glass themed controls), which can't be had here: only the members the
// suite calls. ThemedLabel is a plain Label: the Aero text glow (GlowSize) is not drawn; alignment and
// wrapping are mapped onto the Label's own.
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace WindowsFormsAero.ThemeText
{
    public class ThemedLabel : Label
    {
        private HorizontalAlignment textAlign = HorizontalAlignment.Left;
        private VerticalAlignment textAlignVertical = VerticalAlignment.Top;
        private bool singleLine = true;
        private bool wordBreak = false;

        /// <summary>Размер свечения текста на стекле Aero (здесь не рисуется)</summary>
        public int GlowSize { get; set; }

        public new HorizontalAlignment TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; updateAlign(); }
        }

        public VerticalAlignment TextAlignVertical
        {
            get { return textAlignVertical; }
            set { textAlignVertical = value; updateAlign(); }
        }

        public bool SingleLine
        {
            get { return singleLine; }
            set { singleLine = value; updateWrap(); }
        }

        public bool WordBreak
        {
            get { return wordBreak; }
            set { wordBreak = value; updateWrap(); }
        }

        public bool WordEllipsis
        {
            get { return AutoEllipsis; }
            set { AutoEllipsis = value; }
        }

        private void updateAlign()
        {
            int col = textAlign == HorizontalAlignment.Left ? 0 : textAlign == HorizontalAlignment.Center ? 1 : 2;
            int row = textAlignVertical == VerticalAlignment.Top ? 0 : textAlignVertical == VerticalAlignment.Center ? 1 : 2;
            base.TextAlign = (System.Drawing.ContentAlignment)(1 << (row * 4 + col));
        }

        private void updateWrap()
        {
            // однострочная метка растягивается по тексту, многострочная с переносом слов - нет
            AutoSize = singleLine && !wordBreak;
        }
    }
}
