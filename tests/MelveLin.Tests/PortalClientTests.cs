/*
 * Tests SOEDHttpPortalClient against a small HttpListener server on the loopback address. The
 * server imitates the portal: it collects posted chunks into one buffer, lists one message named
 * after the last upload, returns the buffer when that message is fetched, and answers reginfo with
 * a 404 error document. The client uploads a 25-byte message in 10-byte chunks, then lists it,
 * downloads it and asks for registration info. The server thread and the test share box, name,
 * auth and chunks.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using MelveLin.network;
using Xunit;

namespace MelveLin.Tests
{
    public class PortalClientTests
    {
        [Fact]
        public void PostsInChunksAndReadsTheMailboxBack()
        {
            // Binding to port 0 makes the system choose a free port. The listener is stopped at
            // once so HttpListener can use that port.
            var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/portal/");
            listener.Start();
            var box = new MemoryStream();
            string name = null, auth = null;
            int chunks = 0;
            var server = new Thread(() =>
            {
                try
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext ctx = listener.GetContext();
                        // Every request gets "<OK/>" unless one of the branches below chooses
                        // another answer.
                        string path = ctx.Request.Url.AbsolutePath, answer = "<OK/>";
                        byte[] raw = null;
                        if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/messages"))
                        {
                            chunks++;
                            name = ctx.Request.QueryString["filename"];
                            auth = ctx.Request.Headers["Authorization"];
                            ctx.Request.InputStream.CopyTo(box);
                            // The final chunk is the one whose offset plus its length equals the
                            // total. With 25 bytes in chunks of 10 the offsets are 0, 10 and 20,
                            // and 20 + 5 = 25, so only the third chunk's answer carries a warning.
                            if (long.Parse(ctx.Request.QueryString["offset"]) + ctx.Request.ContentLength64 == long.Parse(ctx.Request.QueryString["total"]))
                                answer = "<OK warning='принято'/>";
                        }
                        else if (path.EndsWith("/messages"))
                            answer = "<Messages><Message Id='1' Filename='" + name + "' From='a@b' ExchangeId='e1'/></Messages>";
                        else if (path.EndsWith("/messages/1"))
                            raw = box.ToArray();
                        else if (path.EndsWith("/reginfo"))
                        {
                            ctx.Response.StatusCode = 404;
                            answer = "<ERROR ErrorType='ABN_NOT_FOUND'>нет такого</ERROR>";
                        }
                        raw = raw ?? Encoding.UTF8.GetBytes(answer);
                        // Each connection is closed after its response, so every chunk arrives as
                        // a separate request.
                        ctx.Response.KeepAlive = false;
                        ctx.Response.ContentType = "text/xml; charset=utf-8";
                        ctx.Response.OutputStream.Write(raw, 0, raw.Length);
                        ctx.Response.Close();
                    }
                }
                catch (Exception) { }
            });
            // A background thread cannot keep the test process alive if the loop is still blocked.
            server.IsBackground = true;
            server.Start();
            try
            {
                var client = new SOEDHttpPortalClient() { Url = "http://127.0.0.1:" + port + "/portal", Email = "u@x", Password = "p", MaxChunkSize = 10 };
                byte[] content = Encoding.ASCII.GetBytes("0123456789abcdefghijKLMNO");
                string warning;
                Assert.NotNull(client.PostMessage("CZN_1_2_g_1_1.zip", "e1", "to@x", content, out warning));
                // 25 bytes with MaxChunkSize 10 make three POSTs.
                Assert.Equal(3, chunks);
                Assert.Equal("принято", warning);
                // The client sends HTTP Basic credentials: "email:password" encoded in UTF-8 and
                // then in Base64.
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("u@x:p")), auth);

                var list = client.GetMessageList();
                Assert.Equal("CZN_1_2_g_1_1.zip", list[0].Filename);
                // The downloaded message must equal the original content, so the three chunks were
                // joined in order.
                Assert.Equal(content, client.getMessage(list[0].Id, list[0].Filename));
                // Even with status 404, the client returns the server's XML body, whose root is
                // ERROR.
                Assert.Equal("ERROR", client.getRegInfo("x", "КлиентЦЗН", false).DocumentElement.Name);
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
