// Stand-in for the 3D print marketplace's web services (the platform's services list, sign-in,
// file upload and drive, which can't be had here): a small HTTP server on 127.0.0.1 whose answers
// are computed from what it is sent.
//   GET  /services                               the platform (tenant) with its drive and
//                                                 mppresentation addresses on this server
//   GET  /mp/...                                 the presentation page; it signs the browser in
//                                                 (cookie CASTGC) and calls sw3DPrintConnector
//   GET  /cas/login?service=<drive ticket url>   only with a CASTGC it issued: ticket, action
//                                                 address, job ticket field; X-DS-CSRFTOKEN and
//                                                 the JSESSIONID and SERVERID cookies
//   POST /fcs/upload                              multipart with the issued ticket: stores file_0,
//                                                 answers its job receipt
//   POST /drive/resources/3ddrive/v1/bos/DSROOT/contents?tenant=  with the session cookies and
//                                                 CSRF token: registers the receipt as a
//                                                 document, answers its id
// Started on its own (stubs.exe), it prints its address and runs until Enter is pressed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace stubs
{
    public class MarketplaceServices : IDisposable
    {
        const string JobTicketField = "__fcs__jobTicket";
        static readonly Encoding Bytes = Encoding.GetEncoding(28591);

        private readonly HttpListener mListener = new HttpListener();
        private readonly string mTenant;
        private readonly HashSet<string> mSignIns = new HashSet<string>();
        // Issued ticket -> the session (JSESSIONID, SERVERID, CSRF token) given with it.
        private readonly Dictionary<string, string[]> mTickets = new Dictionary<string, string[]>();

        public MarketplaceServices(string tenant)
        {
            mTenant = tenant;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseAddress = "http://127.0.0.1:" + port;
            Requests = new List<string>();
            Uploads = new Dictionary<string, KeyValuePair<string, byte[]>>();
            Documents = new Dictionary<string, string>();
            mListener.Prefixes.Add(BaseAddress + "/");
            mListener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static void Main()
        {
            using (MarketplaceServices services = new MarketplaceServices("local"))
            {
                Console.WriteLine(services.BaseAddress);
                Console.ReadLine();
            }
        }

        public string BaseAddress { get; private set; }
        /// <summary>
        /// Method and address of each request, in order.
        /// </summary>
        public List<string> Requests { get; private set; }
        /// <summary>
        /// Receipt -> uploaded file name and content.
        /// </summary>
        public Dictionary<string, KeyValuePair<string, byte[]>> Uploads { get; private set; }
        /// <summary>
        /// Document id -> receipt.
        /// </summary>
        public Dictionary<string, string> Documents { get; private set; }

        public void Dispose()
        {
            mListener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                lock (Requests)
                {
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url);
                }
                try
                {
                    Answer(context.Request, context.Response);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        static void Send(HttpListenerResponse response, int status, string contentType, string body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            byte[] data = Encoding.UTF8.GetBytes(body);
            response.OutputStream.Write(data, 0, data.Length);
        }

        void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod == "GET" && path == "/services")
            {
                Send(response, 200, "application/json; charset=utf-8", new JavaScriptSerializer().Serialize(new
                {
                    platforms = new[] { new { id = mTenant, services = new[] {
                        new { id = "drive", url = BaseAddress + "/drive" },
                        new { id = "mppresentation", url = BaseAddress + "/mp" } } } }
                }));
            }
            else if (request.HttpMethod == "GET" && path.StartsWith("/mp"))
            {
                string tgt = "TGT-" + NewId();
                lock (mSignIns)
                {
                    mSignIns.Add(tgt);
                }
                response.AppendHeader("Set-Cookie", "CASTGC=" + tgt + "; Path=/");
                Send(response, 200, "text/html; charset=utf-8", "<html><body><h1>3D print</h1><p>" + WebUtility.HtmlEncode(request.Url.PathAndQuery)
                    + "</p><button onclick=\"sw3DPrintConnector.saveFileDialog()\">Print the model</button></body></html>");
            }
            else if (request.HttpMethod == "GET" && path == "/cas/login")
            {
                Cookie tgt = request.Cookies["CASTGC"];
                bool signedIn;
                lock (mSignIns)
                {
                    signedIn = tgt != null && mSignIns.Contains(tgt.Value);
                }
                if (!signedIn || request.QueryString["service"] != BaseAddress + "/drive/resources/3ddrive/v1/bos/ticket?tenant=" + mTenant)
                {
                    Send(response, 401, "text/plain", "not signed in");
                    return;
                }
                string ticket = "ST-" + NewId();
                string[] session = { NewId(), NewId(), NewId() };
                lock (mTickets)
                {
                    mTickets[ticket] = session;
                }
                response.AppendHeader("X-DS-CSRFTOKEN", session[2]);
                response.AppendHeader("Set-Cookie", "JSESSIONID=" + session[0] + "; Path=/");
                response.AppendHeader("Set-Cookie", "SERVERID=" + session[1] + "; Path=/");
                Send(response, 200, "application/json; charset=utf-8", new JavaScriptSerializer().Serialize(new
                {
                    ticket = ticket,
                    actionurl = BaseAddress + "/fcs/upload",
                    jobticket = JobTicketField
                }));
            }
            else if (request.HttpMethod == "POST" && path == "/fcs/upload")
            {
                Dictionary<string, string> parts = ReadMultipart(request);
                string ticket;
                bool known;
                lock (mTickets)
                {
                    known = parts.TryGetValue(JobTicketField, out ticket) && mTickets.ContainsKey(ticket.Trim());
                }
                if (!known || !parts.ContainsKey("file_0") || !parts.ContainsKey("file-name"))
                {
                    Send(response, 400, "text/plain", "no job ticket or file");
                    return;
                }
                string receipt = NewId();
                lock (Uploads)
                {
                    Uploads[receipt] = new KeyValuePair<string, byte[]>(parts["file-name"], Bytes.GetBytes(parts["file_0"]));
                }
                Send(response, 200, "text/html; charset=utf-8", "<html><body><script>var __fcs__jobReceipt = '" + receipt + "';</script></body></html>");
            }
            else if (request.HttpMethod == "POST" && path == "/drive/resources/3ddrive/v1/bos/DSROOT/contents" && request.QueryString["tenant"] == mTenant)
            {
                Cookie jsession = request.Cookies["JSESSIONID"], serverId = request.Cookies["SERVERID"];
                bool session;
                lock (mTickets)
                {
                    session = jsession != null && serverId != null && mTickets.Values.Any(s => s[0] == jsession.Value && s[1] == serverId.Value && s[2] == request.Headers["X-DS-CSRFTOKEN"]);
                }
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                Dictionary<string, object> document = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(body);
                object receipt;
                if (!session || !document.TryGetValue("receipt", out receipt) || !Uploads.ContainsKey((string)receipt))
                {
                    Send(response, 403, "text/plain", "no session or receipt");
                    return;
                }
                string id = NewId();
                lock (Documents)
                {
                    Documents[id] = (string)receipt;
                }
                Send(response, 200, "application/json; charset=utf-8", new JavaScriptSerializer().Serialize(new { id = id, title = document["title"] }));
            }
            else
            {
                Send(response, 404, "text/plain", "not found");
            }
        }

        /// <summary>
        /// Parts of a multipart/form-data body by field name, each as one char per byte.
        /// </summary>
        static Dictionary<string, string> ReadMultipart(HttpListenerRequest request)
        {
            Dictionary<string, string> parts = new Dictionary<string, string>();
            Match boundary = Regex.Match(request.ContentType ?? "", "boundary=(.+)$");
            if (!boundary.Success)
            {
                return parts;
            }
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            string text = Bytes.GetString(body.ToArray());
            foreach (string part in text.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(headerEnd < 0 ? "" : part.Substring(0, headerEnd), "name=\"([^\"]+)\"");
                if (name.Success)
                {
                    string content = part.Substring(headerEnd + 4);
                    parts[name.Groups[1].Value] = content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content;
                }
            }
            return parts;
        }
    }
}
