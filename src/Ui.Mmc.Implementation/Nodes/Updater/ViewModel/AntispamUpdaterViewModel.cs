/*
 * Connects anti-spam updater settings and update status to the shared update view model base. The
 * settings are stored here and handed to the base through the UpdaterTaskSettings override. The
 * status can only be written, and each value is passed on to the base's LastUpdateStatus.
 */
using Configuration.SecurityForExchange.Updates;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.Subsets.Updates;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public class AntispamUpdaterViewModel : BasesUpdateViewModel
    {
        private IAntispamUpdaterTaskSubset _settings;

        public AntispamUpdaterViewModel(BasesUpdateViewModelArguments basesUpdateViewModelArguments, BasesIssueDateViewModel basesIssueDateViewModel)
            : base(basesUpdateViewModelArguments, basesIssueDateViewModel, true)
        {
        }

        public IAntispamUpdaterTaskSubset Settings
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

        public IAntispamUpdateStatusSubset Status
        {
            // Status can only be written, so bindings must only push values into it.
            get { throw new System.NotSupportedException(); }

            set
            {
                // A null status is rejected here, before it reaches LastUpdateStatus.
                Guard.CheckNotNull(value, "value");
                LastUpdateStatus = value;
            }
        }

        protected override IUpdaterTaskSettings UpdaterTaskSettings
        {
            // The base reads the task settings through this override, so it sees whatever Settings
            // holds, which may be null.
            get { return Settings; }
        }
    }
}
