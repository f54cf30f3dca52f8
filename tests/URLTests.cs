using Xunit;

// The tests share the INI folder and the registry key, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.com.Bridge.Common.Tests
{
    public class URLTests
    {
        [Fact]
        public void GetURLJoinsHostPortSiteAndFile()
        {
            Assert.Equal("http://bridge.test:8080/site/Service.asmx",
                BRGWebProxyBase.GetURL("bridge.test", 8080, "site", "Service.asmx"));
        }
    }
}
