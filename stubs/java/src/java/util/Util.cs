// Stand-in for java.util of the Java runtime (IKVM is not served): collections over the .NET generic
// collections, Date/Calendar over DateTime, Locale.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace java.util
{
	public interface Iterator
	{
		bool hasNext();
		object next();
	}

	public interface Collection : IEnumerable<object>
	{
		int size();
		bool add(object o);
		bool addAll(Collection c);
		bool contains(object o);
		Iterator iterator();
	}

	public interface List : Collection
	{
		object get(int index);
		object remove(int index);
	}

	public interface Set : Collection
	{
	}

	public interface Map
	{
		object get(object key);
		object put(object key, object value);
		void putAll(Map m);
		object remove(object key);
		bool containsKey(object key);
		Set keySet();
		int size();
	}

	internal sealed class ListIterator : java.lang.Object, Iterator
	{
		private readonly IEnumerator<object> e;
		private bool hasNextValue;

		public ListIterator(IEnumerable<object> items)
		{
			e = items.GetEnumerator();
			hasNextValue = e.MoveNext();
		}

		public bool hasNext() { return hasNextValue; }

		public object next()
		{
			// Throws InvalidOperationException when exhausted, unlike Java, which throws
			// NoSuchElementException.
			if (!hasNextValue)
				throw new InvalidOperationException("NoSuchElement");
			object o = e.Current;
			hasNextValue = e.MoveNext();
			return o;
		}
	}

	[Serializable]
	public class ArrayList : java.lang.Object, List
	{
		private readonly List<object> items;

		public ArrayList() { items = new List<object>(); }
		public ArrayList(int capacity) { items = new List<object>(capacity); }
		public ArrayList(Collection c) : this() { addAll(c); }

		public virtual int size() { return items.Count; }
		public virtual bool add(object o) { items.Add(o); return true; }
		public virtual bool addAll(Collection c) { foreach (object o in c) items.Add(o); return true; }
		public virtual bool contains(object o) { return items.Contains(o); }
		public virtual object get(int index) { return items[index]; }
		public virtual object remove(int index) { object o = items[index]; items.RemoveAt(index); return o; }
		/// <summary>
		/// Iterates a copy taken now, so changes to the list during iteration go unseen, unlike
		/// Java's fail-fast iterator, which throws ConcurrentModificationException.
		/// </summary>
		public virtual Iterator iterator() { return new ListIterator(new List<object>(items)); }
		public IEnumerator<object> GetEnumerator() { return items.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
		public override string toString() { return "[" + string.Join(", ", items.ConvertAll(java.lang.Object.instancehelper_toString)) + "]"; }
	}

	[Serializable]
	public class HashSet : java.lang.Object, Set
	{
		private readonly HashSet<object> items = new HashSet<object>();

		public virtual int size() { return items.Count; }
		public virtual bool add(object o) { return items.Add(o); }
		public virtual bool addAll(Collection c) { bool r = false; foreach (object o in c) r |= items.Add(o); return r; }
		/// <summary>
		/// A null element counts as absent even after add(null), unlike Java's HashSet, which holds
		/// and finds null.
		/// </summary>
		public virtual bool contains(object o) { return o != null && items.Contains(o); }
		public virtual Iterator iterator() { return new ListIterator(new List<object>(items)); }
		public IEnumerator<object> GetEnumerator() { return items.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
	}

	/// <summary>
	/// java.util.HashMap over a Dictionary; null keys are allowed as in Java.
	/// </summary>
	[Serializable]
	public class HashMap : java.lang.Object, Map, ISerializable
	{
		private static readonly object NullKey = new object();
		private readonly Dictionary<object, object> items = new Dictionary<object, object>();

		public HashMap() { }

		protected HashMap(SerializationInfo info, StreamingContext context)
		{
			var keys = (object[])info.GetValue("keys", typeof(object[]));
			var values = (object[])info.GetValue("values", typeof(object[]));
			for (int i = 0; i < keys.Length; i++)
				put(keys[i], values[i]);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			var keys = new List<object>();
			var values = new List<object>();
			foreach (var kv in items)
			{
				keys.Add(kv.Key == NullKey ? null : kv.Key);
				values.Add(kv.Value);
			}
			info.AddValue("keys", keys.ToArray());
			info.AddValue("values", values.ToArray());
		}

		protected virtual object key(object k) { return k ?? NullKey; }

		public virtual object get(object k) { object v; return items.TryGetValue(key(k), out v) ? v : null; }
		public virtual object put(object k, object value) { object old = get(k); items[key(k)] = value; return old; }
		public virtual void putAll(Map m) { foreach (object k in m.keySet()) put(k, m.get(k)); }
		public virtual object remove(object k) { object old = get(k); items.Remove(key(k)); return old; }
		public virtual bool containsKey(object k) { return items.ContainsKey(key(k)); }
		public virtual int size() { return items.Count; }

		public virtual Set keySet()
		{
			// Builds a separate set, so changes to it don't reach the map, unlike Java, whose
			// keySet is a view backed by the map.
			var s = new HashSet();
			foreach (object k in items.Keys)
				s.add(k == NullKey ? null : k);
			return s;
		}
	}

	public sealed class Locale : java.lang.Object
	{
		public static readonly Locale ENGLISH = new Locale(System.Globalization.CultureInfo.GetCultureInfo("en"));

		internal readonly System.Globalization.CultureInfo culture;

		private Locale(System.Globalization.CultureInfo culture) { this.culture = culture; }
	}

	/// <summary>
	/// java.util.Date: milliseconds since 1970-01-01 UTC.
	/// </summary>
	public class Date : java.lang.Object
	{
		internal static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private long time;

		public Date() : this(java.lang.System.currentTimeMillis()) { }
		public Date(long time) { this.time = time; }

		internal Date(DateTime local) : this((long)(local.ToUniversalTime() - Epoch).TotalMilliseconds) { }

		internal DateTime toLocal() { return Epoch.AddMilliseconds(time).ToLocalTime(); }

		public virtual long getTime() { return time; }
		public virtual bool before(Date d) { return time < d.time; }
		public override bool Equals(object obj) { var d = obj as Date; return d != null && d.time == time; }
		public override int GetHashCode() { return time.GetHashCode(); }
		/// <summary>
		/// Leaves out the time zone, unlike Java, which prints it between the time and the year
		/// (EEE MMM dd HH:mm:ss zzz yyyy).
		/// </summary>
		public override string toString() { return toLocal().ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture); }
	}

	public abstract class Calendar : java.lang.Object
	{
		public const int YEAR = 1;
		public const int MONTH = 2;
		public const int DATE = 5;
		public const int DAY_OF_MONTH = 5;

		protected DateTime value = DateTime.Now;

		public virtual int get(int field)
		{
			switch (field)
			{
				case YEAR: return value.Year;
				case MONTH: return value.Month - 1;
				case DAY_OF_MONTH: return value.Day;
			}
			// Only YEAR, MONTH and DAY_OF_MONTH work; any other field throws, unlike Java, which
			// also reads fields such as HOUR_OF_DAY.
			throw new ArgumentException("field " + field);
		}

		public virtual void add(int field, int amount)
		{
			switch (field)
			{
				case YEAR: value = value.AddYears(amount); return;
				case MONTH: value = value.AddMonths(amount); return;
				case DAY_OF_MONTH: value = value.AddDays(amount); return;
			}
			throw new ArgumentException("field " + field);
		}


		public virtual Date getTime() { return new Date(value); }
		public virtual void setTime(Date d) { value = d.toLocal(); }
		public virtual bool before(object when) { var c = when as Calendar; return c != null && value < c.value; }
	}

	public class GregorianCalendar : Calendar
	{
		public GregorianCalendar() { }

		/// <summary>month is 0-based as in Java; a day or month out of range rolls over (lenient).</summary>
		public GregorianCalendar(int year, int month, int dayOfMonth)
		{
			value = new DateTime(year, 1, 1).AddMonths(month).AddDays(dayOfMonth - 1);
		}
	}
}
