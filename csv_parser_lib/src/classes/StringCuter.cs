using System;
using System.Collections.Generic;
using System.Linq;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// Объкт, который прорезает построчными данными csv, и формирует массив, для того чтобы формировать таблицу из разобранного.
    /// </summary>
    public class StringCuter
    {
        private NdsImporterGeneric proc;
        private Dictionary<int, char> mapCut;

        /// <summary>
        /// конструирует класс по проце и mapCut. Процесс нужен, чтоб cutString
        /// </summary>
        /// <param name="proc1"></param>
        /// <param name="mapCut1"></param>
        public StringCuter(NdsImporterGeneric proc1, Dictionary<int, char> mapCut1)
        {
            proc = proc1;
            mapCut = mapCut1;
        }

        /// <summary>
        /// разрезает строку через процесс, потом по мапе
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public string[] cutString(string s)
        {
            // The row is first split by the process's own separator, then by the map.
            string[] sarr = proc.cutStringShortWay(s);
            return cutString1(sarr);
        }

        /// <summary>
        /// вырезает по тем разделителям, которые заделаны в mapCut (если символа нет - добавляет пустой столбец)
        /// </summary>
        /// <param name="sarr0"></param>
        /// <returns></returns>
        public string[] cutString1(string[] sarr0)
        {
            List<string> liString = new List<string>();
            for (int i = 0; i < sarr0.Length; i++)
            {
                if (mapCut.ContainsKey(i))
                {
                    char symb = mapCut[i];
                    // Only the first two parts are kept, so any text after a second symbol is
                    // lost. For example, "a/b/c" gives "a" and "b".
                    if (sarr0[i].Contains(symb))
                    {
                        string[] ss = sarr0[i].Split(symb);
                        liString.Add(ss[0]);
                        liString.Add(ss[1]);
                    }
                    else
                    {
                        // The empty cell keeps the column count fixed whether or not the symbol is
                        // present.
                        liString.Add(sarr0[i]);
                        liString.Add("");
                    }
                }
                else
                    liString.Add(sarr0[i]);
            }

            return liString.ToArray();
        }
    }
}
