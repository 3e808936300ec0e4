// Stand-in for the NHunspell text box extender (NHunspellComponent), which can't be had here: only the
// members the suite calls. Spell checking is handed on to WeCantSpell.Hunspell with the Russian dictionary
// ru_ru.dic/ru_ru.aff from the working directory (or the system's hunspell dictionary ru_RU); without a
// dictionary Instance is null.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NHunspellComponent.Spelling.Interfaces;
using WeCantSpell.Hunspell;

namespace NHunspellComponent.Spelling
{
    public class NHunspellWrapper
    {
        private static readonly string[] dictionaries = { "ru_ru.dic", "ru_RU.dic", "/usr/share/hunspell/ru_RU.dic" };
        private static readonly Regex word = new Regex(@"\p{L}+(-\p{L}+)*");
        private static NHunspellWrapper instance;
        private static bool loadTried;
        private static readonly List<WeakReference> controls = new List<WeakReference>();

        private readonly WordList wordList;

        private NHunspellWrapper(WordList wordList)
        {
            this.wordList = wordList;
        }

        /// <summary>Проверка орфографии; null - если словарь не найден</summary>
        public static NHunspellWrapper Instance
        {
            get
            {
                if (!loadTried)
                {
                    loadTried = true;
                    string dic = dictionaries.FirstOrDefault(File.Exists);
                    if (dic != null) instance = new NHunspellWrapper(WordList.CreateFromFiles(dic));
                }
                return instance;
            }
        }

        internal static void register(ISpellingControl control)
        {
            if (control != null) controls.Add(new WeakReference(control));
        }

        public bool Check(string w)
        {
            return wordList.Check(w);
        }

        /// <summary>Неверные слова текста: начало -> длина</summary>
        public Dictionary<int, int> findMisspelled(string text)
        {
            var res = new Dictionary<int, int>();
            foreach (Match m in word.Matches(text ?? ""))
                if (!wordList.Check(m.Value)) res[m.Index] = m.Length;
            return res;
        }

        /// <summary>
        /// Проверка всего текста полей с проверкой орфографии: по очереди показывает неверные слова с вариантами замены
        /// </summary>
        public void ShowCheckAllWindow()
        {
            foreach (WeakReference r in controls.ToArray())
            {
                ISpellingControl c = r.Target as ISpellingControl;
                if (c == null || !c.IsSpellingEnabled || c.IsPassWordProtected) continue;
                int pos = 0;
                while (true)
                {
                    Match m = word.Match(c.Text, pos);
                    while (m.Success && wordList.Check(m.Value)) m = m.NextMatch();
                    if (!m.Success) break;
                    string replacement;
                    DialogResult res = askReplacement(m.Value, wordList.Suggest(m.Value).ToList(), out replacement);
                    if (res == DialogResult.Cancel) return;
                    if (res == DialogResult.Yes)
                    {
                        c.Text = c.Text.Substring(0, m.Index) + replacement + c.Text.Substring(m.Index + m.Length);
                        pos = m.Index + replacement.Length;
                    }
                    else pos = m.Index + m.Length;
                }
                c.UnderlinedSections = findMisspelled(c.Text);
            }
            MessageBox.Show("Проверка орфографии завершена", "Орфография");
        }

        private static DialogResult askReplacement(string wrong, List<string> suggestions, out string replacement)
        {
            using (Form f = new Form() { Text = "Орфография: " + wrong, Size = new Size(360, 260), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox edit = new TextBox() { Text = suggestions.Count > 0 ? suggestions[0] : wrong, Location = new Point(10, 10), Width = 220 };
                ListBox list = new ListBox() { Location = new Point(10, 40), Size = new Size(220, 170) };
                list.Items.AddRange(suggestions.ToArray());
                list.SelectedIndexChanged += (s, e) => { if (list.SelectedItem != null) edit.Text = (string)list.SelectedItem; };
                Button replace = new Button() { Text = "Заменить", DialogResult = DialogResult.Yes, Location = new Point(245, 10), Width = 90 };
                Button skip = new Button() { Text = "Пропустить", DialogResult = DialogResult.No, Location = new Point(245, 40), Width = 90 };
                Button close = new Button() { Text = "Закрыть", DialogResult = DialogResult.Cancel, Location = new Point(245, 70), Width = 90 };
                f.Controls.AddRange(new Control[] { edit, list, replace, skip, close });
                f.AcceptButton = replace;
                f.CancelButton = close;
                DialogResult res = f.ShowDialog();
                replacement = edit.Text;
                return res;
            }
        }
    }
}
