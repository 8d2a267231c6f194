/*
 * Gathers the services and one timing value that an update view model needs into a single object,
 * so they travel as one constructor argument. Each constructor parameter is stored unchanged in
 * its matching property, and the private setters keep callers outside the class from replacing
 * them afterwards.
 */
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.TaskManaging;
using System;

namespace Ui.Mmc.Implementation.Nodes.Updater.ViewModel
{
    public sealed class BasesUpdateViewModelArguments
    {
		/// <summary>
		/// No argument is checked here, so a null service or a zero or negative duration is stored
		/// as given and only shows up where a consumer uses it.
		/// </summary>
		public BasesUpdateViewModelArguments(IUserFolderRequester userFolderRequester, IDelayedJobExecuter delayedExecuter,
			TimeSpan updateRequestedStateDuration, ISubsetValidator validator, IXmlSerializerProvider xmlSerializerProvider, 
			IAsyncRemoteTaskOperator updateOperator, IResourceProvider resourceProvider)
		{
			UserFolderRequester = userFolderRequester;
			DelayedExecuter = delayedExecuter;
			UpdateRequestedStateDuration = updateRequestedStateDuration;
			Validator = validator;
			XmlSerializerProvider = xmlSerializerProvider;
			UpdateOperator = updateOperator;
			ResourceProvider = resourceProvider;
		}

		public IUserFolderRequester UserFolderRequester { get; private set; }
		public IDelayedJobExecuter DelayedExecuter { get; private set; }
		public TimeSpan UpdateRequestedStateDuration { get; private set; }
		public ISubsetValidator Validator { get; private set; }
		public IXmlSerializerProvider XmlSerializerProvider { get; private set; }
		public IAsyncRemoteTaskOperator UpdateOperator { get; private set; }
		public IResourceProvider ResourceProvider { get; private set; }
    }
}
