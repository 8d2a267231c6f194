/*
 * Backs the e-mail sending settings page. The administrator address and web service address come
 * from the e-mail subset, the account name from the authentication login subset, and the password
 * from its own subset. The three text fields are SubsetStringItemViewModels that validate against
 * whichever subset is currently assigned. Their change events re-evaluate the send command and
 * refresh this view model. SendEmailCommand hands the current values to the settings tester, and
 * BrowseAccountCommand fills the account name from a user name requester. The subsets must be
 * assigned before the fields or commands are used.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ExchangeAuthentication;
using Configuration.SecurityForExchange.ExchangeWebServices;
using Configuration.SecurityForExchange.Profiles;
using Ui.Mmc.Implementation.Configuration;
using Enterprise.Common;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.InputServices;
using Enterprise.Ui.Mmc.Presentation.Commands;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.EmailSendingSettings.ViewModel
{
  public sealed class EmailSendingSettingsViewModel : ViewModelBase
  {
    #region constructor

    /// <summary>
    /// Without a centralization view model, the page behaves as it would on a standalone server.
    /// </summary>
    public EmailSendingSettingsViewModel(
      IUserNameRequester userNameRequester,
      ISubsetValidator validator,
      IExchangeWebServiceSettingsTester exchangeWebServiceSettingsTester )
      : this( userNameRequester, validator, exchangeWebServiceSettingsTester, new ProfileCentralizationViewModel( ProfileCentralizationEnvironment.StandaloneServer ) )
    {
    }

    public EmailSendingSettingsViewModel(
      IUserNameRequester userNameRequester,
      ISubsetValidator validator,
      IExchangeWebServiceSettingsTester exchangeWebServiceSettingsTester,
      ProfileCentralizationViewModel profileCentralization )
    {
      EmailAddress
        = new SubsetStringItemViewModel<IEmailSendingSettingsSubset>(
          settings => settings.AdministratorEmailAddress, validator );

      WebServiceAddress
        = new SubsetStringItemViewModel<IEmailSendingSettingsSubset>(
          settings => settings.WebServiceAddress, validator );

      AccountName
        = new SubsetStringItemViewModel<IExchangeAuthenticationLoginSubset>(
          settings => settings.Value, validator );

      // propagate PropertyChanged events from wrapped SubsetStringItemViewModels
      PropagatePropertyChangesFromStringItemViews(
        new INotifyPropertyChanged[] {
        EmailAddress,
        WebServiceAddress,
        AccountName } );

      // Assigned after the propagation handlers are wired. Those handlers read this property only
      // when a field changes, so it must be set before any field is edited. Sending needs all
      // three fields valid and, on top of that, a non-blank recipient. Login and password are read
      // straight from their subsets.
      SendEmailCommand
        = new CommandSkeleton(
          () =>
          exchangeWebServiceSettingsTester.TrySendTestEmail(
            WebServiceAddress.Value,
            AuthenticationLoginSubset.Value,
            AuthenticationPasswordSubset.Value,
            EmailAddress.Value ),
          () =>
          AccountName.IsValid &&
          EmailAddress.IsValid &&
          WebServiceAddress.IsValid &&
          EmailAddress.Value.IsNotBlank() );

      // The chosen user name goes through AccountName.Value, so it is validated like typed input.
      BrowseAccountCommand
        = new CommandSkeleton(
          () => userNameRequester.RequestUserName( userName => AccountName.Value = userName ) );

      ProfileCentralization = profileCentralization;
    }
    #endregion

    /// <summary>
    /// Names of the four subset properties of this view model that are reported as persisted.
    /// </summary>
    public IEnumerable<string> PersistedProperties
    {
      get
      {
        yield return "EmailSendingSettings";
        yield return "ExchangeWebServicesSettings";
        yield return "AuthenticationLoginSubset";
        yield return "AuthenticationPasswordSubset";
      }
    }

    public ProfileCentralizationViewModel ProfileCentralization { get; private set; }

    #region Selectable objects properties

    IEmailSendingSettingsSubset _emailSendingSettings;

    public IEmailSendingSettingsSubset EmailSendingSettings
    {
      get { return _emailSendingSettings; }
      set
      {
        _emailSendingSettings = value;

        // Both e-mail fields use the same subset, so they are rebound together before the refresh.
        EmailAddress.UpdatePropertySource( value );
        WebServiceAddress.UpdatePropertySource( value );

        OnPropertiesChanged();
      }
    }

    IExchangeWebServicesSubset _exchangeWebServicesSettings;

    public IExchangeWebServicesSubset ExchangeWebServicesSettings
    {
      get { return _exchangeWebServicesSettings; }
      set
      {
        _exchangeWebServicesSettings = value;
        OnPropertiesChanged();
      }
    }

    IExchangeAuthenticationLoginSubset _authenticationLoginSubset;

    public IExchangeAuthenticationLoginSubset AuthenticationLoginSubset
    {
      get { return _authenticationLoginSubset; }
      set
      {
        _authenticationLoginSubset = value;
        // Rebinds the account field so that it works on the new login subset.
        AccountName.UpdatePropertySource( value );
        OnPropertiesChanged();
      }
    }

    /// <summary>
    /// The password has no field view model or validation; it is written only through
    /// PasswordChanged.
    /// </summary>
    public IExchangeAuthenticationPasswordSubset AuthenticationPasswordSubset { get; set; }

    #endregion

    #region Validation and user input handling properties

    public ICollection<string> WebServiceAddressList
    {
      // Dereferences ExchangeWebServicesSettings, so that subset must be assigned first.
      get { return ExchangeWebServicesSettings.WebServices; }
    }

    public SubsetStringItemViewModel<IEmailSendingSettingsSubset> WebServiceAddress { get; private set; }

    public SubsetStringItemViewModel<IExchangeAuthenticationLoginSubset> AccountName { get; private set; }

    public ICommand PasswordChanged
    {
      get
      {
        // A new command is built on each read. It writes the passed password straight into the
        // password subset, which must already be assigned.
        return new CommandSkeleton<string>(
          newPassword => AuthenticationPasswordSubset.Value = newPassword );
      }
    }

    public SubsetStringItemViewModel<IEmailSendingSettingsSubset> EmailAddress { get; private set; }

    #endregion

    #region Commands

    #region SendEmailCommand

    public CommandSkeleton SendEmailCommand { get; private set; }
    #endregion

    #region BrowseAccountCommand

    public ICommand BrowseAccountCommand { get; private set; }
    #endregion
    #endregion

    #region Helper functions

    void PropagatePropertyChangesFromStringItemViews( IEnumerable<INotifyPropertyChanged> notifyPropertyChangeds )
    {
      foreach ( var changed in notifyPropertyChangeds )
      {
        changed.PropertyChanged += ( _, __ ) =>
          {
            // Any field change may alter validity, so the send command re-queries its enabled
            // state before the whole view model is refreshed.
            SendEmailCommand.RaiseCanExecuteChanged();

            OnPropertiesChanged();
          };
      }
    }
    #endregion
  }
}
