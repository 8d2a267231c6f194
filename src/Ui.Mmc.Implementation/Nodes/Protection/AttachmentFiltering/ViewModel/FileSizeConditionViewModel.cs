/*
 * Presents the size condition of an attachment filtering rule and stores nothing itself: selection
 * is the rule's size-filter flag, and MaximumSize is shown in megabytes while the rule keeps
 * bytes.
 */
using Configuration.SecurityForExchange.AttachmentFiltering;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Nodes.Protection.AttachmentFiltering.ViewModel
{
    public sealed class FileSizeConditionViewModel : ConditionViewModel
    {
        private readonly IAttachmentFilteringBySizeSettings _bySizeSettings;

        public FileSizeConditionViewModel(string description, string menuName, IAttachmentFilteringBySizeSettings bySizeSettings)
            : base(description, menuName)
        {
            _bySizeSettings = bySizeSettings;
        }

        public int MaximumSize
        {
            // Converted through BytesCalculator on every read and write, and cast to int both
            // ways.
            get { return (int)BytesCalculator.ConvertBytesToMegabytes(_bySizeSettings.MaximumSizeInBytes); }
            set
            {
                _bySizeSettings.MaximumSizeInBytes = (int)BytesCalculator.ConvertMegabytesToBytes(value);
                OnThisPropertyChanged("MaximumSize");
            }
        }

        public override bool IsSelected
        {
            get { return _bySizeSettings.IsFilteringBySizeEnabled; }
        }

        public override void Select()
        {
            _bySizeSettings.IsFilteringBySizeEnabled = true;
            // Selecting overwrites any earlier limit with this fixed byte count; Unselect only
            // clears the flag and keeps the size.
            _bySizeSettings.MaximumSizeInBytes = 20971520;
        }

        public override void Unselect()
        {
            _bySizeSettings.IsFilteringBySizeEnabled = false;
        }
    }
}
