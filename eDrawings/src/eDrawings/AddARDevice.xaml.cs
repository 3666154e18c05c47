/*
 * Collects an IPv4 address for an AR device in a modal dialog, starting from the most recent saved
 * entry. The caller reads the IPaddr property after a true result. Enter sets that result only
 * when the text passes both the library parser and the stricter ValidateIPv4 check. Delete only
 * empties the field.
 */
using System;
using System.Linq;
using System.Windows;
using System.Net;
using System.Net.NetworkInformation;


namespace eDrawings
{
    public partial class AddARDevice : Window
    {
        /// <summary>
        /// Opens centred on the main window and fills in the last address saved under the
        /// per-version General key. A missing key or value is ignored through the catch.
        /// </summary>
        public AddARDevice()
        {
            new WPFRes.WpfResourceLoader(this);
            this.InitializeComponent();

            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            this.Owner = System.Windows.Application.Current.MainWindow;

            Microsoft.Win32.RegistryKey key = null;
            using (key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\eDrawings\" + eModelUtilities.GetVersion() + @"\General"))
            {
                try
                {
                    string lastIpAdrr;

                    lastIpAdrr = (string)key.GetValue("IPAddress");
                    if (!String.IsNullOrWhiteSpace(lastIpAdrr))
                    {
                        this.IPAddress.Text = lastIpAdrr.Split(';').Last(ip => !String.IsNullOrWhiteSpace(ip));
                    }
                }
                catch (System.Exception)
                {
                }

                if (key != null)
                {
                    key.Close();
                }
            }
        }

        public string IPaddr
        {
            get { return this.IPAddress.Text; }
        }

        public bool ValidateIPv4(string ipString)
        {
            byte tempForParsing;

            if (String.IsNullOrWhiteSpace(ipString))
                return false;

            string[] splitValues = ipString.Split('.');
            if (splitValues.Length != 4)
                return false;

            return splitValues.All(r => byte.TryParse(r, out tempForParsing));
        }

        private void EnterButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Net.IPAddress ipAddress;

            try
            {
                bool isValid = System.Net.IPAddress.TryParse(this.IPAddress.Text, out ipAddress);
                if (isValid == false)
                {
                    
                    System.Windows.Forms.MessageBox.Show("IP Address is invalid", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return;

                }
            }
            catch (System.Exception)
            {
                System.Windows.Forms.MessageBox.Show("IP Address is invalid", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            if (ValidateIPv4(this.IPAddress.Text) == false)
            {
                System.Windows.Forms.MessageBox.Show("IP Address is invalid", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }

            // The caller reads the entered address through IPaddr once the dialog returns true.
            this.DialogResult = true;
        }

        private void DeleteButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // DialogResult is not set here, so the dialog stays open for a new entry.
            this.IPAddress.Text = "";
        }
    }
}
