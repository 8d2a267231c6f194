/*
 * Builds one fixed row for the dashboard's component list. The caption is wrapped in a localized
 * header, the state is kept as given, and its localized text is computed once in the constructor.
 */
using Common.Dashboard;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Dashboard.ViewModel
{
	public sealed class NamedComponentProtectionStateViewModel : ViewModelBase
	{
		public NamedComponentProtectionStateViewModel(IResourceProvider resourceProvider, string componentCaption, ProductComponentState state)
		{
			Description = resourceProvider.GetString_Dashboard_ComponentHeader(componentCaption);
			State = state;
			StateDescription = LocalizeState(resourceProvider, state);
		}

		public string Description { get; private set; }
		public ProductComponentState State { get; private set; }
		public string StateDescription { get; private set; }

		/// <summary>
		/// Creates a new attribute-based localizer on each call and returns the resource text for
		/// the given state.
		/// </summary>
		private static string LocalizeState(IResourceProvider resourceProvider, ProductComponentState state)
		{
			return new AttributeBasedEnumValueLocalizer<ProductComponentState>(resourceProvider).GetLocalizedString(state);
		}
	}
}
