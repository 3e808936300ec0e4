// Stand-in for java.lang.Object of the Java runtime (IKVM is not served): the base class the converted code derives from.
namespace java.lang
{
	public class Object
	{
		public virtual string toString()
		{
			return ToString();
		}

		public override string ToString()
		{
			return GetType().FullName;
		}

		public static string instancehelper_toString(object obj)
		{
			var jo = obj as Object;
			return jo != null ? jo.toString() : obj.ToString();
		}
	}
}
