/*
 * A boolean condition that also carries a keyword list and a flag for adding a spam confidence
 * level header. The list and flag are reached only through the objects and accessors the
 * constructor receives. The edit command hands the keyword list to the keywords editor and then
 * raises property notifications so that Keywords is re-read. Unselecting switches the condition
 * off and empties the keyword list.
 */
using System;
using System.Windows.Input;
using Configuration.SecurityForExchange.AttachmentFiltering;
using Enterprise.Common.Collections;
using Enterprise.Configuration.Subsets;
using Ui.Mmc.Implementation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.Commands;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public class KeywordsConditionViewModel : BooleanConditionViewModel
    {
        public KeywordsConditionViewModel(
            string description,
            string menuName,
            IEntityListSettings<IAttachmentFilteringKeyword> keywords,
            KeywordsEditor keywordsEditor, 
            Action<bool> setter, 
            Func<bool> getter,
            Action<bool> addSpamConfidenceLevelHeaderSetter, 
            Func<bool> addSpamConfidenceLevelHeaderGetter) 
            : base(description, menuName, setter, getter)
        {
            _attachmentFilteringKeywords = keywords;
            _addSpamConfidenceLevelHeaderSetter = addSpamConfidenceLevelHeaderSetter;
            _addSpamConfidenceLevelHeaderGetter = addSpamConfidenceLevelHeaderGetter;

            EditKeywordsCommand = new CommandSkeleton(() =>
            {
                keywordsEditor.Edit(_attachmentFilteringKeywords);
                OnPropertiesChanged();
            });
        }

        /// <summary>
        /// Each keyword is quoted and joined with "; ". For example, keywords foo and bar give
        /// "foo"; "bar" with each keyword in double quotes.
        /// </summary>
        public string Keywords => 
            _attachmentFilteringKeywords.List.JoinToString(
                "; ", keyword => "\"" + keyword.Item + "\"");
        
        /// <summary>
        /// The value passes straight through the supplied accessors, and setting it raises no
        /// property notification here.
        /// </summary>
        public bool AddSpamConfidenceLevelHeader
        {
            get { return _addSpamConfidenceLevelHeaderGetter(); }
            set { _addSpamConfidenceLevelHeaderSetter(value); }
        }

        public ICommand EditKeywordsCommand { get; }

        /// <summary>
        /// The base call writes false through the condition's setter. The keywords are then
        /// cleared, so no stale keywords remain on a disabled condition.
        /// </summary>
        public override void Unselect()
        {
            base.Unselect();
            _attachmentFilteringKeywords.List.Clear();
        }
        
        private readonly IEntityListSettings<IAttachmentFilteringKeyword> _attachmentFilteringKeywords;
        private readonly Action<bool> _addSpamConfidenceLevelHeaderSetter;
        private readonly Func<bool> _addSpamConfidenceLevelHeaderGetter;
    }
}
