// Stand-in for the embedded Chromium browser control (no package of it is served here). It
// renders nothing: Load fetches the page over HTTP with the global cookie store, keeps the cookies
// the page sets, shows the page's text, and turns each call a page script makes on a registered
// object ("name.method()") into a button that makes that call. A response sent as an attachment
// is a download, saved into the user's Downloads folder through the download handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace CefSharp
{
    public enum CefState { Default, Enabled, Disabled }

    public class BrowserSettings
    {
        /// <summary>
        /// Encoding of a page that names none.
        /// </summary>
        public string DefaultEncoding { get; set; }
        /// <summary>
        /// Kept for the renderer; nothing is rendered here.
        /// </summary>
        public CefState WebGl { get; set; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading) { IsLoading = isLoading; }
        public bool IsLoading { get; private set; }
    }

    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(WinForms.ChromiumWebBrowser browser, DownloadItem item);
        void OnDownloadUpdated(WinForms.ChromiumWebBrowser browser, DownloadItem item);
    }

    /// <summary>
    /// Visit is called for each cookie, then Dispose once the visit is over.
    /// </summary>
    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public class CookieManager
    {
        internal readonly CookieContainer Store = new CookieContainer();

        /// <summary>
        /// Visits, on another thread, the cookies that would be sent to url; false when url is not
        /// an address.
        /// </summary>
        public bool VisitUrlCookies(string url, bool includeHttpOnly, ICookieVisitor visitor)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return false;
            }
            List<Cookie> cookies = Store.GetCookies(uri).Cast<Cookie>().Where(c => includeHttpOnly || !c.HttpOnly).ToList();
            ThreadPool.QueueUserWorkItem(delegate
            {
                for (int i = 0; i < cookies.Count; i++)
                {
                    bool delete = false;
                    if (!visitor.Visit(cookies[i], i, cookies.Count, ref delete))
                    {
                        break;
                    }
                    if (delete)
                    {
                        cookies[i].Expired = true;
                    }
                }
                visitor.Dispose();
            });
            return true;
        }
    }

    public static class Cef
    {
        static readonly CookieManager sCookies = new CookieManager();
        public static CookieManager GetGlobalCookieManager() { return sCookies; }
    }
}

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Panel
    {
        private readonly Dictionary<string, object> mJsObjects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly TextBox mText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel mCalls = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };

        public ChromiumWebBrowser(string address)
        {
            BrowserSettings = new BrowserSettings();
            Controls.Add(mText);
            Controls.Add(mCalls);
            Load(address);
        }

        public BrowserSettings BrowserSettings { get; private set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        /// <summary>
        /// The address last loaded.
        /// </summary>
        public string Address { get; private set; }
        public string PageSource { get; private set; }

        public void RegisterJsObject(string name, object objectToBind)
        {
            mJsObjects[name] = objectToBind;
            // The page already shown gets the buttons for this object's calls.
            if (PageSource != null)
            {
                Show(PageSource);
            }
        }

        public void Load(string url)
        {
            Address = url;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = Cef.GetGlobalCookieManager().Store;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (MemoryStream body = new MemoryStream())
                {
                    response.GetResponseStream().CopyTo(body);
                    string disposition = response.Headers["Content-Disposition"] ?? "";
                    if (disposition.StartsWith("attachment", StringComparison.OrdinalIgnoreCase))
                    {
                        Download(url, disposition, body.ToArray());
                        return;
                    }
                    Encoding encoding = (response.ContentType ?? "").IndexOf("charset", StringComparison.OrdinalIgnoreCase) >= 0
                        ? Encoding.GetEncoding(response.CharacterSet) : Encoding.GetEncoding(BrowserSettings.DefaultEncoding ?? "UTF-8");
                    Show(encoding.GetString(body.ToArray()));
                }
            }
            catch (Exception ex) when (ex is WebException || ex is UriFormatException || ex is NotSupportedException)
            {
                Show(ex.Message);
            }
            finally
            {
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
            }
        }

        void Download(string url, string disposition, byte[] content)
        {
            Match name = Regex.Match(disposition, "filename=\"?([^\";]+)\"?");
            DownloadItem item = new DownloadItem { Url = url, SuggestedFileName = name.Success ? Path.GetFileName(name.Groups[1].Value) : "download" };
            item.FullPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", item.SuggestedFileName);
            DownloadHandler?.OnBeforeDownload(this, item);
            Directory.CreateDirectory(Path.GetDirectoryName(item.FullPath));
            File.WriteAllBytes(item.FullPath, content);
            item.IsComplete = true;
            DownloadHandler?.OnDownloadUpdated(this, item);
        }

        void Show(string page)
        {
            PageSource = page;
            mText.Text = Regex.Replace(Regex.Replace(page, "<script.*?</script>", "", RegexOptions.Singleline), "<[^>]+>", " ").Trim();
            mCalls.Controls.Clear();
            foreach (Match call in Regex.Matches(page, @"([A-Za-z_]\w*)\.([A-Za-z_]\w*)\(\)"))
            {
                object target;
                MethodInfo method = mJsObjects.TryGetValue(call.Groups[1].Value, out target)
                    ? target.GetType().GetMethods().FirstOrDefault(m => m.GetParameters().Length == 0 && string.Equals(m.Name, call.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (method != null)
                {
                    Button button = new Button { Text = call.Value, AutoSize = true };
                    button.Click += delegate { method.Invoke(target, null); };
                    mCalls.Controls.Add(button);
                }
            }
        }
    }
}
