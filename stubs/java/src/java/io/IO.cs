// Stand-in for java.io / java.nio.channels of the Java runtime (IKVM is not served): File over System.IO,
// the stream classes over System.IO.Stream, PrintStream over a TextWriter.
using System.IO;
using System.Text;

namespace java.io
{
	public class IOException : java.lang.Exception
	{
		public IOException(string message) : base(message) { }
		public IOException(string message, System.Exception cause) : base(message, cause) { }
	}

	public class File : java.lang.Object
	{
		public static readonly string separator = Path.DirectorySeparatorChar.ToString();

		private readonly string path;

		public File(string path) { this.path = path; }

		public virtual string getName() { return Path.GetFileName(path); }
		public virtual string getPath() { return path; }

		public virtual string getParent()
		{
			string p = Path.GetDirectoryName(path);
			return string.IsNullOrEmpty(p) ? null : p;
		}

		public virtual bool exists() { return System.IO.File.Exists(path) || Directory.Exists(path); }
		public virtual long length() { return System.IO.File.Exists(path) ? new FileInfo(path).Length : 0L; }
		/// <summary>
		/// Always returns true and throws if the folder can't be made, unlike Java, where mkdirs
		/// returns false when the directory already exists or wasn't created.
		/// </summary>
		public virtual bool mkdirs() { Directory.CreateDirectory(path); return true; }
		public virtual string getCanonicalPath() { return Path.GetFullPath(path); }
		public virtual File getCanonicalFile() { return new File(getCanonicalPath()); }

		public virtual bool createNewFile()
		{
			if (exists()) return false;
			using (System.IO.File.Create(path)) { }
			return true;
		}

		public virtual bool delete()
		{
			if (System.IO.File.Exists(path)) { System.IO.File.Delete(path); return true; }
			// Directory.Delete without recursion throws IOException on a non-empty folder, unlike
			// Java, where delete() just returns false.
			if (Directory.Exists(path)) { Directory.Delete(path); return true; }
			return false;
		}

		public virtual File[] listFiles()
		{
			if (!Directory.Exists(path)) return null;
			var names = Directory.GetFileSystemEntries(path);
			var files = new File[names.Length];
			for (int i = 0; i < names.Length; i++)
				files[i] = new File(names[i]);
			return files;
		}

		public override string toString() { return path; }
	}

	public abstract class InputStream : java.lang.Object
	{
		/// <summary>The .NET stream the Java stream reads.</summary>
		public abstract Stream getStream();

		public virtual int read()
		{
			return getStream().ReadByte();
		}

		public virtual int read(byte[] b) { return read(b, 0, b.Length); }

		/// <summary>Returns -1 at the end of the stream, as Java does.</summary>
		public virtual int read(byte[] b, int off, int len)
		{
			if (len == 0) return 0;
			int n = getStream().Read(b, off, len);
			return n <= 0 ? -1 : n;
		}

		public virtual int available()
		{
			Stream s = getStream();
			return s.CanSeek ? (int)System.Math.Min(int.MaxValue, s.Length - s.Position) : 0;
		}

		public virtual void close() { getStream().Dispose(); }
	}

	/// <summary>An InputStream over any .NET stream.</summary>
	public class StreamInputStream : InputStream
	{
		protected Stream stream;

		public StreamInputStream(Stream stream) { this.stream = stream; }
		public override Stream getStream() { return stream; }
	}

	public class FileInputStream : StreamInputStream
	{
		public FileInputStream(File file) : this(file.getPath()) { }

		public FileInputStream(string name) : base(open(name)) { }

		private static Stream open(string name)
		{
			try { return new FileStream(name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite); }
			catch (System.Exception e) { throw new FileNotFoundException(name + " (" + e.Message + ")"); }
		}

		public virtual java.nio.channels.FileChannel getChannel() { return new java.nio.channels.FileChannel(stream); }
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message) { }
	}

	public class BufferedInputStream : InputStream
	{
		private readonly InputStream inner;

		public BufferedInputStream(InputStream inner) { this.inner = inner; }
		/// <summary>
		/// Reads straight from the wrapped stream with no buffer of its own, unlike Java's
		/// BufferedInputStream.
		/// </summary>
		public override Stream getStream() { return inner.getStream(); }
	}

	public class ByteArrayInputStream : StreamInputStream
	{
		public ByteArrayInputStream(byte[] buf) : base(new MemoryStream(buf, false)) { }
	}

	public abstract class OutputStream : java.lang.Object
	{
		public abstract Stream getStream();

		public virtual void write(byte[] b) { write(b, 0, b.Length); }
		/// <summary>
		/// Flushes after every write, unlike Java's OutputStream.write, which leaves flushing to
		/// flush() or close().
		/// </summary>
		public virtual void write(byte[] b, int off, int len) { getStream().Write(b, off, len); getStream().Flush(); }
		public virtual void flush() { getStream().Flush(); }
		public virtual void close() { getStream().Dispose(); }
	}

	public class StreamOutputStream : OutputStream
	{
		protected Stream stream;

		public StreamOutputStream(Stream stream) { this.stream = stream; }
		public override Stream getStream() { return stream; }
	}

	public class PrintStream : java.lang.Object
	{
		private readonly TextWriter writer;

		public PrintStream(TextWriter writer) { this.writer = writer; }

		public PrintStream(File file)
		{
			writer = new StreamWriter(file.getPath(), false, Encoding.UTF8) { AutoFlush = true };
		}

		public virtual void println(string s) { writer.WriteLine(s); }
		/// <summary>
		/// A null object prints an empty line, since Convert.ToString gives an empty string for
		/// null, unlike Java, which prints "null".
		/// </summary>
		public virtual void println(object o) { writer.WriteLine(java.lang.Object.instancehelper_toString(o)); }
		public virtual void close() { writer.Dispose(); }
	}

	public abstract class Reader : java.lang.Object
	{
		internal abstract TextReader getReader();
	}

	public class StringReader : Reader
	{
		private readonly System.IO.StringReader reader;

		public StringReader(string s) { reader = new System.IO.StringReader(s); }
		internal override TextReader getReader() { return reader; }
	}

	public class BufferedReader : Reader
	{
		private readonly TextReader reader;

		public BufferedReader(Reader inner) { reader = inner.getReader(); }
		internal override TextReader getReader() { return reader; }

		public virtual string readLine() { return reader.ReadLine(); }
		public virtual bool ready() { return reader.Peek() >= 0; }
		public virtual void close() { reader.Dispose(); }
	}
}

namespace java.nio.channels
{
	public class FileChannel : java.lang.Object
	{
		private readonly System.IO.Stream stream;

		public FileChannel(System.IO.Stream stream) { this.stream = stream; }
		public virtual long position() { return stream.Position; }
	}
}
