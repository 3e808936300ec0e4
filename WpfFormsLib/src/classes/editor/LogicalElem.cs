/*
 * Holds a list of boolean check results with two rule strings. getTotalResult is true when
 * goodAnyWay is set or no entry is false, and getBoolByIndex reuses a single entry for any higher
 * index.
 */
using System;
using System.Collections.Generic;

namespace WpfFormsLib.classes.editor
{
    public class LogicalElem
    {
	    private List<bool> list;
        private string rule1;
        private string rule2;
        private bool goodAnyWay = false;

        public LogicalElem(List<bool> a, string rule1, string rule2)
        {
            list= a;
            this.rule1 = rule1;
            this.rule2 = rule2;
        }

        public string Rule2
        {
            get
            {
                return rule2;
            }
            set
            {
                rule2 = value;
            }
        }

        public string Rule1
        {
            get
            {
                return rule1;
            }
            set
            {
                rule1 = value;
            }
        }

        /// <summary>
        /// Leaves list unset, so with goodAnyWay1 true, getTotalResult returns true without reading
        /// it.
        /// </summary>
        public LogicalElem(bool goodAnyWay1, string ru1)
        {
            goodAnyWay = goodAnyWay1;
            rule1 = ru1;
        }

        public bool getBoolByIndex(int i)
        {
	        // Example: with list [true], index 3 returns true; with two entries, index 3 throws
	        // with a message giving 3 and 2.
	        if (i > list.Count - 1)
	        {
		        if (list.Count == 1) return list[0];
				throw new Exception(String.Format("Для проверки условия требуется элемент с индексом {0}, но элементов всего {1}",i,list.Count));
	        }

            return list[i];
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool getTotalResult()
        {
            if (goodAnyWay) return true;
            // An empty list has no false entries, so the result is true.
            List<bool> a = list.FindAll((p) => p == false);
            return a.Count == 0;
        }
    }
}
