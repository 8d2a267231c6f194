/*
 * Wraps another configuration manager and turns the directory and access exceptions from its Load
 * and Save into human-readable exceptions with localized messages, keeping the original as inner
 * exception. Save first checks for the directory constraint error code to report an oversized
 * subset. All other failures go through the shared translation in ExecuteAction.
 */
using System;

using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Localizing;
using Enterprise.Configuration;

namespace Ui.Mmc.Implementation.Configuration
{
	public class ProvidingNiceErrorsConfigurationManagerWrapper : IConfigurationManager
	{
		private readonly IConfigurationManager _wrappedConfigurationManager;
		private readonly IResourceProvider _resourceProvider;
		/// <summary>
		/// The comparison casts this unchecked to int, giving the negative value that
		/// DirectoryServicesCOMException.ErrorCode reports for this HRESULT.
		/// </summary>
		private const uint ActiveDirectoryConstraintErrorCode = 0x8007208f;

		public ProvidingNiceErrorsConfigurationManagerWrapper(IConfigurationManager wrappedConfigurationManager, IResourceProvider resourceProvider)
		{
			_wrappedConfigurationManager = wrappedConfigurationManager;
			_resourceProvider = resourceProvider;
		}

		public object Load(Type subsetInterface)
		{
			return ExecuteAction(() => _wrappedConfigurationManager.Load(subsetInterface));
		}

		public void Save(object subset)
		{
			ExecuteAction(() =>
							{
								try
								{
									_wrappedConfigurationManager.Save(subset);
									// Returns null only to fit the Func<object> that ExecuteAction
									// expects.
									return null;
								}
								catch (System.DirectoryServices.DirectoryServicesCOMException exception) when (exception.ErrorCode == unchecked((int)ActiveDirectoryConstraintErrorCode))
								{
									throw new ActiveDirectoryHumanReadableException(_resourceProvider.GetString_Configuration_CanNotSaveSubsetBecauseItIsTooLarge(subset.GetType().Name), exception);
								}
							});
		}

		/// <summary>
		/// Catch clauses are tried in order. Directory COM errors not matched earlier get the
		/// generic profiles message, and UnauthorizedAccessException keeps its own message. Any
		/// other exception passes through unchanged.
		/// </summary>
		private object ExecuteAction(Func<object> action)
		{
			try
			{
				return action();
			}
			catch (ActiveDirectoryPermissionsException ex)
			{
				throw new ActiveDirectoryHumanReadableException(_resourceProvider.GetString_Error_OperationAccessDeniedMessage(), ex);
			}
			catch (ActiveDirectoryAccessException ex)
			{
				throw new ActiveDirectoryHumanReadableException(_resourceProvider.GetString_Configuration_ActiveDirectoryIsNotAccessible(), ex);
			}
			catch (System.DirectoryServices.DirectoryServicesCOMException ex)
			{
				throw new ActiveDirectoryHumanReadableException(_resourceProvider.GetString_Profiles_CannotWorkWithProfiles(), ex);
			}
			catch (UnauthorizedAccessException ex)
			{
				throw new HumanReadableException(ex.Message, ex);
			}
		}
	}
}
