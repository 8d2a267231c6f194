/*
 * Combines the base license list with the subscription licensing view model. Whenever the
 * subscription reports a status update, it announces all properties again so IsBaseLicenseExist is
 * read afresh.
 */
using Enterprise.Ui.Mmc.Presentation.Controls.Licensing.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Licensing.ViewModel
{
    public sealed class AllLicensesWithSubscriptionViewModel : AllLicensesViewModel
    {
        public AllLicensesWithSubscriptionViewModel(ILicensingViewModel baseLicenses, SubscriptionLicensingViewModel subscriptionLicensingViewModel)
            : base(baseLicenses)
        {
            SubscriptionLicenseViewModel = subscriptionLicensingViewModel;
            SubscriptionLicenseViewModel.StatusUpdated += OnPropertiesChanged;
        }

        public SubscriptionLicensingViewModel SubscriptionLicenseViewModel { get; }


        /// <summary>
        /// True when either the subscription activation key or the base active license is
        /// installed.
        /// </summary>
        public bool IsBaseLicenseExist => SubscriptionLicenseViewModel.ActivationKeyViewModel.IsInstalled || BaseLicenses.ActiveLicense.IsInstalled;

        public override bool IsReadonly
        {
            set
            {
                // Read-only mode is passed to the subscription view model as well as to the base
                // list.
                SubscriptionLicenseViewModel.IsReadonly = value;
                base.IsReadonly = value;
            }
        }
    }
}
