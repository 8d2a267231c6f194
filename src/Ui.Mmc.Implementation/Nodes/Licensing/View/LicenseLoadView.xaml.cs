using System.Windows;
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Licensing.View
{
	/// <summary>
	/// Interaction logic for LicenseLoadView.xaml
	/// </summary>
	public partial class LicenseLoadView : UserControl
	{
		public LicenseLoadView()
		{
			// Loads the XAML markup; named elements stay null until this call runs.
			this.InitializeComponent();
		}
	}
}
