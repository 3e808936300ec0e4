/*
 * Holds one row of organisation details (name, INN, KPP, OGRN and so on) that ItemGeneric reads
 * from and writes to XML by reflection. It adds validity checks for INN, OKPO and tax code that a
 * view can bind to. getListFromNode turns each XML row node into one item in an observable
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using CommonLib;
using CommonLib.util;

namespace WpfFormsLib.classes.nabivalka.abn
{
	public class ObosobItem : ItemGeneric, INotifyPropertyChanged
	{
		/// <summary>
		/// The order of these names is the order of the "a" elements in the XML: for example, the
		/// third element fills Kpp.
		/// </summary>
		List<string> names1 = new List<string>("Name,Inn,Kpp,Ogrn,PfrNomerOP,TaxCode,Okpo".Split(','));

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}


		public ObosobItem() : base()
		{
		}
		public ObosobItem(XmlNode n) : base(n)
		{
		}
		/// <summary>
		/// Builds one item per node, keeping the node order.
		/// </summary>
		public static ObservableCollection<ObosobItem> getListFromNode(XmlNodeList listObosob)
		{
			var aa = new ObservableCollection<ObosobItem>();
			foreach (XmlNode n in listObosob)
			{
				ObosobItem oi = new ObosobItem(n);
				aa.Add(oi);
			}
			return aa;
		}
		protected override List<string> getNames()
		{
			return names1;
		}

		public string Name { get; set; }

		/// <summary>
		/// An empty INN counts as valid; otherwise CommonUtils.checkINN returns null for a valid
		/// value.
		/// </summary>
		public bool IsGoodInn
		{ 
			get { 
				if (string.IsNullOrWhiteSpace(Inn)) return true;
				string s= CommonUtils.checkINN(Inn);
				return s == null;
			}
		}

		public bool IsGoodOkpo
		{
			get
			{
				if (string.IsNullOrWhiteSpace(Okpo)) return true;
				string s = CommonUtils.checkOKPO(Okpo);
				return s == null;
			}
		}

		/// <summary>
		/// Empty is valid; otherwise the code must be exactly four digits, so "7701" passes while
		/// "770" or "77A1" fails.
		/// </summary>
		public bool IsGoodTaxcode
		{
			get
			{
				if (string.IsNullOrWhiteSpace(TaxCode)) return true;
				bool ss = TaxCode.Length == 4 && TextUtils.IsDigitString(TaxCode);
				return ss;
			}
		}




		private string inn;
		/// <summary>
		/// Only Inn, TaxCode and Okpo raise PropertyChanged, which lets bound views re-read the
		/// matching validity flag; the other properties are plain auto-properties.
		/// </summary>
		public string Inn
		{
			get { return inn; }
			set { inn = value; OnPropertyChanged("Inn"); }
		}
		public string Kpp { get; set; }
		public string Ogrn { get; set; }
		public string PfrNomerOP { get; set; }
		private string taxcode;
		public string TaxCode
		{
			get { return taxcode; }
			set { taxcode = value; OnPropertyChanged("TaxCode"); }
		}
		private string okpo;
		public string Okpo
		{
			get { return okpo; }
			set { okpo = value; OnPropertyChanged("Okpo"); }
		}


		/// <summary>
		/// Sets every public writable string property to "1", "2", … in reflection order; other
		/// properties, such as the bool ones, are skipped.
		/// </summary>
		public void fillTest()
		{
			var props = GetType().GetProperties();
			int i = 1;
			foreach (var p in props)
			{
				if (!p.CanWrite || p.PropertyType != typeof(string)) continue;
				p.SetValue(this, i.ToString(), null);
				i++;
			}
		}

		/// <summary>
		/// True when at least one of the three checks fails.
		/// </summary>
		public bool IsHasRed { 
			get {
				bool b = IsGoodInn && IsGoodOkpo && IsGoodTaxcode;
				return !b;
			} 
		}


	}



}
