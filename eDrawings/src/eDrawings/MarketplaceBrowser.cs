using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using CefSharp;

namespace eDrawings
{
    /// <summary>
    /// Collects the names and values of the cookies the browser visits; WaitForAllCookies returns
    /// once the visit is over.
    /// </summary>
    public class CookieMonster : ICookieVisitor
    {
        private readonly ManualResetEvent mDone = new ManualResetEvent(false);

        public CookieMonster()
        {
            NamesValues = new List<Tuple<string, string>>();
        }

        public List<Tuple<string, string>> NamesValues { get; private set; }

        public bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie)
        {
            lock (NamesValues)
            {
                NamesValues.Add(Tuple.Create(cookie.Name, cookie.Value));
            }
            return true;
        }

        public void WaitForAllCookies()
        {
            mDone.WaitOne();
        }

        public void Dispose()
        {
            mDone.Set();
        }
    }

    /// <summary>
    /// Passes the browser's downloads on as events.
    /// </summary>
    public class DownloadHandler : IDownloadHandler
    {
        public event EventHandler<DownloadItem> OnBeforeDownloadFired;
        public event EventHandler<DownloadItem> OnDownloadUpdatedFired;

        public void OnBeforeDownload(CefSharp.WinForms.ChromiumWebBrowser browser, DownloadItem item)
        {
            OnBeforeDownloadFired?.Invoke(browser, item);
        }

        public void OnDownloadUpdated(CefSharp.WinForms.ChromiumWebBrowser browser, DownloadItem item)
        {
            OnDownloadUpdatedFired?.Invoke(browser, item);
        }
    }

    /// <summary>
    /// The object the marketplace page's scripts call, as sw3DPrintConnector: saveFileDialog()
    /// uploads the open model and shows its print page.
    /// </summary>
    public class SW3DPrintConnector
    {
        private readonly LoginDialog mDialog;

        public SW3DPrintConnector(LoginDialog dialog)
        {
            mDialog = dialog;
        }

        public void saveFileDialog()
        {
            mDialog.SaveFileDialog();
        }
    }
}
