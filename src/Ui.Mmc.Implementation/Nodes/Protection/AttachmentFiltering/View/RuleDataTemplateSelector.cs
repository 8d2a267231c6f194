/*
 * Chooses the rule template: a non-null item gets the resource keyed RuleDataTemplate and null
 * gets NoRuleDataTemplate, each found by FindResource from the container element upward.
 */
using Enterprise.Common;
using System.Windows;
using System.Windows.Controls;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.View
{
	public sealed class RuleDataTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate([NullIsOk] object item, DependencyObject container)
		{
			var element = (FrameworkElement)container;

			return (item != null) ? (DataTemplate)element.FindResource("RuleDataTemplate") :
			                        (DataTemplate)element.FindResource("NoRuleDataTemplate");
		}
	}
}
