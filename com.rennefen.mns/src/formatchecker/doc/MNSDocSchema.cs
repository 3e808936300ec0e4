using com.rennefen.mns.formatchecker.intf;
using java.util;

namespace com.rennefen.mns.formatchecker.doc
{
	/// <summary>
	/// Запись lifespan.xml: версия формата документа КНД и ее срок действия.
	/// </summary>
	public class MNSDocSchema : java.lang.Object, IMNSDocSchema
	{
		protected internal string knd;
		protected internal string version;
		protected internal string xsdSchemaName;
		protected internal Date start;
		protected internal Date finish;
		protected internal Set allowedPeriods = new HashSet();

		public MNSDocSchema(string knd, string version, string xsdSchemaName, Date start, Date finish)
		{
			this.knd = knd;
			this.version = version;
			this.xsdSchemaName = xsdSchemaName;
			this.start = start;
			this.finish = finish;
		}

		public virtual string getKnd() { return knd; }

		public virtual string getVersion() { return version; }

		public virtual string getXsdSchemaName() { return xsdSchemaName; }

		public virtual Date getStart() { return start; }

		/// <summary>
		/// null - формат действует бессрочно.
		/// </summary>
		public virtual Date getFinish() { return finish; }

		public virtual Set getAllowedPeriods() { return allowedPeriods; }

		/// <summary>
		/// Без перечня кодов периода допустим любой код.
		/// </summary>
		public virtual bool isPeriodAllowed(string periodCode)
		{
			return allowedPeriods.size() == 0 || allowedPeriods.contains(periodCode);
		}
	}
}
