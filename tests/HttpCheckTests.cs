/*
 * Tests HttpCheck against a local HttpListener on a free port. One test covers a success and
 * checks the Host and User-Agent headers the server received. Another covers failures: a 404, a
 * redirect that is not followed, a stopped listener and a port with nothing listening. The
 * listener serves requests on a background task and records the headers of the last request for
 * the assertions.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    /// <summary>
    /// Checks against an HttpListener on 127.0.0.1: /ok answers 200, /moved 302 to /ok, anything else 404.
    /// </summary>
    public class HttpCheckTests : INIFolderTestBase
    {
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly int m_Port = freePort();
        private string m_Host;
        private string m_UserAgent;

        public HttpCheckTests()
        {
            m_Listener.Prefixes.Add("http://127.0.0.1:" + m_Port + "/");
            m_Listener.Prefixes.Add("http://localhost:" + m_Port + "/");
            m_Listener.Start();
            Task.Run(() => serve());
        }

        private static int freePort()
        {
            // Binding to port 0 lets the system choose an unused port, which is read back and then
            // released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is stopped or closed, and that ends the
                // loop.
                try { context = m_Listener.GetContext(); }
                catch { return; }
                m_Host = context.Request.Headers["Host"];
                m_UserAgent = context.Request.UserAgent;
                var path = context.Request.Url.AbsolutePath;
                context.Response.StatusCode = path == "/ok" ? 200 : path == "/moved" ? 302 : 404;
                // The relative Location /ok is sent back as is, and the redirect test reads it
                // from RedirectLocation.
                if (path == "/moved") context.Response.RedirectLocation = "/ok";
                context.Response.Close();
            }
        }

        private string url(string inPath)
        {
            return "http://127.0.0.1:" + m_Port + inPath;
        }

        [Fact]
        public void CheckReportsReplyAndSendsHostAndUserAgent()
        {
            var check = new HttpCheck(url("/ok"), "localhost", "BridgeTest/1.0", url("/ok"), 5000, new WebProxyInfoLevelServer());
            Assert.True(check.Check());
            Assert.True(check.RoundTripTime >= 0);
            Assert.StartsWith("Http Reply from " + url("/ok"), check.ResultMessage);
            Assert.Equal("localhost", m_Host);
            Assert.Equal("BridgeTest/1.0", m_UserAgent);
        }

        [Fact]
        public void CheckReportsFailures()
        {
            var missing = new HttpCheck(url("/missing"));
            Assert.False(missing.Check());
            // A failed check reports a round-trip time of -1.
            Assert.Equal(-1, missing.RoundTripTime);
            Assert.Equal(HttpStatusCode.NotFound, missing.HttpStatus);
            Assert.StartsWith("Http Protocol Error", missing.ResultMessage);
            Assert.Contains("(404)", missing.ResultMessage);

            var moved = new HttpCheck(url("/moved")) { AllowAutoRedirect = false };
            Assert.False(moved.Check());
            Assert.True(moved.RedirectOccurred);
            Assert.Equal("/ok", moved.RedirectLocation);

            // After the listener stops, the same check fails and its redirect fields are cleared,
            // so they are reset on each Check.
            m_Listener.Stop();
            Assert.False(moved.Check());
            Assert.False(moved.RedirectOccurred);
            Assert.Null(moved.RedirectLocation);

            // A port just freed has no listener, so the connection is refused and reported as an
            // Http Error, not a protocol error.
            var closed = new HttpCheck("http://127.0.0.1:" + freePort() + "/", 5000);
            Assert.False(closed.Check());
            Assert.StartsWith("Http Error", closed.ResultMessage);
        }

        public override void Dispose()
        {
            m_Listener.Close();
            base.Dispose();
        }
    }
}
