/*
 * Holds the actions offered for a set of backup objects: a properties action, a delete action, and
 * a combined list that puts any additional actions first and leaves out every
 * CompositeAction.Empty placeholder.
 */
namespace Ui.Mmc.Implementation.Controls.Backup.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using Enterprise.Common;
    using Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel;

    public sealed class ContextActions
    {
        /// <summary>
        /// Shared instance with no additional actions and both dedicated slots set to
        /// CompositeAction.Empty, so its ActionsList is empty.
        /// </summary>
        public static readonly ContextActions Empty = new ContextActions(
            Enumerable.Empty<CompositeAction>(),
            CompositeAction.Empty,
            CompositeAction.Empty);

        public ContextActions(IEnumerable<CompositeAction> additionalActions, CompositeAction propertiesAction, CompositeAction deleteAction)
        {
            PropertiesAction = propertiesAction;
            DeleteAction = deleteAction;
            // The order is the additional actions, then delete, then properties. The filter
            // compares by reference, so only the CompositeAction.Empty instance itself is dropped.
            // ToArray fixes the list at construction. For example, two extra actions, an Empty
            // delete and a real properties action give three entries.
            ActionsList = additionalActions
                .Concat(new[] { DeleteAction, PropertiesAction })
                .Where(action => !ReferenceEquals(action, CompositeAction.Empty))
                .ToArray();
        }

        public CompositeAction PropertiesAction { get; private set; }

        public CompositeAction DeleteAction { get; private set; }

        public IEnumerable<CompositeAction> ActionsList { get; private set; }
    }
}
