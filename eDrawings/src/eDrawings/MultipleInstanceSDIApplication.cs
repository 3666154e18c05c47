using System;
using System.Windows;

namespace eDrawings
{
    /// <summary>
    /// The program: one main window per instance, each model named on the command line opened in
    /// a tab of it.
    /// </summary>
    public class MultipleInstanceSDIApplication : Application
    {
        /// <summary>
        /// The engine's application object, shared by every window of this instance.
        /// </summary>
        public IEdw.IEdw_App edwapp = new IEdw.IEdw_App();

        public static MultipleInstanceSDIApplication CurrentApplication
        {
            get { return Current as MultipleInstanceSDIApplication; }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            new MultipleInstanceSDIApplication().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The platform window may still be open, hidden; the program ends with its main window.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            eDrawings.MainWindow window = new eDrawings.MainWindow();
            window.Show();
            foreach (string path in e.Args)
            {
                window.OpenDocument(path);
            }
        }

        /// <summary>
        /// Text of the key of the same name in StringDictionary.xaml.
        /// </summary>
        public string GetResourceString(ResourceStrings key)
        {
            return eDrawings.MainWindow.mainWindowCollection[0].FindResource(key.ToString()) as string;
        }
    }
}
