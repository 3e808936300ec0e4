/*
 * Holds the fields that parsed power-of-attorney documents share: number, notary number, dates,
 * rights text, and lists of grantors and representatives. Each grantor or representative is an
 * organization record or a person record, and its constructor fixes its type tag. Subclasses fill
 * these fields from XML in their own constructors and use parseDate for the date strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MelveLin.util;
using Courier.NET.GUI;

namespace CourierNETLib.MCHD {

	public abstract class AMCHDDocument {
		/// <summary>
		/// A fixed culture keeps ParseExact from depending on the machine's regional settings.
		/// </summary>
		protected static CultureInfo nfi = new CultureInfo("en-US");
		public string MCHDNumber { get; set; }
		public string NotaryDoverNumber { get; set; }
		public List<string> Rights { get; set; } = new List<string>();
		public enum SvedOrgOrPersonTypes { UL, FL }
		public bool IsPeredoverie { get; set; }
		public abstract class ASvedOrgOrPerson {
			public SvedOrgOrPersonTypes SvedType { get; set; }
			public string Name { get; set; } = "";
			public string INN { get; set; } = "";
			public string KPP { get; set; } = "";
			public string OGRN { get; set; } = "";
			public string SNILS { get; set; } = "";
		}

		public class SvedOrg : ASvedOrgOrPerson {
			/// <summary>
			/// Starts as an empty person record, so it holds a value even when no person is parsed
			/// for the organization.
			/// </summary>
			public SvedFL DovPerson { get; set; } = new SvedFL();

			public SvedOrg() {
				SvedType = SvedOrgOrPersonTypes.UL;
			}

		}

		public class SvedFL : ASvedOrgOrPerson {
			public SvedFL() {
				SvedType = SvedOrgOrPersonTypes.FL;
			}
		}

		public List<ASvedOrgOrPerson> Doveritels { get; set; } = new List<ASvedOrgOrPerson>();

		public List<ASvedOrgOrPerson> Predstavitels { get; set; } = new List<ASvedOrgOrPerson>();
		
		public DateTime? StartDate { get; set; }
		public DateTime? EndDate { get; set; }
		public DateTime? IssueDate { get; set; }
		
		/// <summary>
		/// Null or empty input gives null. Any other text must match yyyy-MM-dd exactly: a
		/// dash-separated year-month-day string parses, while a dotted day-first string throws
		/// FormatException.
		/// </summary>
		public static DateTime? parseDate(string dateStr) {
			if(String.IsNullOrEmpty(dateStr))
				return null;
			else
				return DateTime.ParseExact(dateStr, "yyyy-MM-dd", nfi);
		}
	}
}
