/*
 * Presents one typed quarantine metadata record as a grid row, turning its payload into display
 * strings. Text fields pass straight through from Metadata.Payload. Timestamps are converted with
 * ToLocalTime and long-formatted with the regional format provider. Enum fields go through
 * attribute-based localizers built from the resource provider, and the size goes through a
 * byte-size formatter. Every getter reads Metadata on demand, so once TakeShape swaps in another
 * row's Metadata and flags, a single OnPropertiesChanged call refreshes every bound value.
 */
using System;
using BackupServices.ClientFacade;
using BackupServices.ClientFacade.QuarantineBackupMetadata;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Utilities;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Backup.MVVM.ViewModel
{
    public sealed class QuarantineGridItemViewModel : ViewModelBase, IShapeShifter<QuarantineGridItemViewModel>
    {
        /// <summary>
        /// The formatter and the four localizers are built per row in the constructor and keep
        /// using this row's resource and format providers.
        /// </summary>
        private readonly IBytesSizeToStringFormatter _fileSizeFormatter;
        private readonly IFormatProvider _formatProvider;
        private readonly ITwoWayEnumValueLocalizer<MetadataSource> _metadataSourceLocalizer;
        private readonly ITwoWayEnumValueLocalizer<MetadataType> _metadataTypeLocalizer;
        private readonly ITwoWayEnumValueLocalizer<VerdictCodes> _verdictCodesLocalizer;
        private readonly ITwoWayEnumValueLocalizer<BackupServices.ClientFacade.QuarantineBackupMetadata.SenderType> _senderTypeLocalizer;
        private bool _isSelected;
        /// <summary>
        /// Starts as true and is carried over by TakeShape together with the selection flag.
        /// </summary>
        private bool _isVisible = true;

        public QuarantineGridItemViewModel(TypedQuarantineMetadata metadata,
                                           IResourceProvider resourceProvider,
                                           IFormatProvider regionalSettingsProvider)
        {
            _fileSizeFormatter = new BytesSizeToStringFormatter(resourceProvider, regionalSettingsProvider);
            Metadata = metadata;
            _metadataSourceLocalizer = new AttributeBasedEnumValueLocalizer<MetadataSource>(resourceProvider);
            _metadataTypeLocalizer = new AttributeBasedEnumValueLocalizer<MetadataType>(resourceProvider);
            _verdictCodesLocalizer = new AttributeBasedEnumValueLocalizer<VerdictCodes>(resourceProvider);
            _senderTypeLocalizer = new AttributeBasedEnumValueLocalizer<BackupServices.ClientFacade.QuarantineBackupMetadata.SenderType>(resourceProvider);
            _formatProvider = regionalSettingsProvider;
        }

        public string FromAddress
        {
            get { return Metadata.Payload.FromAddress; }
        }

        public string ToAddresses
        {
            get { return Metadata.Payload.ToAddresses; }
        }

        public string CcAddresses
        {
            get { return Metadata.Payload.CcAddresses; }
        }

        public string ClusterName
        {
            get { return Metadata.Payload.ClusterName; }
        }

        public string ObjectName
        {
            get { return Metadata.Payload.ObjectName; }
        }

        public string Keywords
        {
            get { return Metadata.Payload.Keywords; }
        }

        public string Path
        {
            get { return Metadata.Payload.Path; }
        }

        public string ServerHostName
        {
            get { return Metadata.Payload.ServerHostName; }
        }

        public string Threat
        {
            get { return Metadata.Payload.Threat; }
        }

        public string MessageId
        {
            get { return Metadata.Payload.MessageId; }
        }

        public string EngineDatabaseCreationTime
        {
            // ToLocalTime runs before formatting, so the displayed text depends on the time zone
            // of the machine showing the grid, not on where the record was made.
            get { return Metadata.Payload.EngineDatabaseCreationTime.ToLocalTime().ToLongDateTime(_formatProvider); }
        }

        public string Verdict
        {
            get { return _verdictCodesLocalizer.GetLocalizedString(Metadata.Payload.Verdict); }
        }

        public string Type
        {
            get
            {
                return _metadataTypeLocalizer.GetLocalizedString(Metadata.Payload.Type);
            }
        }

        public string Source
        {
            get { return _metadataSourceLocalizer.GetLocalizedString(Metadata.Payload.Source); }
        }

        public string Subject
        {
            get { return Metadata.Payload.Subject; }
        }

        public string SenderType
        {
            // SenderType is nullable in the payload. A missing value gives an empty string instead
            // of calling the localizer, which only accepts a concrete enum value.
            get{ return Metadata.Payload.SenderType.HasValue ? _senderTypeLocalizer.GetLocalizedString(Metadata.Payload.SenderType.Value) : string.Empty; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The notification is raised on every assignment, even when the value does not
                // change.
                _isSelected = value;
                OnThisPropertyChanged("IsSelected");
            }
        }

        public string TimeSent
        {
            get { return Metadata.Payload.TimeSent.ToLocalTime().ToLongDateTime(_formatProvider); }
        }

        public string TimeReceived
        {
            get { return Metadata.Payload.TimeReceived.ToLocalTime().ToLongDateTime(_formatProvider); }
        }

        public string FormattedSize
        {
            // Size below exposes the raw byte count of this same payload field, beside this
            // formatted string.
            get { return _fileSizeFormatter.ToString(Metadata.Payload.Size); }
        }

        public TypedQuarantineMetadata Metadata { get; private set; }
        public long Size { get { return Metadata.Payload.Size; } }

        /// <summary>
        /// Copies another row's state into this instance, so an object already bound to the view
        /// can show different data. The fields are written directly, and one OnPropertiesChanged
        /// call replaces per-property notifications. The formatter, the localizers and the format
        /// provider are not copied, so this instance keeps its own.
        /// </summary>
        public void TakeShape(QuarantineGridItemViewModel source)
        {
            _isSelected = source._isSelected;
            _isVisible = source._isVisible;
            Metadata = source.Metadata;

            OnPropertiesChanged();
        }
    }
}
