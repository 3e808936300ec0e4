using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
    /** класс, хранящий код и список значений для каждой строки в экспандере Matr - нужно для того, чтобы удалять строки,
	 * для которых задан код доступа к таблице значений и хранить код этих строк (Matr3.listRows1)*/
    public class MatrRow
	{
		private string code;
		private List<string> list;

		public MatrRow(String code1, List<string> list1)
		{
			list = list1;
			// A null list becomes an empty list. Otherwise the given list is stored without a
			// copy, so changes here show in the caller's list.
			if (list == null) list = new List<string>();
			code = code1;
		}

		public string Code { get { return code; } }

		public override string ToString()
		{
			return string.Format("{0},{1},{2}", this.GetType().Name, code, string.Join(";", list.ToArray()));
		}

		public List<string> getList() { return list; }

		public void setValue(int i, string s)
		{
			// An index past the end is ignored and no exception is thrown.
			if (i >= list.Count) return;
			list[i] = s;
		}

		public void collapse()
		{
			double d = Matr3.sumList1(list);
			list.Clear();
			list.Add(Matr3.getStringFromDouble(d));
		}

		public XmlNode NodeRow
		{get;set;}

		public void setRowNode(XmlNode nr)
		{
			NodeRow = nr;
		}

		public void insertSpace(int i)
		{
			list.Insert(i, "");
		}
	}
}
