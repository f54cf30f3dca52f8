/*
 * Tests three things: that WebProxyInfoLevelServer's EncodeString round-trips and resets, that
 * WebProxyInfoLevelUser saves to and loads from the WebProxyInfo value under the current user's
 * Bridge key, and how GetWebProxy picks the proxy address and credentials from the flags.
 */
using System;
using System.Net;
using Microsoft.Win32;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    public class ProxyInfoTests : INIFolderTestBase
    {
        [Fact]
        public void EncodeStringRoundTripsAndEmptyClears()
        {
            // The user name and password contain colons and digits to check that they come through
            // an EncodeString round trip intact.
            var original = new WebProxyInfoLevelServer
            {
                UseProxyServer = true,
                ProxyServerFQDN = "proxy.test",
                ProxyServerPort = 3128,
                ProxyServerUserCD = "3:a:b",
                ProxyServerUserPassword = ":1:",
            };
            var copy = new WebProxyInfoLevelServer { EncodeString = original.EncodeString };
            Assert.Equal("3:a:b", copy.ProxyServerUserCD);
            Assert.Equal(":1:", copy.ProxyServerUserPassword);
            // A domain that was never set comes back as an empty string, not null.
            Assert.Equal(string.Empty, copy.ProxyServerUserDomain);
            // The copy is expected to produce the same EncodeString as the original.
            Assert.Equal(original.EncodeString, copy.EncodeString);

            // Setting an empty EncodeString resets the settings to their defaults: proxy off,
            // empty host and port 80.
            copy.EncodeString = string.Empty;
            Assert.False(copy.UseProxyServer);
            Assert.Equal(string.Empty, copy.ProxyServerFQDN);
            Assert.Equal(80, copy.ProxyServerPort);
        }

        [Fact]
        public void UserSettingsAreSavedEncryptedInTheRegistry()
        {
            // The value is deleted before and after the test, so the test starts with no stored
            // settings and leaves none behind even if an assertion fails.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\" + BRGEnvironments.BridgeSystemCD))
            {
                key.DeleteValue("WebProxyInfo", false);
                try
                {
                    // With no stored value, the user settings load as defaults.
                    var empty = new WebProxyInfoLevelUser();
                    Assert.False(empty.UseProxyServer);
                    Assert.Equal(80, empty.ProxyServerPort);

                    var saved = new WebProxyInfoLevelUser
                    {
                        UseProxyServer = true,
                        ProxyServerFQDN = "proxy.test",
                        ProxyServerPort = 8080,
                        ProxyServerUserPassword = "s3cret",
                    };
                    saved.Save();

                    var loaded = new WebProxyInfoLevelUser();
                    Assert.True(loaded.UseProxyServer);
                    Assert.Equal("proxy.test", loaded.ProxyServerFQDN);
                    Assert.Equal(8080, loaded.ProxyServerPort);
                    Assert.Equal("s3cret", loaded.ProxyServerUserPassword);
                    // The raw stored value is read back to confirm that neither the password nor
                    // the host appears in it as plain text.
                    using (var reader = new RegReader(RegBase.RegTypeCode.Current, BRGEnvironments.BridgeSystemCD))
                    {
                        var stored = reader.GetString("WebProxyInfo", string.Empty);
                        Assert.DoesNotContain("s3cret", stored);
                        Assert.DoesNotContain("proxy.test", stored);
                    }
                }
                finally
                {
                    key.DeleteValue("WebProxyInfo", false);
                }
            }
        }

        [Fact]
        public void GetWebProxyFollowsTheFlags()
        {
            var info = new WebProxyInfoLevelServer();
            // With default settings, GetWebProxy returns null.
            Assert.Null(info.GetWebProxy());

            info.UseProxyServer = true;
            info.UseProxyServerSettings = true;
            info.ProxyServerFQDN = "proxy.test";
            info.ProxyServerPort = 3128;
            var proxy = (WebProxy)info.GetWebProxy();
            Assert.Equal(new Uri("http://proxy.test:3128/"), proxy.Address);
            Assert.Null(proxy.Credentials);

            info.UseProxyDefaultCredential = true;
            // Default credentials give the shared CredentialCache.DefaultCredentials instance.
            Assert.Same(CredentialCache.DefaultCredentials, info.GetWebProxy().Credentials);

            info.UseProxyDefaultCredential = false;
            // Clear-text credentials become a NetworkCredential with the user and password, and
            // the domain stays empty until one is set.
            info.UseProxyClearTextCredential = true;
            info.ProxyServerUserCD = "alice";
            info.ProxyServerUserPassword = "s3cret";
            var credential = (NetworkCredential)info.GetWebProxy().Credentials;
            Assert.Equal("alice", credential.UserName);
            Assert.Equal("s3cret", credential.Password);
            Assert.Equal(string.Empty, credential.Domain);

            info.ProxyServerUserDomain = "CORP";
            Assert.Equal("CORP", ((NetworkCredential)info.GetWebProxy().Credentials).Domain);
        }
    }
}
