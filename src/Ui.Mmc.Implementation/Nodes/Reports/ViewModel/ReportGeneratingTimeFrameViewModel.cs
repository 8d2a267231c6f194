/*
 * Holds the start and end dates of a report period. Both dates start as today's local date from
 * the injected time provider, and ResetValues sets them back to it.
 */
using System;
using System.Linq.Expressions;

using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public sealed class ReportGeneratingTimeFrameViewModel : ViewModelBase
	{
		private DateTime _fromDate;
		private DateTime _toDate;
		private readonly ICurrentTimeProvider _currentTimeProvider;

		public ReportGeneratingTimeFrameViewModel(ICurrentTimeProvider currentTimeProvider)
		{
			AdvancedGuard.CheckValuesNotNull(new { currentTimeProvider });

			_currentTimeProvider = currentTimeProvider;
			ResetValues();
		}

		public DateTime FromDate
		{
			get { return _fromDate; }
			set
			{
				if (_fromDate != value)
				{
					_fromDate = value;
					InvokePropertyChanged(() => FromDate);
					// IsValid depends on both dates, so a change to either one also raises a
					// notification for IsValid.
					InvokePropertyChanged(() => IsValid);
				}
			}
		}

		public DateTime ToDate
		{
			get { return _toDate; }
			set
			{
				if (_toDate != value)
				{
					_toDate = value;
					InvokePropertyChanged(() => ToDate);
					InvokePropertyChanged(() => IsValid);
				}
			}
		}

		public bool IsValid
		{
			// FromFileTime(0) is the start of the Windows file-time epoch, so a default DateTime
			// fails this check; equal From and To dates, as set by ResetValues, pass.
			get { return FromDate > DateTimeOffset.FromFileTime(0).Date &&
				FromDate <= ToDate; }
		}

		public void ResetValues()
		{
			FromDate = _currentTimeProvider.GetCurrentLocalTime().Date;
			ToDate = _currentTimeProvider.GetCurrentLocalTime().Date;
		}
	}
}
