/*
 * Splits a fixed set of conditions into selected and unselected lists, based on each condition's
 * IsSelected at construction. The AddCondition and RemoveCondition commands move a condition
 * between the lists and call its Select or Unselect, so the underlying setting follows the move.
 * Both lists are ordered by MenuName. The selected collection itself is re-sorted, while the
 * unselected collection keeps insertion order and is shown sorted through its default collection
 * view. After each move, property notifications refresh the AnyConditionSelected and
 * AnyConditionUnselected flags.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class AttachmentFilteringConditionsViewModel : ViewModelBase
    {
        public AttachmentFilteringConditionsViewModel(
            ConditionViewModel[] conditionTypes,
            string conditionsTitle)
        {
            ConditionsTitle = conditionsTitle;

            SelectedConditions =
                new ObservableCollection<ConditionViewModel>(conditionTypes.Where(type => type.IsSelected).OrderBy(conditionType => conditionType.MenuName));

            UnselectedConditions =
                new ObservableCollection<ConditionViewModel>(conditionTypes.Where(type => !type.IsSelected));

            // Sorting is applied to the default view rather than to the collection, so any control
            // bound to UnselectedConditions sees it ordered by MenuName no matter where
            // AddToUnselected appends.
            var viewSource = CollectionViewSource.GetDefaultView(UnselectedConditions);
            viewSource.SortDescriptions.Add(new SortDescription(nameof(ConditionViewModel.MenuName), ListSortDirection.Ascending));
            
            AddCondition = new CommandSkeleton(SelectCondition);
            RemoveCondition = new CommandSkeleton(UnselectCondition);
        }

        public bool AnyConditionUnselected => UnselectedConditions.Count != 0;
        public bool AnyConditionSelected => SelectedConditions.Count != 0;
        public ObservableCollection<ConditionViewModel> UnselectedConditions { get; }
        public ObservableCollection<ConditionViewModel> SelectedConditions { get; }
        public string ConditionsTitle { get; }
        public ICommand AddCondition { get; }
        public ICommand RemoveCondition { get; }

        private void SelectCondition(object parameter)
        {
            // The command parameter is the condition to move. A null parameter, or anything that
            // is not a ConditionViewModel, is ignored.
            var condition = parameter as ConditionViewModel;
            if (condition == null) return;

            UnselectedConditions.Remove(condition);
            AddToSelected(condition);
            condition.Select();
            OnPropertiesChanged();
        }

        private void UnselectCondition(object parameter)
        {
            var condition = parameter as ConditionViewModel;
            if (condition == null) return;

            SelectedConditions.Remove(condition);
            AddToUnselected(condition);
            condition.Unselect();
            OnPropertiesChanged();
        }

        private void AddToSelected(ConditionViewModel condition)
        {
            // The guard prevents a duplicate entry if the condition is already in the selected
            // list.
            if(SelectedConditions.Contains(condition)) return;

            SelectedConditions.Add(condition);

            
            // ObservableCollection has no in-place sort, so the contents are copied, cleared and
            // re-added in order. For example, [Keywords, Senders] plus Macros becomes [Keywords,
            // Senders, Macros] and is then rebuilt as [Keywords, Macros, Senders].
            var conditions = SelectedConditions.ToArray();
            SelectedConditions.Clear();
            SelectedConditions.AddRange(conditions.OrderBy(conditionType => conditionType.MenuName));
        }

        private void AddToUnselected(ConditionViewModel conditionViewModel)
        {
            if (UnselectedConditions.Contains(conditionViewModel)) return;

            UnselectedConditions.Add(conditionViewModel);
        }
    }
}
