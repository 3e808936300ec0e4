/*
 * Loads signing rights from SignRight elements of an XML file. Each right has an integer bit flag,
 * a description, a short designation, a default-on setting and the abonent types it suits. The set
 * keeps rights in file order and by flag. It turns a bitmask into comma-separated short
 * designations and finds a right by its description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using MelveLin.util;

namespace Courier.NET.engine {
	/// <summary>
	/// Право на подписание документа.
	/// </summary>
	public class CourierSignRight {
		private CourierSignRights courierSignRights;
		public CourierSignRights CourierSignRights {
			get {
				return courierSignRights;
			}
		}

		private int flag; // флаг права
		public int Flag {
			get {
				return flag;
			}
		}

		private bool isSetByDefault = true; // устанавливается ли право по умолчанию для пользователя
		public bool IsSetByDefault {
			get {
				return isSetByDefault;
			}
		}

		private string description;
		public string Description {
			get {
				return description;
			}
		}

		private string shortDesc; // сокращенное обозначение
		public string ShortDesc {
			get {
				return shortDesc;
			}
		}

		private List<string> suitableAbnTypes = new List<string>(); // типы абонентов, для которых данное право подходит, пусто-любой
		public List<string> SuitableAbnTypes {
			get {
				return suitableAbnTypes;
			}
		}

		public CourierSignRight(CourierSignRights courierSignRights) {
			this.courierSignRights = courierSignRights;
		}

		/// <summary>
		/// Flag, Desc and ShortDesc are required; a missing one or a non-numeric Flag throws.
		/// </summary>
		public void loadFromXML(XmlNode node) {
			flag = int.Parse(node.Attributes["Flag"].Value);
			description = node.Attributes["Desc"].Value;
			shortDesc = node.Attributes["ShortDesc"].Value;
			String pathType = XmlUtil.getAttrValue(node, "AbnTypes");
			// Any value other than "true", ignoring case, turns the default off.
			isSetByDefault = XmlUtil.getAttrValue(node, "IsSetByDefault", "true")
				.Equals("true", StringComparison.OrdinalIgnoreCase);
			// The split does not trim, so "A, B" yields "A" and " B", which then match only
			// exactly.
			suitableAbnTypes = new List<string>(pathType.Split(",".ToCharArray()));
			//если строка выше была пустой - первый элемент будет пустой строкой, поэтому очищаем список
			if ((suitableAbnTypes.Count == 1) && (suitableAbnTypes[0].Length == 0)) { 
			   suitableAbnTypes.Clear();
			}
		}

		/// <summary>
		/// An empty list suits every abonent type; otherwise the match is exact and case-sensitive.
		/// </summary>
		public bool isSuitableForAbnType(string abnType) {
			if (suitableAbnTypes.Count == 0) return true;
			return suitableAbnTypes.Contains(abnType);
		}
	}

	/// <summary>
	/// Набор прав на подписание.
	/// </summary>
	public class CourierSignRights {
		protected CourierEngine engine;

		public CourierEngine Engine {
			get {
				return engine;
			}
		}
		protected Dictionary<int, CourierSignRight> rightsMap = new Dictionary<int, CourierSignRight>();

		protected List<CourierSignRight> rights = new List<CourierSignRight>();

		public List<CourierSignRight> SignRights {
			get {
				return rights;
			}
		}

		public CourierSignRights(CourierEngine engine) {
			this.engine = engine;
		}

		public void loadFromXML(String filename) {
			XmlDocument doc = new XmlDocument();
			doc.Load(filename);

			XmlNodeList list = doc.GetElementsByTagName("SignRight");
			for (int i = 0; i < list.Count; i++) {
				XmlNode node = list[i];
				CourierSignRight right = new CourierSignRight(this);
				// The right goes into the list before the map, so a duplicate Flag leaves it in
				// the list when Add throws.
				right.loadFromXML(node);
				rights.Add(right);
				rightsMap.Add(right.Flag, right);
			}
		}

		/// <summary>
		/// An unknown flag throws KeyNotFoundException.
		/// </summary>
		public CourierSignRight getRightForFlag(int flag) {
			return rightsMap[flag];
		}

		/// <summary>
		/// Walks the engine's rights in file order and takes each right whose bits are all set; for
		/// flags 1 "A", 2 "B" and 4 "C", mask 5 gives "A, C". Zero returns early, since a right
		/// with flag 0 would match every mask.
		/// </summary>
		public string getSignRightsString(int signRights) {
			if (signRights == 0) return string.Empty;
			StringBuilder sb = new StringBuilder();
			foreach (CourierSignRight right in Engine.SignRights.SignRights) {
				if ((signRights & right.Flag) == right.Flag) {
					sb.Append(right.ShortDesc);
					sb.Append(", ");
				}
			}
			// This strips the trailing ", " left after the last designation.
			if (sb.Length > 2) {
				sb.Remove(sb.Length - 2, 2);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Matches Description, not ShortDesc, ignoring case in the current culture, and returns
		/// null if none matches.
		/// </summary>
		public CourierSignRight getRightForString(string code) {
			foreach (CourierSignRight r in rightsMap.Values) {
				if (r.Description.Equals(code, StringComparison.CurrentCultureIgnoreCase)) {
					return r;
				}
			}	
			return null;
		}
	}
}
