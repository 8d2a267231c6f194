/*
 * Exposes one antispam rule's action settings to a view while keeping two header flags consistent
 * with the chosen action. Every property goes to the action through a delegate on each access.
 * When the action becomes DeleteMessage or Reject, the subject-prefix and confidence-header flags
 * are saved and forced off. Switching back to another action rolls them back to the saved values.
 */
using System;
using Configuration.SecurityForExchange.Antispam.Engine.AntispamAction;
using Configuration.SecurityForExchange.Antispam.BusinessRules;
using Enterprise.Common;
using Enterprise.Common.Aop;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Protection.Model
{
    public sealed class AntispamRuleAdapter : ViewModelBase
    {
        private readonly Func<IAntispamAction> _getAntispamAction;

        public AntispamRuleAdapter([NotEmpty] string ruleLocalizedName, Func<IAntispamAction> getAntispamAction)
        {
            // Nothing is cached, so each property access calls the delegate and works on whatever
            // action it returns at that moment.
            _getAntispamAction = getAntispamAction.ToNotNullResultGuarded();

            RuleLocalizedName = ruleLocalizedName;

            // Each field wraps a getter and a setter that go through the delegate. This lets the
            // Action setter save, force and roll back the flag values.
            AddSubjectPrefix = new RollbackingViewModelField<bool>(() => _getAntispamAction().AddSubjectPrefix, value => _getAntispamAction().AddSubjectPrefix = value, this, nameof(AddSubjectPrefix));

            AddSpamConfidenceLevelHeader = new RollbackingViewModelField<bool>(() => _getAntispamAction().AddSpamConfidenceLevelHeader, value => _getAntispamAction().AddSpamConfidenceLevelHeader = value, this, nameof(AddSpamConfidenceLevelHeader));
        }

        public string RuleLocalizedName
        {
            get; 
            private set;
        }

        public AntispamFilterAction Action
        {
            get
            {
                return _getAntispamAction().Action;
            }

            set
            {
                // Setting the current action again returns early, so no flags are saved, forced or
                // rolled back.
                if (_getAntispamAction().Action == value)
                {
                    return;
                }

                // Read before the action is assigned, so this reflects the old action. It is true
                // when the old action was DeleteMessage or Reject, meaning the flags are already
                // forced.
                var wasForced = !AddSubjectPrefixEnabled;

                _getAntispamAction().Action = value;

                if ((value == AntispamFilterAction.DeleteMessage) || (value == AntispamFilterAction.Reject))
                {
                    // Saving only when the flags were not forced keeps the user's values. Example:
                    // prefix true, switch to Reject saves true and forces false. Then switching to
                    // DeleteMessage skips the save, so the forced false never replaces the saved
                    // true.
                    if (!wasForced)
                    {
                        AddSubjectPrefix.SaveValue();
                        AddSpamConfidenceLevelHeader.SaveValue();
                    }

                    AddSubjectPrefix.Value = false;
                    AddSpamConfidenceLevelHeader.Value = false;
                }
                else
                {
                    // Continuing the example, switching from DeleteMessage to another action rolls
                    // the prefix back to the saved true.
                    AddSubjectPrefix.RollbackValue();
                    AddSpamConfidenceLevelHeader.RollbackValue();
                }

                // Called only after the action and both flags hold their final values.
                OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Enabled exactly when the action is neither DeleteMessage nor Reject. The Action setter
        /// relies on this same rule for its forced check.
        /// </summary>
        public bool AddSpamConfidenceLevelHeaderEnabled
        {
            get
            {
                return (Action != AntispamFilterAction.DeleteMessage) &&
                       (Action != AntispamFilterAction.Reject);
            }
        }

        public bool AddSubjectPrefixEnabled
        {
            get
            {
                return (Action != AntispamFilterAction.DeleteMessage) &&
                       (Action != AntispamFilterAction.Reject);
            }
        }

        public RollbackingViewModelField<bool> AddSubjectPrefix
        {
            get;
        }

        public RollbackingViewModelField<bool> AddSpamConfidenceLevelHeader
        {
            get;
        }

        public string SubjectPrefix
        {
            get
            {
                return _getAntispamAction().SubjectPrefix;
            }

            set
            {
                _getAntispamAction().SubjectPrefix = value;
            }
        }

        public bool BackupMessage
        {
            get
            {
                return _getAntispamAction().BackupMessage;
            }

            set
            {
                _getAntispamAction().BackupMessage = value;
            }
        }
    }
}
