// Stand-in for the NHunspell text box extender (NHunspellComponent), which can't be had here: only the
// members the suite calls. Misspelled words (UnderlinedSections) are shown red and underlined through the
// RichTextBox's own character formatting.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NHunspellComponent.Spelling.Interfaces;

namespace NHunspellComponent
{
    public class CustomPaintRichText : RichTextBox, ISpellingControl
    {
        private Dictionary<int, int> underlinedSections = new Dictionary<int, int>();
        private bool marking = false;

        public bool IsSpellingEnabled { get; set; }
        public bool IsSpellingAutoEnabled { get; set; }
        public bool IsPassWordProtected { get; set; }

        public Dictionary<int, int> UnderlinedSections
        {
            get { return underlinedSections; }
            set
            {
                underlinedSections = value ?? new Dictionary<int, int>();
                markSections();
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            if (!marking) base.OnTextChanged(e);
        }

        private void markSections()
        {
            if (IsDisposed || IsPassWordProtected) return;
            marking = true;
            try
            {
                int selStart = SelectionStart, selLength = SelectionLength;
                SelectAll();
                SelectionColor = ForeColor;
                SelectionFont = Font;
                foreach (KeyValuePair<int, int> s in underlinedSections)
                {
                    if (s.Key + s.Value > TextLength) continue;
                    Select(s.Key, s.Value);
                    SelectionColor = Color.Red;
                    SelectionFont = new Font(Font, FontStyle.Underline);
                }
                Select(selStart, selLength);
            }
            finally
            {
                marking = false;
            }
        }
    }
}
