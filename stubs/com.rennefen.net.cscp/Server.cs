// Local test server for the CSCP stand-in (the real CSCP server can't be had): serves the files of one folder on
// 127.0.0.1 to CSCPConnect sessions, one thread per session. Users are name/password pairs; server paths
// ("/out/file.xml") are rooted in the folder, plain names resolve against the last listed folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using com.rennefen.net.cscp.client;

namespace com.rennefen.net.cscp.server
{
	public class CSCPServer : IDisposable
	{
		private readonly string root;
		private readonly Dictionary<string, string> users;
		private readonly TcpListener listener;

		public CSCPServer(string rootFolder, int port, Dictionary<string, string> users)
		{
			root = Path.GetFullPath(rootFolder);
			this.users = users;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(acceptLoop) { IsBackground = true }.Start();
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public void Dispose() { listener.Stop(); }

		private void acceptLoop()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					new Thread(() => serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		private class Session
		{
			public bool loggedIn;
			public string cwd = "/";
			public readonly Dictionary<string, FileStream> files = new Dictionary<string, FileStream>();
			public int nextHandle;
		}

		private void serve(TcpClient client)
		{
			var session = new Session();
			using (client)
			using (NetworkStream s = client.GetStream())
			{
				try
				{
					while (true)
					{
						string[] cmd = CSCPConnect.ReadLine(s).Split('\t');
						byte[] payload = null;
						if (cmd[0] == "WRITE")
						{
							payload = new byte[int.Parse(cmd[3])];
							CSCPConnect.ReadFully(s, payload, 0, payload.Length);
						}
						byte[] data = null;
						string answer;
						try
						{
							answer = "OK\t" + execute(session, cmd, payload, out data);
						}
						catch (Exception e)
						{
							answer = "ERR\t" + e.Message.Replace('\t', ' ').Replace('\n', ' ');
							data = null;
						}
						byte[] line = Encoding.UTF8.GetBytes(answer + "\n");
						s.Write(line, 0, line.Length);
						if (data != null)
							s.Write(data, 0, data.Length);
						if (cmd[0] == "QUIT")
							break;
					}
				}
				catch (Exception) { }
				foreach (FileStream f in session.files.Values)
					f.Dispose();
			}
		}

		private string local(Session session, string path)
		{
			string full = path.StartsWith("/") ? path : session.cwd.TrimEnd('/') + "/" + path;
			string result = Path.GetFullPath(Path.Combine(root, full.TrimStart('/')));
			if (!result.StartsWith(root, StringComparison.Ordinal))
				throw new IOException("Путь вне каталога сервера: " + path);
			return result;
		}

		private string execute(Session session, string[] cmd, byte[] payload, out byte[] data)
		{
			data = null;
			if (cmd[0] == "QUIT")
				return "";
			if (cmd[0] == "LOGIN")
			{
				string pwd;
				if (!users.TryGetValue(cmd[1], out pwd) || pwd != cmd[2])
					throw new Exception("Неверное имя пользователя или пароль");
				session.loggedIn = true;
				return "";
			}
			if (!session.loggedIn)
				throw new Exception("Требуется вход (LOGIN)");
			switch (cmd[0])
			{
				case "LOGOUT":
					session.loggedIn = false;
					return "";
				case "LIST":
				{
					string dir = local(session, cmd[1]);
					var sb = new StringBuilder();
					foreach (string d in Directory.GetDirectories(dir))
						sb.Append("D\t0\t").Append(Path.GetFileName(d)).Append('\n');
					foreach (string f in Directory.GetFiles(dir))
						sb.Append("F\t").Append(new FileInfo(f).Length).Append('\t').Append(Path.GetFileName(f)).Append('\n');
					session.cwd = cmd[1].StartsWith("/") ? cmd[1] : session.cwd.TrimEnd('/') + "/" + cmd[1];
					data = Encoding.UTF8.GetBytes(sb.ToString());
					return data.Length.ToString();
				}
				case "OPEN":
				{
					string path = local(session, cmd[1]);
					int mode = int.Parse(cmd[2]);
					FileMode fm = (mode & 0x20) != 0 ? FileMode.Create : (mode & 0x10) != 0 ? FileMode.OpenOrCreate : FileMode.Open;
					if (fm != FileMode.Open)
						Directory.CreateDirectory(Path.GetDirectoryName(path));
					var fs = new FileStream(path, fm, (mode & 1) != 0 ? FileAccess.ReadWrite : FileAccess.Read);
					string handle = (++session.nextHandle).ToString();
					session.files[handle] = fs;
					return handle + "\t" + fs.Length;
				}
				case "SIZE":
					return session.files[cmd[1]].Length.ToString();
				case "READ":
				{
					FileStream fs = session.files[cmd[1]];
					fs.Position = long.Parse(cmd[2]);
					byte[] buf = new byte[Math.Max(0, Math.Min(int.Parse(cmd[3]), fs.Length - fs.Position))];
					int n = 0;
					while (n < buf.Length)
						n += fs.Read(buf, n, buf.Length - n);
					data = buf;
					return buf.Length.ToString();
				}
				case "WRITE":
				{
					FileStream fs = session.files[cmd[1]];
					fs.Position = long.Parse(cmd[2]);
					fs.Write(payload, 0, payload.Length);
					return "";
				}
				case "CLOSE":
					session.files[cmd[1]].Dispose();
					session.files.Remove(cmd[1]);
					return "";
				case "DELETE":
					File.Delete(local(session, cmd[1]));
					return "";
				case "MOVE":
				{
					string to = local(session, cmd[2]);
					if (File.Exists(to))
						File.Delete(to);
					File.Move(local(session, cmd[1]), to);
					return "";
				}
			}
			throw new Exception("Неизвестная команда " + cmd[0]);
		}
	}
}
