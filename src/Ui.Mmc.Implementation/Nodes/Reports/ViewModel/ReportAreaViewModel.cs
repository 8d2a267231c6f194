/*
 * Holds the report area choice and the server name picked for it, and lists the member servers of
 * the profile that owns the current environment. Its three configuration subsets must be assigned
 * first, as properties, by the batch loader. After that, OnBatchLoaded calls ResetValues, which
 * fills the server list and selects the profile area together with the first server. Two separate
 * server fields are kept, one for the profile area and one for the other areas, and ServerName
 * returns whichever one matches the current area.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Configuration.SecurityForExchange.ExchangeServer;
using Configuration.SecurityForExchange.Profiles;
using Configuration.SecurityForExchange.Statistics;
using Enterprise.Common;
using Enterprise.Common.Collections;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.BatchLoading;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Nodes.Reports.ViewModel
{
	public class ReportAreaViewModel : ViewModelBase, IBatchLoadable
	{
		private string _reportGeneratingServer;
		private ReportArea _reportArea;
		private string _oneServerReportServer;
		private readonly IResourceProvider _resourceProvider;

		public ReportAreaViewModel(IResourceProvider resourceProvider)
		{
			_resourceProvider = resourceProvider;
			Servers = new ObservableCollection<string>();
		}

		public ReportArea ReportArea
		{
			get { return _reportArea; }
			set
			{
				if (_reportArea != value)
				{
					_reportArea = value;
					InvokePropertyChanged(() => ReportArea);
				}
			}
		}

		public ObservableCollection<string> Servers
		{
			get;
			private set;
		}

		/// <summary>
		/// Example: with ReportArea set to Server, OneServerReportServer is returned even when
		/// ReportGeneratingServer holds a different name.
		/// </summary>
		public string ServerName
		{
			[NullIsOk]get
			{
				if (ReportArea != ReportArea.Profile)
				{
					return OneServerReportServer;
				}
				return ReportGeneratingServer;
			}
		}

		public string ReportGeneratingServer
		{
			[NullIsOk]get { return _reportGeneratingServer; }
			[NullIsOk]set
			{
				if (_reportGeneratingServer != value)
				{
					_reportGeneratingServer = value;
					InvokePropertyChanged(() => ReportGeneratingServer);
				}
			}
		}

		public string OneServerReportServer
		{
			[NullIsOk]get { return _oneServerReportServer; }
			[NullIsOk]set
			{
				if (_oneServerReportServer != value)
				{
					_oneServerReportServer = value;
					InvokePropertyChanged(() => OneServerReportServer);
				}
			}
		}

		public IProfilesListSubset ProfilesListSubset
		{
			get;
			set;
		}

		public IProfileCentralizationSubset ProfileCentralizationSubset
		{
			get;
			set;
		}

		public IServerProductInstallationList3 ServerProductInstallationList
		{
			get;
			set;
		}

		public override ValidationResult ValidationInformation
		{
			get
			{
				// Fails when the server for the current area is null or empty, for example after
				// ResetValues on a profile with no member servers.
				if (!string.IsNullOrEmpty(ServerName))
				{
					return ValidationResult.Valid;
				}
				return new ValidationResult(_resourceProvider.GetString_Reports_ServerNameMustBeSet());
			}
		}

		public void ResetValues()
		{
			Guard.CheckTrue<ContractViolationException>(ProfilesListSubset != null && ProfileCentralizationSubset != null && ServerProductInstallationList != null, () => new ContractViolationException("Object should be initialized through IBatchLoadable interface first."));

			// The list is filled first so that its first entry in name order can become the
			// default for both server fields.
			FillServers();
			Initialize(ReportArea.Profile, Servers.FirstOrDefault());
		}

		public void Initialize(ReportArea reportArea, [NullIsOk]string serverName)
		{
			ReportArea = reportArea;
			// Both fields get the same name, so switching areas afterwards still finds a server
			// selected.
			ReportGeneratingServer = OneServerReportServer = serverName;
		}

		void IBatchLoadable.OnStartBatchLoading()
		{
		}

		void IBatchLoadable.OnBatchLoaded()
		{
			ResetValues();
		}

		private void FillServers()
		{
			var profileSettings = ProfilesListSubset.GetProfileByName(ProfileCentralizationSubset.ProfileEnvironment.OwningProfile);
			// Member servers are reduced to their FQDNs and sorted in default string order, so
			// Servers.FirstOrDefault in ResetValues picks the alphabetically first one.
			string[] memberNames = profileSettings.Members(ServerProductInstallationList).Select(member => member.ServerFqdn).OrderBy(s => s).ToArray();

			Servers.ReplaceContentWithRange(memberNames);
		}
	}
}
