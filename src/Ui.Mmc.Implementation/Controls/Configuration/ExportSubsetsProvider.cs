/*
 * Lets the user tick configuration areas in a modal dialog and turns the ticked areas into the
 * list of subset types to export. GetExportedSubsets builds a flags editor over ConfigurationArea
 * with localized labels and has CreateViewDialog wrap it in an editing dialog. It shows that
 * dialog through the dialog presenter, then asks the subset description provider for the subsets
 * belonging to the selected areas. Cancelling yields an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Configuration.SecurityForExchange.SubsetsClassification;
using Ui.Mmc.Implementation.Controls.FlagsEditor.View;
using Ui.Mmc.Implementation.Controls.FlagsEditor.ViewModel;
using Common.Configuration.SubsetsInformation;
using Enterprise.Common.Localizing;
using Enterprise.Configuration.SubsetTraits;
using Enterprise.Ui.Mmc;
using Enterprise.Ui.Mmc.Presentation.Dialogs;
using Enterprise.Ui.Mmc.Presentation.ViewModel;

namespace Ui.Mmc.Implementation.Controls.Configuration
{
  public class ExportSubsetsProvider : IExportSubsetsProvider
  {
    readonly IResourceProvider _resourceProvider;
    readonly IHelpExecuter _helpExecuter;
    readonly ISubsetDescriptionProvider _subsetDescriptionProvider;
    readonly IDialogPresenter _dialogPresenter;

    public ExportSubsetsProvider(
      IResourceProvider resourceProvider,
      IHelpExecuter helpExecuter,
      ISubsetDescriptionProvider subsetDescriptionProvider,
      IDialogPresenter dialogPresenter )
    {
      _resourceProvider = resourceProvider;
      _helpExecuter = helpExecuter;
      _subsetDescriptionProvider = subsetDescriptionProvider;
      _dialogPresenter = dialogPresenter;
    }

    public ReadOnlyCollection<Type> GetExportedSubsets()
    {
      var viewModel = new FlagsEditorViewModel<ConfigurationArea>(
        new AttributeBasedEnumValueLocalizer<ConfigurationArea>( _resourceProvider ) );

      using ( Form dialog = CreateViewDialog( viewModel ) )
      {
        // Only Cancel short-circuits; any other dialog result falls through and the current
        // selection is exported.
        if ( _dialogPresenter.ShowDialog( dialog ) == DialogResult.Cancel )
          return new ReadOnlyCollection<Type>( new Type[ 0 ] );
      }

      // The view model outlives the disposed dialog, so the ticked flags can still be read after
      // the using block.
      var selectedFlags = viewModel.GetSelectedFlags();

      return
        new ReadOnlyCollection<Type>(
          _subsetDescriptionProvider
            .WhereBelongsToConfigurationArea( selectedFlags )
            .Select( subset => subset.Type )
            .ToArray() );
    }

    /// <summary>
    /// The view model is typed as object because it is only handed to the view as its DataContext.
    /// </summary>
    EditingDialog CreateViewDialog( object viewModel )
    {
      return new EditingDialog( _resourceProvider.GetString_SelectConfigurationDialog_Caption(),
                       new FlagsEditorView
                       {
                         DataContext = viewModel,
                         MinWidth = 200,
                       },
                       _helpExecuter )
      {
        // Pressing Enter confirms the selection.
        IsOkButtonDefault = true
      };
    }
  }
}
