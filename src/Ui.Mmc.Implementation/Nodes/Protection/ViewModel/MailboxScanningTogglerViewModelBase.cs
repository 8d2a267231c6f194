/*
 * Drives one start/stop command for a remote background mailbox scan task. The command's action,
 * caption and status text change as the task reports its state. The constructor subscribes to
 * TaskStateUpdated and starts in start mode. Each update either resets to start mode (None) or
 * switches to abort mode (Processing, Suspending, Suspended). When the command runs, it first asks
 * the derived class through IsScanningAllowed and then invokes whichever action is current.
 * Derived classes also supply the message shown when the task is stopped.
 */
namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Windows.Input;

	using Enterprise.Common;
	using Enterprise.Common.Localizing;
	using Enterprise.Scheduling;
	using Enterprise.Ui.Mmc.Presentation;
	using Enterprise.Ui.Mmc.Presentation.Commands;
	using Enterprise.Ui.Mmc.Presentation.TaskManaging;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Представляет тоггер для запуска фонового сканирования почтовых ящиков
	/// сервера
	/// </summary>
	public abstract class MailboxScanningTogglerViewModelBase : ViewModelBase
	{
		#region Constructors

		protected MailboxScanningTogglerViewModelBase(
			IAsyncRemoteTaskOperator scanningTask,
			IResourceProvider resourceProvider)
		{
			_scanningTask = scanningTask;
			ResourceProvider = resourceProvider;

			_scanningTask.TaskStateUpdated += NotifyUpdatingStateChange;
			// The initial caption matches the initial StartScanning action, which holds until the
			// first state update arrives.
			_toggleScanningCommandName = ResourceProvider.GetString_AvSettings_BgStartNow();

			_scanningToggler = StartScanning;

			ToggleScanningCommand = new CommandSkeleton(() =>
			{
				// When scanning is not allowed, the command does nothing and gives no feedback.
				if(!IsScanningAllowed())
				{
					return;
				}

				// The delegate is read at execution time, so the latest state update decides
				// whether the command starts or aborts.
				_scanningToggler();
			});
		}

		#endregion

		#region Properties

		/// <summary>
		/// Название команды управления фоновым сканированием
		/// </summary>
		public string ToggleScanningCommandName
		{
			get
			{
				return _toggleScanningCommandName;
			}

			set
			{
				if(value == _toggleScanningCommandName)
				{
					return;
				}

				_toggleScanningCommandName = value;
				InvokePropertyChanged(() => ToggleScanningCommandName);
			}
		}

		/// <summary>
		/// Текстовое сообщение с текущим статусом задачи фонового сканирования
		/// </summary>
		public string Status
		{
			get
			{
				return _status;
			}

			set
			{
				if(value == _status)
				{
					return;
				}

				_status = value;
				InvokePropertyChanged(() => Status);
			}
		}

		/// <summary>
		/// Возволяет определить видимость текстового сообщения <see cref="Status"/>
		/// </summary>
		public bool StatusVisible
		{
			get
			{
				return _statusVisible;
			}

			set
			{
				if (value == _statusVisible)
				{
					return;
				}

				_statusVisible = value;
				InvokePropertyChanged(() => StatusVisible);
			}
		}

		/// <summary>
		/// Определяет доступность элемента управления.
		/// </summary>
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}

			set
			{
				// Unlike the other setters, this one has no equality check, so every assignment
				// raises a notification.
				_isEnabled = value;
				InvokePropertyChanged(() => IsEnabled);
			}
		}

		public ICommand ToggleScanningCommand
		{
			get;
			private set;
		}
		
		public bool IsTaskRunning
		{
			get
			{
				return _isTaskRunning;
			}

			set
			{
				if (_isTaskRunning == value)
				{
					return;
				}

				_isTaskRunning = value;
				InvokePropertyChanged(() => IsTaskRunning);
			}
		}

		#endregion

		#region Public methods

		protected abstract bool IsScanningAllowed();

		#endregion

		#region Not public methods

		protected IResourceProvider ResourceProvider { get; private set; }

		protected abstract string GetStoppedExecutionStateMessage();

		private void NotifyUpdatingStateChange(object sender, TaskStateUpdatedEventArgs arg)
		{
			// Execution states not listed here leave the action, caption and status unchanged.
			switch(arg.TaskState.ExecutionState)
			{
				case ExecutionState.None:

					_scanningToggler = StartScanning;
					Status = GetStoppedExecutionStateMessage();
					// The status is shown only when the derived class's stopped message is not
					// blank.
					StatusVisible = Status.IsNotBlank();
					ToggleScanningCommandName = ResourceProvider.GetString_AvSettings_BgStartNow();
					IsTaskRunning = false;
					break;

				case ExecutionState.Processing:
				case ExecutionState.Suspending:
				case ExecutionState.Suspended:

					// Suspending and Suspended count as running, so the command aborts the task
					// rather than starting another one.
					_scanningToggler = AbortScanning;
					ToggleScanningCommandName = ResourceProvider.GetString_AvSettings_BgStopNow();
					Status = ResourceProvider.GetString_AvSettings_BgScanIsInProcess();
					StatusVisible = true;
					IsTaskRunning = true;

					break;
			}
		}

		private void StartScanning()
		{
			// Run and Abort are commands exposed by the task operator and are executed with no
			// argument.
			_scanningTask.Run.Execute();
		}

		private void AbortScanning()
		{
			_scanningTask.Abort.Execute();
		}

		private string _toggleScanningCommandName;
		private string _status;
		private bool _statusVisible;
		private Action _scanningToggler;
		private bool _isEnabled;
		private bool _isTaskRunning;
		private readonly IAsyncRemoteTaskOperator _scanningTask;

		#endregion
	}
}
