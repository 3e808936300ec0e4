/*
 * Builds a list of CompareItem conditions from expression strings and tells whether they hold for
 * a given cell. The constructor splits each string into one or two pairs and resolves each pair
 * through the supplied delegate into operands and a sign. It then builds a single or double
 * CompareItem, and every item shares the tolerance f. isNeedToCheck evaluates every item for a
 * cell and combines several results with the predicate; CompareItem.compareHalf calls it to decide
 * which cells to compare. isCool is true only when no item has any satisfied cell.
 */
using System.Collections.Generic;
using CommonLib.util;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonWpfLib.utils;

namespace WpfFormsLib.classes.editor {
    public class CondiHelper {
        /// <summary>
        /// Turns one "a|sign|b" pair into two operands and a sign, and receives this helper as its
        /// last argument.
        /// </summary>
        private ResolvePairDelegate resolve;
        /// <summary>
        /// все множественные Items
        /// </summary>
        private List<List<string>> listPairsAll = new List<List<string>>();
        /// <summary>
        /// Это предикат.
        /// </summary>
        private string pred;


        private string origCondi = "<неизвестное условие>";

        private List<CompareItem> listCompare = new List<CompareItem>();

        public CondiHelper(List<string> list1,string pred1,double f, ResolvePairDelegate resolve1) {
            resolve = resolve1;
            pred = pred1;
            foreach (var s in list1) {
                var l1 = CompareItem.getPairsOfExpression(s);
                listPairsAll.Add(l1);
                CompareItem ci;
                if (l1.Count == 1) {
                    object o1, o2;
                    string s1;
                    // One pair gives a single comparison and two pairs give a double one.
                    resolve(l1[0], out o1, out o2, out s1, this);
                    ci = new CompareItem(o1, o2, s1,f);
                } else {
                    object o1, o2, o3, o4;
                    string sgn1,sgn2;
                    resolve(l1[0], out o1, out o2, out sgn1, this);
                    resolve(l1[1], out o3, out o4, out sgn2, this);
                    ci = new CompareItem(o1, o2, sgn1, o3, o4, sgn2,f);
                }
                listCompare.Add(ci);
            }
        }


        /// <summary>
        /// Полный список пар.
        /// </summary>
        public List<List<string>> getAllPairs() {
            return listPairsAll;
        }

        /// <summary>
        /// Stops at the first item that is satisfied anywhere and returns false; an empty list
        /// gives true.
        /// </summary>
        public bool isCool(List<string> logger,byte pre) {
            foreach(var item in listCompare) {
                bool isHot = item.isHot(pre,logger);
                if (isHot) return false;
            }
            return true;
        }

        /// <param name="r">строчка с 0</param>
        /// <param name="rowCode"></param>
        /// <param name="logger"></param>
        /// <returns></returns>
        public bool isNeedToCheck(int r, int c,string rowCode, List<string> logger, byte pre,Matr3 mBase) {
            List<bool> list = new List<bool>();
            foreach(var item in listCompare) {
                var m = item.getFirstMatr();
                bool b;
                // Beyond row 0, a horizontal one-dimensional condition cannot be read per cell, so
                // it is judged on the whole matrix. It holds when each half has at least one
                // satisfied cell.
                if (r>0 && m.Dimension == Dimensions.Dim1Hor) {
                    var vv = item.compare(null, pre, logger);
                    if(vv.Count==1) {
                        b = vv[0].ContainsKey(true);
                    } else {
                        b = vv[0].ContainsKey(true) && vv[1].ContainsKey(true);
                    }
                } else {
                    b = item.isTrueByCoords(r, c,rowCode, pre,logger, mBase);
                }
                
                list.Add(b);
            }
            // A single result is returned as is, so pred only matters when there are several
            // conditions.
            if (list.Count == 1) return list[0];
            // The results are combined in item order using pred, and origCondi is passed along
            // with them.
            bool bb = RsControlHelper.getBoolChain(list,pred,origCondi);
            return bb;
        }



        /// <summary>
        /// One entry per item in constructor order, with -1 where an item has no matrix.
        /// </summary>
        public List<int> getRowsCount1() {
            List<int> items = new List<int>();
            foreach(var item in listCompare) {
                items.Add(item.getRowsCount1());
            }
            return items;
        }

        public List<int> getRowsCount2() {
            List<int> items = new List<int>();
            foreach (var item in listCompare) {
                items.Add(item.getRowsCount2());
            }
            return items;
        }
    }

}
