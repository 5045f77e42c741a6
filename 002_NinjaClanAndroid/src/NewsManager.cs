/*
 * Maintains a locally cached promotion feed: an XML list of items that is saved as Ads.xml in
 * isolated storage along with the image files it names. Start checks the age of that file and,
 * when it is missing or older than the update interval, runs PerformUpdate on a new thread.
 * PerformUpdate downloads the XML, fetches each missing image one after another, and writes
 * Ads.xml last. LoadLocalData reads the saved file into News, counts items, and compares item ids
 * with a stored maximum to set HasNewNews. GetAdSprite and GetImageFileSprite turn stored images
 * into Cocos2D sprites. Items whose AppId equals AppId are skipped throughout.
 */
using System;
using System.IO.IsolatedStorage;
using System.Threading;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Net;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// ImageFile is filled from an item's NewsFile attribute, so it names a file in isolated
    /// storage rather than a URL.
    /// </summary>
    public class NewsItem
    {
        public string DownloadURL { get; set; }
        public string ImageFile { get; set; }

        public NewsItem(string downloadURL, string imageFile)
        {
            this.DownloadURL = downloadURL;
            this.ImageFile = imageFile;
        }

        public NewsItem()
        {
        }
    }

    public class NewsManager
    {
        /// <summary>
        /// Start compares the age of Ads.xml with this value. LoadLocalData overwrites it from the
        /// UpdateInterval attribute and resets it to 96 when that attribute is absent.
        /// </summary>
        private static int UpdateIntervalInHours = 96;
        /// <summary>
        /// Only LoadLocalData sets this. A file written by PerformUpdate takes effect on the next
        /// LoadLocalData call.
        /// </summary>
        private static XDocument MyAdsXml = null;
        /// <summary>
        /// Counts the loaded items that belong to other apps. GetAdSprite uses it to choose an
        /// item.
        /// </summary>
        private static int MyAdCount = 0;
        public static string AdDataURL { get; set; }
        public static string  AppId { get; set; }
        public static bool IsUpdating { get; set; }
        public static bool HasNewNews { get; set; }
        public static List<NewsItem> News { get; set; }

        /// <summary>
        /// The download thread and the WebClient completion handler share this flag. Volatile makes
        /// the thread re-read it each time around the wait loop.
        /// </summary>
        private static volatile NewsDownloadState DownloadState = NewsDownloadState.None;

        /// <summary>
        /// News and HasNewNews are reset on every call. If no Ads.xml exists, News stays empty and
        /// HasNewNews stays false.
        /// </summary>
        public static void LoadLocalData()
        {
            News = new List<NewsItem>();
            HasNewNews = false;

            IsolatedStorageFile MyFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (MyFile.FileExists("Ads.xml"))
            {
                using (var MyStream = MyFile.OpenFile("Ads.xml", System.IO.FileMode.Open))
                {
                    MyAdsXml = XDocument.Load(MyStream);

                    // When there are several Items elements, the last one decides the interval.
                    foreach (XElement el in MyAdsXml.Descendants("Items"))
                    {
                        XAttribute MyInterval = el.Attribute("UpdateInterval");
                        if (MyInterval != null)
                        {
                            UpdateIntervalInHours = Convert.ToInt32(MyInterval.Value);
                        }
                        else
                        {
                            UpdateIntervalInHours = 96;
                        }
                    }

                    //
                    // load list of news items ( also tell if there is new news )
                    //
                    CCUserDefault MyUserDefaults = CCUserDefault.SharedUserDefault;

                    int MyLastNewsIdSeen = 0;
                    if (MyUserDefaults.GetIntegerForKey("MaxNewsId", 0) > 0)
                    {
                        MyLastNewsIdSeen = MyUserDefaults.GetIntegerForKey("MaxNewsId");
                    }

                    // If the stored maximum is 5 and the items have ids 3, 7 and 6, item 7 sets
                    // HasNewNews and stores 7, while item 6 does not. Because the new maximum is
                    // saved straight away, an item counts as new only on the first load that sees
                    // it.
                    foreach (XElement el in MyAdsXml.Descendants("Item"))
                    {
                        if (el.Attribute("AppId").Value != NewsManager.AppId)
                        {
                            MyAdCount += 1;

                            // Every other-app item is counted in MyAdCount, but only items with a
                            // DownloadURL are added to News.
                            if (el.Attribute("DownloadURL") != null)
                            {
                                News.Add(new NewsItem(el.Attribute("DownloadURL").Value, el.Attribute("NewsFile").Value));
                            }

                            int MyCurrentNewsId = Convert.ToInt32(el.Attribute("Id").Value);
                            if (MyCurrentNewsId > MyLastNewsIdSeen)
                            {
                                HasNewNews = true;
                                MyLastNewsIdSeen = MyCurrentNewsId;
                                MyUserDefaults.SetIntegerForKey("MaxNewsId", MyLastNewsIdSeen);
                                MyUserDefaults.Flush();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When IsUpdating is set, nothing happens. For example, with the default interval of 96, a
        /// file last written 100 hours ago triggers an update, while one written 50 hours ago does
        /// not.
        /// </summary>
        public static void Start()
        {
            if (IsUpdating)
            {
                return;
            }

            bool MyNeedsUpdate = false;
            IsolatedStorageFile MyFile = IsolatedStorageFile.GetUserStoreForApplication();
            if (MyFile.FileExists("Ads.xml"))
            {
                DateTimeOffset MyFileTime = MyFile.GetLastWriteTime("Ads.xml");
                if (DateTime.Now.Subtract(MyFileTime.DateTime).TotalHours > UpdateIntervalInHours)
                {
                    MyNeedsUpdate = true;
                }
            }
            else
            {
                MyNeedsUpdate = true;
            }

            if (MyNeedsUpdate)
            {
                (new Thread(NewsManager.PerformUpdate)).Start();
            }
        }

        /// <summary>
        /// IsUpdating stays true from here until an exit path in the completion handler clears it.
        /// The thread itself ends right after starting the XML request, and the handler does the
        /// rest of the work.
        /// </summary>
        public static void PerformUpdate()
        {
            NewsManager.IsUpdating = true;

            IsolatedStorageFile MyIsolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();

            WebClient wc1 = new WebClient();

            wc1.OpenReadCompleted += (sender1, e1) =>
            {
                //
                // check for error
                //
                if (e1.Error != null)
                {
                    NewsManager.IsUpdating = false;
                    return;
                }
                else
                {
                    try
                    {
                    using (var MyStream = e1.Result)
                    {
                        XDocument MyXDoc = XDocument.Load(MyStream);

                        foreach (XElement MyElement in MyXDoc.Descendants("Item"))
                        {
                            // For each other-app item, the File image is fetched from URL if it is
                            // not stored yet. The NewsFile image is fetched from NewsImage only
                            // when that attribute exists and the file is missing.
                            if (NewsManager.AppId != MyElement.Attribute("AppId").Value)
                            {
                                //
                                // store ad content if it doesn't exist
                                //
                                if (!MyIsolatedStorageFile.FileExists(MyElement.Attribute("File").Value))
                                {
                                    WebClient wc2 = new WebClient();

                                    wc2.OpenReadCompleted += (sender2, e2) =>
                                    {
                                        //
                                        // check for error
                                        //
                                        if (e2.Error != null)
                                        {
                                            DownloadState = NewsDownloadState.DownloadError;
                                            return;
                                        }
                                        else
                                        {
                                            Stream MySteamWriter = MyIsolatedStorageFile.OpenFile(MyElement.Attribute("File").Value, FileMode.Create);
                                            e2.Result.CopyTo(MySteamWriter);
                                            MySteamWriter.Flush();
                                            MySteamWriter.Close();
                                            MySteamWriter.Dispose();

                                            DownloadState = NewsDownloadState.Downloaded;
                                        }
                                    };

                                    // The state is reset to None before the request starts. The
                                    // loop then spins until the handler sets Downloaded or
                                    // DownloadError, so the files are fetched one at a time in
                                    // document order.
                                    DownloadState = NewsDownloadState.None;
                                    wc2.OpenReadAsync(new Uri(MyElement.Attribute("URL").Value));

                                    while (DownloadState == NewsDownloadState.None)
                                    {
                                        //
                                        // Wait for Download to Complete
                                        //
                                    }

                                    //
                                    // if download had an error, then leave updated
                                    //
                                    if (DownloadState == NewsDownloadState.DownloadError)
                                    {
                                        // Returning here skips the write of Ads.xml, so the old
                                        // file and its timestamp stay and the next Start tries
                                        // again. Files that were already saved pass the FileExists
                                        // check and are not downloaded a second time.
                                        NewsManager.IsUpdating = false;
                                        return;
                                    }
                                }

                                //
                                // store separate newsimage if present and it doesn't exist
                                //
                                if (MyElement.Attribute("NewsImage") != null && !MyIsolatedStorageFile.FileExists(MyElement.Attribute("NewsFile").Value))
                                {
                                    WebClient wc2 = new WebClient();

                                    wc2.OpenReadCompleted += (sender2, e2) =>
                                    {
                                        //
                                        // check for error
                                        //
                                        if (e2.Error != null)
                                        {
                                            DownloadState = NewsDownloadState.DownloadError;
                                            return;
                                        }
                                        else
                                        {
                                            Stream MySteamWriter = MyIsolatedStorageFile.OpenFile(MyElement.Attribute("NewsFile").Value, FileMode.Create);
                                            e2.Result.CopyTo(MySteamWriter);
                                            MySteamWriter.Flush();
                                            MySteamWriter.Close();
                                            MySteamWriter.Dispose();

                                            DownloadState = NewsDownloadState.Downloaded;
                                        }
                                    };

                                    DownloadState = NewsDownloadState.None;
                                    wc2.OpenReadAsync(new Uri(MyElement.Attribute("NewsImage").Value));

                                    while (DownloadState == NewsDownloadState.None)
                                    {
                                        //
                                        // Wait for Download to Complete
                                        //
                                    }

                                    //
                                    // if download had an error, then leave updated
                                    //
                                    if (DownloadState == NewsDownloadState.DownloadError)
                                    {
                                        NewsManager.IsUpdating = false;
                                        return;
                                    }
                                }
                            }
                        }

                        //
                        // store latest     ad file locally
                        //
                        Stream MyStreamWriter = MyIsolatedStorageFile.OpenFile("Ads.xml", FileMode.Create);
                        // Ads.xml is written only after every image is stored, so its write time,
                        // which Start checks, marks a finished update.
                        MyXDoc.Save(MyStreamWriter);
                        MyStreamWriter.Flush();
                        MyStreamWriter.Close();
                        MyStreamWriter.Dispose();
                        NewsManager.IsUpdating = false;
                        MyIsolatedStorageFile.Dispose();
                    }
                    }
                    catch (Exception)
                    {
                        // After an exception, Ads.xml is not written, which leaves the previous
                        // file in place.
                        NewsManager.IsUpdating = false;
                    }
                }
            };

            wc1.OpenReadAsync(new Uri(NewsManager.AdDataURL));
        }

        /// <summary>
        /// Returns null when no XML has been loaded or no other-app item was counted. Images must
        /// already be in storage, because the files are opened without any download.
        /// </summary>
        public static CCSprite GetAdSprite()
        {
            //
            // check to see if ads.xml exists
            //
            if (MyAdsXml != null && MyAdCount > 0)
            {
                Random MyRand = new Random();
                int MyRandomNumber = MyRand.Next(100);   // 0 to 99

                // calculate news item to select
                while (MyRandomNumber >= MyAdCount)
                {
                    // This repeated subtraction gives the remainder. For example, with MyAdCount
                    // 3, a roll of 47 becomes 2.
                    MyRandomNumber -= MyAdCount;
                }

                // know select that ads to retrieve
                foreach (XElement MyElement in MyAdsXml.Descendants("Item"))
                {
                    //
                    // store ad content if it doesn't exist
                    //
                    if (MyRandomNumber == 0 && MyElement.Attribute("AppId").Value != AppId)
                    {
                        Stream MyStreamReader = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(MyElement.Attribute("File").Value, FileMode.Open);
                        var MyTexture = Texture2D.FromStream(CCDrawManager.GraphicsDevice, MyStreamReader);
                        MyStreamReader.Close();

                        CCTexture2D MyAdTexture = new CCTexture2D();
                        MyAdTexture.InitWithTexture(MyTexture);

                        return new CCSprite(MyAdTexture);
                    }

                    // Only other-app items count down, so a remainder of 2 selects the third such
                    // item. Items for this app are passed over without being counted.
                    if (MyElement.Attribute("AppId").Value != AppId)
                    {
                        MyRandomNumber--;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The file is opened with FileMode.Open, so it must already exist in isolated storage, for
        /// example as a NewsFile saved by PerformUpdate.
        /// </summary>
        public static CCSprite GetImageFileSprite(string imageFile)
        {
            Stream MyStreamReader = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(imageFile, FileMode.Open);
            var MyTexture = Texture2D.FromStream(CCDrawManager.GraphicsDevice, MyStreamReader);
            MyStreamReader.Close();

            CCTexture2D MyAdTexture = new CCTexture2D();
            MyAdTexture.InitWithTexture(MyTexture);

            return new CCSprite(MyAdTexture);
        }
    }
}
