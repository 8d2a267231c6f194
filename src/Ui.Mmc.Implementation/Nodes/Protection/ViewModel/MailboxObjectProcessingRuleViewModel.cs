/*
 * Pairs a display name with an enum-typed action selector bound to one property of the mailbox
 * antivirus action settings. The property is chosen by an expression, and the enum values are
 * localized through the supplied two-way localizer. UpdatePropertySource rebinds the selector to a
 * new settings object.
 */
using System;
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using Configuration.SecurityForExchange.Antivirus;

namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
    public sealed class MailboxObjectProcessingRuleViewModel<TAntivirusActionType>
        : ISubsetPropertyBasedModel<IMailboxAntivirusActionSettings>
            where TAntivirusActionType : struct
    {
        public MailboxObjectProcessingRuleViewModel(string name, 
            Expression<Func<IMailboxAntivirusActionSettings, TAntivirusActionType>> propertyExpression,
            ITwoWayEnumValueLocalizer<TAntivirusActionType> twoWayEnumValueLocalizer)
        {
            // An empty name is rejected at construction.
            Guard.CheckNotEmpty(name, nameof(name));

            Name = name;
            SelectedAction = new EnumViewModel<IMailboxAntivirusActionSettings, TAntivirusActionType>(propertyExpression, twoWayEnumValueLocalizer);
        }

        public string Name { get; }
        public EnumViewModel<IMailboxAntivirusActionSettings, TAntivirusActionType> SelectedAction { get; }

        /// <summary>
        /// Implements ISubsetPropertyBasedModel so an owner can rebind this rule along with other
        /// subset-based models when the settings object changes.
        /// </summary>
        public void UpdatePropertySource(IMailboxAntivirusActionSettings actionSettings)
        {
            SelectedAction.UpdatePropertySource(actionSettings);
        }
    }
}
