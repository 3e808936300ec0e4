/*
 * Drives a CSCP session over CSCPConnect: it connects directly or over a supplied socket, logs in,
 * lists directories and files, and moves whole files in PACKET_SIZE chunks. Uploads are written to
 * a tmp path beside the target and moved to the requested path only after the file is closed.
 * Downloads delete the server file after a complete read. An interrupted download leaves its
 * received bytes under ErrorMsg, and the next ReceiveFile of the same name resumes from them.
 * Progress is kept in the public currentFile fields and reported through onTransfer; when no
 * handler is set, the Windows Forms message loop is pumped instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.rennefen.net.cscp.client;
using java.net;
using com.rennefen.crypto.jca.provider.Comita;
using java.security;
using System.IO;
using System.Threading;

namespace CSCPClient
{
    public class CSCPProtocol : ICSCPProtocol
    {
        /// <summary>
        /// Chunk size in bytes for the upload and download loops; it is static, so changing it
        /// affects every instance.
        /// </summary>
        public static int PACKET_SIZE = 4096;
        /// <summary>
        /// Milliseconds to sleep between upload chunks; zero or less disables the pause, and
        /// downloads ignore it.
        /// </summary>
        public static int slowdownInterval = 0;
        /// <summary>
        /// When true, SendFile tries to continue an earlier partial upload at the tmp path instead
        /// of starting fresh.
        /// </summary>
        public static bool appendDroppedFilesOnSend = false;

        private string serverName;

        private CSCPConnect connect = null;
        private Socket socket = null;

        public delegate void OnTransferProgressEvent(int progress, int total);

        /// <summary>
        /// Updated during transfers; currentFileProgress counts bytes done, including any resumed
        /// prefix.
        /// </summary>
        public int currentFileLength = 0;
        public int currentFileProgress = 0;

        /// <summary>
        /// Called after each chunk with bytes done and total; when it is null, Application.DoEvents
        /// runs instead so a UI thread keeps processing messages.
        /// </summary>
        public CSCPProtocol.OnTransferProgressEvent onTransfer = null;

        /// <summary>
        /// Both constructors set the JCA DefaultRandom property and create a Comita instance before
        /// any connection exists.
        /// </summary>
        public CSCPProtocol()
        {
            Security.setProperty("DefaultRandom", "SHA1PRNG");
            Comita comita = new Comita();
        }

        /// <summary>
        /// Stores a socket for the parameterless Connect to wrap.
        /// </summary>
        public CSCPProtocol(Socket socket)
        {
            Security.setProperty("DefaultRandom", "SHA1PRNG");
            Comita comita = new Comita();
            this.socket = socket;
        }

        public CSCPConnect getConnection()
        {
            return connect;
        }

        /// <summary>
        /// int.Parse throws FormatException for a non-numeric port; serverName is kept for Logout.
        /// </summary>
        public void Connect(string host, string port)
        {
            connect = new CSCPConnect(host, int.Parse(port));
            serverName = host;
        }

        /// <summary>
        /// Requires the socket constructor; the host name read from the socket is what Logout later
        /// passes.
        /// </summary>
        public void Connect()
        {
            connect = new CSCPConnect(socket);
            serverName = socket.getInetAddress().getHostName(); 
        }

        /// <summary>
        /// Disconnect, Login and Logout do nothing until a Connect call has set connect.
        /// </summary>
        public void Disconnect()
        {
            if (connect != null)
                connect.close();
        }

        public void Login(string login, string password)
        {
            if (connect != null)
                connect.login(login, password);
        }

        public void Logout()
        {
            if (connect != null)
                connect.logout(serverName);
        }

        /// <summary>
        /// Walks the iterator until nextEntry returns null and keeps only directory names; the
        /// iterator is closed even if a read fails. Unlike Login, this has no null check on
        /// connect.
        /// </summary>
        public string[] ListDirectories(string serverPath)
        {
            CSCPDirIterator iter = new CSCPDirIterator(connect, serverPath);
            List<string> folders = new List<string>();
            try
            {
                CSCPDirIterator.Entry e = null;
                while (true)
                {
                    e = iter.nextEntry();
                    if (e == null)
                        break;
                    if (e.isDirectory())
                        folders.Add(e.getName());
                }
            }
            finally
            {
                iter.close();
            }

            return folders.ToArray();
        }

        public void SendFile(byte[] file, string serverPath)
        {
            if (connect == null) return;

            // Puts the upload in a tmp folder beside the target, so "/in/doc.xml" becomes
            // "/in/tmp/doc.xml"; a path with no slash makes Insert throw.
            string tmpPath = serverPath.Insert(serverPath.LastIndexOf("/"), "/tmp");
            int appendMode = 513;
            int ovverideMode = 531;
            int newFileMode = 545;

            CSCPFile cfile = null;
            bool bTransferSuccess = false;
            try
            {
                // Resume case: if the tmp file opens in append mode and already holds 10000 bytes
                // of a 20000-byte upload, the write seeks there and sends 4096, 4096 and 1808
                // bytes. Any error while probing is swallowed, and the upload restarts in
                // overwrite mode.
                if (appendDroppedFilesOnSend)
                {
                    long filelength = 0;
                    try
                    {
                        cfile = new CSCPFile(connect, tmpPath, appendMode);
                        long existingLength = cfile.length();
                        if (existingLength > 0)
                        {
                            cfile.seek(existingLength);
                            filelength = existingLength;
                        }
                    }
                    catch (Exception) { }
                    if (filelength <= 0) filelength = 0;

                    if (filelength == 0)
                        cfile = new CSCPFile(connect, tmpPath, ovverideMode);
                    sendFileByParts(file, cfile, (int)filelength);
                }
                else
                {
                    // The tmp file is opened with newFileMode and written from byte 0.
                    cfile = new CSCPFile(connect, tmpPath, newFileMode);
                    sendFileByParts(file, cfile, 0);
                }
                // The file is closed before the move; bTransferSuccess then stops the finally
                // block from closing it a second time.
                cfile.close();
                bTransferSuccess = true;
                CSCPFileSystem cfs = new CSCPFileSystem(connect);
                cfs.move(tmpPath, serverPath);
            }
            finally
            {
                try
                {
                    // Runs only on failure; errors from this close are dropped so the original
                    // exception propagates.
                    if (!bTransferSuccess && cfile != null) cfile.close();
                }
                catch (Exception) { }
            }            
        }

        /// <summary>
        /// Writes from offset to the end of the array; an offset at or past the length writes
        /// nothing, and so does an empty array.
        /// </summary>
        protected void sendFileByParts(byte[] file, CSCPFile cfile, int offset)
        {
            currentFileProgress = offset;
            currentFileLength = file.Length;

            while (file.Length > currentFileProgress)
            {
                int length = Math.Min(PACKET_SIZE, currentFileLength - currentFileProgress);
                cfile.write(file, currentFileProgress, length);
                currentFileProgress += length;

                if (onTransfer != null)
                    onTransfer(currentFileProgress, currentFileLength);
                else
                    System.Windows.Forms.Application.DoEvents();

                if (slowdownInterval > 0) Thread.Sleep(slowdownInterval);
            }
        }

        public void SendFile(string filePath, string serverPath)
        {
            SendFile(File.ReadAllBytes(filePath), serverPath);
        }

        public List<CSCPFileEntry> ListFiles(string serverPath)
        {            
            CSCPDirIterator iter = new CSCPDirIterator(connect, serverPath);
            List<CSCPFileEntry> files = new List<CSCPFileEntry>();
            try
            {
                CSCPDirIterator.Entry e = null;
                while (true)
                {
                    e = iter.nextEntry();
                    if (e == null)
                        break;
                    if (!e.isDirectory())
                        files.Add(new CSCPFileEntry(e));
                }
            }
            finally
            {
                iter.close();
            }

            return files;
        }

        public byte[] ReceiveFile(string filename)
        {
            return ReceiveFile(filename, 0);
        }

        /// <summary>
        /// Downloads the whole file into one buffer and deletes it from the server on success; the
        /// offset argument is replaced when saved partial data exists.
        /// </summary>
        public byte[] ReceiveFile(string filename, int offset)
        {
            byte[] readed = null;
            // Relative to the process working directory; the saved file is named by the last path
            // segment of filename, so two server files with the same name share one slot.
            string errDir = "ErrorMsg";

            FileInfo fi = new FileInfo(filename);
            
            CSCPFileSystemWrapper fswrapper = new CSCPFileSystemWrapper(this);
            
            int filemode = 512; /*READ mode*/
            try
            {
                CSCPFile currentFileObj = new CSCPFile(connect, filename, filemode);
                currentFileProgress = offset;
                currentFileLength = (int)currentFileObj.length();

                // Length is read once when the file opens, and the buffer size fixes where the
                // loop ends.
                readed = new byte[currentFileLength];

                string repairedFile = errDir + Path.DirectorySeparatorChar + fi.Name;

                // Saved partial data is copied into the start of the buffer and then removed. The
                // loop then continues from the partial length, or from the offset parameter when
                // there is no partial data.
                if (File.Exists(repairedFile))
                {
                    byte[] partialData = File.ReadAllBytes(repairedFile);
                    offset = partialData.Length;
                    Array.Copy(partialData, readed, offset);
                    File.Delete(repairedFile);
                }

                // Example: 8192 saved bytes of a 10000-byte file cause a seek to 8192 and one
                // final read of 1808 bytes.
                currentFileProgress = offset;
                if (offset > 0) currentFileObj.seek(offset);


                while (currentFileLength > currentFileProgress)
                {
                    int length = Math.Min(PACKET_SIZE, currentFileLength - currentFileProgress);

                    currentFileObj.read(readed, currentFileProgress, length);
                    // Progress grows only after a read returns, so a failed chunk is not counted
                    // and is fetched again on resume.
                    currentFileProgress += length;

                    if (onTransfer != null)
                        onTransfer(currentFileProgress, currentFileLength);
                    else
                        System.Windows.Forms.Application.DoEvents();
                }

                

                currentFileObj.close();
                // The server-side delete comes last, after the buffer is full and the file is
                // closed.
                fswrapper.delete(filename);
            }
            catch
            {
                // If the failure came before the buffer existed, nothing is saved. Otherwise the
                // first currentFileProgress bytes go to ErrorMsg for the next call to resume from.
                // Every error is then replaced with one fixed message, and the original exception
                // is dropped.
                if (readed != null)
                {
                    if (!Directory.Exists(errDir)) Directory.CreateDirectory(errDir);
                    string dropError = errDir + Path.DirectorySeparatorChar + fi.Name;
                    byte[] partialReadedData = new byte[currentFileProgress];
                    Array.Copy(readed, partialReadedData, currentFileProgress);
                    File.WriteAllBytes(dropError, partialReadedData);
                }
                throw new Exception("Ошибка чтения файла! Возможно прервалась связь с сервером CSCP.\r\nПроверьте соединение и повторите попытку получения документа.");             
            }
            return readed;
        }

        /// <summary>
        /// Lists the entries first and closes the iterator. Each plain file is then downloaded with
        /// a single read, written under saveDirectory, and only then deleted on the server, so a
        /// local write failure leaves the server copy in place.
        /// </summary>
        public void ReceiveFiles(string serverPath, string saveDirectory)
        {
            CSCPDirIterator fiter = new CSCPDirIterator(connect, serverPath);
            CSCPFileSystem fsystem = new CSCPFileSystem(connect);
            List<CSCPDirIterator.Entry> files = new List<CSCPDirIterator.Entry>();

            try
            {
                CSCPDirIterator.Entry e = null;
                while (true)
                {
                    e = fiter.nextEntry();
                    if (e == null)
                        break;
                    if (!e.isDirectory())
                        files.Add(e);
                }
            }
            finally
            {
                fiter.close();
            }

            int filemode = 512; /*READ mode*/
            if (!Directory.Exists(saveDirectory)) Directory.CreateDirectory(saveDirectory);

            foreach (CSCPDirIterator.Entry e in files)
            {
                // The entry name alone is passed as the path to open and to delete.
                CSCPFile cfile = new CSCPFile(connect, e.getName(), filemode);
                byte[] buf;
                try
                {
                    buf = new byte[cfile.length()];
                    cfile.read(buf);
                }
                finally
                {
                    cfile.close();
                }

                if (!Directory.Exists(saveDirectory)) Directory.CreateDirectory(saveDirectory);
                File.WriteAllBytes(GetLocalPath(saveDirectory, e.getName()), buf);

                fsystem.delete(e.getName());
            }
        }

        /// <summary>
        /// Resolves name against baseDirectory and throws IOException when the result lies outside
        /// it. The trailing separator matters: with base C:\in, the name ..\in2\x resolves to
        /// C:\in2\x, which does not start with C:\in\ and is rejected. The comparison ignores case.
        /// </summary>
        private static string GetLocalPath(string baseDirectory, string name)
        {
            string basePath = Path.GetFullPath(baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Invalid file name: " + name);
            return fullPath;
        }

        /// <summary>
        /// Unlike Disconnect, this logs out before closing.
        /// </summary>
        public void Dispose()
        {
            if (connect != null)
            {
                connect.logout(serverName);
                connect.close();
            }
        }
    }
}
