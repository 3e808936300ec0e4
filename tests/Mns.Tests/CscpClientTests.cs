/*
 * Starts a local CSCP server on a temporary root folder with one user, then sends a file, lists
 * the folder and receives the file back through the client.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using com.rennefen.net.cscp.server;
using CSCPClient;
using Xunit;

namespace Mns.Tests
{
    public class CscpClientTests
    {
        [Fact]
        public void FileRoundTripsThroughLocalServer()
        {
            string root = Path.Combine(Path.GetTempPath(), "cscp-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "in"));
            // 10,000 ASCII characters plus a Cyrillic word, which takes multiple bytes in UTF-8,
            // form the content.
            byte[] content = Encoding.UTF8.GetBytes(new string('x', 10000) + "конец");
            // Port 0 lets the server take a free port, which is then read back from server.Port.
            using (var server = new CSCPServer(root, 0, new Dictionary<string, string> { { "user", "secret" } }))
            using (var cscp = new CSCPProtocol { onTransfer = (done, total) => { } })
            {
                cscp.Connect("127.0.0.1", server.Port.ToString());
                cscp.Login("user", "secret");
                cscp.SendFile(content, "/in/doc.xml");

                var files = cscp.ListFiles("/in");
                Assert.Equal("doc.xml", Assert.Single(files).filename);
                Assert.Equal(content, cscp.ReceiveFile("/in/doc.xml"));
                // After the file has been received it no longer exists under the server root.
                Assert.False(File.Exists(Path.Combine(root, "in", "doc.xml")));
            }
        }
    }
}
