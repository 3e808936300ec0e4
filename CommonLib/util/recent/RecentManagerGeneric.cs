using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CommonLib.util.recent
{
    public class RecentItem
    {
        public string path { get; set; }

        /// <summary>
        /// Имя файла без папки (для меню).
        /// </summary>
        public string pathPure { get { return Path.GetFileName(path); } }

        public DateTime date { get; set; }
    }

    /// <summary>
    /// Список недавно открытых файлов; хранится построчно ("дата|путь") в файле fileName.
    /// </summary>
    public class RecentManagerGeneric
    {
        public List<RecentItem> list = new List<RecentItem>();
        protected string fileName;
        public int MaxCount = 10;

        public RecentManagerGeneric() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recent.txt")) { }

        public RecentManagerGeneric(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Свежие сверху.
        /// </summary>
        public void sort()
        {
            list = list.OrderByDescending(r => r.date).ToList();
        }

        /// <summary>
        /// Путь последнего открытого файла; null, если список пуст.
        /// </summary>
        public string getLastPath
        {
            get
            {
                sort();
                return list.Count == 0 ? null : list[0].path;
            }
        }

        public void load()
        {
            list.Clear();
            if (!File.Exists(fileName)) return;
            foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                int i = line.IndexOf('|');
                long ticks;
                if (i <= 0 || !long.TryParse(line.Substring(0, i), out ticks)) continue;
                list.Add(new RecentItem { date = new DateTime(ticks), path = line.Substring(i + 1) });
            }
            sort();
        }

        /// <summary>
        /// Путь поднимается наверх списка (без повторов), лишние старые удаляются, список сохраняется.
        /// </summary>
        public virtual void addAndSave(string s)
        {
            list.RemoveAll(r => string.Equals(r.path, s, StringComparison.OrdinalIgnoreCase));
            list.Add(new RecentItem { path = s, date = DateTime.Now });
            sort();
            if (list.Count > MaxCount) list.RemoveRange(MaxCount, list.Count - MaxCount);
            File.WriteAllLines(fileName, list.Select(r => r.date.Ticks + "|" + r.path).ToArray(), Encoding.UTF8);
        }
    }
}
