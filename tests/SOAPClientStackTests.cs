/*
 * Tests that SOAPClientStack sets the URL, user agent and proxy on a new client, and hands a
 * returned client back for the same URL regardless of case. It also tests that clients are no
 * longer reused once the proxy settings have been saved again.
 */
using System;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class SOAPClientStackTests : INIFolderTestBase
    {
        /// <summary>
        /// Stands for a caller's generated SOAP client.
        /// </summary>
        [WebServiceBinding(Name = "Sample", Namespace = "http://bridge.test/")]
        private class SampleClient : SoapHttpClientProtocol
        {
        }

        [Fact]
        public void PoolHandsBackReturnedClientsUntilProxySettingsAreSaved()
        {
            const string url = "http://bridge.test/site/Service.asmx";
            var info = new WebProxyInfoLevelServer
            {
                UseProxyServer = true,
                UseProxyServerSettings = true,
                ProxyServerFQDN = "proxy.test",
                ProxyServerPort = 3128,
            };
            // The delegate supplies new SampleClient instances to the pool.
            SOAPClientStack.CreateSOAPClientDelegate create = () => new SampleClient();

            var client = SOAPClientStack.GetSOAPClient(create, url, info);
            Assert.Equal(url, client.Url);
            Assert.Equal(INIResource.HTTP_UserAgent, client.UserAgent);
            Assert.Equal(new Uri("http://proxy.test:3128/"), ((WebProxy)client.Proxy).Address);

            SOAPClientStack.SetSOAPClient(client);
            // Asking with the upper-cased URL still returns the pooled client, so URLs are
            // expected to match regardless of case.
            Assert.Same(client, SOAPClientStack.GetSOAPClient(create, url.ToUpper(), info));

            SOAPClientStack.SetSOAPClient(client);
            // Saving the proxy settings after the client is returned makes the next request get a
            // different client.
            new INIWebProxy().Save();
            var checkedOut = SOAPClientStack.GetSOAPClient(create, url, info);
            Assert.NotSame(client, checkedOut);

            // Saving while a client is checked out also stops that client from being handed out
            // again after it is returned.
            new INIWebProxy().Save();
            SOAPClientStack.SetSOAPClient(checkedOut);
            Assert.NotSame(checkedOut, SOAPClientStack.GetSOAPClient(create, url, info));
        }
    }
}
