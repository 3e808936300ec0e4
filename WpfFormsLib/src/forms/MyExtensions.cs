/*
 * String helpers that test a value against a comma-separated list: startsFromOneOf matches
 * prefixes, isOneOf matches whole strings. Items are not trimmed, so "a, b" holds " b", not "b".
 */
using System;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;

namespace WpfFormsLib.forms {
    public static class MyExtensions {

        /// <summary>
        /// An empty item, as in "a,,b", is a prefix of every string, so such a list makes this
        /// return true for any input.
        /// </summary>
        public static bool startsFromOneOf(this string str, string range) {
            var rangeAr = range.Split(',');
            foreach (var r in rangeAr) {
                if (str.StartsWith(r)) return true;
            }
            return false;
        }
        public static bool isOneOf(this string str, string range) {
            var rangeAr = range.Split(',');
            foreach (var r in rangeAr) {
                if (str == r) return true;
            }
            return false;
        }
    }
}
