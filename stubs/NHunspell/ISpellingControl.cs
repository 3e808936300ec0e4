// Stand-in for the NHunspell text box extender (NHunspellComponent), which can't be had here: only the
// members the suite calls. Spell checking itself is handed on to WeCantSpell.Hunspell (see NHunspellWrapper).
using System.Collections.Generic;

namespace NHunspellComponent.Spelling.Interfaces
{
    /// <summary>
    /// Поле ввода с проверкой орфографии: неверные слова - UnderlinedSections (начало -> длина)
    /// </summary>
    public interface ISpellingControl
    {
        bool IsSpellingEnabled { get; set; }
        bool IsSpellingAutoEnabled { get; set; }
        bool IsPassWordProtected { get; set; }
        Dictionary<int, int> UnderlinedSections { get; set; }
        string Text { get; set; }
    }
}
