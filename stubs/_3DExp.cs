// Stand-in for the cloud platform's connector (its servers and sign-in can't be had here). The
// "server" is a local folder, the one the launcher settings name (SWXAppLauncherParams.xml,
// ServerUrl file://<folder>/enovia): each sub-folder is a collaborative space and each file in it
// an object; IMAGE_<title>.* beside it is the object's preview and <title>.lock, holding a user
// name, a lock. Sessions are files in <folder>/.sessions named by their sign-in cookie.
// Asynchronous calls do their work, then post message 0x8001 to the handle given to SetHandle,
// lParam = success | action type << 1 | last event << 11; with no handle nothing is posted.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace _3DExp
{
    /// <summary>
    /// Properties of one platform object or file, by name.
    /// </summary>
    public class SWFileInfoWrapper
    {
        private readonly Dictionary<string, string> mData = new Dictionary<string, string>();

        public List<SWFileInfoWrapper> Children { get; private set; }

        public SWFileInfoWrapper()
        {
            Children = new List<SWFileInfoWrapper>();
        }

        /// <summary>
        /// The property's value; empty when it is not set.
        /// </summary>
        public string GetProperty(string name)
        {
            string value;
            return mData.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>
        /// Sets value to the property, or to null when it is not set.
        /// </summary>
        public bool GetProperty(string name, ref string value)
        {
            return mData.TryGetValue(name, out value);
        }

        public void SetProperty(string name, string value)
        {
            mData[name] = value;
        }

        public Dictionary<string, string> GetData()
        {
            return mData;
        }

        /// <summary>
        /// Makes this a child of parent: it is checked in with it.
        /// </summary>
        public void SetParent(SWFileInfoWrapper parent)
        {
            parent.Children.Add(this);
        }
    }

    public class ConnectMgr
    {
        const int WM_CONNECTION = 0x8001;
        const ushort LOGIN = 1, LOGOUT = 3, SEARCH_PATTERN = 4, DOWNLOAD = 6, CHECKIN = 13, SEARCH = 20;

        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private IntPtr mHandle = IntPtr.Zero;
        private string mWorkingDirectory = Path.GetTempPath();
        private bool mUsePreferredContext;
        // The session belongs to the process, whichever window's connector signed in.
        private static string mServer;
        private static string mContext;
        private static string mUser;
        private static string mCookie = "";
        private List<SWFileInfoWrapper> mSearchList = new List<SWFileInfoWrapper>();
        private List<SWFileInfoWrapper> mTransaction = new List<SWFileInfoWrapper>();

        public void UsePreferredContext(bool use) { mUsePreferredContext = use; }
        public void SetWorkingDirectory(string path) { mWorkingDirectory = path; }
        public void SetHandle(IntPtr handle) { mHandle = handle; }

        void Post(ushort action, bool success)
        {
            if (mHandle != IntPtr.Zero)
            {
                long lParam = (success ? 1 : 0) | (action << 1) | (action << 11);
                PostMessage(mHandle, WM_CONNECTION, IntPtr.Zero, new IntPtr(lParam));
            }
        }

        bool SignedIn { get { return mUser != null; } }

        string SessionFile(string server, string cookie)
        {
            return Path.Combine(server, ".sessions", cookie);
        }

        /// <summary>
        /// Signs in to the server folder; a session cookie is issued for the user.
        /// </summary>
        public void Connect(string user, string password, string server, string context, string filter, string casServer)
        {
            bool ok = !string.IsNullOrWhiteSpace(user) && !string.IsNullOrEmpty(password) && Directory.Exists(server);
            if (ok)
            {
                mServer = server;
                mContext = context;
                mUser = user.Trim();
                mCookie = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Path.Combine(server, ".sessions"));
                File.WriteAllText(SessionFile(server, mCookie), mUser);
            }
            Post(LOGIN, ok);
        }

        /// <summary>
        /// Signs in again with a cookie issued before; false when the server has no such session.
        /// </summary>
        public bool LoginWithCASCookie_Block(string cookie, string namedSpace, string server, string casServer)
        {
            if (string.IsNullOrEmpty(cookie) || cookie.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(SessionFile(server, cookie)))
            {
                return false;
            }
            mServer = server;
            mContext = namedSpace;
            mCookie = cookie;
            mUser = File.ReadAllText(SessionFile(server, cookie));
            return true;
        }

        public string GetCASCookie() { return mCookie; }

        public string GetUserInfo_Block() { return mUser; }

        public void LogOut()
        {
            Logout_Block();
            Post(LOGOUT, true);
        }

        /// <summary>
        /// Ends the session: its cookie is no longer accepted.
        /// </summary>
        public void Logout_Block()
        {
            if (SignedIn && File.Exists(SessionFile(mServer, mCookie)))
            {
                File.Delete(SessionFile(mServer, mCookie));
            }
            mUser = null;
            mCookie = "";
        }

        IEnumerable<string> Spaces()
        {
            return SignedIn ? Directory.GetDirectories(mServer).Select(Path.GetFileName).Where(n => !n.StartsWith(".")).OrderBy(n => n, StringComparer.Ordinal)
                : Enumerable.Empty<string>();
        }

        public void GetListOfCollaborativeSpaces(ref string[] spaces)
        {
            spaces = Spaces().ToArray();
        }

        /// <summary>
        /// Where a save goes without a chosen space: the preferred context when it is to be used,
        /// else the first space.
        /// </summary>
        string DefaultSpace()
        {
            if (mUsePreferredContext && !string.IsNullOrWhiteSpace(mContext) && Spaces().Contains(mContext))
            {
                return mContext;
            }
            return Spaces().FirstOrDefault();
        }

        static bool IsObjectFile(string name)
        {
            return !name.StartsWith("IMAGE_") && !name.EndsWith(".lock");
        }

        SWFileInfoWrapper Describe(string space, string title)
        {
            string path = Path.Combine(mServer, space, title);
            SWFileInfoWrapper w = new SWFileInfoWrapper();
            w.SetProperty("oid", space + "/" + title);
            w.SetProperty("title", title);
            w.SetProperty("name", Path.GetFileNameWithoutExtension(title));
            w.SetProperty("filename", title);
            w.SetProperty("dirname", mWorkingDirectory);
            w.SetProperty("collabspace", space);
            string cadtype = Path.GetExtension(title).TrimStart('.').ToLowerInvariant();
            w.SetProperty("cadtype", cadtype);
            w.SetProperty("type", cadtype == "eprt" ? "SW eDrawings Part" : cadtype == "easm" ? "SW eDrawings Assembly" : cadtype == "edrw" ? "SW eDrawings Drawing" : cadtype);
            DateTime modified = File.GetLastWriteTimeUtc(path);
            w.SetProperty("_LMdate", modified.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            w.SetProperty("_LMtime", modified.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            w.SetProperty("_LockedBy", File.Exists(path + ".lock") ? File.ReadAllText(path + ".lock").Trim() : "");
            string preview = Directory.GetFiles(Path.Combine(mServer, space), "IMAGE_" + Path.GetFileNameWithoutExtension(title) + ".*")
                .OrderBy(p => p, StringComparer.Ordinal).FirstOrDefault();
            if (preview != null)
            {
                w.SetProperty("_PreviewImageFile", preview);
            }
            return w;
        }

        List<SWFileInfoWrapper> AllObjects()
        {
            return Spaces().SelectMany(space => Directory.GetFiles(Path.Combine(mServer, space)).Select(Path.GetFileName)
                .Where(IsObjectFile).OrderBy(t => t, StringComparer.Ordinal).Select(t => Describe(space, t))).ToList();
        }

        /// <summary>
        /// Lists every object of every space.
        /// </summary>
        public void Search()
        {
            mSearchList = AllObjects();
            Post(SEARCH, SignedIn);
        }

        static Regex Wildcard(string pattern)
        {
            return new Regex("^" + Regex.Escape(string.IsNullOrEmpty(pattern) ? "*" : pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Lists the objects whose title matches _TitlePattern, in space _CS when it is given and
        /// of type _TypePattern when it is given.
        /// </summary>
        public void SearchPattern(SWFileInfoWrapper pattern)
        {
            // The indexed search (no _NoIndex) finds the text anywhere in a title.
            Regex title = Wildcard(pattern.GetProperty("_NoIndex") == "true" ? pattern.GetProperty("_TitlePattern") : "*" + pattern.GetProperty("_TitlePattern") + "*");
            string space = pattern.GetProperty("_CS");
            string type = pattern.GetProperty("_TypePattern");
            mSearchList = AllObjects().Where(w => title.IsMatch(w.GetProperty("title"))
                && (space.Length == 0 || w.GetProperty("collabspace") == space)
                && (string.IsNullOrWhiteSpace(type) || Wildcard(type).IsMatch(w.GetProperty("type")))).ToList();
            Post(SEARCH_PATTERN, SignedIn);
        }

        public int GetSearchListSize() { return mSearchList.Count; }
        public SWFileInfoWrapper GetSearchFileAt(int index) { return mSearchList[index]; }

        /// <summary>
        /// Files of the last download (the file) or check-in (the object, then its files).
        /// </summary>
        public SWFileInfoWrapper GetTransactionFileAt(int index)
        {
            return index < mTransaction.Count ? mTransaction[index] : null;
        }

        /// <summary>
        /// Copies the object's file into the working directory.
        /// </summary>
        public void Download(SWFileInfoWrapper w)
        {
            bool ok = false;
            mTransaction = new List<SWFileInfoWrapper>();
            string source = SignedIn ? Path.Combine(mServer, w.GetProperty("collabspace"), w.GetProperty("title")) : null;
            if (source != null && File.Exists(source))
            {
                File.Copy(source, Path.Combine(mWorkingDirectory, w.GetProperty("title")), true);
                SWFileInfoWrapper file = Describe(w.GetProperty("collabspace"), w.GetProperty("title"));
                mTransaction.Add(file);
                ok = true;
            }
            Post(DOWNLOAD, ok);
        }

        string LockedBy(string space, string title)
        {
            string lockFile = Path.Combine(mServer, space, title) + ".lock";
            return File.Exists(lockFile) ? File.ReadAllText(lockFile).Trim() : "";
        }

        /// <summary>
        /// Looks the object up by title in its space (without one, the space that holds the title):
        /// _FILEEXISTS when there is one, _LockedBy its lock, and _ERROR when that object is another
        /// one than this (its name differs).
        /// </summary>
        public SWFileInfoWrapper IsFileInDB_Block(SWFileInfoWrapper w)
        {
            string title = w.GetProperty("title");
            string space = w.GetProperty("collabspace").Length > 0 ? w.GetProperty("collabspace")
                : Spaces().FirstOrDefault(s => File.Exists(Path.Combine(mServer, s, title))) ?? DefaultSpace();
            if (!SignedIn || space == null)
            {
                return null;
            }
            bool exists = File.Exists(Path.Combine(mServer, space, title));
            w.SetProperty("_FILEEXISTS", exists ? "true" : "false");
            w.SetProperty("_LockedBy", exists ? LockedBy(space, title) : "");
            w.SetProperty("_ERROR", exists && w.GetProperty("name") != Path.GetFileNameWithoutExtension(title) ? "true" : "false");
            if (exists)
            {
                w.SetProperty("oid", space + "/" + title);
                w.SetProperty("collabspace", space);
            }
            return w;
        }

        /// <summary>
        /// _count names that no object of the server uses yet.
        /// </summary>
        public string[] AutoNameRequest_Block(SWFileInfoWrapper request)
        {
            int count;
            if (!SignedIn || !int.TryParse(request.GetProperty("_count"), out count))
            {
                return new string[0];
            }
            HashSet<string> used = new HashSet<string>(AllObjects().Select(o => o.GetProperty("name")), StringComparer.OrdinalIgnoreCase);
            List<string> names = new List<string>();
            for (int n = 1; names.Count < count; n++)
            {
                string name = "obj" + n.ToString(CultureInfo.InvariantCulture);
                if (!used.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names.ToArray();
        }

        /// <summary>
        /// Stores the object's file (dirname\title) and its children's files in its space, unless
        /// another user locks it there.
        /// </summary>
        public bool CheckIn_Block(SWFileInfoWrapper w)
        {
            mTransaction = new List<SWFileInfoWrapper>();
            string space = w.GetProperty("collabspace").Length > 0 ? w.GetProperty("collabspace") : DefaultSpace();
            string title = w.GetProperty("title");
            string source = Path.Combine(w.GetProperty("dirname"), title);
            if (!SignedIn || space == null || !Directory.Exists(Path.Combine(mServer, space)) || !File.Exists(source))
            {
                return false;
            }
            string owner = LockedBy(space, title);
            if (owner.Length > 0 && owner != mUser)
            {
                return false;
            }
            File.Copy(source, Path.Combine(mServer, space, title), true);
            foreach (SWFileInfoWrapper child in w.Children)
            {
                string childSource = Path.Combine(child.GetProperty("dirname"), child.GetProperty("title"));
                if (File.Exists(childSource))
                {
                    File.Copy(childSource, Path.Combine(mServer, space, child.GetProperty("title")), true);
                }
            }
            w.SetProperty("oid", space + "/" + title);
            w.SetProperty("collabspace", space);
            mTransaction.Add(w);
            mTransaction.Add(Describe(space, title));
            return true;
        }

        public void CheckIn(SWFileInfoWrapper w)
        {
            Post(CHECKIN, CheckIn_Block(w));
        }

        /// <summary>
        /// Deletes the objects with their previews; false when any could not be deleted (missing or
        /// locked by another user).
        /// </summary>
        public bool DeleteDocuments_Block(SWFileInfoWrapper[] objects)
        {
            bool all = SignedIn;
            foreach (SWFileInfoWrapper w in objects)
            {
                string space = w.GetProperty("collabspace"), title = w.GetProperty("title");
                string path = SignedIn ? Path.Combine(mServer, space, title) : null;
                string owner = path == null ? "" : LockedBy(space, title);
                if (path == null || !File.Exists(path) || (owner.Length > 0 && owner != mUser))
                {
                    all = false;
                    continue;
                }
                File.Delete(path);
                foreach (string preview in Directory.GetFiles(Path.Combine(mServer, space), "IMAGE_" + Path.GetFileNameWithoutExtension(title) + ".*"))
                {
                    File.Delete(preview);
                }
            }
            return all;
        }
    }
}
