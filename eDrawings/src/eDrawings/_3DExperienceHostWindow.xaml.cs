using System;
using System.Windows;
using System.Windows.Interop;
using System.ComponentModel;
using _3DExp;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using eDrawings3DExperience;
using System.Windows.Media;

namespace eDrawings
{

/// <summary>
/// Interaction logic for 3DExperienceHostWindow.xaml
/// </summary>
public partial class _3DExperienceHostWindow : Window
{
    [DllImport("Wininet.dll")]
    private static extern bool InternetSetCookie(string server, string cookieName, string cookie);

    private static MultipleInstanceSDIApplication App => Application.Current as MultipleInstanceSDIApplication;

    private static OpenDialog sOpenDialog;
    private static eDrawings3DExperience.SplashScreen sSplashScreen;
    private static SaveDialog sSaveDialog;
    private static string sDashboardURL;
    private static string sEnoviaURL;
    private static string sCASCookie;
    private static string sNamedSpace;
    private static string sTenant;
    private static string sCASServer;
    private static string sPreferredContext;
    private static OffLineCacheHelper mOfh;
    private static IntentAfterSplashScreen mIntent;
    private static bool mRemember;
    private static bool mIsCurrentlySaving = false;
    private bool mTryingRememberedCASCookie;
    private bool mFileHasModifications;
    private bool mBusy;

    private string mFileToSave ="";

    public bool FileHasModifications
    {
        set
        {
            mFileHasModifications = value;
        }
        get
        {
            return mFileHasModifications;
        }
    }

    public string FileToSave
    {
        set
        {
            mFileToSave = value;
        }
        get
        {
            return mFileToSave;
        }
    }

    private static string mLocalDirectory = "C:\\temp";
    public static string LocalDirectory
    {
        set
        {
            mLocalDirectory = value;
        }
        get
        {
            return mLocalDirectory;
        }
    }

    static bool firsttime = true;
    public bool Busy
    {
        get
        {
            return mBusy;
        }
    }

    /// <summary>
    /// Reads the launcher settings (CAS server, tenant, saved cookie, server host, named space) and
    /// the dashboard URL from the two XML files in %LocalAppData%\swcachedir. Any missing file,
    /// node or attribute ends in a single error message box, and fields not yet read keep their
    /// earlier values.
    /// </summary>
    public static void ExtractServerInformation()
    {
        DirectoryInfo di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData") + "\\swcachedir");

        try
        {
            if (!di.Exists)
            {
                throw new Exception();
            }
            // LocalDirectory is set before the XML files are checked, so it points at the cache
            // folder even if reading the files fails later on.
            LocalDirectory = di.FullName;

            FileInfo fi = new FileInfo(di.FullName + "\\SWXAppLauncherParams.xml");
            if (!fi.Exists)
            {
                throw new Exception();
            }
            FileInfo fi2 = new FileInfo(di.FullName + "\\SWXAppsInfo.xml");
            if (!fi2.Exists)
            {
                throw new Exception();
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(fi.FullName);


            XmlNode node = doc.SelectSingleNode("SWXAppLauncher/Time");
            if (node != null)
            {
                string ts = node.Attributes["Timestamp"].Value;
            }
            else
            {
                throw new Exception();
            }

            node = doc.SelectSingleNode("SWXAppLauncher/Eenvironment");
            if (node != null)
            {
                sCASServer = node.Attributes["T3DSWYMER_CAS_URL"].Value;
            }
            else
            {
                throw new Exception();
            }
            node = doc.SelectSingleNode("SWXAppLauncher/Params");
            if(node != null)
            {
                sTenant = node.Attributes["Tenant"].Value;
                sCASCookie = node.Attributes["CasCookie"].Value;
                sEnoviaURL = node.Attributes["ServerUrl"].Value.ToLower();
                sPreferredContext = node.Attributes["PreferredContext"].Value.ToLower();

                int start = sEnoviaURL.IndexOf("://");
                int end = sEnoviaURL.IndexOf("/enovia");
                if(end<0)
                {
                    end = sEnoviaURL.IndexOf("/ematrix");
                }
                sEnoviaURL = sEnoviaURL.Substring(start+3, end-start-3);
                sNamedSpace = node.Attributes["NamedSpace"].Value;
            }
            else
            {
                throw new Exception();
            }
           
            doc.Load(fi2.FullName);

            XmlNamespaceManager m = new XmlNamespaceManager(doc.NameTable);
            m.AddNamespace("ds", "http://www.3ds.com/ds6w/AppsMngt");

            XmlElement root = doc.DocumentElement;

            node = root.FirstChild;
            // Walks the root's children to the first element named "app". If none exists, node
            // becomes null and the next Name access throws, which the catch reports as an error.
            while (node.Name != "app")
            {
                node = node.NextSibling;
            }

            if (node != null)
            {
                node = node.FirstChild;
                // Name is read before the null test in this condition, so if "launchInfos" is
                // missing the loop throws rather than exiting; the catch then reports the error.
                while ((node.Name != "launchInfos") && (node != null))
                {
                    node = node.NextSibling;
                }

                if (node != null)
                {
                    sDashboardURL = node.InnerText;
                }
            }
            else
            {
                throw new Exception();
            }
        }
        catch (Exception ex)
        {
            ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror10), MessageBoxImage.Error);
        }
    }


    /// <summary>
    /// Deletes every file in the cache folder except the .xml files, so the launcher settings and
    /// the CSConnect.xml cache index survive a logout. Any failure is ignored.
    /// </summary>
    public static void CleanUpCacheDirectory()
    {
        DirectoryInfo di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData") + "\\swcachedir");

        try
        {
            if (!di.Exists)
            {
                throw new Exception();
            }
            FileInfo[] fiarr = di.GetFiles();
            foreach (FileInfo fi in fiarr)
            {
                if (fi.Extension.ToLower() != ".xml")
                {
                    File.Delete(fi.FullName);
                }
            }
        }
        catch (Exception ex)
        {
            //I really dont care- this will be cleaned up by the system via Windows maintenance eventually-
        }
    }



    private static _3DExperienceHostWindow mInstance = null;
    /// <summary>
    /// The constructor reads the server settings, sets up the connection manager and creates the
    /// cache folder. It is normally reached through Get3DExpWindow, which keeps a single shared
    /// instance.
    /// </summary>
    public _3DExperienceHostWindow()
    {
        try
        {
            mBusy = false;

            // extract necessary server information
            ExtractServerInformation();

            new WPFRes.WpfResourceLoader(this);
            InitializeComponent();

            SourceInitialized += new EventHandler(ThreeDExp_SourceInitialized);
            Closing += OnClosing;
            Closed += new EventHandler(OnClose);

            mMgr = new ConnectMgr();
            if (mMgr == null)
            {
                throw new Exception("Could not retrieve the connection manager - connection to 3dexp failed");
            }
            // if we have a named context, we want to login by default to that context
            mMgr.UsePreferredContext(string.IsNullOrWhiteSpace(sNamedSpace) || (sPreferredContext == "true"));

            mUp = true;

            DirectoryInfo di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData") + "\\swcachedir");
            if (!di.Exists)
            {
               di.Create();
            }

            // The connection manager downloads into the same folder that CleanUpCacheDirectory
            // empties and that the file paths in cases 6 and 13 are built from.
            mMgr.SetWorkingDirectory(di.FullName);

            FileInfo fi = new FileInfo(di.FullName + "\\CSConnect.xml");
            mOfh = new OffLineCacheHelper(fi.FullName, mMgr);

            mIntent = IntentAfterSplashScreen.eOpen;
            Activate();
            
        }
        catch (Exception ex)
        {
            // Rethrowing with "throw ex" resets the stack trace to this line.
            throw ex;  
        }
    }

    private void OnClosing(object sender, CancelEventArgs e)
    {
        if (mBusy)
        {
            // The window cannot close while a server operation is pending, so the asynchronous
            // completion message still has a window to arrive at.
            e.Cancel = true;
        }
    }

    private static ConnectMgr mMgr;
    private static bool mUp = false;
    public static bool IsUp { set { mUp = value; } get { return mUp; } }
    private static bool mLoggedIn = false;
    public static bool IsLoggedIn { set { mLoggedIn = value; } get { return mLoggedIn; } }


    /// <summary>
    /// Lazily creates the shared window. OnClose sets mInstance back to null, so the next call
    /// after a close builds a new window and runs the whole setup again.
    /// </summary>
    public static _3DExperienceHostWindow Get3DExpWindow()
    {
        if (mInstance == null)
        {
            mInstance = new _3DExperienceHostWindow();
        }
        return mInstance;
    }

    private static IntPtr mHwnd;
    /// <summary>
    /// This hook is registered in ThreeDExp_SourceInitialized once the window handle exists, and
    /// that handle is passed to the connection manager, which posts its completion messages to it.
    /// </summary>
    private static IntPtr WindowProc(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
    {
        switch (msg)
        {
            // Messages with id 0x8001 are routed into OnConnectionMessage; all others are left
            // unhandled so WPF and the default window procedure still process them.
            case 0x8001:        // 0x8001 = WM_USER +1
                handled = OnConnectionMessage(lParam.ToInt64());
                break;

            default:
                handled = false;
                break;
        }
        return IntPtr.Zero;
    }

    #region Message Handling
    internal static void ErrorMessageBox(string imessageBoxText, MessageBoxImage iIcon = MessageBoxImage.Error)
    {
        EModelMessageBox.Show(imessageBoxText, "eDrawings", MessageBoxButton.OK, iIcon);
    }

    private static bool OnConnectionMessage(Int64 lParam)
    {
        // A zero lParam carries no flags or action, so it is reported as handled and nothing else
        // runs.
        if (lParam == 0)
        {
            return true; //ignore everything	
        }

        // lParam packs several fields: bit 0 is the success flag, bits 1-8 the action type, bits
        // 11-18 the last event and bits 19-26 an instance number. Example: 0x1807 gives success=1,
        // actionType=3, lastEvent=3.
        bool success		= ((lParam & 0x1) != 0);                  // as returned from connect/login/search/
        ushort actionType = Convert.ToUInt16((lParam >>  1) & 0xFF);     // as returned from do event
        ushort lastEvent  = Convert.ToUInt16((lParam >> 11) & 0xFF);     // last event asynchronous
        int instance = Convert.ToUInt16((lParam >> 19) & 0xFF);

        // login issue
        if (lastEvent == 255) // typeOfConnection == -1)
        {
            ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror1));
            ForceBusyCursor.Restore();
            if (!success)
                ForceBusyCursor.Restore();
            return true;
        }

        // if we receive the lockssrvr error -50000
        if (lastEvent == 254) // typeOfConnection == -2)
        {
            ForceBusyCursor.Restore();
            ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror2));
            if (!success)
                ForceBusyCursor.Restore();
            return true;
        }

        if (lastEvent == 248) // console was already open- no point in reporting me??
        {
            if (!success)
                ForceBusyCursor.Restore();
            return true;
        }

        // May create a new window if the previous one has already closed.
        _3DExperienceHostWindow win = _3DExperienceHostWindow.Get3DExpWindow();

        switch (actionType)
        {
            case 1:
                if (success)
                {
                    IsLoggedIn = true;
                    MainWindow.ToggleAll3DExpMenuState(true);

                    win.ShowIntendedDialog();
                    if (mRemember)
                    {
                        RememberCASCookie();
                    }
                    win.mBusy = false;
                    ForceBusyCursor.Restore();
                }
                else
                {
                    win.mBusy = false;
                    //if auto-login failed- delete the cookie- user will retype

                    if (win.mTryingRememberedCASCookie)
                    {
                        sCASCookie = "";
                        RememberCASCookie(false);
                        win.mTryingRememberedCASCookie = false;
                    }
                    else
                    {
                        ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror3));
                    }
                    // ShowSplashScreenDialog returns without doing anything while
                    // mTryingRememberedCASCookie is set, which is why that flag is cleared above.
                    win.ShowSplashScreenDialog(mIntent);
                }
                ForceBusyCursor.Restore();
                break;

            case 3:
                IsLoggedIn = false;
                win.mBusy = false;
                CleanUpCacheDirectory();
                ForceBusyCursor.Restore();
                break;

            // Search results (4) and the plain full search (20) both rebuild the list; previews
            // are requested only when the search succeeded.
            case 4:
            case 20:
                ForceBusyCursor.Restore();
                if (sOpenDialog != null)
                {
                    sOpenDialog.EnableButtons();
                }

                if (success)
                {
                    UpdateSearchDialog(true);                // aka do previews..
                }
                else
                {
                    UpdateSearchDialog();
                }
                ForceBusyCursor.Restore();
                win.mBusy = false;
                break;

            case 5:
                if (!success)
                {
                    ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror4));
                    ForceBusyCursor.Restore();
                    if (sOpenDialog != null)
                    {
                        sOpenDialog.EnableButtons();
                    }
                    win.mBusy = false;
                }
                break;

            case 6:
                // sOpenDialog is used here without a null check, unlike the other cases; a
                // download result is expected to come only from the open dialog.
                sOpenDialog.EnableButtons();
                win.mBusy = false;
                if (success)
                {
                    // get the file OID from new index
                    // check downloadfiles for OID
                    SWFileInfoWrapper swfi = mMgr.GetTransactionFileAt(0);
                    string downloadPath = null;
                    
                    string fname = null;
                    DirectoryInfo di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData") + "\\swcachedir");
                    downloadPath = di.FullName;
                    swfi.GetProperty("filename", ref fname);
                    
                    string fullPath = downloadPath + "\\" + fname;

                    //we actually dont need to mark the file..
                    //it is now equal to what is on the server, but we always re-download; the check has been done
                    mOfh.MarkFileAsDownloaded(fullPath, swfi);
                    win.Hide();
                    Collection<SceneMain> s = SceneMain.SceneCollection;
                    // With no document open there is no scene yet: the first main window opens it.
                    SceneMain.CreateNewTabInSameWindow(s.Count > 0 ? s[0].GetMainWindow : MainWindow.mainWindowCollection[0], fullPath);
                }
                else
                {
                    ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror5));
                }
                ForceBusyCursor.Restore();
                break;

            case 11:
            case 12:
                if (!success)
                {
                    ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror6));
                    ForceBusyCursor.Restore();
                    if (sOpenDialog != null)
                    {
                        sOpenDialog.EnableButtons();
                    }
                    win.mBusy = false;
                }
                break;

            case 13:
                if (success)
                {
                    // get the file OID from new index
                    // check downloadfiles for OID
                    SWFileInfoWrapper swfi = mMgr.GetTransactionFileAt(1);
                    // technically, since it is a checkin, the file should not show up in getallrevisions until it is fully done
                    // need to figure out how to avoid having to erase it and find it in the cache
                    // we could erase it- need to make sure - somehow - that if the same user opens the same file twice (from outside) we dont re-download
                    if (swfi != null)
                    {
                        DirectoryInfo di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData") + "\\swcachedir");
                        string downloadPath = di.FullName;
                        string fullPath = downloadPath + "\\" + swfi.GetProperty("filename");
                        mOfh.MarkFileAsDownloaded(fullPath, swfi);
                    }

                    ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexpsuccess1), MessageBoxImage.None);
                    win.Hide();
                }
                else
                {
                    ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror6));
                }
                ForceBusyCursor.Restore();
                // sSaveDialog is dereferenced without a check; a check-in result follows a save
                // started from the save dialog.
                sSaveDialog.EnableSaveButton(true);
                if (sOpenDialog != null)
                {
                    sOpenDialog.EnableButtons();
                }
                win.mBusy = false;
                break;

            case 18:
                if (success)
                {
                    UpdateSearchDialog();
                }
                else
                {
                    _3DExperienceHostWindow.ErrorMessageBox("Could not lock file!\n");
                }
                ForceBusyCursor.Restore();
                win.mBusy = false;
                break;

            case 19:
                if (success)
                {
                    UpdateSearchDialog();
                }
                else
                {
                    _3DExperienceHostWindow.ErrorMessageBox("Could not unlock file!\n");
                }
                ForceBusyCursor.Restore();
                win.mBusy = false;
                break;

            // used to be in the actiontype 20.. but the event was fired also via the 
            // auto-preview mechanism- giving errors. Fixed by swapping 5 and 20.
            case 22:
                if (success)
                {
                    UpdatePreviews();
                }
                else
                {
                    _3DExperienceHostWindow.ErrorMessageBox("Could not download thumbnail images");
                }
                ForceBusyCursor.Restore();
                win.mBusy = false;
                break;

             case 25:
                if (success)
                {
                    string[] lcl = null;
                    // Collaborative spaces are fetched only after the role query (25) succeeds,
                    // since the list depends on the user's roles.
                    mMgr.GetListOfCollaborativeSpaces(ref lcl);
                    sOpenDialog.SetCollaborativeSpaces(ref lcl);
                }
                else
                {
                    _3DExperienceHostWindow.ErrorMessageBox("could not retrieve user roles...");
                }
                win.mBusy = false;
                ForceBusyCursor.Restore();
                break;
        }
        // Every path that fails also restores the busy cursor here, even in cases that already did
        // so; Restore is called more than once.
        if (!success)
            ForceBusyCursor.Restore();
        return true;
    }

    /// <summary>
    /// With iDoit true the current CAS cookie is taken from the manager; otherwise it is cleared.
    /// Either way the value is put in the WinINet cookie store for the CAS server and written back
    /// to the CasCookie attribute in SWXAppLauncherParams.xml.
    /// </summary>
    private static void RememberCASCookie(bool iDoit = true)
    {
        if (iDoit)
        {
            sCASCookie = mMgr.GetCASCookie();
        }
        else
        {
            sCASCookie = "";
        }


        if (!InternetSetCookie(sCASServer, "", sCASCookie))
        {
            int err = Marshal.GetLastWin32Error();
            System.Diagnostics.Debug.Print("::InternetSetCookie failed - reason - error = {0}\n", err.ToString());
        }

        DirectoryInfo di;

        di = new DirectoryInfo(Environment.GetEnvironmentVariable("LocalAppData")+ "\\swcachedir");
        try
        {
            if (!di.Exists)
            {
                throw new Exception();
            }
            FileInfo fi = new FileInfo(di.FullName +  "\\SWXAppLauncherParams.xml");
            if (!fi.Exists)
            {
                throw new Exception();
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(fi.FullName);


            XmlNode node = doc.SelectSingleNode("SWXAppLauncher/Params");
            if (node != null)
            {
                node.Attributes["CasCookie"].Value = sCASCookie;
            }
            // The file is saved to "<name>tmp" and then moved over the original after the old file
            // is deleted, because saving straight over the existing file did not work.
            doc.Save(fi.FullName + "tmp");
            // seems we cannot save on top of the existing file..
            FileInfo fi2 = new FileInfo(fi.FullName);
            if (fi2.Exists)
            {
                File.Delete(fi.FullName);
            }
            File.Move(fi.FullName + "tmp", fi.FullName);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.Print("::Could not save cookie in SWAppLauncherParams.xml");
        }

    }

    /// <summary>
    /// Shows the view chosen before the login and then resets the intent to eOpen, so a later login
    /// without an explicit intent opens the search view.
    /// </summary>
    private void ShowIntendedDialog()
    {
        Show();
        switch (mIntent)
        {
            case IntentAfterSplashScreen.eDashboard:
                Get3DExpWindow().Open3DDashboard();
                break;
            case IntentAfterSplashScreen.eSave:
                Get3DExpWindow().ShowSaveDialog();
                break;
            case IntentAfterSplashScreen.eSaveAsNew:
                Get3DExpWindow().ShowSaveAsNewDialog();
                break;
            case IntentAfterSplashScreen.eOpen:
                Get3DExpWindow().ShowOpenDialog();
                break;
        }
        mIntent = IntentAfterSplashScreen.eOpen;
    }

    private static void UpdatePreviews()
    {
        mOfh.UpdatePreviews();
        sOpenDialog.UpdatePreviews(mOfh.DisplayList.Values.ToArray());
    }

    /// <summary>
    /// The cache is reconciled first so the list shows what the server returned. Each entry gets
    /// its cached preview image, keyed by oid, before it is added.
    /// </summary>
    private static void UpdateSearchDialog(bool iDoPreviews = false)
    {
        mOfh.Reconcile();
        sOpenDialog.ClearCS();

        foreach (KeyValuePair<string, SWFileInfoWrapper> kvp in mOfh.DisplayList)
        {
            SWFileInfoWrapper swfi = kvp.Value;
            if (OffLineCacheHelper.ImageCache.ContainsKey(swfi.GetProperty("oid")))
            {
                swfi.SetProperty("_PreviewImageFile", OffLineCacheHelper.ImageCache[swfi.GetProperty("oid")]);
            }
            sOpenDialog.AddToCSFiles(swfi);
        }
        sOpenDialog.UpdateSearchTally();
        UpdatePreviews();
    }
    #endregion

    #region Handling UI Events
    static void OnUIEvent(object sender, ThreeDExpEventArgs e)
    {
        if (e != null)
        {
            var win = Get3DExpWindow();
            // remember, this could be called from everywhere
            switch (e.ID)
            {
                case eDrawings3DExperience.id.UserLoggedOutFile:           // cancel button on sign in window
                    win.mBusy = false;
                    win.Hide3DexpWindow();
                    break;

                // The cache index is written before logging out. mBusy is set again after hiding
                // so the asynchronous logout result (case 3) is what clears it. Closing the window
                // drops mMgr, so the manager is kept for the logout.
                case eDrawings3DExperience.id.UserLoggedOutDash:
                    ConnectMgr loggingOutMgr = mMgr;
                    win.mBusy = false;
                    win.Hide3DexpWindow();
                    mOfh.WriteToXML();
                    win.mBusy = true;
                    // 2. we will also log out, and we should log out of the desktop client alsoxs
                    loggingOutMgr.LogOut();
                    break;

                case eDrawings3DExperience.id.SignInRequest:
                    Collection<string> inputs = e.Args;
                    // Sign-in args are: [1] user name, [2] password, [3] "remember" or not. When
                    // the first three are all empty, the session is treated as already signed in
                    // and the search view opens instead of connecting.
                    if (inputs.Count != 4)
                        throw new Exception("wrong inputs");
                    // usually, this can only happen if there is an expired CAS cookie saved- but not likely

                    if (string.IsNullOrEmpty(inputs[0]) && (string.IsNullOrEmpty(inputs[1])) && (string.IsNullOrEmpty(inputs[2])))
                    {
                        win.ShowOpenDialog();
                        break;
                    }

                    mMgr.Connect(inputs[1], inputs[2], sEnoviaURL, "", "", sCASServer);
                    win.mBusy = true;
                    ForceBusyCursor.ForceBusy();
                    mRemember = inputs[3]=="remember";
                    break;

                case eDrawings3DExperience.id.SearchRequest:
                    Collection<string> iuinputs = e.Args;
                    if (iuinputs.Count != 3)
                        throw new Exception("wrong inputs");
                    // Args are [0] title pattern, [1] collaborative space, [2] type. When no
                    // filter is set (blank or "*" title, no space or "All Collaborative Spaces",
                    // no type), the full search is used instead of the pattern search.
                    if ((iuinputs[1] == null || string.IsNullOrWhiteSpace(iuinputs[1]) || (iuinputs[1] == "All Collaborative Spaces")) &&
                        (string.IsNullOrWhiteSpace(iuinputs[0]) || iuinputs[0] == "*") && (string.IsNullOrWhiteSpace(iuinputs[2])))
                    {
                        //the code we would eventually use to search from- uses an asynchronous event called by Search- that is true and requires no other operations.
                        //this one will run slower- because of how the SW API currently works (obj by obj search)
                        win.mBusy = true;
                        mMgr.Search();
                    }
                    else
                    {
                        SWFileInfoWrapper swfi = new SWFileInfoWrapper();
                        swfi.SetProperty("_TitlePattern", iuinputs[0]);
                        swfi.SetProperty("_NamePattern", "*");
                        swfi.SetProperty("_TypePattern", iuinputs[2]);
                        if (!string.IsNullOrWhiteSpace(iuinputs[1]) && (iuinputs[1] != "All Collaborative Spaces"))
                        {
                            swfi.SetProperty("_CS", iuinputs[1]);
                            // Inside a given collaborative space the title is wrapped as
                            // "**<title>*" and indexing is turned off. Example: "gear" becomes
                            // "**gear*".
                            string val = "**" + iuinputs[0] + "*";
                            swfi.SetProperty("_TitlePattern", val);
                            swfi.SetProperty("_NoIndex", "true");
                        }
                        win.mBusy = true;
                        mMgr.SearchPattern(swfi);
                    }
                    ForceBusyCursor.ForceBusy();
                    break;

                case eDrawings3DExperience.id.FileOpenRequest:
                    System.Diagnostics.Debug.Print("this is the thgread requesting opening the file " + Thread.CurrentThread.ManagedThreadId.ToString() + "/n");

                    Collection<string> final = e.Args;
                    SWFileInfoWrapper swfiToOpen = mOfh.DisplayList[final[0]];
                    // If the file is already open in a tab, that tab is activated and this window
                    // closes, so nothing is downloaded.
                    bool res = HandleAlreadyOpenFile(swfiToOpen);
                    if (!res)
                        break;

                    ForceBusyCursor.ForceBusy();
                    win.mBusy = true;
                    mMgr.Download(swfiToOpen);
                   break;

                case eDrawings3DExperience.id.NavToSignInPage:
                    Process.Start(_3DExperienceHostWindow.sDashboardURL + "/forgot-my-password");
                    break;

                 case eDrawings3DExperience.id.SaveRequest:
                    Collection<string> fargs = e.Args;
                    
                    bool iAsNew = false;
                    // Save args are [0] collaborative space, [1] file name and an optional [2];
                    // only "new" there means save as a new object.
                    if (fargs.Count == 3)
                    {   if (fargs[2]=="new")
                            iAsNew = true;
                    }
                    win.DoSave(fargs[0], fargs[1], iAsNew);
                    break;

                case eDrawings3DExperience.id.FileDeleteRequest:
                    Collection<string> fdargs = e.Args;
                    // need to query the server- to see if indeed the user has permission to delete
                    // and to make sure we have the latest data
                    // but for now, we will simplify and will assume all correct- if we call delete
                    SWFileInfoWrapper swfiToDelete = mOfh.DisplayList[fdargs[0]];
                    // User info is fetched with a blocking call only before the first delete in
                    // the process, since firsttime is static.
                    if (firsttime)
                    {
                        ForceBusyCursor.ForceBusy();
                        mMgr.GetUserInfo_Block();
                        firsttime = false;
                        ForceBusyCursor.Restore();

                    }
                    SWFileInfoWrapper[] dict = { swfiToDelete };
                    ForceBusyCursor.ForceBusy();
                    bool bres = mMgr.DeleteDocuments_Block(dict);
                    ForceBusyCursor.Restore();

                    ShowDeleteResultDialog(bres);

                    if (bres)
                    {
                        // delete the object from the proper files- and refresh the 
                        sOpenDialog.ClearCS();
                        // After a delete succeeds the entry is removed from the cached list and
                        // the dialog is refilled from it, without asking the server again.
                        mOfh.DisplayList.Remove(fdargs[0]);
                        foreach (KeyValuePair<string, SWFileInfoWrapper> kvp in mOfh.DisplayList)
                        {
                            SWFileInfoWrapper swfi = kvp.Value;
                            sOpenDialog.AddToCSFiles(swfi);
                        }
                        sOpenDialog.UpdateSearchTally();
                    }
                    break;

             }
        }
    }


    private static void ShowDeleteResultDialog(bool res)
    {
        string message = res ? App.GetResourceString(ResourceStrings.text3DDelete1) : 
            App.GetResourceString(ResourceStrings.text3DDelete2);

        EModelMessageBox.Show(message,
            "eDrawings", MessageBoxButton.OK,
            res ? MessageBoxImage.Information : MessageBoxImage.Warning);

    }

    /// <summary>
    /// Returns false when a document whose file name matches the wrapper's "title" is already open
    /// in a tab: that tab is brought to the front and this window closes. Returns true otherwise,
    /// and also for null.
    /// </summary>
    private static bool HandleAlreadyOpenFile(SWFileInfoWrapper swfi)
    {
        if (swfi == null) return true;
        Collection<SceneMain> s = SceneMain.SceneCollection;
        foreach (SceneMain scene in s)
        {
            if (scene != null)
            {
                if (scene.GetMainWindow != null)
                {
                    if (scene.GetMainWindow.Doc != null)
                    {
                        string st = scene.GetMainWindow.Doc.FilenameAndPath();
                        string fnameonly = System.IO.Path.GetFileName(st);
                        if (swfi.GetProperty("title") == fnameonly)
                        {
                            scene.GetMainWindow.Activate();
                            _3DExperienceHostWindow win = Get3DExpWindow();
                            win.Hide3DexpWindow();
                            return false;

                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Blocking login that uses the remembered CAS cookie. It does nothing if already logged in or
    /// if no cookie is saved; a failed attempt clears the saved cookie.
    /// </summary>
    public void DoAutoLogin()
    {
        if (mLoggedIn)
        {
            return;
        }

        using (new BusyCursor())
        {
            // sCASCookie is null if ExtractServerInformation did not reach the Params node.
            if (!string.IsNullOrEmpty(sCASCookie))
            {
                mTryingRememberedCASCookie = true;

                bool bres = mMgr.LoginWithCASCookie_Block(sCASCookie, sNamedSpace, sEnoviaURL, sCASServer);
                if (bres)
                {
                    mTryingRememberedCASCookie = false;
                    mLoggedIn = true;
                    MainWindow.ToggleAll3DExpMenuState(true);
                }
                else
                {
                    if (mTryingRememberedCASCookie)
                    {
                        // we have the 3dls error 135245 if we blindly try to (re)use what in our case is considered a corrupted cookie.
                        sCASCookie = "";
                        RememberCASCookie(false);
                        mTryingRememberedCASCookie = false;
                    }
                    mLoggedIn = false;
                    MainWindow.ToggleAll3DExpMenuState(false);
                }
            }
        }
    }

    public void ThreeDExp_SourceInitialized(object sender, EventArgs e)
    {
        // The hook and SetHandle need a real window handle, so they cannot run before
        // SourceInitialized fires.
        mHwnd = new WindowInteropHelper(this).Handle;
        HwndSource.FromHwnd(mHwnd).AddHook(new HwndSourceHook(WindowProc));
        mMgr.SetHandle(mHwnd);

    }

    public void OnClose(object sender, System.EventArgs e)
    {
        System.Diagnostics.Debug.WriteLine("OnClose called" + Thread.CurrentThread.ManagedThreadId.ToString() + "/n");
        g3dexp.Children.Clear();
        Closed-=new EventHandler(OnClose);
        Closing -= OnClosing;
        // A new delegate is built here for RemoveHook; the hook is found again because delegates
        // to the same static method compare equal.
        HwndSource.FromHwnd(mHwnd).RemoveHook(new HwndSourceHook(WindowProc));
        try
        { 
            if (sOpenDialog != null)
            {
                sOpenDialog.Search -= OnUIEvent;
                sOpenDialog.Open -= OnUIEvent;
                sOpenDialog.CloseDialog -= OnUIEvent;
                sOpenDialog.DeleteObject -= OnUIEvent;
                sOpenDialog = null;
            }
            if (sSplashScreen != null)
            {
                sSplashScreen.OnLogin -= OnUIEvent;
                sSplashScreen.OnForgot -= OnUIEvent;
                sSplashScreen = null;
            }
            if (sSaveDialog != null)
            {
                sSaveDialog.OnCancel -= OnUIEvent;
                sSaveDialog.OnSave -= OnUIEvent;
                sSaveDialog = null;
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        mMgr = null;
        
        // i don't like it, but it seems the only way to make sure we free on close
        mInstance = null;
        mUp = false;
	}
    #endregion

    #region Dialog UI Management

    /// <summary>
    /// Closes the window rather than hiding it, which runs OnClose and drops the shared instance.
    /// </summary>
    internal void Hide3DexpWindow()
    {
        Close();
        mUp = false;
    }

    /// <summary>
    /// Each call creates a new open dialog and attaches the handlers to it. The previous dialog is
    /// only taken out of the grid; its handlers are not detached.
    /// </summary>
    internal void ShowOpenDialog()
    {
        sOpenDialog = new OpenDialog();
        g3dexp.Children.Clear(); 
        g3dexp.Children.Add(sOpenDialog);
        sOpenDialog.Search += OnUIEvent;
        sOpenDialog.Open += OnUIEvent;
        sOpenDialog.CloseDialog += OnUIEvent;
        sOpenDialog.DeleteObject += OnUIEvent;
        UpdateSearchDialog();
        string[] cs = mOfh.ArrayOfCS;
        sOpenDialog.DisplayInitialMessage();
        sOpenDialog.EnableButtons();
        sOpenDialog.SetCollaborativeSpaces(ref cs);
        Show();
        this.UpdateLayout();
    }

    internal void ShowSplashScreenDialog(IntentAfterSplashScreen iIntent)
    {
        // While the remembered cookie is being tried, the splash screen is not shown; the login
        // result decides what comes next.
        if (mTryingRememberedCASCookie)
        {
            return;
        }
        mIntent = iIntent;
        sSplashScreen = new eDrawings3DExperience.SplashScreen();
        sSplashScreen.Reset();
        g3dexp.Children.Clear();
        g3dexp.Children.Add(sSplashScreen);
        sSplashScreen.OnLogin += OnUIEvent;
        sSplashScreen.OnForgot += OnUIEvent;
        Show();
        this.UpdateLayout();
    }

    internal void ShowSaveDialog()
    {
        sSaveDialog = new SaveDialog();
        g3dexp.Children.Clear();
        g3dexp.Children.Add(sSaveDialog);
        sSaveDialog.SetFileName(FileToSave);
        string[] cs=null;
        mMgr.GetListOfCollaborativeSpaces(ref cs);
        sSaveDialog.SetCollaborativeSpaces(ref cs);
        sSaveDialog.OnSave += OnUIEvent;
        sSaveDialog.OnCancel += OnUIEvent;
        sSaveDialog.SetSaveAsNew(false);
        Show();
        this.UpdateLayout();
    }

    internal void ShowSaveAsNewDialog()
    {
        sSaveDialog = new SaveDialog();
        g3dexp.Children.Clear();
        g3dexp.Children.Add(sSaveDialog);
        string path = FileToSave;
        string ext = System.IO.Path.GetExtension(path);
        string fnameonly = System.IO.Path.GetFileNameWithoutExtension(path);
        // Suggests "<name>_new<ext>" for a save as new. Example: "C:\a\Model.easm" becomes
        // "Model_new.easm", and the directory is dropped.
        FileToSave = fnameonly + "_new" + ext;
        sSaveDialog.SetFileName(FileToSave);
        string[] cs=null;
        mMgr.GetListOfCollaborativeSpaces(ref cs);
        sSaveDialog.SetCollaborativeSpaces(ref cs);
        sSaveDialog.OnSave += OnUIEvent;
        sSaveDialog.OnCancel += OnUIEvent;
        sSaveDialog.SetSaveAsNew(true);
        Show();
        this.UpdateLayout();
    }

    // usually called after SaveToCloud_Synchronous which handles saving
    // etc; but entirely possible there is much more work to be done
    // and called by API (temp.edrw) for instance- so we should, to save state
    internal bool SaveToCloudSynchronous(string ifileName, bool iAsNew)
    {
        mIsCurrentlySaving = true;
        string path = ifileName;
        string nameAndExt = System.IO.Path.GetFileName(ifileName);
        if (iAsNew)
        {
            string pathname = System.IO.Path.GetDirectoryName(path);
            string ext = System.IO.Path.GetExtension(path);
            string fnameonly = System.IO.Path.GetFileNameWithoutExtension(path);
            Guid uuid = Guid.NewGuid();
            // Example: "C:\a\Model.easm" gives "C:\a\Model<guid>.easm".
            path = System.IO.Path.Combine(pathname, fnameonly + uuid +  ext);
            nameAndExt = fnameonly + uuid + ext;
        }
        // The wrapper is built from the original file name; the renamed path is used only when
        // marking the file as downloaded.
        SWFileInfoWrapper swfi = BuildWrapper(ifileName, nameAndExt);
        if (!iAsNew)
        {
            ForceBusyCursor.ForceBusy();
            _3DExperienceHostWindow.Get3DExpWindow().mBusy = true;
            swfi = mMgr.IsFileInDB_Block(swfi);
            ForceBusyCursor.Restore();
        }
        // FinalizeObjectForSave runs before the null check and returns early on null, so a failed
        // lookup skips the check-in without an error.
        FinalizeObjectForSave(swfi);

        if (swfi == null)
        {
            return false;
        }
        if (!iAsNew)
        {
            swfi.SetProperty("_FromDB", "true");
        }
        bool res = mMgr.CheckIn_Block(swfi);
        if (res == true)
            mOfh.MarkFileAsDownloaded(path, swfi);
        return res;
    }

    internal void DoSave(string iChoiceOfCS, string ifileName, bool iAsNew)
    {
        mIsCurrentlySaving = true;
        string path = FileToSave;
        // An empty FileToSave means there is no active document to save, so an error is shown and
        // the busy flag is cleared.
        if (path == "")
        { _3DExperienceHostWindow.ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror9));
            mBusy = false;
            return;
        }

        SWFileInfoWrapper swfi = BuildWrapper(path, ifileName);
        if (swfi == null)
        {
            mBusy = false;
            return;
        }
        if ((!string.IsNullOrWhiteSpace(iChoiceOfCS)) && (iChoiceOfCS != "Current Space"))
        {
            swfi.SetProperty("collabspace", iChoiceOfCS);
        }
        // check if the file exists. 
        if (!iAsNew)
        {
            ForceBusyCursor.ForceBusy();
            _3DExperienceHostWindow.Get3DExpWindow().mBusy = true;
            swfi = mMgr.IsFileInDB_Block(swfi);
            ForceBusyCursor.Restore();
        }
        // swfi is used without a null check after IsFileInDB_Block, unlike SaveToCloudSynchronous.
        bool islocked = !String.IsNullOrWhiteSpace(swfi.GetProperty("_LockedBy"));
        bool exists = swfi.GetProperty("_FILEEXISTS") == "true";
        bool errorfound = swfi.GetProperty("_ERROR") == "true";


        if (iAsNew)
        {
            DoSaveAsNew(swfi);
        }
        else
        {
            // The name exists on the server but the object differs (_ERROR is set). OK opens the
            // save-as-new dialog, Cancel hides the window.
            if ((exists) && (errorfound))    // a name exists..but it's not the same (_ERROR field will be set)- even if revision is different (file switch on server for instance)
            {
                // overwrite, save as, cancel- insufficient credentials message?
                string messageBoxText = App.GetResourceString(ResourceStrings.text3Dsave5);
                string caption = "eDrawings";
                MessageBoxButton button = MessageBoxButton.OKCancel;
                MessageBoxImage icon = MessageBoxImage.Warning;
                MessageBoxResult result;

                result = EModelMessageBox.Show(messageBoxText, caption, button, icon);

                // Process message box results 
                switch (result)
                {
                    case MessageBoxResult.OK:
                        // User pressed Yes button
                        // the new function saves new as- so do it.
                        // just don't do the stuff about making up a new name- get it from the user
                        ShowSaveAsNewDialog();
                        break;
                    case MessageBoxResult.Cancel:
                        // User pressed No button or Cancel
                        mIsCurrentlySaving = false;
                        mBusy = false;
                        _3DExperienceHostWindow win = _3DExperienceHostWindow.Get3DExpWindow();
                        win.Hide();
                        break;
                }
                return;
            }
            else if ((exists) && (islocked))
            {
                // overwrite, save as or cancel
                string messageBoxText = App.GetResourceString(ResourceStrings.text3Dsave3);
                string caption = "eDrawings";
                MessageBoxButton button = MessageBoxButton.YesNo;
                MessageBoxImage icon = MessageBoxImage.Warning;
                MessageBoxResult result;

                result = EModelMessageBox.Show(messageBoxText, caption, button, icon);

                // Process message box results 
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // User pressed Yes button
                        DoSaveAsNew(swfi, exists);
                        mIsCurrentlySaving = false;
                        break;
                    case MessageBoxResult.No:
                        // User pressed No button
                        mIsCurrentlySaving = false;
                        mBusy = false;
                        break;
                }
                return;
            }
            else if ((exists) && (!islocked))
            {
                // DoNewOrOverwrite returns false only when the user picks No. The open document
                // whose file name matches the title then goes through the regular Save As and this
                // window closes.
                bool res = DoNewOrOverwrite(swfi);
                if (res == false)
                {
                    mBusy = false;

                    // the save did not occur; we need to do a regular save-as- since it's a real check out
                    // hack- here we should do exactly the same thing that DoSaveAsNew does- and change the file name in the API (as opposed to waiting for the FinalizeObjectForSave function)
                    // the API, via the SceneMain_Events/SceneMain_Cloud::tabChanged renames the Doc in the scene frame;
                    // we need to change it instead in the API which does the actions in FileSave, and then updates the tabs as it loads the file-it also revives the "dirty flag"
                    // it would add a crash dump because when we finished checkin (CSConnect case 13, that gets us here) we send the close scene event; 
                    // seems this flag (originally not really needed) is leftover- so we should have the API take care of the close scene...not quite sure 
                    // where to intercept this and totally avoid closing the scene/swapping back to API- because the code is used for more than just this...
                    // therefore we will just copy the code in FinalizeObjectForSave for here
                    // ALSO
                    // this is called only if the save fails because they do not choose to overwrite the existing file- they need to re-try then- as is done in a 
                    // usual save case ...so we need this code the second time around- and get rid of the annoying crash dump each time..

                    Collection<SceneMain> s = SceneMain.SceneCollection;
                    foreach (SceneMain scene in s)
                    {
                        if (scene != null)
                        {
                            if (scene.GetMainWindow != null)
                            {
                                if (scene.GetMainWindow.Doc != null)
                                {
                                    string st = scene.GetMainWindow.Doc.FilenameAndPath();
                                    string fnameonly = System.IO.Path.GetFileName(st);
                                    if (swfi.GetProperty("title") == fnameonly)
                                    {
                                        ((E_NET.E_NET_View)scene.GetMainWindow.GetView).FileSaveAs();
                                        _3DExperienceHostWindow win = _3DExperienceHostWindow.Get3DExpWindow();
                                        win.Hide3DexpWindow();

                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                DoSaveAsNew(swfi);
            }
        }
        this.UpdateLayout();
    }

    private void DoSaveAsNew(SWFileInfoWrapper swfi, bool iExists = false)
    {
        // With iExists set, the server is asked for one new name. The name entered by the user
        // with "_new" added is used only if none comes back. Title and filename get that name plus
        // the title's extension, if it has none.
        string nameonly = swfi.GetProperty("name");
        if (iExists)
        {
            nameonly = nameonly + "_new";
            // get a new name- add new and let the cloud guarantee uniqueness
            SWFileInfoWrapper aw = new SWFileInfoWrapper();
            aw.SetProperty("_count", "1");
            string[] names = mMgr.AutoNameRequest_Block(aw);
            if (names.Length == 0)
            {
                swfi.SetProperty("name", nameonly);
            }
            else
            {
                swfi.SetProperty("name", names[0]);
            }

            // set the label and filename to nameonly + the proper extension
            string ext =  System.IO.Path.GetExtension(swfi.GetProperty("title"));
            string ext2 = System.IO.Path.GetExtension(nameonly);
            if (string.IsNullOrWhiteSpace(ext2))
            {
                nameonly = nameonly + ext;
            }
            swfi.SetProperty("title", nameonly);
            swfi.SetProperty("filename", nameonly);

        }
        FinalizeObjectForSave(swfi);
        if (sOpenDialog != null)
        {
            sOpenDialog.DisableButtons();
        }
        // NB This starts an asynchronous API call; delaying the return of SaveToCloudSynchronous;
        // Just noting the order here: but the bottom line is SaveToCloudSynchronous will return before a result from CheckIn
        // that is: big usability improvement- the UI will close before the file is saved....
        ForceBusyCursor.ForceBusy();
        _3DExperienceHostWindow.Get3DExpWindow().mBusy = true;
        mMgr.CheckIn(swfi);
    }

    // when iExists is true, we are doing a new/ version or overwrite version of save- not save as
    // this is a subtle difference: we dont have to go through the code that modifies the scene as we save- since we modify the memory
    private bool DoNewOrOverwrite(SWFileInfoWrapper swfi)
    {
        bool result = false;
        string messageBoxText = App.GetResourceString(ResourceStrings.text3Dsave4);
        string caption = "eDrawings";
        MessageBoxButton button = MessageBoxButton.YesNoCancel;
        MessageBoxImage icon = MessageBoxImage.Exclamation;
        MessageBoxResult res;

        res = EModelMessageBox.Show(messageBoxText, caption, button, icon);

        switch (res)
        {
            // Yes overwrites the existing object (_FromDB) with an asynchronous check-in. Cancel
            // returns true as well, so the caller does not start a Save As.
            case MessageBoxResult.Yes:
                // User pressed Yes button
                FinalizeObjectForSave(swfi);
                swfi.SetProperty("_FromDB", "true");
                _3DExperienceHostWindow.Get3DExpWindow().mBusy = true;
                mMgr.CheckIn(swfi);
                result = true;
                break;
            case MessageBoxResult.No:
                // User pressed No button
                result = false;
                _3DExperienceHostWindow.Get3DExpWindow().mBusy = false;
                break;
            case MessageBoxResult.Cancel:
                result = true;
                _3DExperienceHostWindow.Get3DExpWindow().mBusy = false;
                break;
        }

        return result;
    }

    /// <summary>
    /// this function takes care of adding a proper extension and citing as a parent the viewable image
    /// so saving Model.easm will result in the following:
    ///     an object representing a top (easm since we are in 3dx context) file of Model.easm
    ///         which has children of 
    ///             Model.easm
    ///             IMAGE_Model.jpg
    /// </summary>
    private void FinalizeObjectForSave(SWFileInfoWrapper swfi)
    {
        if (swfi == null)
            return;
        // SOLIDWORKS extensions are mapped to the matching eDrawings format, because the active
        // document is saved in that form. Example: "Gear.SLDPRT" becomes format "eprt".
        string ext = System.IO.Path.GetExtension(swfi.GetProperty("title")).ToLower();
        if (ext == ".sldprt")
            ext = ".eprt";
        if (ext == ".sldasm")
            ext = ".easm";
        if (ext == ".slddrw")
            ext = ".edrw";
        if (ext == ".3dxml")
            ext = ".easm"; // 3dxml files have already been promoted (by extracted) to high level objects- the troubleen we will start out with a 3dxml but we will act like eDrawings eat it up
        // If the title has no extension, ext is empty and Substring(1) throws.
        swfi.SetProperty("_Format", ext.Substring(1));
        swfi.SetProperty("selected", "true");
        swfi.SetProperty("seldepdoc", "true");
        swfi.SetProperty("_OwnsChildren", "true");


        // descend into the child
        string cs = swfi.GetProperty("collabspace");
        SWFileInfoWrapper child = new SWFileInfoWrapper();
        child.SetParent(swfi);
        child.SetProperty("_RelationToParent", "ViewableOf");
        if (!string.IsNullOrWhiteSpace(cs))
        {
            child.SetProperty("collabspace", cs);
        }
        // Both the model and its JPG preview are written to the cache directory. Example: title
        // "Model.easm" gives "<cache>\Model.easm" and "<cache>\IMAGE_Model.jpg".
        string modelpath = mLocalDirectory + "\\" + swfi.GetProperty("title");
        string fname = mLocalDirectory + "\\IMAGE_" + swfi.GetProperty("title");
        swfi.SetProperty("dirname", mLocalDirectory);

        fname = System.IO.Path.ChangeExtension(fname, ".jpg");
        child.SetProperty("_Format", "jpg");
        child.SetProperty("title", System.IO.Path.GetFileName(fname));
        child.SetProperty("name", "IMAGE_" + swfi.GetProperty("name"));

        child.SetProperty("dirname", mLocalDirectory);
        child.SetProperty("selected", "true");



        MultipleInstanceSDIApplication.CurrentApplication.edwapp.ActiveDocument().SaveAs(modelpath);

        FileInfo ff = new FileInfo(fname);
        // An existing preview is deleted first so the SaveAs writes a new one; if the delete
        // fails, the old image is kept.
        if (!ff.Exists)
        {
            MultipleInstanceSDIApplication.CurrentApplication.edwapp.ActiveDocument().SaveAs(fname);
            return;
        }
        try
        {
            File.Delete(fname);
            MultipleInstanceSDIApplication.CurrentApplication.edwapp.ActiveDocument().SaveAs(fname);
            return;
        }
        catch (Exception exi)
        {
            return;
        }



    }

    private SWFileInfoWrapper BuildWrapper(string path, string ifileName)
    {
        SWFileInfoWrapper swfiout = new SWFileInfoWrapper();

        // Only .eprt, .easm and .edrw can be saved; any other extension shows an error and returns
        // null.
        string ext = System.IO.Path.GetExtension(path).ToUpper();

        // get the file extension; remove it do a return a different name -e.g., if we say save not easm but save as not easm;
        // just the filenameonly is the kicker- then add the default heredensc
        if (mOfh.IsFileOffline(path))
        {
            SWFileInfoWrapper swfiDownloaded = mOfh.DownloadedFiles[path];
            swfiout.SetProperty("name", swfiDownloaded.GetProperty("name"));
            swfiout.SetProperty("dirname", swfiDownloaded.GetProperty("dirname"));
            swfiout.SetProperty("title", swfiDownloaded.GetProperty("title"));
            swfiout.SetProperty("_path", path);
        }
        else
        {
            string pathname = System.IO.Path.GetDirectoryName(path);
            string fnameonly = System.IO.Path.GetFileNameWithoutExtension(path);
            // When the user typed a different file name, the extension comes from that name, so
            // its extension decides the document type.
            if (ifileName != System.IO.Path.GetFileName(path))
            {
                fnameonly = ifileName;
                ext = System.IO.Path.GetExtension(ifileName).ToUpper();
            }
            SWFileInfoWrapper aw = new SWFileInfoWrapper();
            aw.SetProperty("_count", "1");
            string[] names = mMgr.AutoNameRequest_Block(aw);
            if (names.Length == 0)
            {
                swfiout.SetProperty("name", fnameonly);
            }
            else
            {
                swfiout.SetProperty("name", names[0]);
            }
            swfiout.SetProperty("title", ifileName);
            swfiout.SetProperty("dirname", pathname);
            swfiout.SetProperty("_path", path);
        }
        if (ext == ".EPRT")
        {
            swfiout.SetProperty("type", "SW eDrawings Part");
            swfiout.SetProperty("cadtype", "eprt");
        }
        else if (ext == ".EASM")
        {
            swfiout.SetProperty("type", "SW eDrawings Assembly");
            swfiout.SetProperty("cadtype", "easm");
        }
        else if (ext == ".EDRW")
        {
            swfiout.SetProperty("type", "SW eDrawings Drawing");
            swfiout.SetProperty("cadtype", "edrw");
        }
        else
        {
            _3DExperienceHostWindow.ErrorMessageBox(App.GetResourceString(ResourceStrings.text3Dexperror7));
            mBusy = false;
            return null;
        }

        swfiout.SetProperty("revision", "---");
        return swfiout;
    }

    /// <summary>
    /// Returns true only when the user cancels the logout. On OK the logout blocks, the menus are
    /// disabled and the cache folder is emptied.
    /// </summary>
    internal bool ShowLogOffMessage()
    {
        bool result = false;
        string messageBoxText = App.GetResourceString(ResourceStrings.text3Dexplogoff);  //  "If you log out now, all unsaved files will be closed; files that are open with no modifications will remain open. Do you want to proceed?";
        string caption = "eDrawings";
        MessageBoxButton button = MessageBoxButton.OKCancel;
        MessageBoxImage icon = MessageBoxImage.Warning;
        MessageBoxResult res;

        res = EModelMessageBox.Show(messageBoxText, caption, button, icon);

        switch (res)
        {
            case MessageBoxResult.OK:
                _3DExperienceHostWindow win = Get3DExpWindow();
                win.Hide();
                mMgr.Logout_Block();
                IsLoggedIn = false;
                MainWindow.ToggleAll3DExpMenuState(false);
                CleanUpCacheDirectory();
                result=false;
                break;
            case MessageBoxResult.Cancel:
                result=true;
                break;
        }
        return result;
    }

    internal void Open3DDashboard()
    {
        if (!string.IsNullOrEmpty(sDashboardURL))
        {
            // the next line avoids reentering the login screen when cloud link is clicked 
            if (sCASCookie.Length <= 0)
            {
                sCASCookie = mMgr.GetCASCookie();
            }
            if (!InternetSetCookie(sCASServer, "", sCASCookie))
            {
                int err = Marshal.GetLastWin32Error();
                System.Diagnostics.Debug.Print("::InternetSetCookie failed - reason - error = {0}\n", err.ToString());
            }

            Process.Start(sDashboardURL);
        }
        else
        {
            ErrorMessageBox(App.GetResourceString(ResourceStrings.text3DexpDBerr));           
        }
    }
    #endregion
}
}
