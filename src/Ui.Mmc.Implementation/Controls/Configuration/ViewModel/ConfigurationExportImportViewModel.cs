/*
 * Backs the export and import configuration commands. A parameter object bundles the exporters and
 * importers for profile and standalone modes, the file path requesters, the tracked async
 * performer, the strings and the profile-centralization view model. The export command reads the
 * selected subsets, does nothing if none are selected, asks for a save path and then runs
 * ExportConfigurationToFile as a tracked operation. The import command asks for an open path and
 * runs ImportConfigurationFromFile the same way. Both methods choose the exporter or importer from
 * the current profile environment state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.Controls;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Configuration.ViewModel
{
	/// <summary>
	/// Bundles every dependency so that the view model constructor takes a single argument; all
	/// values are set once and are read-only.
	/// </summary>
	public class ConfigurationExportImportViewModelParameters
	{
		#region Constructor

		public ConfigurationExportImportViewModelParameters(
			IExportSubsetsProvider exportSubsetsProvider,
			Common.Configuration.ExportImport.IConfigurationExporter standaloneServerConfigurationExporter,
			Common.Configuration.ExportImport.IConfigurationExporter profileConfigurationExporter,
			Common.Configuration.ExportImport.IConfigurationImporter standaloneServerConfigurationImporter,
			Common.Configuration.ExportImport.IConfigurationImporter profileConfigurationImporter,
			Enterprise.Ui.Mmc.InputServices.IFilePathRequester saveFilePathRequester,
			Enterprise.Ui.Mmc.InputServices.IFilePathRequester openFilePathRequester,
			ITrackableAsyncOperationPerformer trackableAsyncOperationPerformer,
			IResourceProvider resourceProvider,
			string configurationFileFilter,
			string defaultConfigurationFileName,
			Implementation.Configuration.ProfileCentralizationViewModel profileCentralization,
			IErrorViewModelPresenter errorViewModelPresenter)
		{
			ExportSubsetsProvider = exportSubsetsProvider;
			StandaloneServerConfigurationExporter = standaloneServerConfigurationExporter;
			ProfileConfigurationExporter = profileConfigurationExporter;
			StandaloneServerConfigurationImporter = standaloneServerConfigurationImporter;
			ProfileConfigurationImporter = profileConfigurationImporter;
			SaveFilePathRequester = saveFilePathRequester;
			OpenFilePathRequester = openFilePathRequester;
			TrackableAsyncOperationPerformer = trackableAsyncOperationPerformer;
			ResourceProvider = resourceProvider;
			ConfigurationFileFilter = configurationFileFilter;
			DefaultConfigurationFileName = defaultConfigurationFileName;
			ProfileCentralization = profileCentralization;
			ErrorViewModelPresenter = errorViewModelPresenter;
		}

		#endregion

		#region Parameters

		public IExportSubsetsProvider ExportSubsetsProvider { get; }

		public Common.Configuration.ExportImport.IConfigurationExporter StandaloneServerConfigurationExporter { get; }

		public Common.Configuration.ExportImport.IConfigurationExporter ProfileConfigurationExporter { get; }

		public Common.Configuration.ExportImport.IConfigurationImporter StandaloneServerConfigurationImporter { get; }

		public Common.Configuration.ExportImport.IConfigurationImporter ProfileConfigurationImporter { get; }

		public Enterprise.Ui.Mmc.InputServices.IFilePathRequester SaveFilePathRequester { get; }

		public Enterprise.Ui.Mmc.InputServices.IFilePathRequester OpenFilePathRequester { get; }

		public ITrackableAsyncOperationPerformer TrackableAsyncOperationPerformer { get; }

		public IResourceProvider ResourceProvider { get; }

		/// <summary>
		/// Format of the query used to search configurations files.
		/// </summary>
		public string ConfigurationFileFilter { get; }

		/// <summary>
		/// The name of configurations file suggested by default when the people 
		/// exports Exchange configuration.
		/// </summary>
		public string DefaultConfigurationFileName { get; }

		public Implementation.Configuration.ProfileCentralizationViewModel ProfileCentralization { get; }

		public IErrorViewModelPresenter ErrorViewModelPresenter { get; }

		#endregion
	}

	public sealed class ConfigurationExportImportViewModel : ViewModelBase
	{
		#region Constructor

		public ConfigurationExportImportViewModel(ConfigurationExportImportViewModelParameters parameters)
		{
			_parameters = parameters;
			// Each command wraps a private method that starts a file dialog; both commands are
			// assigned only here.
			ExportConfigurationCommand = new CommandSkeleton(ExportConfiguration);
			ImportConfigurationCommand = new CommandSkeleton(ImportConfiguration);
		}

		#endregion

		#region Public Properties

		public Implementation.Configuration.ProfileCentralizationViewModel ProfileCentralization => _parameters.ProfileCentralization;

		#endregion

		#region Public

		public ICommand ExportConfigurationCommand { get; private set; }

		public ICommand ImportConfigurationCommand { get; private set; }

		#endregion

		#region Internal

		/// <summary>
		/// Runs synchronously; the export command calls it from inside its tracked operation.
		/// ProfileServer uses the profile exporter, AlreadyUsedAsService and
		/// StandaloneOrProfileTarget use the standalone exporter, and any other state throws before
		/// the file is touched.
		/// </summary>
		public void ExportConfigurationToFile(string fileName, System.Collections.Generic.IEnumerable<Type> exportingSubsets)
		{
			string configurationXml;
			switch (ProfileCentralization.ProfileEnvironment.State)
			{
				case ProfileCentralizationState.ProfileServer:
				{
					configurationXml = _parameters.ProfileConfigurationExporter.ExportConfiguration(exportingSubsets);
					break;
				}
				case ProfileCentralizationState.AlreadyUsedAsService:
				case ProfileCentralizationState.StandaloneOrProfileTarget:
				{
					configurationXml = _parameters.StandaloneServerConfigurationExporter.ExportConfiguration(exportingSubsets);
					break;
				}
				default:
				{
					throw new InvalidEnumValueException(ProfileCentralization.ProfileEnvironment.State);
				}
			}

			// Creates the file or overwrites an existing one with the exported XML.
			File.WriteAllText(fileName, configurationXml);	
		}

		public void ImportConfigurationFromFile(string fileName)
		{
			// The file is read before the state is checked, so a read failure surfaces even in
			// states that would refuse the import.
			string configurationXml = File.ReadAllText(fileName);
			switch (ProfileCentralization.ProfileEnvironment.State)
			{
				case ProfileCentralizationState.ProfileServer:
				{
					_parameters.ProfileConfigurationImporter.ImportConfiguration(configurationXml);
					break;
				}
				// Unlike export, import is refused in this state with an
				// InvalidOperationException.
				case ProfileCentralizationState.AlreadyUsedAsService:
				{
					throw new InvalidOperationException();
				}
				case ProfileCentralizationState.StandaloneOrProfileTarget:
				{
					_parameters.StandaloneServerConfigurationImporter.ImportConfiguration(configurationXml);
					break;
				}
				default:
				{
					throw new InvalidEnumValueException(ProfileCentralization.ProfileEnvironment.State);
				}
			}
		}

		#endregion

		#region Private

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Lambda used as method group conversion to System.Action")]
		private void ExportConfiguration()
		{
			var exportSubsets = _parameters.ExportSubsetsProvider.GetExportedSubsets();
			// With no subsets selected, no save dialog is shown and nothing is exported.
			if (!exportSubsets.Any())
			{
				return;
			}

			// The chosen path and the subsets read above are captured by the callback and passed
			// to the background export.
			_parameters.SaveFilePathRequester.RequestFilePath(_parameters.DefaultConfigurationFileName, _parameters.ConfigurationFileFilter, fileName =>
			{
				_parameters.TrackableAsyncOperationPerformer.Execute(new AsyncOperation(
					_parameters.ResourceProvider.GetString_ImportExportConfiguration_ExportConfigurationIsInProgress(),
					delegate
					{
						ExportConfigurationToFile(fileName, exportSubsets);
						return Actions.DoNothing;
					}));
			});
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Lambda used as method group conversion to System.Action")]
		private void ImportConfiguration()
		{
			// Import starts from the open dialog; the file is read only inside the tracked
			// operation that runs after a path is chosen.
			_parameters.OpenFilePathRequester.RequestFilePath(fileName =>
			{
				_parameters.TrackableAsyncOperationPerformer.Execute(new AsyncOperation(
					_parameters.ResourceProvider.GetString_ImportExportConfiguration_ImportConfigurationIsInProgress(),
					delegate
					{
						// The work delegate returns an Action. The success path returns
						// Actions.DoNothing. If SafeHandleFileBlockedError calls the handler, the
						// handler instead returns an action that reports the import error.
						return ExceptionHandling.SafeHandleFileBlockedError<Action>(
							delegate
							{
								ImportConfigurationFromFile(fileName);

								return Actions.DoNothing;
							},
							exception =>
								delegate
								{
									// The error shows only the localized header and suggested
									// action, without exception details.
									_parameters.ErrorViewModelPresenter.ReportError(new ErrorViewModel
									{
										Message = _parameters.ResourceProvider.GetString_Configuration_ImportErrorHeader(),
										SuggestedUserActions = _parameters.ResourceProvider.GetString_Configuration_ImportErrorMessage(),
										ShowExceptionDetails = false
									});
								});
					}));
			});
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Holds the view model's only state; every dependency is read through it.
		/// </summary>
		private readonly ConfigurationExportImportViewModelParameters _parameters;

		#endregion
	}
}
