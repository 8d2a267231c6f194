/*
 * Turns fixed resource keys into display strings through extension methods on IResourceProvider,
 * so callers write provider.GetString_X() rather than passing key literals around. Each accessor
 * without parameters calls GetResource with one literal key and casts the returned object to
 * string. Each accessor with parameters uses that same text as a composite format template for
 * string.Format under CultureInfo.CurrentCulture, filling {0}, {1} in parameter order.
 * GetRefreshTicketErrorStatus is the one composed method: it chains an accessor from this class
 * with LicensingLocalizationHelpers. Nothing is cached or stored, so calls need no particular
 * order and each result reflects what the provider returns at that moment.
 */
using System.Globalization;

namespace Enterprise.Common.Localizing
{
    /// <summary>
    /// Static and holding only extension methods, the class needs no instance and keeps no state. A
    /// null provider is never checked for here, so calling any accessor on a null IResourceProvider
    /// reference throws NullReferenceException at the GetResource call rather than returning a
    /// default.
    /// </summary>
    public static class ResourcesStringsResourceProviderHelper
    {
        /// <summary>
        /// Builds a message in three steps. It fetches the Licensing_RefreshTicketErrorDescription
        /// template through the accessor further down. It turns lastStatusCode into text through
        /// LicensingLocalizationHelpers.GetLocalizedTicketUpdateError. It then formats both with
        /// daysTillTicketExpiration. The localized error fills {0} and the day count fills {1}.
        /// Because C# evaluates arguments left to right, the template lookup runs before the status
        /// code is translated, so a failing template lookup stops the call before the helper is
        /// reached.
        /// </summary>
        public static string GetRefreshTicketErrorStatus(this IResourceProvider resourceProvider, Enterprise.Eka.Interfaces.Licensing.LicenseOperationStatusCode lastStatusCode, int daysTillTicketExpiration)
        {
            // The int day count is formatted with the calling thread's CurrentCulture. For 7 it
            // prints as "7", and a negative value such as -3 uses that culture's negative sign. A
            // template that refers to {2} or above throws FormatException, because only two
            // arguments follow it.
            return string.Format(CultureInfo.CurrentCulture, resourceProvider.GetString_Licensing_RefreshTicketErrorDescription(), Licensing.LicensingLocalizationHelpers.GetLocalizedTicketUpdateError(resourceProvider, lastStatusCode), daysTillTicketExpiration);
        }

        /// <summary>
        /// The key is a string literal that does not depend on the method name. Renaming this
        /// method leaves the lookup unchanged, while any edit to the literal requests a different
        /// resource entry.
        /// </summary>
        public static string GetString_AccessControl_AccountShouldNotBeEmpty(this IResourceProvider resourceProvider)
        {
            // The explicit cast lets a null result through as null. It throws InvalidCastException
            // if GetResource returns an object that is not a string. The same holds for every cast
            // in this class.
            return (string)resourceProvider.GetResource("AccessControl_AccountShouldNotBeEmpty");
        }

        /// <summary>
        /// No formatting is applied to the text an accessor without parameters returns, so any
        /// braces such as {0} inside the resource reach the caller literally instead of raising
        /// FormatException.
        /// </summary>
        public static string GetString_AdEditableList_ToolTip_EdgeRole(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AdEditableList_ToolTip_EdgeRole");
        }

        /// <summary>
        /// The text is returned without trimming or a fallback value, so an empty resource comes
        /// back as an empty string and the caller decides how to treat it.
        /// </summary>
        public static string GetString_AdditionalAddressesNotSpecifiedErrorMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AdditionalAddressesNotSpecifiedErrorMessage");
        }

        public static string GetString_AdminConsole_CheckConnectionSettings(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AdminConsole_CheckConnectionSettings");
        }

        /// <summary>
        /// Fetched independently of GetString_AdminConsole_CheckConnectionSettings. If the two
        /// texts are shown together, the joining and the spacing between them happen in the caller.
        /// </summary>
        public static string GetString_AdminConsole_ConnectionFailedMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AdminConsole_ConnectionFailedMessage");
        }

        /// <summary>
        /// The blacklist form title has its own key, separate from
        /// GetString_AntispamWhitelist_RecordFormTitle, so each list's title is localized on its
        /// own even though the two methods have the same shape.
        /// </summary>
        public static string GetString_AntispamBlacklist_RecordFormTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamBlacklist_RecordFormTitle");
        }

        /// <summary>
        /// Returns only the validation message. No emptiness test on a record item happens in this
        /// class, so the check that decides when to show this text lives with the caller.
        /// </summary>
        public static string GetString_AntispamBlacklist_RecordItemShouldNotBeEmpty(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamBlacklist_RecordItemShouldNotBeEmpty");
        }

        /// <summary>
        /// The AntispamExclusions accessors that follow each map one literal key to one string.
        /// None of them takes the exclusion's own data, so values shown next to these labels are
        /// supplied elsewhere.
        /// </summary>
        public static string GetString_AntispamExclusions_AddressType(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_AddressType");
        }

        public static string GetString_AntispamExclusions_Comment(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_Comment");
        }

        /// <summary>
        /// A plain confirmation text with no parameters. If a confirmation needs to name the item
        /// being deleted, this accessor cannot insert it, because nothing is passed to
        /// string.Format here.
        /// </summary>
        public static string GetString_AntispamExclusions_DeleteConfirmation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_DeleteConfirmation");
        }

        public static string GetString_AntispamExclusions_ItemValue(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_ItemValue");
        }

        public static string GetString_AntispamExclusions_LastModifiedBy(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_LastModifiedBy");
        }

        /// <summary>
        /// Only the label is fetched here. No date is formatted by this accessor, so any conversion
        /// from UTC to local time, or any culture-specific date text, is the caller's job.
        /// </summary>
        public static string GetString_AntispamExclusions_LastModifiedOnUtc(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamExclusions_LastModifiedOnUtc");
        }

        /// <summary>
        /// The whitelist accessors below mirror the blacklist ones, with separate keys per list, so
        /// changing a text for one list does not affect the other.
        /// </summary>
        public static string GetString_AntispamWhitelist_ActionApplicationTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_ActionApplicationTitle");
        }

        public static string GetString_AntispamWhitelist_Receiver(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_Receiver");
        }

        public static string GetString_AntispamWhitelist_RecordFormTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_RecordFormTitle");
        }

        public static string GetString_AntispamWhitelist_RecordItemShouldNotBeEmpty(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_RecordItemShouldNotBeEmpty");
        }

        /// <summary>
        /// Returns a caption only. This accessor performs no directory lookup, so its text is the
        /// same whether or not any display name could be resolved.
        /// </summary>
        public static string GetString_AntispamWhitelist_ResolveActiveDirectoryDisplayNameCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_ResolveActiveDirectoryDisplayNameCaption");
        }

        public static string GetString_AntispamWhitelist_Sender(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_Sender");
        }

        /// <summary>
        /// Sender, receiver and sender-or-receiver are three separate keys, so a caller offering a
        /// choice of direction must pick the accessor that matches the chosen value.
        /// </summary>
        public static string GetString_AntispamWhitelist_SenderOrReceiver(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AntispamWhitelist_SenderOrReceiver");
        }

        /// <summary>
        /// The Antispam_ accessors from here on return one text per verdict or label. None takes an
        /// argument, so counts or message details must be combined with them by the caller.
        /// </summary>
        public static string GetString_Antispam_Blacklisted(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_Blacklisted");
        }

        public static string GetString_Antispam_Component(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_Component");
        }

        /// <summary>
        /// First of four level accessors, numbered 0 through 3, each with its own literal key. No
        /// method here maps a numeric level to a key, so a caller holding level n picks the
        /// matching accessor, and this class offers nothing for a level above 3 or below 0.
        /// </summary>
        public static string GetString_Antispam_FilteringLevel0(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_FilteringLevel0");
        }

        public static string GetString_Antispam_FilteringLevel1(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_FilteringLevel1");
        }

        public static string GetString_Antispam_FilteringLevel2(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_FilteringLevel2");
        }

        /// <summary>
        /// Highest filtering level covered by the accessors in this class. Adding a fourth level
        /// would need both a new caption accessor and a new tooltip accessor, since the two sets
        /// are parallel.
        /// </summary>
        public static string GetString_Antispam_FilteringLevel3(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_FilteringLevel3");
        }

        public static string GetString_Antispam_Formal(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_Formal");
        }

        public static string GetString_Antispam_MassMail(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_MassMail");
        }

        /// <summary>
        /// Only the error text is supplied. No IP parsing or validation takes place in this class,
        /// so the decision that an address is invalid is made before this is called.
        /// </summary>
        public static string GetString_Antispam_NotAValidIp(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_NotAValidIp");
        }

        public static string GetString_Antispam_Phishing(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_Phishing");
        }

        public static string GetString_Antispam_ProbableSpam(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_ProbableSpam");
        }

        public static string GetString_Antispam_Spam(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_Spam");
        }

        /// <summary>
        /// Tooltip counterpart of GetString_Antispam_FilteringLevel0. The digit in each key pair
        /// must stay aligned so that a level's caption and its tooltip describe the same level.
        /// </summary>
        public static string GetString_Antispam_ToolTipFilteringLevel0(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_ToolTipFilteringLevel0");
        }

        public static string GetString_Antispam_ToolTipFilteringLevel1(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_ToolTipFilteringLevel1");
        }

        public static string GetString_Antispam_ToolTipFilteringLevel2(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_ToolTipFilteringLevel2");
        }

        public static string GetString_Antispam_ToolTipFilteringLevel3(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antispam_ToolTipFilteringLevel3");
        }

        /// <summary>
        /// First of four subject-prefix accessors covering Infected and Protected crossed with
        /// Clean and Skip. Each combination has its own key, so the caller selects among them and
        /// this class applies no prefix to any subject.
        /// </summary>
        public static string GetString_Antivirus_Infected_CleanSubjectPrefix(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_Infected_CleanSubjectPrefix");
        }

        public static string GetString_Antivirus_Infected_SkipSubjectPrefix(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_Infected_SkipSubjectPrefix");
        }

        public static string GetString_Antivirus_Protected_CleanSubjectPrefix(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_Protected_CleanSubjectPrefix");
        }

        public static string GetString_Antivirus_Protected_SkipSubjectPrefix(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_Protected_SkipSubjectPrefix");
        }

        /// <summary>
        /// TransportAgent and VsapiAgent are separate literals, so the two agent names are
        /// localized independently even when they share wording.
        /// </summary>
        public static string GetString_Antivirus_TransportAgent(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_TransportAgent");
        }

        public static string GetString_Antivirus_VsapiAgent(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Antivirus_VsapiAgent");
        }

        /// <summary>
        /// Returns the same text on every call. This class appends no counter, so two new rules
        /// named from it would share a name unless the caller makes the name unique.
        /// </summary>
        public static string GetString_AttachmentFilteringRules_NewRuleName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AttachmentFilteringRules_NewRuleName");
        }

        /// <summary>
        /// No separator is added after the prefix. If the prefix is joined to a subject line, any
        /// space between them must come from the resource text or from the caller.
        /// </summary>
        public static string GetString_AttachmentFiltering_DefaultSubjectPrefix(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AttachmentFiltering_DefaultSubjectPrefix");
        }

        /// <summary>
        /// GetString_AvSettings_AllMailBoxes and GetString_AvSettings_AllStorages are distinct
        /// keys, so a caller choosing between mailbox and storage scope must call the matching one.
        /// </summary>
        public static string GetString_AvSettings_AllMailBoxes(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_AllMailBoxes");
        }

        public static string GetString_AvSettings_AllStorages(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_AllStorages");
        }

        /// <summary>
        /// lastScanDate is typed object, so a DateTime is boxed and formatted by the template under
        /// CurrentCulture. Under a plain {0}, the same instant uses a 12-hour clock with AM/PM in
        /// en-US and a 24-hour clock in de-DE. A null date becomes an empty string rather than an
        /// error.
        /// </summary>
        public static string GetString_AvSettings_BgScanFinishedMessage(this IResourceProvider resourceProvider, object lastScanDate)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_BgScanFinishedMessage"), lastScanDate);
        }

        /// <summary>
        /// Same shape as the finished-scan message, with one argument at index 0. A template that
        /// also referred to {1} would throw FormatException, since nothing fills that slot.
        /// </summary>
        public static string GetString_AvSettings_BgScanInterruptedMessage(this IResourceProvider resourceProvider, object lastScanDate)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_BgScanInterruptedMessage"), lastScanDate);
        }

        public static string GetString_AvSettings_BgScanIsInProcess(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_BgScanIsInProcess");
        }

        /// <summary>
        /// scannedCount fills {0} and totalCount fills {1}. With 120 scanned of 500 both print as
        /// plain digits. With a template such as {0:N0}, a value of 12000 prints as 12,000 in en-US
        /// and 12.000 in de-DE. Swapping the arguments at a call site swaps the numbers in the text
        /// without any error.
        /// </summary>
        public static string GetString_AvSettings_BgScanMailboxScannedProgress(this IResourceProvider resourceProvider, object scannedCount, object totalCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_BgScanMailboxScannedProgress"), scannedCount, totalCount);
        }

        /// <summary>
        /// Takes the same pair in the same order as the mailbox progress accessor. No percentage is
        /// computed here, so a total of 0 causes no division and simply prints as 0.
        /// </summary>
        public static string GetString_AvSettings_BgScanProgressCountMessage(this IResourceProvider resourceProvider, object scannedCount, object totalCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_BgScanProgressCountMessage"), scannedCount, totalCount);
        }

        /// <summary>
        /// Text for the public-folder scan before it starts. It has no parameters, unlike its
        /// progress counterpart, so no count can appear in it.
        /// </summary>
        public static string GetString_AvSettings_BgScanPublicFolderScannedNotStarted(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_BgScanPublicFolderScannedNotStarted");
        }

        /// <summary>
        /// Public-folder twin of the mailbox progress accessor, differing only in key. Both
        /// templates must treat {0} as scanned and {1} as total for callers that pass values the
        /// same way to each.
        /// </summary>
        public static string GetString_AvSettings_BgScanPublicFolderScannedProgress(this IResourceProvider resourceProvider, object scannedCount, object totalCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_BgScanPublicFolderScannedProgress"), scannedCount, totalCount);
        }

        /// <summary>
        /// Start and stop texts come from two keys, and this class keeps no scan state, so choosing
        /// which one to display is up to the caller.
        /// </summary>
        public static string GetString_AvSettings_BgStartNow(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_BgStartNow");
        }

        public static string GetString_AvSettings_BgStopNow(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_BgStopNow");
        }

        /// <summary>
        /// Validation text for an empty replacement template. The emptiness test itself is not done
        /// here, and the template content is never read by this class.
        /// </summary>
        public static string GetString_AvSettings_DeletedAttachmentsReplacementContentTemplate_CannotBeEmpty(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_DeletedAttachmentsReplacementContentTemplate_CannotBeEmpty");
        }

        public static string GetString_AvSettings_DeletedAttachmentsReplacementContentTemplate_Title(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_DeletedAttachmentsReplacementContentTemplate_Title");
        }

        public static string GetString_AvSettings_MailStorages(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_MailStorages");
        }

        public static string GetString_AvSettings_Protected(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_Protected");
        }

        public static string GetString_AvSettings_PublicStorages(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_PublicStorages");
        }

        /// <summary>
        /// threatCount 0 formats as "0". No singular or plural form is selected here, so
        /// grammatical agreement between 1 and many depends entirely on the template text for the
        /// current language.
        /// </summary>
        public static string GetString_AvSettings_ScanThreatsInMailboxes(this IResourceProvider resourceProvider, object threatCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_ScanThreatsInMailboxes"), threatCount);
        }

        /// <summary>
        /// Public-folder version of the threat count. It has the same single argument at index 0
        /// and the same lack of plural handling as the mailbox version.
        /// </summary>
        public static string GetString_AvSettings_ScanThreatsInPublicFolders(this IResourceProvider resourceProvider, object threatCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("AvSettings_ScanThreatsInPublicFolders"), threatCount);
        }

        public static string GetString_AvSettings_Threat(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvSettings_Threat");
        }

        /// <summary>
        /// The literal is used exactly as written. Any change to its characters requests a
        /// different resource name, so the key and the resource entry must be edited together.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_ExclutionConditions_Descriptions(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_ExclutionConditions_Descriptions");
        }

        /// <summary>
        /// The file-format condition has separate inclusion and exclusion descriptions plus a menu
        /// title. A caller must pick the description that matches the direction of the rule being
        /// shown.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_FileFormatCondition_ExclusionDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileFormatCondition_ExclusionDescription");
        }

        public static string GetString_AvTransport_AttachmentFiltering_FileFormatCondition_InclusionDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileFormatCondition_InclusionDescription");
        }

        public static string GetString_AvTransport_AttachmentFiltering_FileFormatCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileFormatCondition_MenuTitle");
        }

        /// <summary>
        /// The file-mask condition follows the same three-key pattern as the file-format condition:
        /// an exclusion description, an inclusion description, and a menu title.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_FileMaskCondition_ExclusionDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileMaskCondition_ExclusionDescription");
        }

        public static string GetString_AvTransport_AttachmentFiltering_FileMaskCondition_InclusionDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileMaskCondition_InclusionDescription");
        }

        public static string GetString_AvTransport_AttachmentFiltering_FileMaskCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileMaskCondition_MenuTitle");
        }

        /// <summary>
        /// Unlike the file-format and file-mask conditions, the file-size condition has one
        /// description key with no inclusion or exclusion split. The same text is therefore
        /// returned whichever way the condition is used.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_FileSizeCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileSizeCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_FileSizeCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_FileSizeCondition_MenuTitle");
        }

        /// <summary>
        /// The literal is kept exactly as shown. It pairs with the exclusion-conditions accessor
        /// above, and the two keys are looked up independently.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_InclutionConditions_Descriptions(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_InclutionConditions_Descriptions");
        }

        /// <summary>
        /// The keywords, macros and password-protected conditions each have only a description and
        /// a menu title, with no inclusion or exclusion variants.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_KeywordsCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_KeywordsCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_KeywordsCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_KeywordsCondition_MenuTitle");
        }

        public static string GetString_AvTransport_AttachmentFiltering_MacrosCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_MacrosCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_MacrosCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_MacrosCondition_MenuTitle");
        }

        public static string GetString_AvTransport_AttachmentFiltering_PasswordProtectedCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_PasswordProtectedCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_PasswordProtectedCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_PasswordProtectedCondition_MenuTitle");
        }

        /// <summary>
        /// The recipients and senders conditions each add a Caption key on top of the description
        /// and menu title, giving three accessors per condition.
        /// </summary>
        public static string GetString_AvTransport_AttachmentFiltering_RecipientsCondition_Caption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_RecipientsCondition_Caption");
        }

        public static string GetString_AvTransport_AttachmentFiltering_RecipientsCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_RecipientsCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_RecipientsCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_RecipientsCondition_MenuTitle");
        }

        public static string GetString_AvTransport_AttachmentFiltering_SendersCondition_Caption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_SendersCondition_Caption");
        }

        public static string GetString_AvTransport_AttachmentFiltering_SendersCondition_Description(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_SendersCondition_Description");
        }

        public static string GetString_AvTransport_AttachmentFiltering_SendersCondition_MenuTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("AvTransport_AttachmentFiltering_SendersCondition_MenuTitle");
        }

        public static string GetString_Backup_Additionally(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Additionally");
        }

        /// <summary>
        /// actionDescription is inserted through its ToString under CurrentCulture. Passing an
        /// already localized string keeps the sentence in one language, while passing null leaves
        /// an empty gap where {0} stood.
        /// </summary>
        public static string GetString_Backup_BackupOperationsNothingToDo(this IResourceProvider resourceProvider, object actionDescription)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_BackupOperationsNothingToDo"), actionDescription);
        }

        /// <summary>
        /// Takes the same single argument as the nothing-to-do message, so a caller can build one
        /// actionDescription and pass it to either accessor depending on the outcome.
        /// </summary>
        public static string GetString_Backup_BackupOperationsPreparing(this IResourceProvider resourceProvider, object actionDescription)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_BackupOperationsPreparing"), actionDescription);
        }

        /// <summary>
        /// The Backup_ field labels that follow are parameterless lookups. Values such as sizes and
        /// times shown beside them are formatted elsewhere, not by these accessors.
        /// </summary>
        public static string GetString_Backup_Cc(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Cc");
        }

        public static string GetString_Backup_ClaimNotSpam(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClaimNotSpam");
        }

        public static string GetString_Backup_ClaimNotSpamDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClaimNotSpamDescription");
        }

        public static string GetString_Backup_ClusterName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ClusterName");
        }

        public static string GetString_Backup_Component(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Component");
        }

        /// <summary>
        /// Three confirmation texts follow: delete all, delete object caption, and delete object
        /// message. None takes an argument, so a confirmation cannot name the objects it concerns
        /// through these accessors.
        /// </summary>
        public static string GetString_Backup_ConfirmDeletingAllObjectsMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ConfirmDeletingAllObjectsMessage");
        }

        public static string GetString_Backup_ConfirmDeletingObjectCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ConfirmDeletingObjectCaption");
        }

        public static string GetString_Backup_ConfirmDeletingObjectMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ConfirmDeletingObjectMessage");
        }

        /// <summary>
        /// Returns only the confirmation text. Nothing in this class inspects the object or its
        /// threat state, so the caller decides when this warning applies.
        /// </summary>
        public static string GetString_Backup_ConfirmSavingObjectFromBackupToDiskWithPotentialVirusThreat(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ConfirmSavingObjectFromBackupToDiskWithPotentialVirusThreat");
        }

        public static string GetString_Backup_DeleteEverything(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_DeleteEverything");
        }

        public static string GetString_Backup_DeleteObject(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_DeleteObject");
        }

        public static string GetString_Backup_DeleteObjectDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_DeleteObjectDescription");
        }

        public static string GetString_Backup_EmailPropertiesDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_EmailPropertiesDescription");
        }

        public static string GetString_Backup_EngineDatabaseCreationTime(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_EngineDatabaseCreationTime");
        }

        public static string GetString_Backup_From(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_From");
        }

        public static string GetString_Backup_Keywords(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Keywords");
        }

        public static string GetString_Backup_MessageId(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_MessageId");
        }

        public static string GetString_Backup_ObjectName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectName");
        }

        public static string GetString_Backup_ObjectStreamFilePathDialogTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectStreamFilePathDialogTitle");
        }

        public static string GetString_Backup_ObjectType(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectType");
        }

        /// <summary>
        /// A failure text with no parameters. Any reason for the failure has to be shown
        /// separately, since this accessor cannot embed it.
        /// </summary>
        public static string GetString_Backup_ObjectWasNotSavedToDisk(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectWasNotSavedToDisk");
        }

        public static string GetString_Backup_ObjectsDeletingDialogCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ObjectsDeletingDialogCaption");
        }

        /// <summary>
        /// collectionSize fills {0} and objectsCount fills {1}. For 25 and 1000 the text carries 25
        /// and 1000 at whatever positions the template places those indices, so a translation may
        /// reorder them without changing this call.
        /// </summary>
        public static string GetString_Backup_ObjectsInFilterSummaryTemplate(this IResourceProvider resourceProvider, object collectionSize, object objectsCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_ObjectsInFilterSummaryTemplate"), collectionSize, objectsCount);
        }

        public static string GetString_Backup_Path(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Path");
        }

        public static string GetString_Backup_SaveObjectToDisk(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SaveObjectToDisk");
        }

        public static string GetString_Backup_SaveObjectToDiskDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SaveObjectToDiskDescription");
        }

        public static string GetString_Backup_SaveObjectToDiskSucceded(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SaveObjectToDiskSucceded");
        }

        /// <summary>
        /// additionalInfo is a single object in slot 0. A string built elsewhere, for example with
        /// GetString_Backup_SendNotSpam_Agreement_AdditionalInfo, can be passed in whole and is
        /// embedded unchanged.
        /// </summary>
        public static string GetString_Backup_SendNotSpam_Agreement(this IResourceProvider resourceProvider, object additionalInfo)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_SendNotSpam_Agreement"), additionalInfo);
        }

        /// <summary>
        /// headers is formatted through ToString. A string passes through unchanged, but a
        /// collection such as a List&lt;string&gt; would print its type name unless the caller
        /// joins its items first.
        /// </summary>
        public static string GetString_Backup_SendNotSpam_Agreement_AdditionalInfo(this IResourceProvider resourceProvider, object headers)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_SendNotSpam_Agreement_AdditionalInfo"), headers);
        }

        public static string GetString_Backup_SendNotSpam_Agreement_DialogCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendNotSpam_Agreement_DialogCaption");
        }

        /// <summary>
        /// Validation messages for the not-spam send: a missing sender address here, and a missing
        /// agreement next. Both are plain texts, and the checks that trigger them are made by the
        /// caller.
        /// </summary>
        public static string GetString_Backup_SendNotSpam_SenderAddress_ShouldBeSpecified(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendNotSpam_SenderAddress_ShouldBeSpecified");
        }

        public static string GetString_Backup_SendNotSpam_UserShouldAgreeWithSending(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendNotSpam_UserShouldAgreeWithSending");
        }

        public static string GetString_Backup_SendObjectForAnalysis(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendObjectForAnalysis");
        }

        public static string GetString_Backup_SendObjectForAnalysisDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendObjectForAnalysisDescription");
        }

        public static string GetString_Backup_SendObjectToRecipients(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendObjectToRecipients");
        }

        public static string GetString_Backup_SendObjectToRecipientsDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendObjectToRecipientsDescription");
        }

        public static string GetString_Backup_SendToCustomAddresses(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses");
        }

        public static string GetString_Backup_SendToCustomAddressesDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddressesDescription");
        }

        /// <summary>
        /// Default subject text with no parameters. Nothing identifying the object is inserted, so
        /// a subject that should name the object needs the caller to compose it.
        /// </summary>
        public static string GetString_Backup_SendToCustomAddresses_DefaultSubject(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_DefaultSubject");
        }

        /// <summary>
        /// Only the message is returned. The length limit it refers to is not enforced or stated in
        /// this class, so the rule and this text must be kept consistent elsewhere.
        /// </summary>
        public static string GetString_Backup_SendToCustomAddresses_DescriptionTooLong(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_DescriptionTooLong");
        }

        public static string GetString_Backup_SendToCustomAddresses_DialogCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_DialogCaption");
        }

        public static string GetString_Backup_SendToCustomAddresses_OperationInProgressDialogCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_OperationInProgressDialogCaption");
        }

        /// <summary>
        /// Blank and invalid recipients have two separate keys, so a caller's validation must tell
        /// an empty list apart from a malformed one to choose the right text.
        /// </summary>
        public static string GetString_Backup_SendToCustomAddresses_RecipientsAreBlank(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_RecipientsAreBlank");
        }

        public static string GetString_Backup_SendToCustomAddresses_RecipientsAreInvalid(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_RecipientsAreInvalid");
        }

        /// <summary>
        /// Like the description-too-long message, this accessor holds no limit value, so the actual
        /// maximum subject length is not available from here.
        /// </summary>
        public static string GetString_Backup_SendToCustomAddresses_SubjectTooLong(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToCustomAddresses_SubjectTooLong");
        }

        public static string GetString_Backup_SendToRecipientsConfirmation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SendToRecipientsConfirmation");
        }

        public static string GetString_Backup_SenderTypeCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_SenderTypeCaption");
        }

        public static string GetString_Backup_ServerHostName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_ServerHostName");
        }

        public static string GetString_Backup_Size(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Size");
        }

        public static string GetString_Backup_Source_DataBaseServer_IsEmpty(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Source_DataBaseServer_IsEmpty");
        }

        public static string GetString_Backup_Source_MasterServer_IsEmpty(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Source_MasterServer_IsEmpty");
        }

        public static string GetString_Backup_Subject(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Subject");
        }

        public static string GetString_Backup_Threat(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Threat");
        }

        public static string GetString_Backup_TimeReceived(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_TimeReceived");
        }

        public static string GetString_Backup_TimeSent(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_TimeSent");
        }

        public static string GetString_Backup_To(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_To");
        }

        /// <summary>
        /// Same parameter order as GetString_Backup_ObjectsInFilterSummaryTemplate, with
        /// collectionSize as {0} and objectsCount as {1}, so callers can pass the same values to
        /// either.
        /// </summary>
        public static string GetString_Backup_TotalSummaryTemplate(this IResourceProvider resourceProvider, object collectionSize, object objectsCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Backup_TotalSummaryTemplate"), collectionSize, objectsCount);
        }

        public static string GetString_Backup_Type(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Type");
        }

        public static string GetString_Backup_Verdict(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Backup_Verdict");
        }

        /// <summary>
        /// Exporting and importing progress texts are separate keys, with no count or file name
        /// inserted, so they stay the same throughout an operation.
        /// </summary>
        public static string GetString_BlackWhiteLists_Exporting(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("BlackWhiteLists_Exporting");
        }

        public static string GetString_BlackWhiteLists_ImportError(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("BlackWhiteLists_ImportError");
        }

        /// <summary>
        /// skippedCount comes first. For 3 skipped and 37 imported the call is (3, 37), and
        /// reversing the arguments would report 37 skipped and 3 imported without any error.
        /// </summary>
        public static string GetString_BlackWhiteLists_ImportResult(this IResourceProvider resourceProvider, object skippedCount, object importedCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("BlackWhiteLists_ImportResult"), skippedCount, importedCount);
        }

        public static string GetString_BlackWhiteLists_Importing(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("BlackWhiteLists_Importing");
        }

        public static string GetString_BulkMessagesFiltering_DeleteActionComment(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("BulkMessagesFiltering_DeleteActionComment");
        }

        /// <summary>
        /// The Common_ accessors return shared texts under a single key each. Changing one of these
        /// resources affects every caller that uses it.
        /// </summary>
        public static string GetString_Common_Add(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_Add");
        }

        public static string GetString_Common_Administrator(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_Administrator");
        }

        /// <summary>
        /// Returned as a resource rather than a hard-coded character, so the separator comes from
        /// whatever resources the provider serves for the current language.
        /// </summary>
        public static string GetString_Common_Colon(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_Colon");
        }

        public static string GetString_Common_DataAvailabilityGroupAbbreviation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_DataAvailabilityGroupAbbreviation");
        }

        /// <summary>
        /// A generic duplicate message with no argument. It cannot name the duplicated item, so a
        /// caller wanting that detail must combine texts itself.
        /// </summary>
        public static string GetString_Common_ItemAlreadyExist(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_ItemAlreadyExist");
        }

        public static string GetString_Common_ProductName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_ProductName");
        }

        public static string GetString_Common_Properties(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_Properties");
        }

        /// <summary>
        /// A generic required-value message. This class does not know which field is empty, so the
        /// caller places the text next to the field concerned.
        /// </summary>
        public static string GetString_Common_ValueMustBeSet(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Common_ValueMustBeSet");
        }

        public static string GetString_Configuration_ActiveDirectoryIsNotAccessible(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Configuration_ActiveDirectoryIsNotAccessible");
        }

        /// <summary>
        /// subsetName fills {0}. A null name yields an empty slot rather than an exception, because
        /// composite formatting treats a null argument as an empty string.
        /// </summary>
        public static string GetString_Configuration_CanNotSaveSubsetBecauseItIsTooLarge(this IResourceProvider resourceProvider, object subsetName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Configuration_CanNotSaveSubsetBecauseItIsTooLarge"), subsetName);
        }

        public static string GetString_Configuration_ImportErrorHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Configuration_ImportErrorHeader");
        }

        public static string GetString_Configuration_ImportErrorMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Configuration_ImportErrorMessage");
        }

        /// <summary>
        /// The Dasboard_ keys and the Dashboard_ keys below are distinct literals, so they resolve
        /// independently even where the names look alike.
        /// </summary>
        public static string GetString_Dasboard_AntispamStatisticsHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dasboard_AntispamStatisticsHeader");
        }

        /// <summary>
        /// statisticsSource fills {0}. It is typed object, so a caller can pass another localized
        /// string or any value whose ToString gives suitable text.
        /// </summary>
        public static string GetString_Dasboard_MailboxAntivirusStatisticsHeader(this IResourceProvider resourceProvider, object statisticsSource)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Dasboard_MailboxAntivirusStatisticsHeader"), statisticsSource);
        }

        public static string GetString_Dasboard_TransportAntivirusStatisticsHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dasboard_TransportAntivirusStatisticsHeader");
        }

        public static string GetString_Dashboard_AntispamBasesHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_AntispamBasesHeader");
        }

        public static string GetString_Dashboard_AntivirusBasesHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_AntivirusBasesHeader");
        }

        /// <summary>
        /// Hub-role and mailbox-role short titles come from two keys, so each role's label can be
        /// shortened differently in each language.
        /// </summary>
        public static string GetString_Dashboard_AntivirusHubRoleShortTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_AntivirusHubRoleShortTitle");
        }

        public static string GetString_Dashboard_AntivirusMailboxRoleShortTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_AntivirusMailboxRoleShortTitle");
        }

        public static string GetString_Dashboard_AttachmentFilteringModule(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_AttachmentFilteringModule");
        }

        /// <summary>
        /// componentCaption fills {0}. A caller can pass the result of another accessor, such as
        /// GetString_Antispam_Component, and the caption is then embedded with no further lookup.
        /// </summary>
        public static string GetString_Dashboard_ComponentHeader(this IResourceProvider resourceProvider, object componentCaption)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Dashboard_ComponentHeader"), componentCaption);
        }

        public static string GetString_Dashboard_LinkToAntispamUpdatePaneCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_LinkToAntispamUpdatePaneCaption");
        }

        public static string GetString_Dashboard_LinkToAntivirusUpdatePaneCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_LinkToAntivirusUpdatePaneCaption");
        }

        /// <summary>
        /// A single not-installed text shared by any component. The component's own name is not
        /// part of this lookup.
        /// </summary>
        public static string GetString_Dashboard_ProductComponentStateNotInstalled(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_ProductComponentStateNotInstalled");
        }

        public static string GetString_Dashboard_SqlServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_SqlServer");
        }

        /// <summary>
        /// Available and unavailable states are two separate keys. This class performs no
        /// connectivity check, so the caller chooses which one to show.
        /// </summary>
        public static string GetString_Dashboard_SqlServer_Available(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_SqlServer_Available");
        }

        public static string GetString_Dashboard_SqlServer_Unavailable(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_SqlServer_Unavailable");
        }

        public static string GetString_Dashboard_TotalEmailCount(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_TotalEmailCount");
        }

        public static string GetString_Dashboard_TotalObjectCount(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_TotalObjectCount");
        }

        /// <summary>
        /// The verdict-variety accessors return one label each. Which verdicts map to which label
        /// is decided outside this class.
        /// </summary>
        public static string GetString_Dashboard_VerdictVarietyAttachmentFiltering(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_VerdictVarietyAttachmentFiltering");
        }

        public static string GetString_Dashboard_VerdictVarietyNotSpamOrPhishing(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_VerdictVarietyNotSpamOrPhishing");
        }

        public static string GetString_Dashboard_VerdictVarietyNotVirus(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_VerdictVarietyNotVirus");
        }

        public static string GetString_Dashboard_VerdictVarietySpamOrPhishing(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_VerdictVarietySpamOrPhishing");
        }

        public static string GetString_Dashboard_VerdictVarietyVirus(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashboard_VerdictVarietyVirus");
        }

        public static string GetString_Dashbord_Licence(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashbord_Licence");
        }

        /// <summary>
        /// groupName fills {0}. No group lookup or membership check happens here; the name is
        /// printed exactly as the caller supplies it.
        /// </summary>
        public static string GetString_Dashbord_WatchdogServiceAccountNotMemberOfSecurityGroupError(this IResourceProvider resourceProvider, object groupName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Dashbord_WatchdogServiceAccountNotMemberOfSecurityGroupError"), groupName);
        }

        public static string GetString_Dashbord_WatchdogServiceAccountTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Dashbord_WatchdogServiceAccountTitle");
        }

        /// <summary>
        /// Failed, running and succeeded texts for the test email come from three keys. This class
        /// does not track the send, so switching between them is the caller's job.
        /// </summary>
        public static string GetString_Emailing_TrySendTestEmailFailed(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Emailing_TrySendTestEmailFailed");
        }

        public static string GetString_Emailing_TrySendTestEmailRunning(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Emailing_TrySendTestEmailRunning");
        }

        public static string GetString_Emailing_TrySendTestEmailSuccessfully(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Emailing_TrySendTestEmailSuccessfully");
        }

        /// <summary>
        /// The header text only. The error details shown under it are not passed through this
        /// accessor.
        /// </summary>
        public static string GetString_ErrorPane_Header(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ErrorPane_Header");
        }

        public static string GetString_Error_OperationAccessDeniedMessage(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Error_OperationAccessDeniedMessage");
        }

        public static string GetString_FileMaskEditor_AttachmentNameMask(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("FileMaskEditor_AttachmentNameMask");
        }

        public static string GetString_FileTypeSelection_SelectionDialogTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("FileTypeSelection_SelectionDialogTitle");
        }

        /// <summary>
        /// Returned as stored. No extension or timestamp is appended here, so any file-name
        /// decoration is added by the caller.
        /// </summary>
        public static string GetString_ImportExportConfiguration_DefaultFileName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ImportExportConfiguration_DefaultFileName");
        }

        public static string GetString_ImportExportConfiguration_ExportConfigurationIsInProgress(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ImportExportConfiguration_ExportConfigurationIsInProgress");
        }

        /// <summary>
        /// Returned verbatim with no parsing, so whatever syntax the consumer of this filter
        /// expects must already be present in the resource text.
        /// </summary>
        public static string GetString_ImportExportConfiguration_FileFilter(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ImportExportConfiguration_FileFilter");
        }

        public static string GetString_ImportExportConfiguration_ImportConfigurationIsInProgress(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ImportExportConfiguration_ImportConfigurationIsInProgress");
        }

        public static string GetString_KeywordsEditor_DialogCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("KeywordsEditor_DialogCaption");
        }

        /// <summary>
        /// KsnSettings accessors use the names exactly as they stand. The agreement text is
        /// returned whole, and any acceptance state is held elsewhere.
        /// </summary>
        public static string GetString_KsnSettings_AgreementText(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("KsnSettings_AgreementText");
        }

        public static string GetString_KsnSettings_KpsnConfigurationIsIncorrect(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("KsnSettings_KpsnConfigurationIsIncorrect");
        }

        /// <summary>
        /// fileName fills {0} verbatim. A full path and a bare name both print as given, because no
        /// path shortening or quoting happens here.
        /// </summary>
        public static string GetString_KsnSettings_KpsnFileNotFound(this IResourceProvider resourceProvider, object fileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("KsnSettings_KpsnFileNotFound"), fileName);
        }

        /// <summary>
        /// Configured and not-configured status texts are two keys. The state that selects between
        /// them is not read by this class.
        /// </summary>
        public static string GetString_KsnSettings_StatusConfigured(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("KsnSettings_StatusConfigured");
        }

        public static string GetString_KsnSettings_StatusNotConfigured(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("KsnSettings_StatusNotConfigured");
        }

        public static string GetString_Licensing_ActivationCodeConnectingToServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_ActivationCodeConnectingToServer");
        }

        public static string GetString_Licensing_ActivationKey_ConnectToServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_ActivationKey_ConnectToServer");
        }

        /// <summary>
        /// Active-key and additional-key deletion questions are separate, so the caller must know
        /// which kind of key is being removed to choose the right prompt.
        /// </summary>
        public static string GetString_Licensing_DeleteActiveKeyQuestion(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_DeleteActiveKeyQuestion");
        }

        public static string GetString_Licensing_DeleteAdditionalKeyQuestion(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_DeleteAdditionalKeyQuestion");
        }

        public static string GetString_Licensing_EmptyFileLincensePath(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_EmptyFileLincensePath");
        }

        public static string GetString_Licensing_FetchingData(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_FetchingData");
        }

        public static string GetString_Licensing_GettingFileKeyInformation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_GettingFileKeyInformation");
        }

        public static string GetString_Licensing_KeyDoesNotProvideSupport(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_KeyDoesNotProvideSupport");
        }

        /// <summary>
        /// refreshDate fills {0} under CurrentCulture. A DateTime prints in the short-date and
        /// long-time pattern of that culture when the template uses plain {0}, and as a custom
        /// pattern only if the template specifies one.
        /// </summary>
        public static string GetString_Licensing_LastTicketRefreshDate(this IResourceProvider resourceProvider, object refreshDate)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Licensing_LastTicketRefreshDate"), refreshDate);
        }

        /// <summary>
        /// mailboxCount is an object, so an int 1500 prints as 1500 under plain {0}. Grouping
        /// appears only if the template requests it, for example {0:N0} giving 1,500 in en-US.
        /// </summary>
        public static string GetString_Licensing_MailboxCountOnProfileText(this IResourceProvider resourceProvider, object mailboxCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Licensing_MailboxCountOnProfileText"), mailboxCount);
        }

        /// <summary>
        /// Server-level variant of the mailbox count, with the same single argument, so the same
        /// count value can go to either accessor.
        /// </summary>
        public static string GetString_Licensing_MailboxCountOnServerText(this IResourceProvider resourceProvider, object mailboxCount)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Licensing_MailboxCountOnServerText"), mailboxCount);
        }

        /// <summary>
        /// A separate key for an unknown count. No fallback here substitutes it when a count is
        /// missing, and a null passed to the two count accessors just leaves {0} empty.
        /// </summary>
        public static string GetString_Licensing_MailboxCountUnknown(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_MailboxCountUnknown");
        }

        /// <summary>
        /// Also used as the template by GetRefreshTicketErrorStatus, so its placeholders must stay
        /// within {0}, the localized error, and {1}, the day count. Any higher index throws
        /// FormatException there.
        /// </summary>
        public static string GetString_Licensing_RefreshTicketErrorDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_RefreshTicketErrorDescription");
        }

        /// <summary>
        /// Returned unformatted. Unlike GetRefreshTicketErrorStatus, it takes no status code and no
        /// day count.
        /// </summary>
        public static string GetString_Licensing_RefreshTicketErrorStatus(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_RefreshTicketErrorStatus");
        }

        /// <summary>
        /// A plain message for a rejected key format. This class does not check the key format
        /// itself.
        /// </summary>
        public static string GetString_Licensing_WrongKeyFormat(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Licensing_WrongKeyFormat");
        }

        /// <summary>
        /// The Nodes_ accessors return one label per node. The set of nodes is defined elsewhere;
        /// these methods only resolve their texts.
        /// </summary>
        public static string GetString_Nodes_AntispamUpdates(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_AntispamUpdates");
        }

        public static string GetString_Nodes_AntivirusUpdates(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_AntivirusUpdates");
        }

        public static string GetString_Nodes_Backup(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Backup");
        }

        public static string GetString_Nodes_Licensing(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Licensing");
        }

        public static string GetString_Nodes_Notifications(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Notifications");
        }

        public static string GetString_Nodes_Reports(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Reports");
        }

        public static string GetString_Nodes_ServerProtection(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_ServerProtection");
        }

        public static string GetString_Nodes_Settings(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Settings");
        }

        public static string GetString_Nodes_Updates(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Nodes_Updates");
        }

        /// <summary>
        /// Notification recipients and sender labels come from two keys and take no addresses, so
        /// address values are shown by the caller.
        /// </summary>
        public static string GetString_Notification_Recipients(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Notification_Recipients");
        }

        public static string GetString_Notification_Sender(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Notification_Sender");
        }

        public static string GetString_Notifications_AdditionalAddresses(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Notifications_AdditionalAddresses");
        }

        /// <summary>
        /// Header text for the additional-addresses template. No addresses are inserted here, since
        /// the accessor has no parameters.
        /// </summary>
        public static string GetString_Notifications_AdditionalAddressesTemplateHeader(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Notifications_AdditionalAddressesTemplateHeader");
        }

        /// <summary>
        /// The OnDemandMailBoxScan accessors supply dialog and progress texts only. No folder
        /// enumeration happens in this class.
        /// </summary>
        public static string GetString_OnDemandMailBoxScan_ChooseObjectsForScanning(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("OnDemandMailBoxScan_ChooseObjectsForScanning");
        }

        public static string GetString_OnDemandMailBoxScan_FoldersChoosingDialogTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("OnDemandMailBoxScan_FoldersChoosingDialogTitle");
        }

        public static string GetString_OnDemandMailBoxScan_FoldersListLoading(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("OnDemandMailBoxScan_FoldersListLoading");
        }

        public static string GetString_OnDemandMailBoxScan_ItemChoosingDialogTitle(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("OnDemandMailBoxScan_ItemChoosingDialogTitle");
        }

        public static string GetString_OnDemandMailBoxScan_RequiredSettingsSaving(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("OnDemandMailBoxScan_RequiredSettingsSaving");
        }

        /// <summary>
        /// Up-to-date, error and outdated texts for bases are three keys. Choosing among them
        /// depends on state this class never sees.
        /// </summary>
        public static string GetString_ProfileDashboard_BasesAreUpToDate(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ProfileDashboard_BasesAreUpToDate");
        }

        public static string GetString_ProfileDashboard_BasesError(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ProfileDashboard_BasesError");
        }

        public static string GetString_ProfileDashboard_BasesOutdated(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ProfileDashboard_BasesOutdated");
        }

        public static string GetString_ProfileDashboard_GettingComponentData(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ProfileDashboard_GettingComponentData");
        }

        /// <summary>
        /// A fixed text with no server name inserted. Callers needing to name the server can use a
        /// parameterized accessor such as GetString_RootPane_ConnectingTo instead.
        /// </summary>
        public static string GetString_ProfileDashboard_ServerIsUnavailable(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ProfileDashboard_ServerIsUnavailable");
        }

        public static string GetString_Profile_AddServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_AddServer");
        }

        public static string GetString_Profile_AddingServersToProfile(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_AddingServersToProfile");
        }

        /// <summary>
        /// dagName fills {0}. The name is printed as given, and no DAG lookup is performed.
        /// </summary>
        public static string GetString_Profile_DagServersList(this IResourceProvider resourceProvider, object dagName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profile_DagServersList"), dagName);
        }

        public static string GetString_Profile_DeleteServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_DeleteServer");
        }

        public static string GetString_Profile_GoToServer(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_GoToServer");
        }

        /// <summary>
        /// serverName fills {0}. A null name leaves the slot empty instead of throwing, which can
        /// produce a confirmation that names no server.
        /// </summary>
        public static string GetString_Profile_RemoveMemberFromProfileConfirmation(this IResourceProvider resourceProvider, object serverName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profile_RemoveMemberFromProfileConfirmation"), serverName);
        }

        /// <summary>
        /// Removing and adding progress texts are separate keys and take no server name, so the
        /// same text is shown whichever server is affected.
        /// </summary>
        public static string GetString_Profile_ServerIsBeengRemovingFromProfile(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_ServerIsBeengRemovingFromProfile");
        }

        public static string GetString_Profile_ServerIsBeingAddingToProfile(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_ServerIsBeingAddingToProfile");
        }

        /// <summary>
        /// profileName fills {0}. The same single-argument shape is shared by
        /// GetString_Profile_ServersList and GetString_Profile_WizardAddingServerToProfile, so one
        /// profile name can be passed to any of them.
        /// </summary>
        public static string GetString_Profile_ServerProfile(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profile_ServerProfile"), profileName);
        }

        public static string GetString_Profile_ServerProfiless(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_ServerProfiless");
        }

        public static string GetString_Profile_ServersList(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profile_ServersList"), profileName);
        }

        public static string GetString_Profile_ServersNodeName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_ServersNodeName");
        }

        public static string GetString_Profile_VersionWarning(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_VersionWarning");
        }

        /// <summary>
        /// The wizard caption takes the profile name as {0}. No wizard state is read here, so the
        /// caption does not change as the wizard's steps advance.
        /// </summary>
        public static string GetString_Profile_WizardAddingServerToProfile(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profile_WizardAddingServerToProfile"), profileName);
        }

        public static string GetString_Profile_WizardCancellingConfirmation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_WizardCancellingConfirmation");
        }

        public static string GetString_Profile_WizardMembersPickerDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_WizardMembersPickerDescription");
        }

        /// <summary>
        /// A text for a wizard step with nothing picked. The test for an empty selection is made by
        /// the caller.
        /// </summary>
        public static string GetString_Profile_WizardNoPickedEntries(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profile_WizardNoPickedEntries");
        }

        public static string GetString_Profiles_CannotWorkWithProfiles(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_CannotWorkWithProfiles");
        }

        /// <summary>
        /// Used for a profile that still has members, as opposed to
        /// GetString_Profiles_ConfirmProfileDeletion. Both take profileName as {0}, so the caller
        /// must know whether the profile is empty to choose between them.
        /// </summary>
        public static string GetString_Profiles_ConfirmNotEmptyProfileDeletion(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profiles_ConfirmNotEmptyProfileDeletion"), profileName);
        }

        public static string GetString_Profiles_ConfirmProfileDeletion(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profiles_ConfirmProfileDeletion"), profileName);
        }

        public static string GetString_Profiles_CreateProfileCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_CreateProfileCaption");
        }

        /// <summary>
        /// The caption also embeds profileName, so a dialog using both this caption and a
        /// confirmation message shows the name twice unless one template omits {0}.
        /// </summary>
        public static string GetString_Profiles_DeleteProfileCaption(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profiles_DeleteProfileCaption"), profileName);
        }

        /// <summary>
        /// Returns a fixed default name. No numbering is added here, so creating several profiles
        /// from it gives identical names unless the caller changes them.
        /// </summary>
        public static string GetString_Profiles_NewProfileDefaultName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_NewProfileDefaultName");
        }

        public static string GetString_Profiles_NodeName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_NodeName");
        }

        public static string GetString_Profiles_ProfileCannotBeCreatedOnEdge(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_ProfileCannotBeCreatedOnEdge");
        }

        public static string GetString_Profiles_ProfileNameDescription(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_ProfileNameDescription");
        }

        public static string GetString_Profiles_ProfileNotFound(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_ProfileNotFound");
        }

        /// <summary>
        /// profileName fills {0}. No uniqueness check happens in this class; the caller detects the
        /// clash and then asks for this message.
        /// </summary>
        public static string GetString_Profiles_ProfileWithSuchNameAlreadyExists(this IResourceProvider resourceProvider, object profileName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Profiles_ProfileWithSuchNameAlreadyExists"), profileName);
        }

        public static string GetString_Profiles_RenameProfileCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Profiles_RenameProfileCaption");
        }

        public static string GetString_Protection_AntivirusExclusionSettings(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Protection_AntivirusExclusionSettings");
        }

        public static string GetString_Protection_DagAntivirusPane(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Protection_DagAntivirusPane");
        }

        public static string GetString_Protection_HubPane(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Protection_HubPane");
        }

        public static string GetString_Protection_MailboxAntivirusPane(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Protection_MailboxAntivirusPane");
        }

        /// <summary>
        /// Returned as stored, so whether the extension includes a leading dot depends on the
        /// resource text, and callers joining it to a file name must match that.
        /// </summary>
        public static string GetString_ReportExtension(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("ReportExtension");
        }

        public static string GetString_Report_DefaultTaskName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_DefaultTaskName");
        }

        public static string GetString_Report_DeleteConfiguration(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_DeleteConfiguration");
        }

        /// <summary>
        /// reportNumber fills {0} under CurrentCulture. An int 4200 prints as 4200 with plain {0},
        /// but a template with {0:N0} would give 4,200 in en-US.
        /// </summary>
        public static string GetString_Report_DeleteError(this IResourceProvider resourceProvider, object reportNumber)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Report_DeleteError"), reportNumber);
        }

        public static string GetString_Report_DeleteScheduledTaskConfirmation(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_DeleteScheduledTaskConfirmation");
        }

        public static string GetString_Report_DeletingReports(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_DeletingReports");
        }

        /// <summary>
        /// The automatic and not-automatic launch texts are two keys. The schedule flag that
        /// selects between them is not read here.
        /// </summary>
        public static string GetString_Report_LaunchedAutomatically(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_LaunchedAutomatically");
        }

        public static string GetString_Report_NotLaunchedAutomatically(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_NotLaunchedAutomatically");
        }

        public static string GetString_Report_SavingReports(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_SavingReports");
        }

        public static string GetString_Report_TaskDeletingCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_TaskDeletingCaption");
        }

        public static string GetString_Report_TaskSavingCaption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_TaskSavingCaption");
        }

        public static string GetString_Report_TaskNameMustBeSet(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Report_TaskNameMustBeSet");
        }

        /// <summary>
        /// serverName fills {0}. This class makes no connection attempt, so the message reflects a
        /// failure detected elsewhere.
        /// </summary>
        public static string GetString_Reports_CannotConnectToTargetServer(this IResourceProvider resourceProvider, object serverName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Reports_CannotConnectToTargetServer"), serverName);
        }

        public static string GetString_Reports_ServerNameMustBeSet(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Reports_ServerNameMustBeSet");
        }

        /// <summary>
        /// serverName fills {0}. The same name is the second argument, not the first, in
        /// GetString_RootPane_ErrorConnectingToDescription.
        /// </summary>
        public static string GetString_RootPane_ConnectingTo(this IResourceProvider resourceProvider, object serverName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("RootPane_ConnectingTo"), serverName);
        }

        /// <summary>
        /// errorMessage fills {0} and serverName fills {1}, so the error comes first. Passing them
        /// in reverse prints the server name where the error text should be, with no exception.
        /// </summary>
        public static string GetString_RootPane_ErrorConnectingToDescription(this IResourceProvider resourceProvider, object errorMessage, object serverName)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("RootPane_ErrorConnectingToDescription"), errorMessage, serverName);
        }

        public static string GetString_SelectConfigurationDialog_Caption(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("SelectConfigurationDialog_Caption");
        }

        public static string GetString_Server_GeneralServerName(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Server_GeneralServerName");
        }

        /// <summary>
        /// The argument here is hours, while GetString_Update_AvBasesOutdated takes days. Passing
        /// the same number to both gives texts on different scales, so callers must convert units
        /// first.
        /// </summary>
        public static string GetString_Update_AsBasesOutdated(this IResourceProvider resourceProvider, object hours)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Update_AsBasesOutdated"), hours);
        }

        /// <summary>
        /// days fills {0}. A double such as 1.5 prints as 1.5 in en-US and 1,5 in de-DE, because
        /// formatting follows CurrentCulture.
        /// </summary>
        public static string GetString_Update_AvBasesOutdated(this IResourceProvider resourceProvider, object days)
        {
            return string.Format(CultureInfo.CurrentCulture, (string)resourceProvider.GetResource("Update_AvBasesOutdated"), days);
        }

        /// <summary>
        /// A fixed message for a bases date that could not be read. No date value is inserted, so
        /// nothing about the date itself reaches the text.
        /// </summary>
        public static string GetString_Update_CorruptedBasesDate(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Update_CorruptedBasesDate");
        }

        public static string GetString_Update_HasNotBeenRun(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Update_HasNotBeenRun");
        }

        /// <summary>
        /// Antispam and antivirus update-now texts are two keys. Starting either update is done
        /// elsewhere; these accessors only return the labels.
        /// </summary>
        public static string GetString_Update_UpdateAntispamBasesNow(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Update_UpdateAntispamBasesNow");
        }

        public static string GetString_Update_UpdateAntivirusBasesNow(this IResourceProvider resourceProvider)
        {
            return (string)resourceProvider.GetResource("Update_UpdateAntivirusBasesNow");
        }
    }
}
