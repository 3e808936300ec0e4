using java.util;

namespace com.rennefen.mns.formatchecker.intf
{
	/// <summary>
	/// Версия формата документа по lifespan.xml: КНД, версия, XSD-схема, срок действия и допустимые коды периода.
	/// </summary>
	public interface IMNSDocSchema
	{
		string getKnd();

		string getVersion();

		string getXsdSchemaName();

		Date getStart();

		Date getFinish();

		bool isPeriodAllowed(string periodCode);

		Set getAllowedPeriods();
	}
}
