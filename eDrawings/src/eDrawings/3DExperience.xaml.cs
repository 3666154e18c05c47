using System.Windows.Controls;
using IEdw;
namespace eDrawings
{
	/// <summary>
	/// Displays controls that allow the user to
	/// connect to a 3D EXPERIENCE CAD Server.
	/// </summary>
	public partial class _3DExperience : System.Windows.Controls.UserControl
	{
	private IEdw.IEdw_Doc mDoc;
	private IEdw.IEdw_ConnectMgr mConnectMgr;
	public _3DExperience()
	{
		//Required for XAML
		InitializeComponent();
	}
	/// <summary>
	/// Sets the document whose connection manager is used to connect.
	/// </summary>
	public void SetDocument(IEdw.IEdw_Doc doc)
	{
		mDoc = doc;
		// Throws if doc is null.
		mConnectMgr = doc.GetConnectMgr();
	}
	private void _3dexp_connect_Click(object sender, System.Windows.RoutedEventArgs e)
	{
		// Clicking before SetDocument has run leaves the manager null, so the click does nothing
		// instead of throwing.
		if (mConnectMgr == null)
			return;
		// The (bool) cast throws if the checkbox is ever null (three-state); as declared it is
		// only true or false.
		mConnectMgr.Connect(_3dexp_login.Text, _3dexp_password.Text,
							_3dexp_server.Text, _3dexp_context.Text,
							_3dexp_filter.Text, (bool)_3dexp_ssoogin.IsChecked);
	}
	private void _3dexp_ssologin_Unchecked(object sender, System.Windows.RoutedEventArgs e)
	{
	}
	private void _3dexp_ssologin_Checked(object sender, System.Windows.RoutedEventArgs e)
	{
	}
	}
}
