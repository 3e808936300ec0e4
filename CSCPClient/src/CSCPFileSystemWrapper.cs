/*
 * Builds a CSCPFileSystem on the connection that an ICSCPProtocol returns from getConnection.
 */
using java.io;
using com.rennefen.net.cscp.client;

namespace CSCPClient
{
    public class CSCPFileSystemWrapper : CSCPFileSystem
    {
        public CSCPFileSystemWrapper(ICSCPProtocol protocol)
            : base(protocol.getConnection())
        {
        }
    }
}
