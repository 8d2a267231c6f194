/*
 * Connects antivirus updater settings and update status to the shared update view model base. The
 * setup matches the anti-spam view model, except that this version does not check the status for
 * null.
 */
using Configuration.SecurityForExchange.Antivirus;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Updates;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public class AntivirusUpdaterViewModel : BasesUpdateViewModel
    {
        private IAntivirusUpdaterTaskSubset2 _settings;

        public AntivirusUpdaterViewModel(BasesUpdateViewModelArguments basesUpdateViewModelArguments, BasesIssueDateViewModel basesIssueDateViewModel)
            : base(basesUpdateViewModelArguments, basesIssueDateViewModel, true)
        {
        }

        public IAntivirusUpdaterTaskSubset2 Settings
        {
            [NullIsOk]
            get { return _settings; }
        
            set
            {
                _settings = value;
                // Notifies on every assignment, including null.
                OnModelChanged();
            }
        }

        public IAntivirusUpdateStatusSubset Status
        {
            // Reading the status throws, so bindings can only push values into it.
            get { throw new System.NotSupportedException(); }

            // There is no null check, so a null status goes straight to LastUpdateStatus.
            set { LastUpdateStatus = value; }
        }

        protected override IUpdaterTaskSettings UpdaterTaskSettings
        {
            // Exposes the stored settings to the base class.
            get { return Settings; }
        }
    }
}
