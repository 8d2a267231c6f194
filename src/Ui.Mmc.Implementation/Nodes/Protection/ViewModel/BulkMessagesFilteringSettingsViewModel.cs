/*
 * Presents one bulk-message filtering settings object to the UI as bindable properties. Assigning
 * BulkMessagesFilteringSettings is the entry point. It stores the object, points the
 * whitelisted-sender list at the object's excluded addresses, rebinds the action selector and
 * raises a change notification. Every other data property then reads and writes straight through
 * to that object, and each one fails until it is assigned. The two boolean check flags in the
 * settings are folded into one four-valued BulkMessagesFilteringLimit choice, and a handler on the
 * action selector keeps ActionComment in step with the chosen action.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    using System.ComponentModel;
    using Common.Localizing;
    using global::Configuration.SecurityForExchange;
    using global::Configuration.SecurityForExchange.Antivirus;
    using Enterprise.Common;
    using Enterprise.Common.Localizing;
    using Enterprise.Configuration.Subsets.Antivirus;
    using Enterprise.Ui.Mmc.Presentation.ViewModel;

    using Controls.AdObjectsEditableList;

    public class BulkMessagesFilteringSettingsViewModel : ViewModelBase
    {
        private readonly IResourceProvider _resourceProvider;
        private IBulkMessagesFilteringSettings _bulkMessagesFilteringSettings;

        public BulkMessagesFilteringSettingsViewModel(
            AdObjectsEditableListViewModel whitelistedSenderAddressesEditableListViewModel,
            IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;

            WhitelistedSenderAddresses = whitelistedSenderAddressesEditableListViewModel;

            // The localizer turns each AntivirusRestrictedAction value into display text from the
            // resource provider, and the dictionary it returns supplies the captions of the enum
            // selector.
            var antivirusRestrictedActionValuesLocalizer = new AntivirusRestrictedActionLocalizer();
            // The selector reads and writes the Action property of whichever settings object is
            // later bound to it through UpdatePropertySource; at this point it has no source.
            BulkMessagesAction = new EnumViewModel<IBulkMessagesFilteringSettings, AntivirusRestrictedAction>(
                     model => model.Action,
                     new DictionaryBasedEnumValueLocalizer<AntivirusRestrictedAction>(
                         antivirusRestrictedActionValuesLocalizer.GetLocalizedValuesDictionary(_resourceProvider)));

            // Because of this subscription, any change the selector raises, including one caused
            // by rebinding it, recomputes ActionComment.
            BulkMessagesAction.PropertyChanged += BulkMessagesActionOnPropertyChanged;
        }

        /// <summary>
        /// Must be assigned before IsVisible is read, because that getter calls into it without a
        /// null check.
        /// </summary>
        public IRenviliaDeploymentInformation DeploymentInformation { get; set; }

        public IBulkMessagesFilteringSettings BulkMessagesFilteringSettings
        {
            get
            {
                return _bulkMessagesFilteringSettings;
            }
            // The value must be non-null, since its ExcludedEmailAddresses is read at once. The
            // list and the action selector are repointed before OnPropertiesChanged is raised, so
            // bound controls refresh against the new source.
            set
            {
                _bulkMessagesFilteringSettings = value;
                WhitelistedSenderAddresses.Model = _bulkMessagesFilteringSettings.ExcludedEmailAddresses;

                BulkMessagesAction.UpdatePropertySource(value);
                OnPropertiesChanged();
            }
        }

        public bool IsVisible
        {
            get
            {
                // Visible only when the deployment reports the component named
                // "AntivirusTransport" as installed.
                return DeploymentInformation.IsComponentInstalled("AntivirusTransport");
            }
        }

        public AdObjectsEditableListViewModel WhitelistedSenderAddresses { get; set; }

        /// <summary>
        /// Reads and writes IsProtectionEnabled on the current settings directly; the two int
        /// properties below work the same way and each raises notification under its own name.
        /// </summary>
        public bool IsBulkMessagesFilteringEnabled
        {
            get
            {
                return BulkMessagesFilteringSettings.IsProtectionEnabled;
            }

            set
            {
                BulkMessagesFilteringSettings.IsProtectionEnabled = value;
                OnThisPropertyChanged("IsBulkMessagesFilteringEnabled");
            }
        }

        public int MaxCountOfMailsForLimit
        {
            get
            {
                return BulkMessagesFilteringSettings.MaximumMailsCount;
            }
            set
            {
                BulkMessagesFilteringSettings.MaximumMailsCount = value;
                OnThisPropertyChanged("MaxCountOfMailsForLimit");
            }
        }

        public int MailLimitTimeInterval
        {
            get
            {
                return BulkMessagesFilteringSettings.PeriodInMinutes;
            }
            set
            {
                BulkMessagesFilteringSettings.PeriodInMinutes = value;
                OnThisPropertyChanged("MailLimitTimeInterval");
            }
        }

        public EnumViewModel<IBulkMessagesFilteringSettings, AntivirusRestrictedAction> BulkMessagesAction { get; private set; }

        /// <summary>
        /// Maps the flag pair (DoCheckSubject, DoCheckAttachment) to one value: both true gives
        /// WithSameSubjectOrAttachment, only attachment gives WithSameAttachment, only subject
        /// gives WithSameSubject, and neither gives All.
        /// </summary>
        public BulkMessagesFilteringEnumLimits BulkMessagesFilteringLimit
        {
            get
            {
                // The both-true test has to come first; otherwise (true, true) would be caught by
                // the attachment-only test and reported as WithSameAttachment.
                if (BulkMessagesFilteringSettings.DoCheckAttachment && BulkMessagesFilteringSettings.DoCheckSubject)
                {
                    return BulkMessagesFilteringEnumLimits.WithSameSubjectOrAttachment;
                }

                if (BulkMessagesFilteringSettings.DoCheckAttachment)
                {
                    return BulkMessagesFilteringEnumLimits.WithSameAttachment;
                }

                if (BulkMessagesFilteringSettings.DoCheckSubject)
                {
                    return BulkMessagesFilteringEnumLimits.WithSameSubject;
                }

                return BulkMessagesFilteringEnumLimits.All;
            }

            // Every case writes both flags, so a round trip is stable: setting WithSameAttachment
            // stores subject false and attachment true, and the getter returns WithSameAttachment
            // again.
            set
            {
                switch (value)
                {
                    case BulkMessagesFilteringEnumLimits.All:
                        {
                            BulkMessagesFilteringSettings.DoCheckSubject = false;
                            BulkMessagesFilteringSettings.DoCheckAttachment = false;
                            break;
                        }

                    case BulkMessagesFilteringEnumLimits.WithSameSubject:
                        {
                            BulkMessagesFilteringSettings.DoCheckSubject = true;
                            BulkMessagesFilteringSettings.DoCheckAttachment = false;
                            break;
                        }

                    case BulkMessagesFilteringEnumLimits.WithSameAttachment:
                        {
                            BulkMessagesFilteringSettings.DoCheckAttachment = true;
                            BulkMessagesFilteringSettings.DoCheckSubject = false;
                            break;
                        }

                    case BulkMessagesFilteringEnumLimits.WithSameSubjectOrAttachment:
                        {
                            BulkMessagesFilteringSettings.DoCheckSubject = true;
                            BulkMessagesFilteringSettings.DoCheckAttachment = true;
                            break;
                        }
                    // A value outside the four named members, such as a cast integer, throws
                    // InvalidEnumValueException and leaves both flags as they were.
                    default:
                        {
                            throw new InvalidEnumValueException(value);
                        }
                }

                OnThisPropertyChanged("BulkMessagesFilteringLimit");
            }
        }

        /// <summary>
        /// Only the action handler below sets this, and the auto-property raises no notification
        /// itself, so the handler raises it explicitly.
        /// </summary>
        public string ActionComment { get; set; }

        /// <summary>
        /// Runs on every property change of the selector, whichever property changed. When the
        /// chosen action is Delete, the comment becomes the localized delete text; otherwise it is
        /// empty.
        /// </summary>
        private void BulkMessagesActionOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            ActionComment = BulkMessagesAction.EnumerationValue == AntivirusRestrictedAction.Delete 
                ? ResourcesStringsResourceProviderHelper.GetString_BulkMessagesFiltering_DeleteActionComment(_resourceProvider) 
                : string.Empty;

            OnPropertyChanged("ActionComment");
        }
    }
}
