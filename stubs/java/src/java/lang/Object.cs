// Stand-in for java.lang.Object of the Java runtime (IKVM is not served): the base class the converted code derives from.
namespace java.lang
{
	public class Object
	{
		public virtual string toString()
		{
			return GetType().FullName;
		}

		public override string ToString()
		{
			return toString();
		}

		public static string instancehelper_toString(object obj)
		{
			var jo = obj as Object;
			return jo != null ? jo.toString() : global::System.Convert.ToString(obj, global::System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
