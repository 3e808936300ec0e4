using System;
using System.Collections.Generic;
using System.Linq;

namespace WpfFormsLib.classes.editor
{
	/** Матрица, расположенная в Ячейке-таблице
	 * @see Matr */
	public class Matr3 : Matr
	{
	


		public Matr3(RsControlHelper rs1) : base(rs1)
        {
		}

		/** создаёт матрицу со спец значениями */
		public static Matr3 createWithAllSpecifics(RsControlHelper3 c, string coords)
		{
			Matr3 m1 = new Matr3(c);
			m1.isAllSpecifics = true;
			m1.MatrInit(c, coords);
			return m1;
		}



		/** заглушка
		 * @see Matr */
		protected override void setZeroesToNulls()
		{
			//ничего не делает
		}


		//operation (сумма, умножение..) с другим вторым числом
		
		public void sumWith(object o)
        {
			// The default "0" stands in for an empty operand in addition and subtraction.
			this.operateWith(o, "0", (d1, d2) => d1 + d2);
        }

		public void minus(object o)
		{
			this.operateWith(o, "0", (d1, d2) => d1 - d2);
		}

		
		public void mulWith(object o)
        {
			//чисто кандидат для включения в другую матрицу..
			this.operateWith(o, "1", (d1, d2) =>
			{
				return d1 * d2;
			});
        }


		public void divWith(object o)
		{
			//чисто кандидат для включения в другую матрицу..
			this.operateWith(o, "1", (d1, d2) =>

			{
				// Dividing by zero gives 0, not infinity.
				if (d2 == 0)
				{
					return 0;
				}

				double d3 = d1 / d2;
				return d3;
			});

		}

		public void AppendCols(int total)
        {
			// Rows are padded with "" up to total columns; a total at or below the current count
			// changes nothing.
			int need = total - CountCols;
			if (need <= 0) return;

			for(int i = 0; i < CountRows; i++)
            {
				for(int j = 0; j < need; j++)
                {
					listRows[i].Add("");
                }
            }
        }

		public void AppendRows(int total)
        {
			// New rows take the current column count, so AppendCols should run first if both are
			// needed.
			int need = total - CountRows;
			if (need <= 0) return;

			for (int i = 0; i < need; i++)
			{
				List<string> row = new List<string>();
				for (int j = 0; j < CountCols; j++)
					row.Add("");
				listRows.Add(row);
			}
		}


		/** def - значения по умолчанию*/ 
		public void operateWith(object o ,string def, Func<double,double,double> getOperation)
        {
			// Both matrices are padded to the larger size. The argument matrix m3 is changed as
			// well.
			if(o is Matr3)
            {
				var m3 = o as Matr3;

				//выровнять количество рядов и колонок искуственно!			
				if (CountRows < m3.CountRows) AppendRows(m3.CountRows);
				if (CountRows > m3.CountRows) m3.AppendRows(this.CountRows);
				if (CountCols < m3.CountCols) AppendCols(m3.CountCols);
				if (CountCols > m3.CountCols) m3.AppendCols(this.CountCols);

				processEveryElem((v, r, c) =>
				{
					var v2 = m3.getOneValue(r, c);
					// A cell that is empty on both sides stays empty; if only one side is empty,
					// that side takes def.
					if (string.IsNullOrWhiteSpace(v) && string.IsNullOrWhiteSpace(v2)) return;
					if (string.IsNullOrWhiteSpace(v2)) v2 = def;
					if (string.IsNullOrWhiteSpace(v)) v = def;

					double d1 = getDouble(v);
					double d2 = getDouble(v2);

					double resu = getOperation(d1, d2);					

					var s3 = getStringFromDouble(resu);

					setValue(r, c, s3);

				});
			}
			else //если второе - это просто чиссло
			{
				// Any argument that is not a Matr3 must be a boxed double, otherwise the cast
				// throws.
				double d2 = (double)o;
				this.processEveryElem((v, r, c) =>
				{
					// Empty cells take def here too, so every cell gets a result.
					if (string.IsNullOrWhiteSpace(v)) v = def;

					double d1 = getDouble(v);
					double d3 = getOperation(d1, d2);
					var s3 = getStringFromDouble(d3);
					setValue(r, c, s3);
				});
			}
        }

		public static double getDouble(string s)
        {
			double? d = CommonLib.util.CommonUtils.getDoubleOrNull(s);
			// The cast throws when s does not parse as a number.
			return (double)d;
        }

		public override string ToString()
		{
			return base.ToString();
		}

		/** заглушка для того, чтобы сумма считалась периодически во время удаления дат из ячейки, чтобы новая сумма была актуальной*/
		public bool IsNeedToSum { get; set; }




		internal void SumHorizontal()
		{
			List<string> lst = this.getHorValues(0);
			this.sumList(lst);
		}

		public static double sumList1(List<string> a)
		{
			double tot = 0;
			// Values that do not parse as numbers are skipped and add nothing to the sum.
			foreach (var e in a)
			{
				double? d = CommonLib.util.CommonUtils.getDoubleOrNull(e);
				if (d.HasValue)
				{
					tot += d.Value;
				}
			}
			

			return tot;
		}

		/** Getting the total in the very first cell of the matrix,
		 * Getting the single second dimention - all the rows in th. eSECOND column are rewritten*/
		private void sumList(List<string> a)
		{
			double tot = sumList1(a);

			// The matrix becomes a single cell. Its row code is kept from the first row, or "XX"
			// if there are no rows.
			listRows = new List<List<string>>();
			List<string> newList = new List<string> { tot.ToString() };
			listRows.Add(newList);
			
			string codr = "XX";
			if (listRows1.Count > 0) codr = listRows1[0].Code;
			var mrow1 = new MatrRow(codr, newList);

			listRows1.Clear();
			listRows1.Add(mrow1);
		}

		internal void SumVertical()
		{
			List<string> lst = this.getVerticalValues(0);
			this.sumList(lst);
		}

		
		internal void SumAllDimensions()
		{
			//считаем сумму каждого ряда и устанавливаем её в фейковый столбец

			List<string> l2 = new List<string>();
			// Each row is summed first, and then the row totals are summed; for rows {1,2} and
			// {3,4} the row totals are 3 and 7, and the single cell holds 10.
			for (int r = 0; r < listRows.Count; r++)
			{
				List<string> l1 = listRows[r];
				var d1 = sumList1(l1);
				l2.Add(getStringFromDouble(d1));
			}

			//теперь считаем сумму столбца R+1 как сумма всех рядов
			this.sumList(l2);
		}

		/** число в строку с точкой в качестве разделителя */
		public static string getStringFromDouble(double d)
		{
			string s = d.ToString();
			// The decimal separator is forced to a dot whatever the culture; for example 1,5
			// becomes "1.5".
			s = s.Replace(",", ".");
			return s;
		}

		internal void CollapseVer()
		{
			List<string> fol = new List<string>();
			for (int c = 0; c < this.CountCols; c++)
			{
				List<string> l2 = this.getVerticalValues(c);
				double d2 = sumList1(l2);
				fol.Add(getStringFromDouble(d2));
			}

			listRows.Clear();
			listRows.Add(fol);
			// This reads listRows1[0], so at least one coded row must exist.
			var mrow1 = new MatrRow(listRows1[0].Code, fol);
			listRows1.Clear();
			listRows1.Add(mrow1);
		}

		internal void CollapseHor()
		{			
			List<List<string>> l2 = new List<List<string>>(); 
			for (int r = 0; r < this.listRows.Count; r++)
			{
				var l3 = this.getHorValues(r);
				double d2 = sumList1(l3);
				l2.Add(new List<string> { getStringFromDouble(d2) });
			}
			listRows = l2;

			// Each coded row is collapsed to its own sum, matching the collapsed listRows.
			for (int r = 0; r < listRows1.Count; r++)
			{
				this.listRows1[r].collapse();
			}
		}


		public static bool isDouble(string s)
		{
			var d1 = CommonLib.util.CommonUtils.getDoubleOrNull(s);
			if (d1.HasValue) return true;
			return false;
		}
		
		public override Dimensions getDimension() 
		{ 
			return base.getDimension(); 
		}



		/** устанавливает отдельное значение */
		public override void setValue(int r, int c, string val)
		{
			// Only listRows1 is changed here, not listRows. A column past the end of the row is
			// ignored.
			var row = listRows1[r];
			row.setValue(c, val);
		}

		public void processEveryRow(Action<string, string, int, int, Matr3> act)
        {
			for (int r = 0; r < listRows1.Count; r++)
			{
				var row = listRows1[r];
				var list = row.getList();
				for (int c = 0; c < list.Count; c++)
				{
					act(list[c], row.Code, r, c, this);
				}
			}
		}

		public override void processEveryElem(Action<string, int, int> act)
		{
			for (int r = 0; r < listRows1.Count; r++)
			{
				var list = listRows1[r].getList();
				for (int c = 0; c < list.Count; c++)
				{
					act(list[c], r, c);
				}
			}
		}




		internal MatrRow getRowByCode(string rc)
		{
			return null;
		}

		public bool IsEmptyDim
		{
			get
			{
				return this.Dimension == Dimensions.None;
			}
		}

		public bool IsScalar
		{
			get
			{
				return this.Dimension == Dimensions.Scalar;
			}
		}

		internal void createFromAnotherMatrix(Matr3 m2)
		{
			// This copies the lists themselves; the inner rows and MatrRow objects are shared with
			// m2.
			listRows = new List<List<string>>(m2.listRows);
			listRows1 = new List<MatrRow>(m2.listRows1);			
		}


		/// <summary>
		/// Accepts "N" or "N,M,..." made only of digits; anything else returns null.
		/// </summary>
		private int[] getCount(string ChainCols)
		{
			if (CommonLib.TextUtils.IsDigitString(ChainCols))
			{
				return new int[] { int.Parse( ChainCols )};
			}
			else if (ChainCols.Contains(","))
			{
				string[] l1 = ChainCols.Split(',');
				var l2 = new List<int>();
				foreach (var e in l1)
				{
					if (!CommonLib.TextUtils.IsDigitString(e))
					{
						return null;
					}
					l2.Add(int.Parse(e));
				}
				return l2.ToArray();
			}
			return null;
		}


		/** Создание конкретных матриц по столбцами и строкам - заглушка */
		public void MatrInitFromRowsAndCols()
        {

			//обработка строки с перечислением столбцов
			var listrows0 = getCount(ChainCols);
			if(listrows0 == null)
            {
				throw new NotImplementedException( "Не реализовано создание ячеек по описанию колонок: " + ChainCols);
			}

			//обработка строки с перечислением строк 
			var listcols0 = getCount(ChainRows);
			if(listcols0 == null)
				throw new NotImplementedException("Не реализовано создание ячеек по описанию рядов: " + ChainRows);

			
			// Every MatrRow gets its own copy of row1, so each row's list changes independently.
			var row1 = new List<string>();
			for (int i = 0; i < listrows0.Length; i++)
				row1.Add("");

			listRows1 = new List<MatrRow>();
			
			for (int r = 0; r < listcols0.Length; r++)
			{				
				listRows1.Add(new MatrRow(listcols0[r].ToString(), new List<string>(row1)));
			}

			createSimpleListRows();//создание матрицы
		}
					
		internal int getRowsCount()
		{
			if (listRows1 == null) return -1;
			return listRows1.Count;
		}


		internal void setRowsManually(List<List<string>> lst)
        {
			listRows = new List<List<string>>(lst);
			// Every row gets the code "1".
			var listRow1 = lst.Select(a => new MatrRow("1", a)).ToList();
			listRows1 = new List<MatrRow>(listRow1);
        }


		/** удаление колонки -только одной*/
		internal void deleteColumn(int p)
		{
			for(int i = 0; i < listRows.Count; i++)
            {
				var row = listRows[i];
				 row.RemoveAt(p);
            }
		}


		/** Суммирует строку, находящуюся p столбце со всеми остальными строками - метод используется для суммирования с 
		 * помощью collapseMultyType, когда неизвестно какая именно строка суммируется 
		 * @return массив строк и их новых числовых значений*/
		public Dictionary<string, List<string>> sumViaGrouping(int p, RsControlHelper3 c)
		{
			Dictionary<string, List<string>> d1 = new Dictionary<string, List<string>>();
			for (int i = 0; i < listRows.Count; i++)
			{
				List<string> lst2 = listRows[i];
				List<string> lst3 = new List<string>(lst2);
				// The grouping column p is removed from each row; rows with the same key are added
				// together element by element after getRounded.
				lst3.RemoveAt(p);

				string key = lst2[p];
				if (d1.ContainsKey(key))
				{
					List<string> lstv = d1[key];
					for (int j = 0; j < lst3.Count; j++)
					{
						double left = c.getRounded(lstv[j]);
						double right = c.getRounded(lst3[j]);
						lstv[j] = (left + right).ToString();
					}
				}
				else
				{
					// The first row stored for a key is the copy lst3, so adding into it later
					// does not change listRows.
					d1.Add(key, lst3);
				}
			}
			return d1;
		}



		internal static List<string> minusLists(List<string> lst1, List<string> lst2,RsControlHelper3 c)
		{
			List<string> ll = new List<string>();
			// lst2 must be at least as long as lst1.
			for(int i = 0; i < lst1.Count; i++)
            {
				double d1 = c.getRounded(lst1[i]);
				double d2 = c.getRounded(lst2[i]);
				ll.Add((d1 - d2).ToString());
            }

			return ll;
		}

		internal static bool compareLists(List<string> list_dif, List<string> lst2_left
			, bool is_set_dot)
		{
			//списки разной длины не равны
			if (list_dif.Count != lst2_left.Count) return false;

			for(int i = 0; i < list_dif.Count; i++)
            {
				var s1 = list_dif[i];
				var s2 = lst2_left[i];

				// Commas become dots on both sides before the exact string comparison, so "1,5"
				// matches "1.5".
				if (is_set_dot)
                {
					s1 = s1.Replace(",", ".");
					s2 = s2.Replace(",", ".");
				}

				if (s1 != s2) return false;

            }
			return true;
		}
	}

}
