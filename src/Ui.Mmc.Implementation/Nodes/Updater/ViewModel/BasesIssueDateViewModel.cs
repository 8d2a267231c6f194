/*
 * Turns the bases issue date into display values: a formatted local date, an up-to-date flag, and
 * a tooltip for heavily outdated bases with its visibility flag. Each status property asks the
 * injected calculator again, using the stored UTC date. Subclasses supply the tooltip text and the
 * number that goes into it. Setting the date raises change notifications for all four derived
 * properties.
 */
using System;
using System.Linq.Expressions;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Updater;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public abstract class BasesIssueDateViewModel : ViewModelBase
    {
        protected readonly IResourceProvider ResourceProvider;

        private DateTime? _baseIssueDateUtc;
        private readonly IBasesAgeStatusCalculator _basesAgeStatusCalculator;

        protected BasesIssueDateViewModel(IResourceProvider resourceProvider, IBasesAgeStatusCalculator basesAgeStatusCalculator)
        {
            ResourceProvider = resourceProvider;
            _basesAgeStatusCalculator = basesAgeStatusCalculator;
        }

        public string BaseIssueDateLocalFormatted
        {
            get
            {
                // A missing date is shown as the corrupted-date resource text, not as a blank.
                if (!BaseIssueDateUtc.HasValue)
                {
                    return ResourceProvider.GetString_Update_CorruptedBasesDate();
                }

                // The date is converted from UTC to local time and formatted with the current
                // culture's short date and time pattern ("g").
                return BaseIssueDateUtc.Value.ToLocalTime().ToString("g");
            }
        }

        public bool AreBasesArePresentAndUpToDate
        {
            get { return _basesAgeStatusCalculator.GetBasesAgeStatus(_baseIssueDateUtc) == BasesAgeStatus.BasesUpToDate; }
        }

        public string HeavilyOutdatedBasesTooltip
        {
            get
            {
                if (_basesAgeStatusCalculator.GetBasesAgeStatus(_baseIssueDateUtc) != BasesAgeStatus.BasesHeavilyOutdated)
                {
                    // Returns an empty string whenever IsHeavilyOutdatedBasesTooltipVisible is
                    // false, so the two properties stay in step.
                    return string.Empty;
                }

                // The calculator gives the age as a TimeSpan, the subclass turns it into an int,
                // and the subclass then builds the message from that int.
                return GetHeavilyOutdatedBasesMessage(GetOutdatedBasesSubstraction(_basesAgeStatusCalculator.GetDatabaseAge(BaseIssueDateUtc)));
            }
        }

        public bool IsHeavilyOutdatedBasesTooltipVisible
        {
            get { return _basesAgeStatusCalculator.GetBasesAgeStatus(_baseIssueDateUtc) == BasesAgeStatus.BasesHeavilyOutdated; }
        }

        internal DateTime? BaseIssueDateUtc
        {
            get { return _baseIssueDateUtc; }

            set
            {
                // The derived properties store nothing of their own. These notifications are the
                // only way bound views learn that they changed.
                _baseIssueDateUtc = value;

                InvokePropertyChanged(() => BaseIssueDateLocalFormatted);
                InvokePropertyChanged(() => HeavilyOutdatedBasesTooltip);
                InvokePropertyChanged(() => IsHeavilyOutdatedBasesTooltipVisible);
                InvokePropertyChanged(() => AreBasesArePresentAndUpToDate);
            }
        }

        protected abstract string GetHeavilyOutdatedBasesMessage(int duration);

        protected abstract int GetOutdatedBasesSubstraction(TimeSpan obsolescence);
    }
}
