// Stand-in for the NHunspell text box extender (NHunspellComponent), which can't be had here: only the
// members the suite calls. The worker re-checks the editor's text half a second after typing stops.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NHunspellComponent.Spelling.Interfaces;

namespace NHunspellComponent.Spelling
{
    public class SpellingWorker : Component
    {
        private ISpellingControl editor;
        private readonly Timer timer = new Timer() { Interval = 500 };

        public SpellingWorker()
        {
            timer.Tick += (s, e) => { timer.Stop(); check(); };
        }

        public ISpellingControl Editor
        {
            get { return editor; }
            set
            {
                Control old = editor as Control;
                if (old != null) old.TextChanged -= editorTextChanged;
                editor = value;
                Control c = editor as Control;
                if (c != null) c.TextChanged += editorTextChanged;
                NHunspellWrapper.register(editor);
            }
        }

        private void editorTextChanged(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Start();
        }

        private void check()
        {
            if (editor == null) return;
            NHunspellWrapper speller = NHunspellWrapper.Instance;
            if (speller == null || !editor.IsSpellingEnabled || !editor.IsSpellingAutoEnabled)
            {
                if (editor.UnderlinedSections.Count > 0) editor.UnderlinedSections = null;
                return;
            }
            editor.UnderlinedSections = speller.findMisspelled(editor.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
