/*
 * Loads format-version records from lifespan.xml into an in-memory list of MNSDocSchema objects
 * and answers lookups over that list. A record can be found by KND and version, by XSD name
 * ignoring case, or by reporting period. loadLifespan must run before any lookup. Until then the
 * list is empty, so lookups return null or an empty list. Each call to loadLifespan replaces the
 * list built by the previous call.
 */
using System.Xml;
using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using java.text;
using java.util;

namespace com.rennefen.mns.formatchecker
{
	/// <summary>
	/// Справочник версий форматов из XDesc/lifespan.xml:
	/// &lt;format knd="..." version="..." xsd="..." start="dd.MM.yyyy" finish="dd.MM.yyyy" periods="21,22,..."/&gt;.
	/// </summary>
	public class MNSFormatCache : java.lang.Object
	{
		/// <summary>
		/// Folder that holds lifespan.xml; the file name is appended on every load.
		/// </summary>
		protected internal string xDescFolder;

		protected internal List schemas = new ArrayList();

		public MNSFormatCache(string xDescFolder)
		{
			this.xDescFolder = xDescFolder;
		}

		public virtual void loadLifespan()
		{
			// If any record fails to parse, the exception leaves this new list holding only the
			// records read before it.
			schemas = new ArrayList();
			// Dates use the day.month.year pattern; a start date that does not fit it makes parse
			// throw and stops the load.
			SimpleDateFormat sdf = new SimpleDateFormat("dd.MM.yyyy");
			XmlDocument doc = new XmlDocument();
			doc.Load(System.IO.Path.Combine(xDescFolder, "lifespan.xml"));
			// GetElementsByTagName finds format elements at any depth below the root, in document
			// order.
			foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("format"))
			{
				string finish = e.GetAttribute("finish");
				// GetAttribute returns "" for a missing attribute, so a missing or empty finish
				// becomes null, which marks an open-ended version.
				MNSDocSchema schema = new MNSDocSchema(e.GetAttribute("knd"), e.GetAttribute("version"), e.GetAttribute("xsd"),
					sdf.parse(e.GetAttribute("start")), finish.Length == 0 ? null : sdf.parse(finish));
				// Period codes may be separated by commas, spaces or both, and empty pieces are
				// dropped: "21, 22,,31" gives 21, 22 and 31. With no codes the set stays empty and
				// isPeriodAllowed accepts any code.
				foreach (string code in e.GetAttribute("periods").Split(new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
					schema.getAllowedPeriods().add(code);
				schemas.add(schema);
			}
		}

		/// <summary>
		/// Returns the first record in file order whose KND and version both match exactly and
		/// case-sensitively.
		/// </summary>
		public virtual IMNSDocSchema getSchema(string knd, string version)
		{
			Iterator i = schemas.iterator();
			while (i.hasNext())
			{
				IMNSDocSchema s = (IMNSDocSchema)i.next();
				if (s.getKnd() == knd && s.getVersion() == version)
					return s;
			}
			return null;
		}

		/// <summary>
		/// Unlike getSchema, this comparison ignores case, so "NO_NDS.xsd" matches "no_nds.xsd".
		/// </summary>
		public virtual IMNSDocSchema getSchemaByXSD(string xsdSchemaName)
		{
			Iterator i = schemas.iterator();
			while (i.hasNext())
			{
				IMNSDocSchema s = (IMNSDocSchema)i.next();
				if (string.Equals(s.getXsdSchemaName(), xsdSchemaName, System.StringComparison.OrdinalIgnoreCase))
					return s;
			}
			return null;
		}

		/// <summary>
		/// Версии формата КНД, срок действия которых покрывает отчетный период start..end (по его окончанию).
		/// </summary>
		public virtual List findSuitableFormatVersionForPeriod(string knd, Date start, Date end, int corrNum)
		{
			// A version fits when its start is not after the period end and its finish, if any, is
			// not before it, so both bounds are inclusive. Only the period end is compared.
			// Example: start 01.01.2020, finish 31.12.2020 and period end 31.03.2021 is skipped.
			// Results keep file order.
			List result = new ArrayList();
			Iterator i = schemas.iterator();
			while (i.hasNext())
			{
				IMNSDocSchema s = (IMNSDocSchema)i.next();
				if (s.getKnd() != knd)
					continue;
				if (end.before(s.getStart()))
					continue;
				if (s.getFinish() != null && s.getFinish().before(end))
					continue;
				result.add(s);
			}
			return result;
		}
	}
}
