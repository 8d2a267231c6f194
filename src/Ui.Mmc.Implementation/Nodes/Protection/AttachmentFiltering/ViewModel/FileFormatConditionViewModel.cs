/*
 * Edits the list of recognized file format ids for an attachment filtering condition: a command
 * opens the format chooser on the list, EnabledFormats turns the current ids into text on each
 * read, and deselecting the condition empties the list.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Enterprise.Configuration.FormatRecognizer;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Ui.Mmc.Implementation.Dialogs;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class FileFormatConditionViewModel : BooleanConditionViewModel
    {
        private readonly IList<uint> _formatIds;
        private readonly IFileTypeFormatsStringBuilder _fileTypeFormatsStringBuilder;

        public FileFormatConditionViewModel(string description, string menuName, IList<uint> formatIds,
            IFileFormatsChooseDialog fileFormatsChooseDialog, IFileTypeFormatsStringBuilder fileTypeFormatsStringBuilder,
            System.Action<bool> setter, System.Func<bool> getter)
            : base(description, menuName, setter, getter)
        {
            _formatIds = formatIds;
            _fileTypeFormatsStringBuilder = fileTypeFormatsStringBuilder;
            EditEnabledFormatsCommand = new CommandSkeleton(() =>
            {
                fileFormatsChooseDialog.ChooseRecognizedFormats(_formatIds);
                // Raised after the dialog returns so bindings re-read EnabledFormats with the new
                // ids.
                OnPropertiesChanged();
            });
        }

        public string EnabledFormats
        {
            get { return _fileTypeFormatsStringBuilder.GetString(_formatIds); }
        }


        public ICommand EditEnabledFormatsCommand { get; private set; }

        public override void Unselect()
        {
            base.Unselect();
            // The base state is updated first, then the chosen ids are cleared, so selecting again
            // starts with no formats.
            _formatIds.Clear();
        }
    }
}
