/*
 * Runs the same CSCP operations through an HTTP proxy. Connect first opens a tunnel with an HTTP
 * CONNECT request carrying Basic proxy credentials. It then wraps the tunneled socket in a new
 * CSCPProtocol, and every other call is forwarded to that instance. Before Connect, calls reach a
 * fresh unconnected CSCPProtocol, so Login, Logout and Disconnect do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using java.io;
using com.rennefen.net.cscp.client;
using java.net;

namespace CSCPClient
{
    public class HttpTunnelCSCPProtocol : ICSCPProtocol
    {
        private string proxyAddress;
        private int proxyPort;
        private string proxyLogin;
        private string proxyPwd;

        private CSCPProtocol cscp = new CSCPProtocol();
        private Socket socket = null;

        public HttpTunnelCSCPProtocol(string proxyAddress, int proxyPort, string proxyLogin, string proxyPwd)
        {
            this.proxyAddress = proxyAddress;
            this.proxyPort = proxyPort;
            this.proxyLogin = proxyLogin;
            this.proxyPwd = proxyPwd;
        }

        /// <summary>
        /// Sends CONNECT with login:password encoded in the system default encoding and then
        /// Base64.
        /// </summary>
        private void ConnectViaProxy(string host, string port)
        {
            socket = new Socket();
            InetSocketAddress proxyAddr = new InetSocketAddress(proxyAddress, proxyPort);
            socket.connect(proxyAddr);

            byte[] bytes = System.Text.Encoding.Default.GetBytes(proxyLogin + ":" + proxyPwd);
            string auth = Convert.ToBase64String(bytes, Base64FormattingOptions.None);

            string message = "CONNECT " + host + ":" + port +
            " HTTP/1.0\r\nProxy-Authorization:Basic " + auth + "\r\n\r\n";

            byte[] buf = System.Text.Encoding.ASCII.GetBytes(message);
            byte[] response = new byte[1024];

            OutputStream os = socket.getOutputStream();
            InputStream ins = socket.getInputStream();
            os.write(buf);
            
            int len = 0;

            try
            {
                // Reads one byte at a time so nothing past the proxy's reply is consumed from the
                // socket. It stops at 512 bytes, or when a CR or LF is last and no more bytes are
                // waiting, which can end after the first line. The 1024-byte buffer leaves room
                // beyond that cap.
                while (len < 512)
                {
                    len += ins.read(response, len, 1);

                    if ((response[len - 1] == '\r' || response[len - 1] == '\n') && ins.available() <= 0)
                        break;
                }
            }
            catch (Exception e)
            {
                // A read error is fatal only if nothing arrived; otherwise the partial reply is
                // still checked.
                if (len <= 0)
                    throw new Exception("Ошибка получения ответа от Http-прокси", e);
            }

            string line = System.Text.Encoding.ASCII.GetString(response, 0, len);

            // Success needs "200 " after the start and no "Forbidden"; for example, "HTTP/1.0 200
            // Connection established" matches at index 9.
            int isOk = line.IndexOf("200 ");
            if (isOk > 0 && line.IndexOf("Forbidden") < 0)
                return;//OK

            throw new Exception("Ошибка Http-proxy: " + line);
        }

        public void Connect(string host, string port)
        {
            ConnectViaProxy(host, port);
            // Replaces the initial instance, which is discarded without Dispose.
            cscp = new CSCPProtocol(socket);
            cscp.Connect();
        }

        public void Disconnect()
        {
            cscp.Disconnect();
        }

        public void Login(string login, string password)
        {
            cscp.Login(login, password);
        }

        public void Logout()
        {
            cscp.Logout();
        }

        public string[] ListDirectories(string serverPath)
        {
            return cscp.ListDirectories(serverPath);
        }

        public void SendFile(byte[] file, string serverPath)
        {
            cscp.SendFile(file, serverPath);
        }

        public void SendFile(string filePath, string serverPath)
        {
            cscp.SendFile(filePath, serverPath);
        }

        public void ReceiveFiles(string serverPath, string saveDirectory)
        {
            cscp.ReceiveFiles(serverPath, saveDirectory);
        }

        public List<CSCPFileEntry> ListFiles(string serverPath)
        {
            return cscp.ListFiles(serverPath);
        }

        /// <summary>
        /// Only the offset-0 overload is exposed, so resuming relies on data saved under ErrorMsg.
        /// </summary>
        public byte[] ReceiveFile(string filename)
        {
            return cscp.ReceiveFile(filename);
        }

        public CSCPConnect getConnection()
        {
            return cscp.getConnection();
        }

        public void Dispose()
        {
            if (cscp != null)
                cscp.Dispose();
        }
    }
}
