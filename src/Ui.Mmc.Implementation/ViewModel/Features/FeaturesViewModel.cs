using System;
using System.Collections.Generic;
using System.Linq;
using Configuration.SecurityForExchange;
using Enterprise.Configuration.Subsets.DeploymentInformation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Enterprise.Ui.Mmc.Presentation.MmcActions;
using Ui.Mmc.Implementation.Application;
using Enterprise.Ui.Mmc.Presentation;
using System.Collections.ObjectModel;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.ViewModel.Features
{
	/// <summary>
	/// Binds <see cref="MmcActionsPaneItem"/> instance to particular component.
	/// </summary>
	public sealed class ActionPaneItemToComponentBinding
	{
		/// <summary>
		/// Act pane Item.
		/// </summary>
		public MmcActionsPaneItem Item { get; set; }
		/// <summary>
		/// Recognized component.
		/// </summary>
		public string ComponentId { get; set; }
	}

	/// <summary>
	/// collection of bindings.
	/// </summary>
	class BindingsCollection : Collection<ActionPaneItemToComponentBinding>
	{
		public BindingsCollection()
		{
			// A no-op default lets InsertItem call ItemAdded without a null check. Assigning null
			// later would make every insert throw.
			ItemAdded = item => { };
		}

		public Action<ActionPaneItemToComponentBinding> ItemAdded { get; set; }

		protected override void InsertItem(int index, ActionPaneItemToComponentBinding item)
		{
			// The callback runs after insertion, so the item is already in the collection. Only
			// inserts notify; replacing an item through the indexer does not.
			base.InsertItem(index, item);
			ItemAdded(item);
		}
	}

	/// <summary>
	/// Recognizes that component is installed on machine by manager console and allows to display/hide particular 
	/// entries in menu bar.
	/// </summary>
	public sealed class ActionPaneItemsToComponentBinder
	{
		private IRenviliaDeploymentInformation _deploymentInformation;

		public ActionPaneItemsToComponentBinder()
		{
			// Every added binding gets its visibility set at once. Before Settings is assigned,
			// that means hidden.
			BoundItems = new BindingsCollection { ItemAdded = UpdateVisibility };
		}

		/// <summary>
		/// Bindings of items.
		/// </summary>
		/// <value><see cref="BindingsCollection"/> instance.</value>
		public ICollection<ActionPaneItemToComponentBinding> BoundItems { private get; set; }


		public IRenviliaDeploymentInformation Settings
		{
			get { throw new NotSupportedException(); }
			set
			{
				// Stored before the loop because UpdateVisibility reads the field. Each assignment
				// re-evaluates all existing bindings.
				_deploymentInformation = value;
				foreach (var item in BoundItems)
				{
					UpdateVisibility(item);
				}
			}
		}

		/// <summary>
		/// Checks visibility of item.
		/// </summary>
		/// <param name="binding">Item that have to be checked.</param>
		private void UpdateVisibility(ActionPaneItemToComponentBinding binding)
		{
			var deploymentInformation = _deploymentInformation;

			//be pessimistic
			if (deploymentInformation == null)
			{
				binding.Item.Visible = false;
				return;
			}
			// Visible only when a component's ComponentId equals the binding's exactly (ordinal,
			// case-sensitive). Duplicate component entries make no difference.
			IComponentInformation component = deploymentInformation.Components.FirstOrDefault(info => info.ComponentId == binding.ComponentId);

			binding.Item.Visible = component != null;
		}
	}

	/// <summary>
	/// View model for available features.
	/// </summary>
	public sealed class FeaturesViewModel : ModelBasedViewModel<IRenviliaDeploymentInformation>, IFeaturesViewModel
	{
		public IEnumerable<string> ComponentsAvailable
		{
			get
			{
				// Without a model no component is reported, so IsFeatureDeployed returns false for
				// every name.
				if (!IsModelSet)
				{
					return new string[] { };
				}
				return Model.Components.Select(componentInformation => componentInformation.ComponentId).ToArray();
			}
		}

		public bool IsFeatureDeployed(string featureName)
		{
			// The component list is rebuilt on each call, and the name match is exact and
			// case-sensitive.
			return ComponentsAvailable.Contains(featureName);
		}
	}
}
