/*
 * Base window for modal dialogs, centred on an owner that falls back to the first main window in
 * the collection.
 */
using System;
using System.Windows;

namespace eDrawings
{
    public class ModalDlgInterface : Window
    {
        public ModalDlgInterface()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public ModalDlgInterface(Window owner)
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (owner != null)
            {
                Owner = owner;
            }
            else
            {
                Owner = MainWindow.mainWindowCollection[0];
            }
        }

        public Nullable<bool> ShowDlg()
        {
            Nullable<bool> ret = ShowDialog();

            // A null result, from a window closed without a DialogResult, makes the first main
            // window exit the application.
            if(ret == null)
            {
                MainWindow.mainWindowCollection[0].ExitApp();
            }

            return ret;

        }
    }
}
