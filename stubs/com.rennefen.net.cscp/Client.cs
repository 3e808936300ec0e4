// Stand-in for the CSCP client library com.rennefen.net.cscp.client (outside code that can't be had): a session
// over a java.net.Socket speaking a plain line protocol with CSCPServer. A request is one line
// "COMMAND<TAB>arg...", the answer "OK<TAB>value..." or "ERR<TAB>message"; READ/WRITE carry raw bytes after
// their line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace com.rennefen.net.cscp.client
{
	public class CSCPException : java.io.IOException
	{
		public CSCPException(string message) : base(message) { }
	}

	public class CSCPConnect : java.lang.Object
	{
		private readonly java.net.Socket socket;
		private readonly Stream input;
		private readonly Stream output;

		public CSCPConnect(string host, int port) : this(new java.net.Socket(host, port))
		{
		}

		public CSCPConnect(java.net.Socket socket)
		{
			this.socket = socket;
			input = socket.getInputStream().getStream();
			output = socket.getOutputStream().getStream();
		}

		internal static string ReadLine(Stream s)
		{
			var bytes = new List<byte>();
			int b;
			while ((b = s.ReadByte()) != '\n')
			{
				if (b < 0)
					throw new CSCPException("Соединение с сервером CSCP разорвано");
				bytes.Add((byte)b);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}

		internal static void ReadFully(Stream s, byte[] buf, int off, int len)
		{
			while (len > 0)
			{
				int n = s.Read(buf, off, len);
				if (n <= 0)
					throw new CSCPException("Соединение с сервером CSCP разорвано");
				off += n;
				len -= n;
			}
		}

		/// <summary>Sends a command (and data), returns the answer's values; an ERR answer throws.</summary>
		internal string[] Call(byte[] data, params object[] args)
		{
			lock (this)
			{
				byte[] line = Encoding.UTF8.GetBytes(string.Join("\t", args) + "\n");
				output.Write(line, 0, line.Length);
				if (data != null)
					output.Write(data, 0, data.Length);
				output.Flush();
				string[] answer = ReadLine(input).Split('\t');
				if (answer[0] != "OK")
					throw new CSCPException(answer.Length > 1 ? answer[1] : "Ошибка сервера CSCP");
				return answer;
			}
		}

		internal byte[] CallRead(params object[] args)
		{
			lock (this)
			{
				int n = int.Parse(Call(null, args)[1]);
				byte[] buf = new byte[n];
				ReadFully(input, buf, 0, n);
				return buf;
			}
		}

		public virtual void login(string login, string password) { Call(null, "LOGIN", login, password); }

		public virtual void logout(string serverName) { Call(null, "LOGOUT", serverName); }

		public virtual void close()
		{
			try { Call(null, "QUIT"); }
			catch (Exception) { }
			socket.close();
		}
	}

	public class CSCPFile : java.lang.Object
	{
		private readonly CSCPConnect conn;
		private readonly string handle;
		private long position;

		/// <summary>
		/// mode: 512 read; bit 1 write; with 0x10 an existing file is kept and written at its end, with 0x20 the file
		/// is created anew; without either the file must exist.
		/// </summary>
		public CSCPFile(CSCPConnect conn, string path, int mode)
		{
			this.conn = conn;
			string[] answer = conn.Call(null, "OPEN", path, mode);
			handle = answer[1];
			position = (mode & 0x10) != 0 ? long.Parse(answer[2]) : 0;
		}

		public virtual long length() { return long.Parse(conn.Call(null, "SIZE", handle)[1]); }

		public virtual void seek(long pos) { position = pos; }

		public virtual int read(byte[] b) { return read(b, 0, b.Length); }

		/// <summary>Reads up to len bytes at the current position; -1 at the end of the file.</summary>
		public virtual int read(byte[] b, int off, int len)
		{
			byte[] data = conn.CallRead("READ", handle, position, len);
			if (data.Length == 0 && len > 0)
				return -1;
			Array.Copy(data, 0, b, off, data.Length);
			position += data.Length;
			return data.Length;
		}

		public virtual void write(byte[] b, int off, int len)
		{
			byte[] data = new byte[len];
			Array.Copy(b, off, data, 0, len);
			conn.Call(data, "WRITE", handle, position, len);
			position += len;
		}

		public virtual void close() { conn.Call(null, "CLOSE", handle); }
	}

	public class CSCPFileSystem : java.lang.Object
	{
		protected CSCPConnect conn;

		public CSCPFileSystem(CSCPConnect conn) { this.conn = conn; }

		public virtual void delete(string path) { conn.Call(null, "DELETE", path); }

		public virtual void move(string from, string to) { conn.Call(null, "MOVE", from, to); }
	}

	/// <summary>
	/// Entries of a server folder; the folder becomes the session's current folder, against which plain names resolve.
	/// </summary>
	public class CSCPDirIterator : java.lang.Object
	{
		public class Entry : java.lang.Object
		{
			private readonly string name;
			private readonly bool directory;
			private readonly long size;

			internal Entry(string name, bool directory, long size)
			{
				this.name = name;
				this.directory = directory;
				this.size = size;
			}

			public virtual string getName() { return name; }
			public virtual bool isDirectory() { return directory; }
			public virtual long length() { return size; }
		}

		private readonly Queue<Entry> entries = new Queue<Entry>();

		public CSCPDirIterator(CSCPConnect conn, string path)
		{
			byte[] listing = conn.CallRead("LIST", path);
			foreach (string line in Encoding.UTF8.GetString(listing).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] f = line.Split('\t');
				entries.Enqueue(new Entry(f[2], f[0] == "D", long.Parse(f[1])));
			}
		}

		public virtual Entry nextEntry() { return entries.Count > 0 ? entries.Dequeue() : null; }

		public virtual void close() { entries.Clear(); }
	}
}
