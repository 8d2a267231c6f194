/*
 * Tests a server connection before it is added by running a tracked asynchronous operation that
 * gets a provider for the server and refreshes its stored deployment information. On failure the
 * user is asked to confirm adding the connection anyway. The error text comes from the error
 * filter when the filter can handle the exception. The result flag is shared between
 * TestConnection and the closures it creates.
 */
using System;
using System.Windows;

using Common.Services;

using Enterprise.Common;
using Enterprise.Common.Localizing;
using Enterprise.Common.Patterns;
using Enterprise.Common.Services;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.ConnectionManagement
{
	public sealed class ConnectionTester
	{
		private readonly IProviderFactory _providerFactory;
		private readonly IConfirmationRequester _confirmationRequester;
		private readonly ITrackableAsyncOperationPerformer _asyncOperationPerformer;
		private readonly IHandler<Exception, ErrorViewModel> _errorFilter;
		private readonly ServerDeploymentInformationRetriever _serverDeploymentInformationRetriever;
		private readonly IResourceProvider _resourceProvider;

		public ConnectionTester(
			IProviderFactory providerFactory,
			IConfirmationRequester confirmationRequester,
			ITrackableAsyncOperationPerformer asyncOperationPerformer,
			IHandler<Exception, ErrorViewModel> errorFilter,
			ServerDeploymentInformationRetriever serverDeploymentInformationRetriever, 
			IResourceProvider resourceProvider)
		{
			_providerFactory = providerFactory;
			_confirmationRequester = confirmationRequester;
			_asyncOperationPerformer = asyncOperationPerformer;
			_errorFilter = errorFilter;
			_serverDeploymentInformationRetriever = serverDeploymentInformationRetriever;
			_resourceProvider = resourceProvider;
		}

		public bool TestConnection(string serverName)
		{
			// Defaults to true. Only a caught exception clears it, and confirming the prompt sets
			// it back, so declining leaves it false.
			bool shouldAddConnection = true;

			_asyncOperationPerformer.Execute(
				new AsyncOperation(
					_resourceProvider.GetString_RootPane_ConnectingTo(serverName),
					tracker =>
						{
							try
							{
								ConnectToServer(serverName);
								// The operation returns an action to run afterwards; success needs
								// nothing further.
								return Actions.DoNothing;
							}
							catch (Exception exception)
							{
								shouldAddConnection = false;
								return
									() =>
									_confirmationRequester.RequestConfirmation(
										GetErrorConnectingToServerMessage(serverName, exception),
										() => shouldAddConnection = true);
							}
						}));
			// Reflects whatever the operation and its follow-up action have set by the time
			// Execute returns.
			return shouldAddConnection;
		}

		private void ConnectToServer(string serverName)
		{
			var provider = _providerFactory.GetProvider(serverName);
			_serverDeploymentInformationRetriever.RetrieveDeploymentInformation(serverName, provider);
		}

		private string GetErrorConnectingToServerMessage(string serverName, Exception exception)
		{
			return _resourceProvider.GetString_RootPane_ErrorConnectingToDescription(GetErrorMessage(exception), serverName);
		}

		private string GetErrorMessage(Exception exception)
		{
			// Prefers the filter's ErrorViewModel message and falls back to the raw exception
			// message when the filter cannot handle the exception.
			return _errorFilter.CanHandle(exception) ? _errorFilter.Handle(exception).Message : exception.Message;
		}
	}
}
