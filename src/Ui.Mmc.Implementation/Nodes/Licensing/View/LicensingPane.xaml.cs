using System.Windows;
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Licensing.View
{
	/// <summary>
	/// Interaction logic for LicensingPane.xaml
	/// </summary>
	public sealed partial class LicensingPane : UserControl
	{


		public LicensingPane()
		{
			// Named XAML elements exist only after this call, so keep it first.
			this.InitializeComponent();
		}
	}
}
