using System.Windows;
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Licensing.View
{
	/// <summary>
	/// Interaction logic for LicenseResultPane.xaml
	/// </summary>
	public partial class LicenseResultPane : UserControl
	{
		public LicenseResultPane()
		{
			// Builds the visual tree from XAML; keep this first in the constructor.
			this.InitializeComponent();
		}
	}
}
