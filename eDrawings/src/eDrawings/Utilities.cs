/*
 * Three small helpers that share no state and can be called in any order: the version name under
 * the program's registry key, a conversion of a GDI+ bitmap into a WPF Image, and message boxes
 * placed over the program's window.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace eDrawings
{
    public static class eModelUtilities
    {
        /// <summary>
        /// The version part of the program's registry key, Software\eDrawings\&lt;version&gt;: the
        /// newest version key there, or this build's major version when there is none yet.
        /// </summary>
        public static string GetVersion()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\eDrawings"))
            {
                // Subkey names are compared character by character and the last one is taken, so
                // with 2023 and 2024 present it returns 2024; a key with no subkeys yields null
                // here.
                string newest = key == null ? null : key.GetSubKeyNames().OrderBy(n => n, System.StringComparer.Ordinal).LastOrDefault();
                // With no key or no subkeys, the build's major version is used, so an assembly
                // version 5.2 gives "5".
                return newest ?? Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();
            }
        }
    }

    public static class Utilities
    {
        public static System.Windows.Controls.Image ToWpfImage(System.Drawing.Bitmap bitmap)
        {
            BitmapImage source = new BitmapImage();
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // Rewinding is needed because Save leaves the position at the end, and the decoder
                // would otherwise find no data.
                stream.Position = 0;
                source.BeginInit();
                // OnLoad decodes the whole image at EndInit, so the stream can be disposed when
                // the using block ends.
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.StreamSource = stream;
                source.EndInit();
            }
            // The size comes from the bitmap's pixel counts, so the Image keeps that size whatever
            // DPI the PNG carries.
            return new System.Windows.Controls.Image { Source = source, Width = bitmap.Width, Height = bitmap.Height };
        }
    }

    /// <summary>
    /// Message boxes of the program, owned by its active window.
    /// </summary>
    public static class EModelMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            // The owner is the active window, else the main window, else null when there is no WPF
            // application object.
            Window owner = Application.Current == null ? null : Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;
            return owner == null ? MessageBox.Show(text, caption, button, image) : MessageBox.Show(owner, text, caption, button, image);
        }
    }
}
