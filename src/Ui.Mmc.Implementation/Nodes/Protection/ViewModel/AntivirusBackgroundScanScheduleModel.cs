/*
 * Adapts the background-scan schedule settings to the IScheduleModel used by schedule controls,
 * reading and writing the wrapped settings object instead of keeping copies. A static one-to-one
 * mapper converts the schedule type in both directions. Only four schedule types are offered, and
 * the weekly and periodical schedules throw NotSupportedException.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;

	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common;
	using Enterprise.Common.Helpers;
	using Enterprise.Configuration.Subsets.Scheduling;
	using Enterprise.Ui.Mmc.Presentation.Controls.Schedule.Model;

	/// <summary>
	/// Определяет <see cref="IScheduleModel"/> для <see cref="IVsapiBackgroundScanningScheduleSettings"/>
	/// </summary>
	public class AntivirusBackgroundScanScheduleModel : IScheduleModel
	{
		#region Constructors

		public AntivirusBackgroundScanScheduleModel(IVsapiBackgroundScanningScheduleSettings model)
		{
			// ReSharper disable CompareNonConstrainedGenericWithNull
			AdvancedGuard.CheckValuesNotNull(new { model });
			// ReSharper restore CompareNonConstrainedGenericWithNull

			_model = model;
		}

		#endregion

		#region Properties

		public ScheduleTypes ScheduleType
		{
			get
			{
				// Converts the stored type for the control. For example, SelectedDays is read as
				// DaysOfWeek.
				return BackgroundScanningScheduleTypeToScheduleTypesMap.Map(_model.Type);
			}

			set
			{
				// Writes directly into the wrapped settings. Choosing DaysOfWeek in the control
				// stores SelectedDays.
				_model.Type = BackgroundScanningScheduleTypeToScheduleTypesMap.MapBackward(value);
			}
		}

		public ScheduleTypes AllowedScheduleTypes
		{
			get
			{
				// These are exactly the four values defined in the mapper, so a control limited to
				// these flags only picks types that MapBackward can convert.
				return ScheduleTypes.EveryDay | ScheduleTypes.DaysOfWeek | ScheduleTypes.Monthly | ScheduleTypes.Manually;
			}
		}

		public IEveryDaySchedule EveryDaySchedule
		{
			get
			{
				return _model.EveryDaySchedule;
			}
		}

		public IWeeklySchedule WeeklySchedule
		{
			get
			{
				// Weekly is not among the allowed types, so the control is not expected to ask for
				// this schedule.
				throw new NotSupportedException();
			}
		}

		public IMonthlySchedule MonthlySchedule
		{
			get
			{
				return _model.MonthlySchedule;
			}
		}

		public IDaysOfWeekSchedule DaysOfWeekSchedule
		{
			get
			{
				// DaysOfWeek is backed by SelectedDaysSchedule, matching the SelectedDays to
				// DaysOfWeek mapping.
				return _model.SelectedDaysSchedule;
			}
		}

		public IPeriodicalScheduleSubset PeriodicalSchedule
		{
			get
			{
				throw new NotSupportedException();
			}
		}

		#endregion

		private readonly IVsapiBackgroundScanningScheduleSettings _model;

		public event Action ScheduleTypeChanged = Actions.DoNothing;

		private static readonly OneToOneMapper<BackgroundScanningScheduleType, ScheduleTypes> BackgroundScanningScheduleTypeToScheduleTypesMap = new OneToOneMapper<BackgroundScanningScheduleType, ScheduleTypes>()
			.DefineMapping(BackgroundScanningScheduleType.EveryDay, ScheduleTypes.EveryDay)
			.DefineMapping(BackgroundScanningScheduleType.SelectedDays, ScheduleTypes.DaysOfWeek)
			.DefineMapping(BackgroundScanningScheduleType.Monthly, ScheduleTypes.Monthly)
			.DefineMapping(BackgroundScanningScheduleType.Manually, ScheduleTypes.Manually);
	}
}
