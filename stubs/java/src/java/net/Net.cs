// Stand-in for java.net / java.security of the Java runtime (IKVM is not served): Socket over
// System.Net.Sockets.TcpClient; Security properties and the Provider base class.
using System.Collections.Generic;
using System.Net.Sockets;

namespace java.net
{
	public abstract class SocketAddress : java.lang.Object
	{
	}

	public class InetSocketAddress : SocketAddress
	{
		internal readonly string host;
		internal readonly int port;

		public InetSocketAddress(string host, int port)
		{
			this.host = host;
			this.port = port;
		}

	}

	public class InetAddress : java.lang.Object
	{
		private readonly string hostName;

		internal InetAddress(string hostName) { this.hostName = hostName; }
		public virtual string getHostName() { return hostName; }
	}

	public class Socket : java.lang.Object
	{
		private TcpClient client;
		private string host;

		public Socket() { }

		public Socket(string host, int port) { connect(new InetSocketAddress(host, port)); }

		public virtual void connect(SocketAddress endpoint)
		{
			var address = (InetSocketAddress)endpoint;
			try
			{
				client = new TcpClient(address.host, address.port);
			}
			catch (SocketException e)
			{
				// Every socket error, an unknown host included, becomes ConnectException here,
				// unlike Java, where an unresolved host gives UnknownHostException.
				throw new ConnectException("Connection refused: " + address.host + ":" + address.port + " (" + e.Message + ")");
			}
			host = address.host;
		}

		public virtual InetAddress getInetAddress() { return new InetAddress(host); }
		public virtual java.io.InputStream getInputStream() { return new java.io.StreamInputStream(client.GetStream()); }
		public virtual java.io.OutputStream getOutputStream() { return new java.io.StreamOutputStream(client.GetStream()); }
		public virtual void close() { if (client != null) client.Close(); }
	}

	public class ConnectException : java.io.IOException
	{
		public ConnectException(string message) : base(message) { }
	}
}

namespace java.security
{
	public sealed class Security
	{
		private static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

		public static void setProperty(string key, string datum) { lock (properties) properties[key] = datum; }

	}

	public abstract class Provider : java.util.HashMap
	{
		protected Provider(string name, double version, string info) { }
	}
}
