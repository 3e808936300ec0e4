using System;
using System.IO;
using System.Xml;

namespace WpfFormsLib.classes.editor
{
	/** class RsItem, containing the date, the name of RS document and the date of the documen 
	 * @see AppEditor.columnSettings*/
	public class RsItem
	{

		public XmlNode item;

		public RsItem(XmlNode item1)
		{
			item = item1;
			var att = item.Attributes;
			// The item must have a date attribute; if it is missing, the constructor throws.
			date = att["date"].Value;			
		}

		/** the date property of the RS item */
		public string date{ get; set; }

		/** свойство поля fn которое - это названия файла без окружения */
		public string fn { get; set; } = "";

		/** the size of the RS item file */
		public long size = -1;
		public override string ToString()
		{
			return date;
		}

		public string Okud
		{
			get
			{
				return item.Attributes["okud"].Value;
			}
		}

		public string Code
		{
			get
			{
				return item.Attributes["code"].Value;
			}
		}

		private void calcFile(string cuFolder)
		{
			var filename = item.Attributes["filename"].Value;
			// cuFolder must end with a separator, since the path is joined by plain concatenation.
			var fn1 = cuFolder + @"doc\rs\" + filename + ".cu";
			if (!File.Exists(fn1))
			{
				fn = "not found " + filename;
				return;
			}
			FileInfo fi = new FileInfo(fn1);
			fn = filename;
			size = fi.Length;


		}

		/** вычисляет модерновость РС
		 * @param cuFolder - каталог, относительно которого идёт вычисление fn и size*/
		public bool isModern(string cuFolder, out string reason)
		{
			var att1 = this.item.Attributes["active"];
			// A missing active attribute counts as inactive.
			if (att1 == null || att1.Value.ToLower() == "false")
			{
				reason = "неактивна";
				return false;
			}

			var attr2 = this.item.Attributes["p2"];
			if(attr2 != null)
            {
				//формат ДД.ММ.ГГГГ
				string s1 = attr2.Value.Substring(attr2.Value.Length - 4);
				int i1 = int.Parse(s1);
				if(i1 < DateTime.Now.Year-1)
                {
					reason = string.Format("закончилась до начала предыдущего года (до начала {0})", DateTime.Now.Year - 1);
					return false;
                }
            }

			var list1 = this.item.SelectNodes("years/year");
			// With no year list, an active entry counts as modern.
			if (list1.Count == 0)
			{
				calcFile(cuFolder);
				reason = null;
				return true;
			}
			var yearCur = DateTime.Now.Year.ToString();
			var yearLast = (DateTime.Now.Year - 1).ToString();
			foreach (XmlNode y in list1)
			{
				// The entry counts only if the current or the previous calendar year appears in
				// the list.
				if (y.InnerText == yearCur || y.InnerText == yearLast)
				{
					calcFile(cuFolder);
					reason = null;
					return true;
				}
			}
			reason = string.Format("текущего и предыдущего ({0} и {1}) года нет в списке годов",DateTime.Now.Year, DateTime.Now.Year - 1);
			return false;
		}
	}
}
