/*
 * A HashMap whose string keys are turned to upper case with invariant culture by the key override.
 * As a result "ВерсФорм" and "ВЕРСФОРМ" reach the same entry. Keys that are not strings go to the
 * base behaviour unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace com.rennefen.mns.formatchecker.util
{
	/// <summary>
	/// HashMap, строковые ключи которого сравниваются без учета регистра.
	/// </summary>
	[Serializable]
	public class CaseInsensitiveHashMap : java.util.HashMap
	{
		public CaseInsensitiveHashMap()
		{
		}

		protected CaseInsensitiveHashMap(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		protected override object key(object k)
		{
			string s = k as string;
			return s != null ? s.ToUpperInvariant() : base.key(k);
		}
	}
}
