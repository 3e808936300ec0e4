/*
 * Takes a list view, a ProcInfo list, a column index by ref and a ProcInfo predicate; the ref lets
 * the callee change the caller's index.
 */
using System;
using System.Collections.Generic;

namespace WpfFormsLib.forms
{
    public delegate void LoadListViewDelegate(WpfFormsLib.classes.ListVewWpfExt listView2, List<WpfFormsLib.classes.procInfos.ProcInfo> piList, ref int colInd, Func<WpfFormsLib.classes.procInfos.ProcInfo, bool> isGoodForm);
}
