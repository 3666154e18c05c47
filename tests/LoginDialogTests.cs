using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using eDrawings;
using IEdw;
using Microsoft.Win32;
using stubs;
using Xunit;

namespace tests
{
    /// <summary>
    /// The marketplace panel against the web services stand-in on 127.0.0.1.
    /// </summary>
    public class LoginDialogTests : IDisposable
    {
        readonly MarketplaceServices mServer = new MarketplaceServices("R1132100000001");
        /// <summary>
        /// Tests expect each uploaded file also to appear here, so Dispose deletes only files named
        /// by upload keys.
        /// </summary>
        readonly string mDownloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
        /// <summary>
        /// A GUID-named folder per test instance keeps runs apart; it is deleted recursively in
        /// Dispose.
        /// </summary>
        readonly string mModels = Path.Combine(Path.GetTempPath(), "models" + Guid.NewGuid().ToString("N"));

        public LoginDialogTests()
        {
            Directory.CreateDirectory(mDownloads);
            Directory.CreateDirectory(mModels);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\eDrawings\" + eModelUtilities.GetVersion() + @"\General"))
            {
                key.SetValue("3DExpMarketplaceSite", mServer.BaseAddress + "/services");
                key.SetValue("3DExpMarketplaceLoginSite", mServer.BaseAddress);
            }
        }

        public void Dispose()
        {
            foreach (var upload in mServer.Uploads.Values)
            {
                File.Delete(Path.Combine(mDownloads, upload.Key));
            }
            mServer.Dispose();
            Directory.Delete(mModels, true);
        }

        [Fact]
        public void AnStlModelIsUploadedAndItsPrintPageShown()
        {
            string model = Path.Combine(mModels, "bracket.stl");
            File.WriteAllText(model, "solid bracket\nendsolid bracket\n");
            using (LoginDialog dialog = new LoginDialog())
            {
                Assert.Equal(mServer.BaseAddress + "/mp/addin?source:solidworks", dialog.chromeBrowser.Address);

                dialog.FullFileName = model;
                // Single throws unless the browser holds exactly one flow panel and exactly one
                // button with this script text.
                dialog.chromeBrowser.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>()
                    .Single(b => b.Text == "sw3DPrintConnector.saveFileDialog()").PerformClick();

                var upload = mServer.Uploads.Values.Single();
                // Expects the model's base name, an underscore, at least nine digits and an
                // upper-case STL extension, e.g. bracket_123456789.STL.
                Assert.Matches(@"^bracket_\d{8}\d+\.STL$", upload.Key);
                Assert.Equal(File.ReadAllBytes(model), upload.Value);
                Assert.Equal(upload.Value, File.ReadAllBytes(Path.Combine(mDownloads, upload.Key)));
                string id = mServer.Documents.Keys.Single();
                // After the upload, the browser should show the print page for the document the
                // server created, named by the upload key.
                Assert.Equal(mServer.BaseAddress + "/mp/#print/config/explore/documentId:" + id + "/documentName:" + upload.Key + "/source:solidworks",
                    dialog.chromeBrowser.Address);
            }
            // Only method and path are compared, since AbsolutePath drops the query; the order
            // runs services lookup, add-in page, sign-in, upload, document creation, print page.
            Assert.Equal(new[] { "GET /services", "GET /mp/addin", "GET /cas/login", "POST /fcs/upload",
                "POST /drive/resources/3ddrive/v1/bos/DSROOT/contents", "GET /mp/" },
                mServer.Requests.Select(r => r.Split(' ')[0] + " " + new Uri(r.Split(' ')[1]).AbsolutePath));
        }

        [Fact]
        public void AnotherModelIsUploadedAsTheStlTheViewerWrites()
        {
            IEdw_Doc doc = new IEdw_App().OpenDocument(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample", "Bracket.easm"));
            using (LoginDialog dialog = new LoginDialog())
            {
                dialog.FullFileName = doc.FilenameAndPath();
                dialog.ViewMgr = doc.GetViewingMgr();
                // With ViewMgr set, the assembly is expected to reach the server as ASCII STL
                // whose solid name is the model's base name.
                dialog.SaveFileDialog();
            }

            var upload = mServer.Uploads.Values.Single();
            Assert.Matches(@"^Bracket_\d{8}\d+\.STL$", upload.Key);
            Assert.StartsWith("solid Bracket", Encoding.ASCII.GetString(upload.Value));
            Assert.Equal(File.ReadAllBytes(Path.Combine(mDownloads, upload.Key)), upload.Value);
            Assert.Single(mServer.Documents);
        }

        [Fact]
        public void ADialogGivenItsAddressSavesTheModelToo()
        {
            string model = Path.Combine(mModels, "bracket.stl");
            File.WriteAllText(model, "solid bracket\nendsolid bracket\n");
            using (LoginDialog dialog = new LoginDialog(mServer.BaseAddress + "/mp/addin?source:solidworks"))
            {
                dialog.FullFileName = model;
                dialog.SaveFileDialog();
            }

            Assert.Equal(File.ReadAllBytes(model), mServer.Uploads.Values.Single().Value);
            Assert.Single(mServer.Documents);
        }

        [Fact]
        public void AServicesOrUploadFailureIsShownToTheUser()
        {
            string model = Path.Combine(mModels, "bracket.stl");
            File.WriteAllText(model, "solid bracket\nendsolid bracket\n");
            using (LoginDialog dialog = new LoginDialog())
            {
                dialog.FullFileName = model;
                // Disposing the server first makes the services or upload call fail, which should
                // surface as a box captioned eDrawings.
                mServer.Dispose();
                Assert.Equal("eDrawings", MessageBoxShownBy(dialog.SaveFileDialog));
            }
            Assert.Empty(mServer.Uploads);
            // A dialog built while the server is down is expected to show the same box while being
            // created or disposed.
            Assert.Equal("eDrawings", MessageBoxShownBy(() => new LoginDialog().Dispose()));
        }

        /// <summary>
        /// Runs the action and closes the message box it shows; the box's caption, or null.
        /// </summary>
        static string MessageBoxShownBy(Action action)
        {
            string caption = null;
            // A Windows Forms timer ticks on the UI thread; the modal box pumps messages, so ticks
            // still run while action is blocked inside it.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                    if (box != null)
                    {
                        caption = box.Text;
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            // Null when no modal form appeared; disposing the timer stops any later ticks.
            return caption;
        }
    }
}
