/*
 * Provides a test base that, around every test, deletes both settings files and resets
 * INIHTTPCheck's static cache. The tests then check that HTTP check settings come from
 * BRGHTTPCheck.ini, with defaults where no value is set. They also check that server proxy
 * settings are saved to BRGWebProxy.ini without plain-text credentials and are picked up by a
 * watcher's Refresh.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace lorrevia.com.Bridge.Common.Tests
{
    /// <summary>
    /// Starts and ends each test with no settings files in the INI folder and no cached HTTP check settings.
    /// </summary>
    public abstract class INIFolderTestBase : IDisposable
    {
        protected static readonly string s_Folder = new BRGEnvironments(BRGEnvironments.BridgeSystemCD).INIFileFolderPath;

        protected INIFolderTestBase()
        {
            clean();
        }

        public virtual void Dispose()
        {
            clean();
        }

        private static void clean()
        {
            File.Delete(Path.Combine(s_Folder, "BRGWebProxy.ini"));
            File.Delete(Path.Combine(s_Folder, "BRGHTTPCheck.ini"));
            // The static field is cleared through reflection so that a settings instance cached in
            // one test is not reused by the next.
            typeof(INIHTTPCheck).GetField("s_INIHTTPCheck", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    public class INISettingsTests : INIFolderTestBase
    {
        [Fact]
        public void HTTPCheckSettingsComeFromTheFileWithDefaults()
        {
            // With no file, the defaults are auto-redirect on, 50 redirects and keep-alive off.
            var defaults = new INIHTTPCheck();
            Assert.True(defaults.WebRequestAutoRedirect);
            Assert.Equal(50, defaults.WebRequestMaximumRedirectCount);
            Assert.False(defaults.WebRequestKeepAlive);

            var iniFile = new INIFile(s_Folder, "BRGHTTPCheck.ini", false, false);
            iniFile["WebRequestMaximumRedirectCount"].SetIntSingleValue(7);
            iniFile["WebRequestKeepAlive"].SetBoolSingleValue(true);
            iniFile.Save(BRGEnvironments.BridgeSystemCD);

            // The HttpCheck is built after Save, so its values come from the file; auto-redirect
            // was not saved and keeps its default.
            var check = new HttpCheck("http://127.0.0.1/");
            Assert.True(check.AllowAutoRedirect);
            Assert.Equal(7, check.MaximumAutoRedirections);
            Assert.True(check.KeepAlive);
        }

        [Fact]
        public void ServerSettingsAreSavedWithCredentialsEncrypted()
        {
            var watcher = new INIWebProxy();
            Assert.False(new WebProxyInfoLevelServer().ExitsINIFile);
            // With no file yet, the watcher's Refresh reports no change.
            Assert.False(watcher.Refresh());

            var saved = new WebProxyInfoLevelServer
            {
                UseProxyServer = true,
                UseProxyServerSettings = true,
                ProxyServerFQDN = "[::1]",
                ProxyServerPort = 3128,
                UseProxyClearTextCredential = true,
                ProxyServerUserCD = "alice",
                ProxyServerUserPassword = "s3cret",
            };
            saved.Save();

            Assert.True(saved.ExitsINIFile);
            Assert.Equal(saved.EncodeString, new WebProxyInfoLevelServer().EncodeString);
            Assert.True(watcher.Refresh());
            Assert.Equal("s3cret", watcher.ProxyServerUserPassword);
            // A second Refresh with no save in between returns false.
            Assert.False(watcher.Refresh());

            saved.ProxyServerPort = 8080;
            saved.Save();
            Assert.True(watcher.Refresh());
            Assert.Equal(8080, watcher.ProxyServerPort);

            // The raw file is read to confirm that the user name and password are not stored as
            // plain text, and that a ProxyServerUserDomain section, when read, is empty.
            var text = File.ReadAllText(watcher.INIFilePath);
            Assert.DoesNotContain("alice", text);
            Assert.DoesNotContain("s3cret", text);
            Assert.Equal(string.Empty, new INIFile(s_Folder, "BRGWebProxy.ini", false, false)["ProxyServerUserDomain"].SingleValue);
        }
    }
}
