using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace csv_parser_lib.classes
{
    /// <summary>
    /// удаляет элементы из массива по полю, сказанному в xml - removeRange
    /// </summary>
    public class SpecProfile
    {
        public bool hasNodeOfCurrentProfile
        {
            get
            {
                // This is true only when exactly one element has the current profile name. It is
                // only meaningful after getProfile has been called.
                return doc.GetElementsByTagName(curProfName).Count == 1;
            }
        }

        private XmlDocument doc;

        /// <summary>
        /// Конструирует класс - по названию документа, в котором есть узлы профилей с атрибутом removeRange
        /// </summary>
        /// <param name="filename"></param>
        public SpecProfile(string filename)
        {
            doc = new XmlDocument();
            doc.Load(filename);
        }

        private string curProfName = null;

        /// <summary>
        /// возвращает profiler по узлу профиля currPr (null, если узла нет и задан silentContinue)
        /// </summary>
        /// <param name="currPr"></param>
        /// <returns></returns>
        public Profiler getProfile(string currPr)
        {
            curProfName = currPr;
            // The first element with this name is used, and its "cols" child must exist.
            XmlNode spProfOutNode = doc.GetElementsByTagName(curProfName)[0];
            if (spProfOutNode == null)
            {
                // When the root has a silentContinue attribute, a missing profile gives null
                // instead of an exception.
                if (doc.DocumentElement.Attributes["silentContinue"] != null)
                    return null;
                else
                    throw new System.Exception("В спецпрофиле не определен узел " + curProfName);
            }
            Profiler pr = new Profiler(spProfOutNode.SelectSingleNode("cols"), ';');
            return pr;
        }

        /// <summary>
        /// Создает список индексов из диапазона: через запятую, с минусом - интервал, с плюсом - исключение
        /// </summary>
        /// <param name="sRange"></param>
        /// <returns></returns>
        private List<int> getIndicesFromRange(string sRange)
        {
            // For example, "1-3,7,+2" gives [1,3,7]. A "+" entry removes one occurrence, no matter
            // where it sits in the list.
            var sp = sRange.Split(',');
            List<int> li = new List<int>();
            List<int> liForDel = new List<int>();
            foreach (var v in sp)
            {
                string key = v.Trim();
                if (key.StartsWith("+"))
                {
                    int ind1 = int.Parse(key.Substring(1));
                    liForDel.Add(ind1);
                }
                else if (key.Contains("-"))
                {
                    // A negative number or a reversed range like "5-3" adds nothing or fails to
                    // parse.
                    var sInt = key.Split('-');
                    int start = int.Parse(sInt[0].Trim());
                    int end = int.Parse(sInt[1].Trim());
                    for (int i1 = start; i1 <= end; i1++)
                    {
                        li.Add(i1);
                    }
                }
                else
                {
                    li.Add(int.Parse(key));
                }
            }

            foreach (int v1 in liForDel)
            {
                for (int i2 = 0; i2 < li.Count; i2++)
                {
                    if (li[i2] == v1)
                    {
                        li.RemoveAt(i2); break;
                    }
                }
            }
            return li;
        }

        /// <summary>
        /// Создает массив с удаленными индексами в нем
        /// </summary>
        /// <param name="sarr"></param>
        /// <returns></returns>
        public string[] getProcessedArray(string[] sarr)
        {
            // This needs getProfile to have been called first for curProfName, and the node must
            // exist. Otherwise it throws.
            XmlNode spProfOutNode = doc.GetElementsByTagName(curProfName)[0];
            var n3 = spProfOutNode.Attributes["removeRange"];
            if (n3 == null)
            {
                return sarr;
            }
            else
            {
                var ss = n3.Value;
                List<int> li = getIndicesFromRange(ss);
                List<string> liString = new List<string>();
                for (int i = 0; i < sarr.Length; i++)
                {
                    if (!li.Contains(i))
                    {
                        liString.Add(sarr[i]);
                    }
                }
                return liString.ToArray();
            }
        }
    }
}
