/*
 * Contract shared by the direct and proxy-tunneled CSCP clients: connection and login lifecycle,
 * listing, whole-file upload and download, and disposal. getConnection exposes the underlying
 * CSCPConnect, which CSCPFileSystemWrapper builds on.
 */
using System;
using System.Collections.Generic;
using java.io;
using java.net;
using com.rennefen.net.cscp.client;

namespace CSCPClient
{
    public interface ICSCPProtocol : IDisposable
    {
        void Connect(string host, string port);

        void Disconnect();

        void Login(string login, string password);

        void Logout();

        string[] ListDirectories(string serverPath);

        void SendFile(byte[] file, string serverPath);

        void SendFile(string filePath, string serverPath);

        void ReceiveFiles(string serverPath, string saveDirectory);

        List<CSCPFileEntry> ListFiles(string serverPath);

        byte[] ReceiveFile(string filename);

        CSCPConnect getConnection();
    }
}
