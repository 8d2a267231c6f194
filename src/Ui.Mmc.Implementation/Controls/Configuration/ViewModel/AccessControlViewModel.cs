/*
 * Edits which Active Directory accounts hold three roles (product administrator, AV security
 * officer, AV operator) for one named profile. Assigning ProfilesRolesListSubset finds or creates
 * that profile's role settings and resolves each stored SID into a display name in the background.
 * The pick commands let the user choose an account, store its SID at once and resolve its name the
 * same way. Each role has an enable flag, and its account name must be non-blank only while that
 * flag is set. A PropertyChanged handler marks the settings as changed and adds a new profile to
 * the list, but only once loading has finished.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Configuration.SecurityForExchange.Profiles;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Enterprise.Common;
using Enterprise.Common.ActiveDirectory;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Threading;
using Enterprise.Common.Ui;
using Enterprise.Configuration;
using Enterprise.Ui.Mmc.Presentation.AsyncOperations;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Configuration.ViewModel
{
  public sealed class AccessControlViewModel : ViewModelBase
  {
    #region fields

    readonly IResourceProvider _resourceProvider;
    readonly IAdObjectPicker _adObjectPicker;
    readonly TrackableAsyncOperationPerformer _asyncOperationPerformer;
    readonly IDirectoryEntryFactory _directoryEntryFactory;
    readonly IUiJobExecuter _uiJobExecuter;
    readonly IProductUserRoles _userRoles;
    readonly IObjectCreator _objectCreator;
    readonly string _profileName;
    /// <summary>
    /// Both stay null until ProfilesRolesListSubset is assigned. The Is...Enabled properties and
    /// the pick commands dereference _profileSettings, so that assignment must come first.
    /// </summary>
    IProfilesRolesListSubset _profilesRolesListSubset;
    IProfileRolesSettings _profileSettings;
    #endregion

    #region ctor

    public AccessControlViewModel(
      IResourceProvider resourceProvider,
      IAdObjectPicker adObjectPicker,
      TrackableAsyncOperationPerformer asyncOperationPerformer,
      IDirectoryEntryFactory directoryEntryFactory,
      IUiJobExecuter uiJobExecuter,
      IProductUserRoles userRoles,
      IObjectCreator objectCreator,
      string profileName )
    {
      _userRoles = userRoles;
      _objectCreator = objectCreator;
      _profileName = profileName;
      _resourceProvider = resourceProvider;
      _adObjectPicker = adObjectPicker;
      _asyncOperationPerformer = asyncOperationPerformer;
      _directoryEntryFactory = directoryEntryFactory;
      _uiJobExecuter = uiJobExecuter;

      #region Add handler

      // Each pick command pairs a setter for the shown name with a setter that writes the SID into
      // the profile settings; only the SID is stored in the settings.
      PickAdministratorCommand
        = new CommandSkeleton(
          () =>
            PickAdItem(
              value =>
                {
                  ProductAdministratorAccountName = value;
                },
              value =>
                {
                  _profileSettings.ProductAdministratorSid = value;
                } ) );

      PickAvSecurityOfficerCommand
      = new CommandSkeleton(
      () =>
        PickAdItem(
          value =>
            {
              AvSecurityOfficerAccountName = value;
            },
          value =>
            {
              _profileSettings.AvSecurityOfficerSid = value;
            } ) );

      PickAvOperatorCommand
        = new CommandSkeleton(
          () =>
            PickAdItem(
              value =>
                {
                  AvOperatorAccountName = value;
                },
              value =>
                {
                  _profileSettings.AvOperatorSid = value;
                } ) );
      #endregion

      // The rule passes when the role is disabled, so an empty account is reported only for an
      // enabled role. The Is...Enabled setters also raise a change for the matching account name,
      // because this rule depends on the flag.
      AddValidatedProperty( () => ProductAdministratorAccountName,
                            () => !IsProductAdministratorEnabled || ProductAdministratorAccountName.IsNotBlank(),
                            _resourceProvider.GetString_AccessControl_AccountShouldNotBeEmpty() );

      AddValidatedProperty( () => AvSecurityOfficerAccountName,
                            () => !IsAvSecurityOfficerEnabled || AvSecurityOfficerAccountName.IsNotBlank(),
                            _resourceProvider.GetString_AccessControl_AccountShouldNotBeEmpty() );

      AddValidatedProperty( () => AvOperatorAccountName,
                            () => !IsAvOperatorEnabled || AvOperatorAccountName.IsNotBlank(),
                            _resourceProvider.GetString_AccessControl_AccountShouldNotBeEmpty() );

      // Account name changes are skipped because SetDisplayNameBySid fills names in
      // asynchronously, possibly after loading ends, and would otherwise mark an untouched profile
      // as changed. A null property name still passes the test, because null compared with true is
      // unequal.
      PropertyChanged += ( sender, args ) =>
      {
      // notify dirty state only if profile exist( to not accidently override default values due we set profile to wiev first time )
        if ( _isSubsetLoaded && args.PropertyName?.EndsWith( "AccountName" ) != true )
        {
          // A fresh Guid changes the tracking value on every qualifying change, so the settings
          // register as modified.
          _profileSettings.ChangeTrackingValue = Guid.NewGuid();

          // A profile created by GetProfileRolesByNameExistingOrNew is added to the list only on
          // its first change. The name check keeps it from being added twice.
          if ( _profilesRolesListSubset.Profiles.All( item => item.ProfileName != _profileSettings.ProfileName ) )
            _profilesRolesListSubset.Profiles.Add( _profileSettings );
        }
      };
    }
    #endregion

    #region Selectable object properties
    /// <summary>
    /// False while a subset is being loaded, so the notifications raised during FillAccountNames do
    /// not count as edits.
    /// </summary>
    bool _isSubsetLoaded;
    public IProfilesRolesListSubset ProfilesRolesListSubset
    {
      get { return _profilesRolesListSubset; }
      set
      {
        // The flag is cleared before the settings are replaced and set again only after the names
        // have been requested, bracketing the load.
        _isSubsetLoaded = false;
        _profilesRolesListSubset = value;
        _profileSettings = _profilesRolesListSubset.GetProfileRolesByNameExistingOrNew( _profileName, _objectCreator );
        FillAccountNames();
        _isSubsetLoaded = true;
      }
    }
    #endregion

    #region Properties

    /// <summary>
    /// Only a product administrator may change role assignments.
    /// </summary>
    public bool IsRoleModificationEnabled
    {
      get { return _userRoles.IsProductAdministrator; }
    }

    public bool IsProductAdministratorEnabled
    {
      get { return _profileSettings.IsProductAdministratorEnabled; }
      set
      {
        _profileSettings.IsProductAdministratorEnabled = value;
        InvokePropertyChanged( () => IsProductAdministratorEnabled );
        InvokePropertyChanged( () => ProductAdministratorAccountName );
      }
    }

    string _administratorAccountName;
    public string ProductAdministratorAccountName
    {
      get { return _administratorAccountName; }
      private set
      {
        _administratorAccountName = value;
        InvokePropertyChanged( () => ProductAdministratorAccountName );
      }
    }

    public bool IsAvSecurityOfficerEnabled
    {
      get { return _profileSettings.IsAvSecurityOfficerEnabled; }
      set
      {
        _profileSettings.IsAvSecurityOfficerEnabled = value;
        InvokePropertyChanged( () => IsAvSecurityOfficerEnabled );
        InvokePropertyChanged( () => AvSecurityOfficerAccountName );
      }
    }

    string _avSecurityOfficerAccountName;
    public string AvSecurityOfficerAccountName
    {
      get { return _avSecurityOfficerAccountName; }
      private set
      {
        _avSecurityOfficerAccountName = value;
        InvokePropertyChanged( () => AvSecurityOfficerAccountName );
      }
    }

    public bool IsAvOperatorEnabled
    {
      get { return _profileSettings.IsAvOperatorEnabled; }
      set
      {
        _profileSettings.IsAvOperatorEnabled = value;
        InvokePropertyChanged( () => IsAvOperatorEnabled );
        InvokePropertyChanged( () => AvOperatorAccountName );
      }
    }

    string _avOperatorAccountName;
    public string AvOperatorAccountName
    {
      get { return _avOperatorAccountName; }
      private set
      {
        _avOperatorAccountName = value;
        InvokePropertyChanged( () => AvOperatorAccountName );
      }
    }
    #endregion

    #region Buttons

    public ICommand PickAdministratorCommand { get; private set; }

    public ICommand PickAvSecurityOfficerCommand { get; private set; }

    public ICommand PickAvOperatorCommand { get; private set; }
    #endregion

    #region Private methods

    /// <summary>
    /// Names for blank SIDs are cleared synchronously. The others arrive later from background
    /// operations, after OnPropertiesChanged has already run.
    /// </summary>
    void FillAccountNames()
    {
      SetDisplayNameBySid( _profileSettings.ProductAdministratorSid,
                           name =>
                             {
                               ProductAdministratorAccountName = name;
                             } );

      SetDisplayNameBySid( _profileSettings.AvSecurityOfficerSid,
                           name =>
                             {
                               AvSecurityOfficerAccountName = name;
                             } );

      SetDisplayNameBySid( _profileSettings.AvOperatorSid,
                           name =>
                             {
                               AvOperatorAccountName = name;
                             } );

      OnPropertiesChanged();
    }

    void PickAdItem( Action<string> setAccountName, Action<string> setAccountSid )
    {
      // SingleOrDefault returns null when nothing was picked and throws if more than one object
      // comes back.
      var selectedAdObject = _adObjectPicker.PickAdItems( false, false, true ).SingleOrDefault();

      // Cancelling the picker leaves both the SID and the name untouched.
      if ( selectedAdObject == null )
        return;

      var objectSid = selectedAdObject.GetSid();

      // The SID is written before the name is resolved, so the stored settings change even while
      // name resolution is still pending.
      setAccountSid( objectSid );

      SetDisplayNameBySid( objectSid, setAccountName );

      OnPropertiesChanged();
    }

    void SetDisplayNameBySid( string objectSid, Action<string> setAccountName )
    {
      // A blank SID means no account is assigned.
      if ( objectSid.IsNotBlank() )
      {
        // Resolution runs as a tracked asynchronous operation with a localized caption. Its result
        // is passed to the name setter through _uiJobExecuter.Await.
        _asyncOperationPerformer.Execute( _resourceProvider.GetString_AntispamWhitelist_ResolveActiveDirectoryDisplayNameCaption(),
                                          () =>
                                            {
                                              var adDisplayName
                                                = _directoryEntryFactory.GetDisplayNameWithDomainOrErrorMessageForSid(
                                                  objectSid, _resourceProvider );

                                              _uiJobExecuter.Await( () =>
                                                setAccountName( adDisplayName ) );
                                            });
      }
      else
      {
        // An empty string rather than null, so the IsNotBlank rule reports the account as missing
        // when the role is enabled.
        setAccountName( string.Empty );
      }
    }
    #endregion
  }
}
