/*
 * Hosts a Chromium browser that shows a web page whose address is looked up from a services list,
 * and uploads the current model file to a drive service when asked. Both constructors call
 * CreateURL, which downloads the services JSON, keeps it in strWebServices and picks the
 * "mppresentation" entry; InitializeChromium then creates the browser on the chosen page.
 * SaveFileDialog writes a copy or STL export of FullFileName into the user's Downloads folder.
 * saveFileTo3DDrive then parses the stored JSON again, copies the browser's sign-in cookies into a
 * ticket request, posts the file as multipart form data, registers it with a JSON call and loads
 * the resulting page in the same browser. Errors from either web exchange are shown in a message
 * box and not rethrown.
 */
using CefSharp;
using CefSharp.WinForms;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System.Xml;

namespace eDrawings
{
    public class LoginDialog : System.Windows.Forms.UserControl, IDisposable
    {
        private string mLoginURL = string.Empty;
        /// <summary>
        /// Refilled on every upload with the browser's cookies for the sign-in site; the list is
        /// cleared first, so cookies from an earlier upload do not pile up.
        /// </summary>
        public List<Cookie> cookiesList;
        /// <summary>
        /// Raw JSON text from the services site. It is set only when CreateURL reads a response,
        /// and saveFileTo3DDrive parses it a second time to find the tenant and the drive service.
        /// </summary>
        private string strWebServices;
        private string mFullFileName;
        /// <summary>
        /// Used only when the file is neither STL nor SLDPRT and must be exported; it is set
        /// through the write-only ViewMgr property.
        /// </summary>
        private IEdw.IEdw_ViewingMgr mViewMgr;
        public ChromiumWebBrowser chromeBrowser;
        private System.ComponentModel.IContainer components;

        public string FullFileName
        {
            get { return mFullFileName; }  
            set { mFullFileName = value; }
        }

        public IEdw.IEdw_ViewingMgr ViewMgr
        {  
            set { mViewMgr = value; }
        }

        /// <summary>
        /// CreateURL is still called here because it fills strWebServices, which uploads need; its
        /// return value is discarded and iUrl becomes the start page instead. mLoginURL must be
        /// assigned before InitializeChromium, because the browser is created with it.
        /// </summary>
        public LoginDialog(string iUrl)
        {   
            InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            CreateURL();
            mLoginURL = iUrl;
            InitializeChromium();
            cookiesList = new List<Cookie>();
        }

        public LoginDialog()
        {
            InitializeComponent();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            // If the services lookup throws, CreateURL returns an empty string and the browser
            // starts with no address.
            mLoginURL = CreateURL();
            InitializeChromium();
            cookiesList = new List<Cookie>();
        }

        public void SaveFileDialog()
        {
            OnSaveTo3DEXPERIENCEDRIVE();   
        }
             
        /// <summary>
        /// Gets the URL to send first to authenticate then to navigate
        /// </summary>
        private string CreateURL()
        {
            // Default services address, kept when the registry value is missing, empty or
            // unreadable.
            string strURL = "https://eu1-apps.3dexperience.3ds.com/enovia/resources/AppsMngt/api/v1/public/services/";
            RegistryKey key = null;
            string strWebService = "";
            HttpWebRequest request = null;

            // If the subkey does not exist, key is null and GetValue throws; the empty catch then
            // leaves the default address in place.
            using (key = Registry.CurrentUser.OpenSubKey(@"Software\eDrawings\" + eModelUtilities.GetVersion() + @"\General"))
            {
                try
                {
                    string webservicesURL = (string)key.GetValue("3DExpMarketplaceSite");
                    if (!string.IsNullOrEmpty(webservicesURL))
                    {
                        strURL = webservicesURL;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            
            // The headers copy an ordinary browser request, and the same set is repeated for the
            // ticket request and the register call further down.
            request = (HttpWebRequest)WebRequest.Create(strURL);
            request.Method = "GET";
            request.ContentType = "text/plain; charset=utf-8";
            request.Accept = "*/*";
            request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/55.0.2883.87 Safari/537.36";
            WebResponse response = null;
            try
            {
                response = request.GetResponse();
                Stream dataStreamCookie = response.GetResponseStream();
                StreamReader readerCookie = new StreamReader(dataStreamCookie);
                JavaScriptSerializer jsonSerializerCookie = new JavaScriptSerializer();
                // The text is stored before parsing, so the later upload has it even though this
                // method only returns one address.
                strWebServices = readerCookie.ReadToEnd();
                response.Close();
                
                dynamic resultObjCookie = jsonSerializerCookie.Deserialize<object>(strWebServices);
                // Only the first platform's services are searched, and the first entry with a
                // matching id wins.
                dynamic serv = resultObjCookie["platforms"][0]["services"];
                for (int i = 0; i < ((System.Collections.ICollection)serv).Count; i++)
                {
                    if (serv[i]["id"] == "mppresentation")
                    {
                        strWebService = serv[i]["url"];
                        break;
                    }
                }
                // The suffix is added even when no entry matched; a service address S becomes S
                // followed by "/addin?source:solidworks", and with no match the result is that
                // suffix alone.
                strWebService = strWebService + "/addin?source:solidworks";
            }
            catch (Exception ex)
            {
                if(response != null)
                {
                    response.Close();
                    response = null;                
                }
                // Any failure before the suffix is added makes the method return the empty string
                // it started with.
                MessageBox.Show(ex.Message, "eDrawings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                request = null;
            }
            return strWebService;
        }
        
        /// <summary>
        /// Disposes the browser first, then calls Dispose(true), which runs the override below to
        /// release the designer container and the base control.
        /// </summary>
        public void Dispose()
        {
            chromeBrowser.Dispose();
            base.Dispose(true);
        }

        private void InitializeChromium()
        {
            chromeBrowser = new CefSharp.WinForms.ChromiumWebBrowser(mLoginURL);
            chromeBrowser.BrowserSettings.DefaultEncoding = "UTF-8";
            chromeBrowser.BrowserSettings.WebGl = CefSharp.CefState.Enabled;
            // Page scripts can reach an SW3DPrintConnector object under the name
            // sw3DPrintConnector; the object is given this control.
            chromeBrowser.RegisterJsObject("sw3DPrintConnector", new SW3DPrintConnector(this));
            this.Controls.Add(chromeBrowser);
            chromeBrowser.Dock = DockStyle.Fill;

            // Both download events are routed to the empty handlers at the end of the class.
            var downloadHandler = new DownloadHandler();
            downloadHandler.OnBeforeDownloadFired += OnBeforeDownloadFired;
            downloadHandler.OnDownloadUpdatedFired += OnDownloadUpdatedFired;
            chromeBrowser.DownloadHandler = downloadHandler;

            chromeBrowser.LoadingStateChanged += ChromeBrowser_LoadingStateChanged;
        }
        
        private void ChromeBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // The browser raises this on its own thread, so the cursor is set on the control's.
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the cursor change on the UI thread without blocking the
                // browser's thread; the event arguments are captured in the lambda.
                this.BeginInvoke(new Action(() => ShowBusyCursorDuringPageLoad(e.IsLoading)));
            }
            else
            {
                ShowBusyCursorDuringPageLoad(e.IsLoading);
            }
        }
        /// <summary>
        /// The cursor follows the event's loading flag, however the events are paired.
        /// </summary>
        private void ShowBusyCursorDuringPageLoad(bool isLoading)
        {
                //Show busy cursor if browser is loading, else show default cursor
            if (!isLoading)
            {
                this.UseWaitCursor = false;
            }
            else
            {
                this.UseWaitCursor = true;
            }
        }
        
        private void OnSaveTo3DEXPERIENCEDRIVE()
        {
            // The exported or copied file goes to the Downloads folder under the user's profile,
            // and it stays there after the upload.
            string strUserProfilePath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            string strFileName = Path.Combine(strUserProfilePath, "Downloads");
            Random rNum = new Random();
            int iRand = rNum.Next();
            // The name suffix is an underscore, month, day, hour and minute, then a non-negative
            // random integer. Saving part.SLDPRT at 14:05 on 7 March with a random value of 12345
            // gives part_0307140512345.SLDPRT.
            string time = DateTime.Now.ToString("_MMddHHmm") + iRand.ToString();
            string strFinalFileName = Path.GetFileNameWithoutExtension(mFullFileName) + time;
            // No extension yet; each branch below appends one.
            strFileName = strFileName + "\\" + strFinalFileName;
            // The comparison ignores case, so a file ending ".stl" is copied under an upper-case
            // ".STL" name. File.Copy does not overwrite, and its exceptions are not caught in this
            // method.
            if (Path.GetExtension(mFullFileName).Equals(".STL", StringComparison.OrdinalIgnoreCase))
            {
                strFileName = strFileName + ".STL";
                File.Copy(mFullFileName, strFileName);
            }
            else if (Path.GetExtension(mFullFileName).Equals(".SLDPRT", StringComparison.OrdinalIgnoreCase))
            {
                strFileName = strFileName + ".SLDPRT";
                File.Copy(mFullFileName, strFileName);
            }
            else
            {
                // Formats other than STL and SLDPRT are converted by the viewer to STL. The path
                // is passed with that extension, and the upload below opens exactly this path.
                strFileName = strFileName + ".STL";
                // ViewMgr must have been set before this branch runs, since the export goes
                // through it.
                mViewMgr.SaveAsSTLFor3DMarketplace(strFileName);
            }
            // Only the file's name, not its folder, is later sent in the form fields.
            saveFileTo3DDrive(strFileName);                    
        }

        private void saveFileTo3DDrive(string sFilename)
        {
            string fileName = Path.GetFileName(sFilename);
            // get the webservices so we can get the ticket
            string nodeStr = "platforms";
            JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
            // This relies on strWebServices having been filled by CreateURL, which both
            // constructors call.
            dynamic resultObj = jsonSerializer.Deserialize<object>(strWebServices);
            // As in CreateURL, only the first platform is used; its id becomes the tenant value in
            // both drive requests.
            dynamic serv = resultObj[nodeStr][0]["services"];
            string tenant = resultObj[nodeStr][0]["id"];
            cookiesList.Clear();
            // Default sign-in site, replaced when the registry value named below is present and
            // not empty.
            String url = "https://eu1-ds-iam.3dexperience.3ds.com";
            // The sign-in site can be set beside the services site, as 3DExpMarketplaceLoginSite.
            using (RegistryKey loginKey = Registry.CurrentUser.OpenSubKey(@"Software\eDrawings\" + eModelUtilities.GetVersion() + @"\General"))
            {
                try
                {
                    string loginURL = (string)loginKey.GetValue("3DExpMarketplaceLoginSite");
                    if (!string.IsNullOrEmpty(loginURL))
                    {
                        url = loginURL;
                    }
                }
                catch (Exception ex)
                {
                }
            }
            // VisitUrlCookies is asked to include HttpOnly cookies. WaitForAllCookies runs only
            // when the visit actually started, so a false return leaves NamesValues as it was.
            CookieMonster mon = new CookieMonster();
            if (Cef.GetGlobalCookieManager().VisitUrlCookies(url, true, mon))
            {
                mon.WaitForAllCookies();
            }
            foreach (var nameValue in mon.NamesValues)
            {
                // Entries with a null name or value are skipped because the Cookie constructor
                // needs both.
                if (nameValue.Item1 != null && nameValue.Item2 != null)
                {
                    Cookie c = new Cookie(nameValue.Item1, nameValue.Item2);
                    cookiesList.Add(c);
                }
            }

            string _3DDrive = "";
            // Same first-match search as in CreateURL, this time for the "drive" service; with no
            // match, _3DDrive stays empty.
            for (int i = 0; i < ((System.Collections.ICollection)serv).Count; i++)
            {
                if (serv[i]["id"] == "drive")
                {
                    _3DDrive = serv[i]["url"];
                    break;
                }
            }
            
            // The whole ticket address is escaped so that its own "?tenant=" query stays inside
            // the service parameter instead of becoming a parameter of the sign-in request.
            string casLoginURL = url + "/cas/login?service=" + System.Uri.EscapeDataString(_3DDrive + "/resources/3ddrive/v1/bos/ticket?tenant=" + tenant);
            CookieContainer container = new CookieContainer();
            Uri _3DDriveURI = new Uri(casLoginURL);
            // The browser cookies are bound to the sign-in address, so the container sends them
            // with this request.
            for (int i = 0; i < cookiesList.Count; i++)
            {
                container.Add(_3DDriveURI, cookiesList[i]);
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(casLoginURL);
            request.Method = "GET";
            request.ContentType = "text/plain; charset=utf-8";
            request.Accept = "*/*";
            request.Headers.Add("Accept-Language", "en-US,en;q=0.8");
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/55.0.2883.87 Safari/537.36";
            request.CookieContainer = container;
            WebResponse response = null;

            try
            {
                response = request.GetResponse();
                Stream dataStreamCAS3D = response.GetResponseStream();
                
                // The CSRF token and the Set-Cookie header come from this response and are reused
                // in the register call; the body is read after them.
                string csrfToken = response.Headers["X-DS-CSRFTOKEN"];
                string setCookie = response.Headers["Set-Cookie"];
                // The value starts 11 characters after the cookie name, skipping "JSESSIONID=",
                // and runs to the next ';'. For "JSESSIONID=ab12; Path=/" the name is at 0, the
                // ';' at 15, so Substring(11, 4) gives "ab12". A value with no ';' after it
                // throws, which the catch below reports.
                int slashPos = setCookie.IndexOf("JSESSIONID");
                int semiColPos = setCookie.IndexOf(";",slashPos + 1);
                string jsessionidStr = setCookie.Substring(slashPos + 11, semiColPos - slashPos - 11);
                Cookie cookieJsessionId = new Cookie("JSESSIONID", jsessionidStr);
                // SERVERID is searched from the start of the header, and 9 is the length of
                // "SERVERID=". For "SERVERID=s1;" at position p with ';' at p+11, Substring(p+9,
                // 2) gives "s1".
                slashPos = setCookie.IndexOf("SERVERID");
                semiColPos = setCookie.IndexOf(";", slashPos + 1);
                string serverIdStr = setCookie.Substring(slashPos + 9, semiColPos - slashPos - 9);
                Cookie cookieServerId = new Cookie("SERVERID", serverIdStr);
                StreamReader reader = new StreamReader(dataStreamCAS3D);
                JavaScriptSerializer jsonSerializer3D = new JavaScriptSerializer();
                string responseFromServer = reader.ReadToEnd();
                response.Close();
                dynamic resultObj3D = jsonSerializer3D.Deserialize<object>(responseFromServer);
                // The ticket JSON gives three values: the ticket itself, the upload address and,
                // under "jobticket", the name of the form field that carries the ticket.
                string ticket3D = resultObj3D["ticket"];
                string actionURI = resultObj3D["actionurl"];
                string boundary = "---------------------------";

                DateTime dNow = DateTime.Now;
                // The boundary ends in the current tick count in hex, so it changes from one call
                // to the next.
                boundary = boundary + dNow.Ticks.ToString("x");

                string _3DFileUpload = actionURI;
                // This separator starts with CRLF, which ends the content of the previous part
                // before the next one opens.
                byte[] bndy = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(_3DFileUpload);
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                req.Method = "POST";
                req.Accept = "*/*";
                req.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/43.0.2357.130 Safari/537.36";
                Stream requestStream = req.GetRequestStream();
                // The first boundary has no leading CRLF, since nothing comes before it in the
                // body.
                byte[] bndyHyphen = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                requestStream.Write(bndyHyphen, 0, bndyHyphen.Length);
                // The parts are written in this order: the ticket field, file-name, file_0
                // carrying the file bytes, file-title and file-description. The title and
                // description both repeat the file name.
                string jobDiscript = "Content-Disposition: form-data; name=\"" + resultObj3D["jobticket"] + "\" \r\n\r\n";
                jobDiscript = jobDiscript + ticket3D;
                byte[] jobDiscriptByteArray = System.Text.Encoding.UTF8.GetBytes(jobDiscript);
                requestStream.Write(jobDiscriptByteArray, 0, jobDiscriptByteArray.Length);
                requestStream.Write(bndy, 0, bndy.Length);
                string fileChoicestr = "Content-Disposition: form-data; name=\"file-name\"\r\n\r\n";
                fileChoicestr = fileChoicestr + fileName;
                byte[] fileChoiceByteArray = System.Text.Encoding.UTF8.GetBytes(fileChoicestr);
                requestStream.Write(fileChoiceByteArray, 0, fileChoiceByteArray.Length);
                requestStream.Write(bndy, 0, bndy.Length);
                string silentstr = "Content-Disposition: form-data; name=\"file_0\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                byte[] silentByteArray = System.Text.Encoding.UTF8.GetBytes(silentstr);
                requestStream.Write(silentByteArray, 0, silentByteArray.Length);
                // The saved file is opened while other handles may still have it open for writing,
                // and it is streamed in 4 KB chunks rather than loaded whole.
                FileStream fileStream = new FileStream(sFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                byte[] buffer = new byte[4096];
                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                }
                fileStream.Close();
                requestStream.Write(bndy, 0, bndy.Length);
                string fileTitlestr = "Content-Disposition: form-data; name=\"file-title\"\r\n\r\n";
                fileTitlestr = fileTitlestr + fileName;
                byte[] fileTitleByteArray = System.Text.Encoding.UTF8.GetBytes(fileTitlestr);
                requestStream.Write(fileTitleByteArray, 0, fileTitleByteArray.Length);
                requestStream.Write(bndy, 0, bndy.Length);
                string fileDescriptionstr = "Content-Disposition: form-data; name=\"file-description\"\r\n\r\n";
                fileDescriptionstr = fileDescriptionstr + fileName;
                byte[] fileDescriptionByteArray = System.Text.Encoding.UTF8.GetBytes(fileDescriptionstr);
                requestStream.Write(fileDescriptionByteArray, 0, fileDescriptionByteArray.Length);
                // The closing boundary ends in "--", which marks the end of the body; the request
                // is sent and answered at GetResponse below.
                byte[] trailer = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                requestStream.Write(trailer, 0, trailer.Length);
                requestStream.Close();
                WebResponse respUpload = null;
                respUpload = req.GetResponse();
                Stream stratumfinalStream = respUpload.GetResponseStream();
                StreamReader readerStratum = new StreamReader(stratumfinalStream);
                XmlDocument xm = new XmlDocument();
                string responseStringFromServer = readerStratum.ReadToEnd();
                respUpload.Close();
                // The receipt is found by starting 20 characters after the start of the marker
                // text and taking what lies between the next two single quotes. If that text reads
                // x='abc', the quotes are at 2 and 6, so Substring(3, 3) gives abc. If the marker
                // is absent, IndexOf returns -1 and the search starts at index 19.
                int insertPosition = responseStringFromServer.IndexOf("__fcs__jobReceipt");
                string strUpFileGUID = responseStringFromServer.Substring(insertPosition + 20);
                int quotePos = strUpFileGUID.IndexOf("'");
                int quote2Pos = strUpFileGUID.IndexOf("'", quotePos + 1);
                string guidUpFileName = strUpFileGUID.Substring(quotePos + 1, quote2Pos - quotePos - 1);
                string _3DDriveContent = _3DDrive + "/resources/3ddrive/v1/bos/DSROOT/contents?tenant=" + tenant;
                CookieContainer validate3DActionRequestContainer = new CookieContainer();
                Uri _3DDriveContentURI = new Uri(_3DDriveContent);
                // The register call sends only the JSESSIONID and SERVERID cookies parsed from the
                // ticket response, together with its CSRF token header, not the browser cookies.
                validate3DActionRequestContainer.Add(_3DDriveContentURI, cookieJsessionId);
                validate3DActionRequestContainer.Add(_3DDriveContentURI, cookieServerId);
                HttpWebRequest validate3DActionRequest = (HttpWebRequest)WebRequest.Create(_3DDriveContent);
                validate3DActionRequest.Method = "POST";
                validate3DActionRequest.ContentType = "application/json; charset=utf-8";
                validate3DActionRequest.Accept = "*/*";
                validate3DActionRequest.Headers.Add("Accept-Language", "en-US,en;q=0.8");
                validate3DActionRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Win64; x64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/55.0.2883.87 Safari/537.36";
                validate3DActionRequest.CookieContainer = validate3DActionRequestContainer;
                validate3DActionRequest.Headers.Add("X-DS-CSRFTOKEN", csrfToken);
                                
                string postData = "";
                // The body asks for a Document whose file and title are both the file name, with
                // an empty description and the receipt from the upload.
                postData = postData + "{\"type\":\"Document\",\"file\":\"" + fileName + "\",\"description\":\"\",\"title\":\"" + fileName + "\",\"receipt\":\"" + guidUpFileName + "\"}";
                using (var streamWriter = validate3DActionRequest.GetRequestStream())
                {
                    using (var streamWriterUrl = new StreamWriter(streamWriter))
                    {
                        streamWriterUrl.Write(postData);
                    }
                }                

                WebResponse final3Dresponse = null;
                final3Dresponse = validate3DActionRequest.GetResponse();
                Stream dataStreamCAS3DFinal = final3Dresponse.GetResponseStream();
                StreamReader readerUpload = new StreamReader(dataStreamCAS3DFinal);
                JavaScriptSerializer jsonSerializerUpload = new JavaScriptSerializer();
                string responseFromServerUpload = readerUpload.ReadToEnd();
                final3Dresponse.Close();
                dynamic resultObjUpload = jsonSerializerUpload.Deserialize<object>(responseFromServerUpload);
                // The id of the document the drive created, used in the page address below.
                string stratumID = resultObjUpload["id"];
                string strStratumUrl = "";
                // The same "mppresentation" lookup that CreateURL does, repeated on the stored
                // JSON.
                for (int i = 0; i < ((System.Collections.ICollection)serv).Count; i++)
                {
                    if (serv[i]["id"] == "mppresentation")
                    {
                        strStratumUrl = serv[i]["url"];
                        break;
                    }
                }
                // The page address is built from that service, the document id and the file name,
                // and it is loaded in this control's browser so the user continues on that page.
                string strFinal3Durl = strStratumUrl + "/#print/config/explore/documentId:" + stratumID + "/documentName:" + fileName + "/source:solidworks";
                chromeBrowser.Load(strFinal3Durl);
            }
            catch (Exception ex)
            {
                if (response != null)
                {
                    response.Close();
                    response = null;
                }
                // A failure at any point, whether the ticket request, the receipt parse, the
                // upload or the register call, is shown here; the file already written to
                // Downloads is left in place.
                MessageBox.Show(ex.Message, "eDrawings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                response = null;
            }
        }
        
        private void OnBeforeDownloadFired(object sender, DownloadItem e)
        {
        }

        private void OnDownloadUpdatedFired(object sender, DownloadItem e)
        {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only during explicit disposal, and only if one
            // was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LoginDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LoginDialog";
            this.Size = new System.Drawing.Size(800, 1200);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
