/*
 * Reads a semicolon-separated list of device addresses from the current user's registry settings
 * and loads it into both a string list and the list view. The user can then add entries through a
 * dialog and remove the selected one. Both collections always change together and in the same
 * order, so a list-view index also indexes ARDeviceIPs.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;

namespace eDrawings
{
    /// <summary>
    /// Interaction logic for ARDevices.xaml
    /// </summary>
    public partial class ARDevices : UserControl
    {
        public ARDevices()
        {
            InitializeComponent();

            RegistryKey regKey = null;
            // Any exception in this block, including the one thrown when the subkey is missing and
            // regKey is null, is caught and ignored, which leaves both lists empty.
            using (regKey = Registry.CurrentUser.OpenSubKey("Software\\eDrawings\\" + eModelUtilities.GetVersion() + "\\General"))
            {
                try
                {
                    ARIPs = (string)regKey.GetValue("IPAddress");
                    if (!string.IsNullOrWhiteSpace(ARIPs))
                    {
                        // Blank segments are skipped, so "a;;b;" yields two entries.
                        foreach(string ip in ARIPs.Split(';'))
                            if (!string.IsNullOrWhiteSpace(ip))
                            {
                                ARDeviceIPs.Add(ip);
                                ARDevicesListView.Items.Add(ip);
                            }
                    }
                }
                catch(Exception)
                { }
                regKey?.Close();
            }
        }

        public bool isFileAdded
        {
            get { return ARDeviceIPs.Count != 0; }
        }

        public List<string> ARDeviceIPs = new List<string>();
        string ARIPs = "";
        private void AddDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            AddARDevice addARDialog = new AddARDevice();
            if(addARDialog.ShowDialog() == true)
            {
                ARDeviceIPs.Add(addARDialog.IPaddr);
                ARDevicesListView.Items.Add(addARDialog.IPaddr);
            }
        }

        private void RemoveDeviceButton_Click(object sender, RoutedEventArgs e)
        {
            if (ARDevicesListView.Items.Count != 0 && ARDevicesListView.SelectedItem != null)
            {
                // The selected index is valid here only because every add appends to both
                // collections at once.
                ARDeviceIPs.RemoveAt(ARDevicesListView.SelectedIndex);
                ARDevicesListView.Items.Remove(ARDevicesListView.SelectedItem);
            }
        }
    }
}
