/*
 * Runs mask checkers over the cases in an XML file and compares each verdict with the expected
 * outcome. Every mismatch is printed to standard output, and the total count of failed cases is
 * printed at the end. Masks the code does not know are reported to standard error and also counted
 * as failures.
 */
using System.Xml;
using com.rennefen.mns.formatchecker.mask;

namespace com.rennefen.mns.formatchecker.test
{
	/// <summary>
	/// Прогон проверок масок по файлу testmask*.xml:
	/// &lt;test mask="INNUL|INNFL|KPP|OGRN|OGRNIP|DATE" value="..." correct="true|false"/&gt;; итог выводится в System.out.
	/// </summary>
	public class MaskCheckerTestCases : java.lang.Object
	{
		protected internal string fileName;
		protected internal MNSFormatCache mnsFormatCache;

		public MaskCheckerTestCases(string fileName, MNSFormatCache mnsFormatCache)
		{
			this.fileName = fileName;
			this.mnsFormatCache = mnsFormatCache;
		}

		/// <summary>
		/// INNUL and INNFL differ only in length, and both verify check digits. An unknown mask
		/// returns null.
		/// </summary>
		protected internal virtual MaskChecker getChecker(string mask)
		{
			switch (mask)
			{
				case "INNUL": return new INNChecker(10, true);
				case "INNFL": return new INNChecker(12, true);
				case "KPP": return new KPPChecker();
				case "OGRN": return new OGRNChecker();
				case "OGRNIP": return new OGRNIPChecker();
				case "DATE": return new DateMaskChecker("dd.MM.yyyy");
			}
			return null;
		}

		public virtual void test()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			int failed = 0;
			foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("test"))
			{
				MaskChecker checker = getChecker(e.GetAttribute("mask"));
				if (checker == null)
				{
					java.lang.System.err.println("Неизвестная маска " + e.GetAttribute("mask"));
					failed++;
					continue;
				}
				string msg = checker.checkValue(e.GetAttribute("value"));
				// Any value other than exactly "false", including a missing attribute, means the
				// case expects the value to be accepted.
				bool correct = e.GetAttribute("correct") != "false";
				// Counts a mismatch either way: a valid value that was rejected, or an invalid
				// value that was accepted.
				if ((msg == null) != correct)
				{
					java.lang.System.@out.println("ОШИБКА ТЕСТА: маска " + e.GetAttribute("mask") + ", значение [" + e.GetAttribute("value") + "]: " + (msg ?? "принято"));
					failed++;
				}
			}
			java.lang.System.@out.println("Тестов с ошибкой: " + failed);
		}
	}
}
