namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using global::Configuration.SecurityForExchange.Antivirus;

	using Enterprise.Common.Localizing;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Представляет вью-модель, содержащую настройки антивируса,
	/// общие для всех антивирусных модулей
	/// </summary>
	/// <typeparam name="TAntivirusActionSettings">
	/// Тип настроек действий с письмом, которые лежат в основе данной модели
	/// вью
	/// </typeparam>
	public abstract class CommonAntivirusProtectionViewModel<TAntivirusActionSettings> : ViewModelBase
		where TAntivirusActionSettings : class, IAntivirusActionSettings
	{
		#region Constructors

		/// <summary>
		/// ActionSettings is not set here, so CopySavingRequired cannot be read until a caller
		/// assigns it.
		/// </summary>
		protected CommonAntivirusProtectionViewModel(IResourceProvider resourceProvider)
		{
			ResourceProvider = resourceProvider;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Сохранять ли копию письма в папку резервного хранилища
		/// </summary>
		public bool CopySavingRequired
		{
			get
			{
				return ActionSettings.SaveOriginalCopyToBackup;
			}

			set
			{
				ActionSettings.SaveOriginalCopyToBackup = value;
				InvokePropertyChanged(() => CopySavingRequired);
			}
		}

		/// <summary>
		/// Настройки действий с письмом
		/// </summary>
		public TAntivirusActionSettings ActionSettings
		{
			get
			{
				return _actionSettings;
			}

			// Only CopySavingRequired is re-announced because it is the one property in this class
			// read from ActionSettings. Derived classes that expose more of it must notify for
			// those themselves.
			set
			{
				_actionSettings = value;
				InvokePropertyChanged(() => CopySavingRequired);
			}
		}

		#endregion

		/// <summary>
		/// Общие настройки антивирусной защиты
		/// </summary>
		protected IAntivirusGeneralSettings GeneralSettings
		{
			get
			{
				return _generalSettings;
			}

			// Raises a change for every property, since any of them may depend on the general
			// settings.
			set
			{
				_generalSettings = value;
				OnPropertiesChanged();
			}
		}

		protected IResourceProvider ResourceProvider { get; private set; }

		IAntivirusGeneralSettings _generalSettings;
		TAntivirusActionSettings _actionSettings;
	}
}
