using System.IO;
using MelveLin.engine;

namespace Courier.NET.engine
{
    public partial class DefaultImportDocPlugin
    {
        /// <summary>Путь, переданный импорту, как есть (с пометками "|" списка файлов).</summary>
        protected string FullFileName;

        /// <summary>Печатная форма импортируемого файла: файл открывается программой, связанной с его типом.</summary>
        public virtual void showPrintForm(string filename, byte[] content)
        {
            string file = Path.Combine(GenericArmEngine.TempPath, Path.GetFileName(filename));
            File.WriteAllBytes(file, content);
            GenericArmEngine.viewInShell(file);
        }

        /// <summary>Файл нельзя импортировать как основной документ при автоимпорте (только как вложение).</summary>
        public virtual bool isExcludedFromAutoImportAsMainDocument(string filename)
        {
            return false;
        }
    }
}
