using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Cocos2D;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    // The news feed downloaded from the stand-in news server (stubs/NewsServer) on 127.0.0.1, then read back.
    [Collection("Game")]
    public class NewsTests
    {
        // Serves the folder on a free loopback port; Ads.xml names the README's port 8765, replaced by this one.
        private static HttpListener ServeFolder(string folder, out string prefix)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            prefix = "http://127.0.0.1:" + port + "/";
            string myPrefix = prefix;
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                    byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : null;
                    if (body != null && file.EndsWith(".xml"))
                        body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("http://127.0.0.1:8765/", myPrefix));
                    context.Response.StatusCode = body == null ? 404 : 200;
                    if (body != null)
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }

        // Isolated storage under a temp folder if the process has not used it yet; no feed seen before
        private static IsolatedStorageFile StoreWithoutFeed()
        {
            string dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "NinjaClanTests", Guid.NewGuid().ToString("N")));
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            DeleteFeed(store);
            return store;
        }

        private static void DeleteFeed(IsolatedStorageFile store)
        {
            foreach (string name in new[] { "Ads.xml", "News1.png", "News1News.png" })
                if (store.FileExists(name))
                    store.DeleteFile(name);
        }

        [Fact]
        public void FeedIsDownloadedThenReadBack()
        {
            string root = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "NewsServer")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            IsolatedStorageFile store = StoreWithoutFeed();
            CCUserDefault.SharedUserDefault.SetIntegerForKey("MaxNewsId", 0);

            string prefix;
            using (HttpListener listener = ServeFolder(Path.Combine(root, "stubs", "NewsServer"), out prefix))
            {
                NewsManager.AppId = "NinjaClan";
                NewsManager.AdDataURL = prefix + "Ads.xml";
                NewsManager.Start();
                var clock = Stopwatch.StartNew();
                while ((NewsManager.IsUpdating || !store.FileExists("Ads.xml")) && clock.Elapsed < TimeSpan.FromSeconds(20))
                    Thread.Sleep(50);
            }

            Assert.True(store.FileExists("Ads.xml"));
            Assert.True(store.FileExists("News1.png"));
            Assert.True(store.FileExists("News1News.png"));
            Assert.False(store.FileExists("News2.png"));

            NewsManager.LoadLocalData();
            Assert.True(NewsManager.HasNewNews);
            NewsItem news = Assert.Single(NewsManager.News);
            Assert.Equal("News1News.png", news.ImageFile);
            Assert.Equal(prefix + "OtherClanGame", news.DownloadURL);
            Assert.Equal(1, CCUserDefault.SharedUserDefault.GetIntegerForKey("MaxNewsId"));
            DeleteFeed(store);
        }

        // A feed whose item lacks its file ends the update instead of throwing on the download's thread.
        [Fact]
        public void FeedWithAnItemWithoutItsFileEndsTheUpdate()
        {
            string folder = Path.Combine(Path.GetTempPath(), "NinjaClanTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Ads.xml"), "<Items><Item Id=\"1\" AppId=\"OtherClanGame\" /></Items>");
            IsolatedStorageFile store = StoreWithoutFeed();

            string prefix;
            using (HttpListener listener = ServeFolder(folder, out prefix))
            {
                NewsManager.AppId = "NinjaClan";
                NewsManager.AdDataURL = prefix + "Ads.xml";
                NewsManager.Start();
                var clock = Stopwatch.StartNew();
                while (!NewsManager.IsUpdating && clock.Elapsed < TimeSpan.FromSeconds(2))
                    Thread.Sleep(10);
                while (NewsManager.IsUpdating && clock.Elapsed < TimeSpan.FromSeconds(20))
                    Thread.Sleep(50);
            }

            Assert.False(NewsManager.IsUpdating);
            Assert.False(store.FileExists("Ads.xml"));
        }
    }
}
