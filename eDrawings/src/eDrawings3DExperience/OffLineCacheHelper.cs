/*
 * Builds one display list of 3DExperience file wrappers by merging an offline set with the server
 * search results held by ConnectMgr, tagging each entry with a _SyncStatus. The constructor stores
 * the manager and XML path, then runs InitOffline and InitOnline; Reconcile queries online again,
 * merges collaborative space names and file keys, and refills DisplayList. UpdatePreviews copies
 * fresh preview image paths into entries already displayed, and WriteToXML saves DisplayList and
 * the server's space list to the XML path. Preview paths are cached per oid in a static dictionary
 * shared by every instance, and downloaded files are tracked per path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using eDrawings;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;


namespace eDrawings3DExperience
{
    /// <summary>
    /// Returns a list of SWFileInfoWrappers for a given collaborative space
    /// This list has taken into account all available caches (eDrawings local storage, local cache, and server)
    /// </summary>
    class OffLineCacheHelper
    {
        private Dictionary<string, _3DExp.SWFileInfoWrapper> mOffline = new Dictionary<string, _3DExp.SWFileInfoWrapper>();
        /// <summary>
        /// Server results keyed by their "oid" property, cleared and rebuilt on every InitOnline
        /// call.
        /// </summary>
        private Dictionary<string, _3DExp.SWFileInfoWrapper> mFromDB = new Dictionary<string, _3DExp.SWFileInfoWrapper>();
        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller holding it sees Reconcile
        /// clear and refill it.
        /// </summary>
        public Dictionary<string, _3DExp.SWFileInfoWrapper> DisplayList
        {
            get
            {
                return mToDisplay;
            }
        }
        private Dictionary<string, _3DExp.SWFileInfoWrapper> mToDisplay = new Dictionary<string, _3DExp.SWFileInfoWrapper>();
        
        private List<string> mCSFromDB = new List<string>(); 
        private List<string> mCSOffline = new List<string>(); 
        private _3DExp.ConnectMgr mMgr;
        private string mXMLname;

        /// <summary>
        /// Merged collaborative space names rebuilt by Reconcile; ArrayOfCS hands out a copy made
        /// with ToArray.
        /// </summary>
        private List<string> mCSL = new List<string>(); 
        private Dictionary<string, _3DExp.SWFileInfoWrapper> mDownloadedFiles = new Dictionary<string, _3DExp.SWFileInfoWrapper>();
        public Dictionary<string, _3DExp.SWFileInfoWrapper> DownloadedFiles
        {
            get { return mDownloadedFiles; }
        }
        /// <summary>
        /// Static, so entries persist across instances; the first preview path stored for an oid is
        /// kept and later paths for it are not written here.
        /// </summary>
        private static Dictionary<string, string> mImageCache = new Dictionary<string, string>();
        public static Dictionary<string, string> ImageCache
        {
            get { return mImageCache; }
        }
  
        public OffLineCacheHelper(string iXMLname, _3DExp.ConnectMgr iMgr)
        {
            mMgr = iMgr;
            mXMLname = iXMLname;
            InitOffline();
            // mMgr must already be assigned here because InitOnline queries it.
            InitOnline();
        }

        public string[] ArrayOfCS
        {
            get
            {
                return mCSL.ToArray();
            }
        }
        
        /// <summary>
        /// Get list from online
        /// </summary>
        private void InitOnline()
        {
            mFromDB.Clear();
             
            int lCount = mMgr.GetSearchListSize();
            for (int i = 0; i < lCount; i++)
            {
                _3DExp.SWFileInfoWrapper lW = mMgr.GetSearchFileAt(i);

                string lOid = null;
                lW.GetProperty("oid", ref lOid);
                // Dictionary.Add throws if two search results report the same oid or if oid comes
                // back null.
                mFromDB.Add(lOid, lW);

                string lImageFilename = lW.GetProperty("_PreviewImageFile");

                if (!mImageCache.ContainsKey(lOid) && !string.IsNullOrEmpty(lImageFilename))
                {
                    mImageCache.Add(lOid, lImageFilename);
                }
            }

             
            string[] csl = null;
            mMgr.GetListOfCollaborativeSpaces(ref csl);
            // mCSFromDB is appended to rather than cleared, so repeated calls add the same names
            // again; the Union in Reconcile removes those repeats.
            mCSFromDB.AddRange(csl);
        }

        internal bool CompareProperties(string iProp, _3DExp.SWFileInfoWrapper iL, _3DExp.SWFileInfoWrapper iR)
        {
            string l = null;
            string r = null;

            iL.GetProperty(iProp, ref l);
            iR.GetProperty(iProp, ref r);

            // String equality compares by value, so two null results count as equal.
            return l == r;
        }

        internal void InitOffline()
        {
            FileInfo fi = new FileInfo(mXMLname);
        }

        /// <summary>
        /// Populates the display list
        /// </summary>
        internal void Reconcile()
        {
            // Re-reads the server list first so the merge uses current results, not those from
            // construction.
            InitOnline();

            string[] lCSOfflineArray = mCSOffline.ToArray();
            string[] lCSFromDBArray = mCSFromDB.ToArray();
            // Union drops duplicate names and keeps first-seen order, so offline names come before
            // server-only names.
            string[] lCS = lCSOfflineArray.Union(lCSFromDBArray).ToArray();

            mCSL.Clear();
            mCSL.AddRange(lCS);

            string[] lKeysOffline = mOffline.Keys.ToArray();
            string[] lKeysOnline = mFromDB.Keys.ToArray();
            // Despite its name, this holds every key found on either side, not only keys present
            // on both.
            string[] lCommonKeys = lKeysOffline.Union(lKeysOnline).ToArray();

            mToDisplay.Clear();
            foreach (string key in lCommonKeys)
            {
                bool lIsOfflineInOffline = mOffline.ContainsKey(key);
                bool lIsOnlineInOffline = mFromDB.ContainsKey(key);
                // Every key in the union is in at least one dictionary, so exactly one of these
                // three flags is true per key.
                bool lOffline = lIsOfflineInOffline == true && lIsOnlineInOffline == false;
                bool lOnline = lIsOfflineInOffline == false && lIsOnlineInOffline == true;
                bool lBoth = lIsOfflineInOffline == true && lIsOnlineInOffline == true;

                if (lOffline)
                {
                    mOffline[key].SetProperty("_SyncStatus", "LocalOnly");
                    mToDisplay.Add(key, mOffline[key]);
                }
                if (lOnline)
                {
                    mFromDB[key].SetProperty("_SyncStatus", "RemoteOnly");
                    mToDisplay.Add(key, mFromDB[key]);
                }
                if (lBoth)
                {
                    _3DExp.SWFileInfoWrapper lOfflineItem = mOffline[key];
                    _3DExp.SWFileInfoWrapper lOnlineItem = mFromDB[key];

                    // If both _LMdate and _LMtime are empty or null, concatenation yields exactly
                    // two spaces plus "GMT", the value tested below.
                    string lRemoteDate = lOnlineItem.GetProperty("_LMdate") + " " + lOnlineItem.GetProperty("_LMtime") + " GMT";
                    string lLocalFile = lOfflineItem.GetProperty("dirname") + "\\" + lOfflineItem.GetProperty("filename");
                    FileInfo fi = new FileInfo(lLocalFile);

                    // With no remote timestamp the versions cannot be compared, so the local copy
                    // is shown as local only.
                    if (lRemoteDate == "  GMT")
                    {
                        lOfflineItem.SetProperty("_SyncStatus", "LocalOnly");
                        mToDisplay.Add(key, lOfflineItem);
                    }
                    else if (!fi.Exists)
                    {
                        lOnlineItem.SetProperty("_SyncStatus", "RemoteOnly");
                        mToDisplay.Add(key, lOnlineItem);
                    }
                    else 
                    {
                        // The GMT suffix makes Parse treat the value as UTC and convert it to
                        // local time, matching LastWriteTime's local basis; an unparseable date
                        // throws FormatException out of Reconcile.
                        DateTime OnlineTime = DateTime.Parse(lRemoteDate);
                        DateTime OfflineTime = fi.LastWriteTime;
                        // Any difference, even sub-second, decides the newer side; InSync needs
                        // exact equality.
                        if (OnlineTime > OfflineTime)
                        {
                            lOnlineItem.SetProperty("_SyncStatus", "RemoteIsLatest");
                            // The newer remote entry keeps the local preview and file location so
                            // the display still points to the copy on disk.
                            lOnlineItem.SetProperty("_PreviewImageFile", lOfflineItem.GetProperty("_PreviewImageFile"));
                            lOnlineItem.SetProperty("dirname", lOfflineItem.GetProperty("dirname"));
                            lOnlineItem.SetProperty("filename", lOfflineItem.GetProperty("filename"));
                            mToDisplay.Add(key, lOnlineItem);
                        }
                        else if (OnlineTime < OfflineTime)
                        {
                            lOfflineItem.SetProperty("_SyncStatus", "LocalIsLatest");
                            mToDisplay.Add(key, lOfflineItem);
                        }
                        else if (OnlineTime == OfflineTime)
                        {
                            lOfflineItem.SetProperty("_SyncStatus", "InSync");
                            mToDisplay.Add(key, lOfflineItem);
                        }
                    }
                }
            }
        }

        internal void UpdatePreviews()
        {
            InitOnline();

            // Only server keys are visited, so entries shown as local only keep their preview
            // path.
            string[] lCommonKeys = mFromDB.Keys.ToArray();
            try
            {
                foreach (string key in lCommonKeys)
                {
                    _3DExp.SWFileInfoWrapper item;
                    // Keys not already in DisplayList are skipped, so this changes nothing unless
                    // Reconcile has filled the list first.
                    if (mToDisplay.TryGetValue(key, out item) && item != null)
                        {
                            item.SetProperty("_PreviewImageFile", mFromDB[key].GetProperty("_PreviewImageFile"));
                        }
                }
            }
            catch (KeyNotFoundException)
            {
            }
        }

        internal void WriteToXML()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The new document has no root yet, so this is null and InsertBefore places the
            // declaration at the end, which is currently the start.
            XmlElement root = xmlDocument.DocumentElement;
            xmlDocument.InsertBefore(xmlDeclaration, root);

            // Layout is Root containing SearchList, with one SWFileInfo element per displayed
            // entry and one attribute per property, and CSList with one CS element per space name.
            XmlElement rootEl = xmlDocument.CreateElement(string.Empty, "Root", string.Empty);
            xmlDocument.AppendChild(rootEl);

            XmlElement searchListEl = xmlDocument.CreateElement(string.Empty, "SearchList", string.Empty);
            rootEl.AppendChild(searchListEl);

            XmlElement csListEl = xmlDocument.CreateElement(string.Empty, "CSList", string.Empty);
            rootEl.AppendChild(csListEl);

            foreach (KeyValuePair<string, _3DExp.SWFileInfoWrapper> entry in mToDisplay)
            {
                var lFileInfo = entry.Value;
                XmlElement subElement = xmlDocument.CreateElement(string.Empty, "SWFileInfo", string.Empty);

                var lData = lFileInfo.GetData();
                foreach (KeyValuePair<string, string> pair in lData)
                {
                    try
                    {
                        // Values that are empty or whitespace only are written as empty
                        // attributes, so a value of two spaces is saved as "".
                        if (!string.IsNullOrWhiteSpace(pair.Value))
                        {
                            subElement.SetAttribute(pair.Key, pair.Value);
                        }
                        else 
                        {
                            subElement.SetAttribute(pair.Key, string.Empty);
                        }
                    }
                    catch (XmlException)
                    {
                    	//Eating xml exception for property name starting with an illegal character
                    }
                }
                searchListEl.AppendChild(subElement);
            }

            
            string[] csl = null;
            // Space names are fetched from the manager again here, not taken from mCSL, so
            // offline-only names are not written.
            mMgr.GetListOfCollaborativeSpaces(ref csl);
            foreach(string cs in csl)
            {
                XmlElement csEl = xmlDocument.CreateElement(string.Empty, "CS", string.Empty);
                csEl.SetAttribute("name", cs);
                csListEl.AppendChild(csEl);
            }

            // Writing to a temporary file first means a failing Save leaves the existing XML
            // untouched.
            xmlDocument.Save(mXMLname + "tmp");

            FileInfo fi = new FileInfo(mXMLname);
            if (fi.Exists)
            {
                // File.Move throws when the destination exists, so the old file is removed before
                // the rename.
                File.Delete(fi.FullName);
            }
           
            File.Move(mXMLname + "tmp", mXMLname);
        }

        internal void MarkFileAsDownloaded(string path, _3DExp.SWFileInfoWrapper w)
        {
            // A path that is already recorded keeps its first wrapper; later calls for it are
            // ignored.
            if(mDownloadedFiles.Keys.Contains(path) == false)
            {
                mDownloadedFiles.Add(path, w);
            }
        }

        internal bool IsFileOffline(string path)
        {
            // True only for paths recorded by MarkFileAsDownloaded on this instance, matched as
            // exact, case-sensitive strings.
            return mDownloadedFiles.Keys.Contains(path);
        }
    }
}
