/*
 * Each test gets a temporary folder whose server subfolder holds files in two spaces; a ConnectMgr
 * is connected to that folder and has already searched when the test starts. The tests then check
 * OffLineCacheHelper: Reconcile turns the search results into DisplayList entries keyed by space
 * and file name, plus a space list. UpdatePreviews refreshes preview paths, WriteToXML saves both
 * lists, and MarkFileAsDownloaded records local files. Dispose removes the folder after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using _3DExp;
using eDrawings3DExperience;
using Xunit;

namespace tests
{
    /// <summary>
    /// The offline cache over the connector stand-in, whose server is a folder made here.
    /// </summary>
    public class OffLineCacheHelperTests : IDisposable
    {
        readonly string mRoot = Path.Combine(Path.GetTempPath(), "cache" + Guid.NewGuid().ToString("N"));
        readonly string mServer, mXml;
        // Spaces are named anew per test, since ImageCache is shared by every helper.
        readonly string mDesign = "Design" + Guid.NewGuid().ToString("N"), mReview = "Review" + Guid.NewGuid().ToString("N");
        readonly ConnectMgr mMgr = new ConnectMgr();

        public OffLineCacheHelperTests()
        {
            mServer = Path.Combine(mRoot, "server");
            mXml = Path.Combine(mRoot, "CSConnect.xml");
            Put(mDesign, "Bracket.easm");
            Put(mDesign, "IMAGE_Bracket.png");
            Put(mReview, "Plate.eprt");
            mMgr.SetWorkingDirectory(mRoot);
            mMgr.Connect("ann", "secret", mServer, "", "", "cas");
            // Search runs once here, so helpers see the three files placed above; tests that add
            // files must call it again.
            mMgr.Search();
        }

        public void Dispose()
        {
            Directory.Delete(mRoot, true);
        }

        /// <summary>
        /// Creates the space folder if needed and writes a file whose text is its own name, so only
        /// names and placement matter.
        /// </summary>
        void Put(string space, string file)
        {
            Directory.CreateDirectory(Path.Combine(mServer, space));
            File.WriteAllText(Path.Combine(mServer, space, file), file);
        }

        [Fact]
        public void ReconcileShowsSearchedObjectsAsRemoteOnlyAndEachSpaceOnce()
        {
            OffLineCacheHelper helper = new OffLineCacheHelper(mXml, mMgr);
            helper.Reconcile();

            Assert.Equal(new[] { mDesign, mReview }, helper.ArrayOfCS);
            // The IMAGE_ file is not among the keys; it shows up only as Bracket.easm's preview.
            Assert.Equal(new[] { mDesign + "/Bracket.easm", mReview + "/Plate.eprt" }, helper.DisplayList.Keys.OrderBy(k => k));
            Assert.All(helper.DisplayList.Values, w => Assert.Equal("RemoteOnly", w.GetProperty("_SyncStatus")));
        }

        [Fact]
        public void FirstPreviewIsCachedAndUpdatePreviewsChangesOnlyDisplayedObjects()
        {
            string bracket = mDesign + "/Bracket.easm";
            string firstPreview = Path.Combine(mServer, mDesign, "IMAGE_Bracket.png");
            OffLineCacheHelper helper = new OffLineCacheHelper(mXml, mMgr);
            helper.Reconcile();

            // A newer preview and a new object are added after Reconcile, and the search is rerun
            // so the manager sees them.
            Put(mDesign, "IMAGE_Bracket.jpg");
            Put(mDesign, "Gear.eprt");
            mMgr.Search();
            helper.UpdatePreviews();

            // ImageCache keeps the first preview found for the key, while the displayed wrapper
            // takes the newer one.
            Assert.Equal(firstPreview, OffLineCacheHelper.ImageCache[bracket]);
            Assert.Equal(Path.Combine(mServer, mDesign, "IMAGE_Bracket.jpg"), helper.DisplayList[bracket].GetProperty("_PreviewImageFile"));
            // Gear.eprt comes only from the second search, and UpdatePreviews does not add it to
            // DisplayList.
            Assert.False(helper.DisplayList.ContainsKey(mDesign + "/Gear.eprt"));
        }

        [Fact]
        public void WriteToXMLReplacesTheFileWithDisplayedObjectsAndSpaces()
        {
            // Content that is not XML is written first, so Load below succeeds only if WriteToXML
            // replaces the file.
            File.WriteAllText(mXml, "old");
            OffLineCacheHelper helper = new OffLineCacheHelper(mXml, mMgr);
            helper.Reconcile();
            helper.WriteToXML();

            XmlDocument xml = new XmlDocument();
            xml.Load(mXml);
            Assert.Equal(new[] { "Bracket.easm", "Plate.eprt" },
                xml.SelectNodes("Root/SearchList/SWFileInfo").Cast<XmlElement>().Select(e => e.GetAttribute("title")).OrderBy(t => t));
            Assert.Equal("RemoteOnly", ((XmlElement)xml.SelectSingleNode("Root/SearchList/SWFileInfo")).GetAttribute("_SyncStatus"));
            Assert.Equal(new[] { mDesign, mReview }, xml.SelectNodes("Root/CSList/CS").Cast<XmlElement>().Select(e => e.GetAttribute("name")));
            Assert.False(File.Exists(mXml + "tmp"));
        }

        [Fact]
        public void TheFirstWrapperMarkedForAPathIsKept()
        {
            OffLineCacheHelper helper = new OffLineCacheHelper(mXml, mMgr);
            // Reconcile is not called; the wrappers come straight from the manager's search
            // results.
            SWFileInfoWrapper first = mMgr.GetSearchFileAt(0), second = mMgr.GetSearchFileAt(1);
            string path = Path.Combine(mRoot, "Bracket.easm");

            helper.MarkFileAsDownloaded(path, first);
            helper.MarkFileAsDownloaded(path, second);

            Assert.Same(first, helper.DownloadedFiles[path]);
            Assert.True(helper.IsFileOffline(path));
            Assert.False(helper.IsFileOffline(Path.Combine(mRoot, "Plate.eprt")));
        }
    }
}
