/*
 * Edits the file name masks of an attachment filtering condition; the edit command hands the list
 * to the masks editor and then raises property changes, and deselecting clears the list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Enterprise.Common.Collections;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Ui.Mmc.Implementation.Dialogs;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class FileNameConditionViewModel : BooleanConditionViewModel
    {
        private readonly IList<string> _attachmentFilteringNamePatterns;

        public FileNameConditionViewModel(string description, string menuName, IList<string> fileNames, IFileMasksEditor fileMasksEditor, System.Action<bool> setter, System.Func<bool> getter)
            : base(description, menuName, setter, getter)
        {
            _attachmentFilteringNamePatterns = fileNames;
            EditNamePatternsCommand = new CommandSkeleton(() =>
            {
                fileMasksEditor.Edit(_attachmentFilteringNamePatterns);
                OnPropertiesChanged();
            });
        }

        public string NamePatterns
        {
            // Each pattern is wrapped in double quotes and joined with "; ", so *.exe and *.bat
            // show as "*.exe"; "*.bat".
            get { return _attachmentFilteringNamePatterns.JoinToString("; ", pattern => "\"" + pattern + "\""); }
        }

        public ICommand EditNamePatternsCommand { get; private set; }

        public override void Unselect()
        {
            base.Unselect();
            // Clearing after the base call means a re-selected condition starts with no masks.
            _attachmentFilteringNamePatterns.Clear();
        }
    }
}
