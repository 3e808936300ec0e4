using System;
using System.Collections.Generic;
using System.Linq;

namespace WpfFormsLib.classes.editor
{
	/** Матрица в узле, то есть перегруженные старые функции, которые нужны до сих пор
	 * @see Matr */
	public class Matr1:Matr
	{
		private List<LogicalElem> condiList = null;
		private string condiPredics = null;
		private string condiOrig;

		public Matr1(RsControlHelper rs1) : base( rs1)
		{
        }

		/** перегруженная с принудительным сохранением специалльных значений для правил*/
		protected override void setZeroesToNulls()
		{

		}

		/** сравнение без NULL-ов
		 * @param isCondi до 2018 года это условие, а с 2018 - результат проверки условия */
		private List<bool> compare2(Matr m2, byte pre1, bool isCondi,bool ruleHasCondition, Func<double, double, bool> compareStrings)
		{
			List<string> m1_list, m2_list;
			if (Dimension == Dimensions.Dim1Hor)
			{
				m1_list = this.getHorValues(0);
				m2_list = m2.getHorValues(0);
			}
			else
			{
				m1_list = this.getVerticalValues(0);
				m2_list = m2.getVerticalValues(0);
			}

			int cnt;
			// The longer of the two lists sets the loop length; a missing position on the shorter
			// side is read by getValByIndex.
			if (m1_list.Count > m2_list.Count) cnt = m1_list.Count;
			else if (m2_list.Count > m1_list.Count) cnt = m2_list.Count;
			else cnt = m1_list.Count;

			List<bool> lst_bool = new List<bool>();

			for (int index1 = 0; index1 < cnt; index1++)
			{
				//если список условий пустой или элемент удовлетворяет условию
				if (condiList != null)
				{
					// Positions rejected by the switching condition add no entry, so the result
					// list can be shorter than cnt.
					if (!isGoodCondition(index1, cnt)) continue;
				}

				string s1 = this.getValByIndex(m1_list, index1);
				string s2 = getValByIndex(m2_list, index1);

				if (isCondi)
				{

				}
				else
				{
					// An empty cell becomes "0" so it can be compared, unless the other side is a
					// constant and the rule has no condition.
					bool is_zero_1 = false, is_zero_2 = false;
					if (s1 == "")
						if (!m2.IsConstant | ruleHasCondition) //если у правила нет условия, и при этом текущая матрица - константа, то ничего не делаем, не заменяем на 0;
						{
							s1 = "0";
							is_zero_1 = true;
						}
					if (s2 == "")
						if (!this.IsConstant | ruleHasCondition) //если у правила нет условия, и при этом сравниваемя матрица - константа, то ничего не делаем, не заменяем на 0;
						{
							s2 = "0";
							is_zero_2 = true;
						}

					// When both cells were empty and both were filled with "0", they go back to
					// empty, so the pair is not compared as 0 against 0.
					if (is_zero_1 & is_zero_2) //если обе ячейки пустые, то оставляем их пустыми
					{
						s1 = ""; s2 = "";
					}
				}

				bool m1_is_null = string.IsNullOrWhiteSpace(s1);
				bool m2_is_null = string.IsNullOrWhiteSpace(s2);

				// A blank side adds true to an ordinary comparison and false to a condition check.
				if (m1_is_null | m2_is_null) //тут возвращаем истину, если условие выполняется - только в процедурах проверки условий
				{
					lst_bool.Add(!isCondi); continue;
				}

				double? d1 = getDoubleWithPrecision(s1, pre1);
				double? d2 = getDoubleWithPrecision(s2, pre1);



				// A value that does not parse as a number on either side makes the position false.
				if (!d1.HasValue && d2.HasValue || !d2.HasValue && d1.HasValue)
				{ //if some col1 is null, the rule is not satisfied
					lst_bool.Add(false);
				}
				else if (!d1.HasValue || !d2.HasValue)
				{
					lst_bool.Add(false);
				}
				else
				{
					bool b3 = compareStrings(d1.Value, d2.Value);
					if (!b3)
					{
						lst_bool.Add(false);
					}
					else lst_bool.Add(true);
				}
			} //loop per cols

			return lst_bool;
		}



		/** index1 - это счётчик текущего условия */
		private bool isGoodCondition(int index11, int max)
		{
			// With no condition set, every position takes part.
			if (condiList == null) return true; //проверять нечего - считаем, что все элементы в порядке

			if (condiList.Count == 0) throw new Exception("Нет данных в списках, полученных в результате проверки условия!");
			// A single result with one element applies that one value to every position.
			if (condiList.Count == 1 && condiList[0].Count == 1) return condiList[0].getBoolByIndex(0);

			// A single result whose length differs from the compared length is reduced to its
			// total result and used for every position.
			if (condiList.Count == 1 && condiList[0].Count != max)
			{
				LogicalElem elem2 = condiList[0];
				bool result_one = elem2.getTotalResult();
				return result_one;
			}

			// Otherwise the results at this position are joined using condiPredics and condiOrig.
			List<bool> lst = new List<bool>();
			foreach (LogicalElem elem1 in condiList)
			{
				bool b1 = elem1.getBoolByIndex(index11);
				lst.Add(b1);
			}
			bool b = RsControlHelper.getBoolChain(lst, condiPredics, condiOrig);
			return b;
		}

		/**
		 * @param isCondi - это результат проверки условия!*/
		public List<bool> compareExt(string sgn, Matr1 m2, byte pre, double fault1, bool isCondi, bool hasCondi)
		{
			// The dimensions are checked before any values are compared.
			this.checkDimensions(m2);

			List<bool> lst = compare2(m2, pre, isCondi, hasCondi,
			(d1, d2) =>
			{

				//https://msdn.microsoft.com/en-us/library/53k8ybth(v=vs.100).aspx
				bool b3 = procFault(d1, d2, fault1, (da, db) =>
				{
					// sgn must be one of >, >=, <, <=, = or <>; any other sign throws when the
					// first pair of numbers is compared.
					if (sgn == ">") return da > db;
					else if (sgn == ">=") return da >= db;
					else if (sgn == "<") return da < db;
					else if (sgn == "<=") return da <= db;
					else if (sgn == "=") return da == db;
					else if (sgn == "<>") return da != db;
					else throw new NotImplementedException("не реализована операция " + sgn);
				});
				return b3;
			});
			return lst;
		}



		/** устанавливает влияние на проверку матриц по условию переключения; 
		 * condiList - список булевских списков с результатами проверок
		 * condiPredics - спредикаты условия переключения формата: 1:1,2:В,3:1,4:И,5:1 - установка коннекторов между списками
		 * если вдруг отсутствует предикат между каким-то списком и следующим за ним, то предикат задаётся случайно */
		public void setCondyValues(List<LogicalElem> condiList1, string condiPredics1, string cond)
		{
			this.condiList = condiList1;
			this.condiPredics = condiPredics1; condiOrig = cond;
		}

		/** проверка матрицы на то, что задано только только NULL-овое значение 
		 * @see Matr */
		public override bool isAllNull()
		{
			return false;
		}


		/** особо сложный алгоритм по получению десятичных дробей, знаковых дробей и пр.За основу берется эта матрица, а не другая! */
		protected override Matr processNonScalar(Matr m /*это вторая матрица*/, Func<double, double, double> getTird)
		{
            // The result has the runtime type of this matrix and starts from its rows.
            var rez = (Matr)Activator.CreateInstance(this.GetType());
			rez.MatrInit(this.listRows, "");

			string[] sarr = m.getSarr();
			rez.setSarr(sarr);

			processArray((s, r, c, i, max) =>
			{
				// i == -1 means no condition index, so the condition filter is skipped.
				if (i != -1)
				{
					if (!isGoodCondition(i, max)) return;
				}

				double? d1 = getDoubleOrNull(s);
				string s2 = m.getOneValue(r, c);
				double? d2 = getDoubleOrNull(s2);
				// Missing or non-numeric values count as 0, so the return below never fires.
				if (!d1.HasValue) d1 = 0;
				if (!d2.HasValue) d2 = 0;

				if (!d1.HasValue || !d2.HasValue) return;

				double d3 = getTird(d1.Value, d2.Value);
				string s3 = "";
				// A NaN result is written as an empty string.
				if (!double.IsNaN(d3))
				{
					s3 = d3.ToString();
				}
				else
				{//вставляется пустая строка - так задумано	
				}

				rez.setValue(r, c, s3);

			});

			return rez;
		} //


		/** распространяет значение с текущей матрицы на другую - чужую 
		 * @param этот параметр служит измерением */
		public void expand(Matr1 m2)
		{
			// The scalar value of this matrix is copied out to the shape of m2.
			var nl = this.ScalarValue;

			//если полей мало, добавляем поля
			if (m2.Dimension == Dimensions.Dim1Hor)
				for (int c = 0; c < m2.CountCols - 1; c++)
				{
					listRows[0].Add(nl);
				}

			if (m2.Dimension == Dimensions.Dim1Vert)
				for (int r = 0; r < m2.CountRows - 1; r++)
				{
					List<string> lst1 = new List<string>();
					lst1.Add(nl);
					listRows.Add(lst1);
				}

			if (m2.Dimension == Dimensions.Dim2)
				for (int r = 0; r < m2.CountRows; r++)
				{
					List<string> lst1 = new List<string>();
					int k = 0;
					// In row 0 one cell already exists, so one fewer value is appended there than
					// in the other rows.
					if (r == 0) k = 1; //так как одно поле в первом ряду уже заполено, то есть создаётся листРоу[0]
					for (int c = 0; c < m2.CountCols - k; c++)
					{
						lst1.Add(nl);
					}

					if (r == 0)
					{
						listRows[0].AddRange(lst1);
					}
					else listRows.Add(lst1);
				}
		}


		public void setTestValues()
		{
			listRows = new List<List<string>>();
			listRows.Add(new List<string> { "1", "2" });
			listRows.Add(new List<string> { "11", "22" });
			listRows.Add(new List<string> { "111", "222" });
		}


		/** условно считается "пустой", равной NULL, если и только если размерность является скалярной, и значение равно NULL*/
		public bool ScalarAndEmpty1
		{
			get
			{
				bool b1 = (this.Dimension == Dimensions.Scalar);
				string s1 = this.ScalarValue;
				// This is the literal text "NULL", not a null reference or an empty string.
				return b1 && s1 == "NULL";
			}
		}
	}
}
