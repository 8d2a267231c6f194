/*
 * Configures a list editor for scan-exclusion entries, each either typed by hand or picked from
 * Active Directory. The base class gets a duplicate test, builds item view models through
 * CreateItemViewModel and turns picked directory objects into items through
 * CreateAdUsersFromPickedObjects. Whether picking is allowed comes from the constructor flag or
 * from deployment information set later. Setting that information re-raises the tooltip properties
 * and the pick command's can-execute state, so the view updates without being rebuilt.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.ScanExcludedItem;
using Enterprise.Common.Interop.Interfaces;
using Enterprise.Common.Localizing;
using Enterprise.Common.Ui;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration;
using Enterprise.Configuration.Validation;
using Enterprise.Ui.Mmc.Presentation;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker;
using Enterprise.Ui.Mmc.Presentation.Controls.AdUserPicker.ViewModel;
using Enterprise.Ui.Mmc.Presentation.View;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using System.Linq;

namespace Ui.Mmc.Implementation.Controls.AdObjectsEditableList
{
    public sealed class AdObjectsEditableListViewModel : AdObjectsEditableListViewModelBase<IScanExcludedItem>
    {
        private readonly AdObjectsEditableListViewModelArguments _scanExcludedUserViewModelArguments;
        private readonly bool _canPickAdItems;

        private IRenviliaDeploymentInformation _deploymentInformation;


        public AdObjectsEditableListViewModel ( IXmlSerializerProvider         xmlSerializerProvider ,
                                                IAdObjectPicker                adObjectPicker ,
                                                AdObjectsEditableListViewModelArguments scanExcludedUserViewModelArguments ,
                                                bool                           canPickAdItems ,
                                                EditableListButtons            editableListButtons = EditableListButtons.Add | EditableListButtons.Edit | EditableListButtons.Remove | EditableListButtons.EnableDisable,
                                                bool                           allowDistributionGroups = false,
                                                bool                           controlEnablerVisible = true )
            : base ( scanExcludedUserViewModelArguments , ( user1 , user2 ) => !user1.IsAdVerified () && string.Equals ( user1.RawExclusionValue.TrimRawExcludedValue () , 
                                                                                                                          user2.RawExclusionValue.TrimRawExcludedValue () ,
                                                                                                                          StringComparison.OrdinalIgnoreCase ) || 
                                                                                                                          user1.IsAdVerified () && user1.ItemGuid == user2.ItemGuid ,
                     xmlSerializerProvider , adObjectPicker , allowDistributionGroups )
        {
            EditableListButtons = editableListButtons;
            ControlEnablerVisible = controlEnablerVisible;
            _scanExcludedUserViewModelArguments = scanExcludedUserViewModelArguments;
            _canPickAdItems = canPickAdItems;
        }

        public EditableListButtons EditableListButtons { get; }

        public bool ControlEnablerVisible { get; }

        /// <summary>
        /// The text comes from the resource provider and does not depend on the deployment; it is
        /// paired with IsPickAdUserDisableTooltipEnabled, which is true exactly when picking is not
        /// allowed.
        /// </summary>
        public string PickAdUserDisableTooltip { get { return Parameters.ResourceProvider.GetString_AdEditableList_ToolTip_EdgeRole (); } }
        
        public bool IsPickAdUserDisableTooltipEnabled { get { return !CanPickAdItems; } }

        public IRenviliaDeploymentInformation DeploymentInformation
        {
            // Write-only. Assigning the reference already held returns early, so no change
            // notifications are raised.
            set
            {
                if ( _deploymentInformation == value ) return;

                _deploymentInformation = value;

                InvokePropertyChanged ( () => PickAdUserDisableTooltip );
                InvokePropertyChanged ( () => IsPickAdUserDisableTooltipEnabled );
                RaisePickAdObjectCommandCanExecuteChanged ();
            }
        }

        protected override bool CanPickAdItems
        {
            // Picking is allowed when the constructor flag is true. Otherwise it is allowed only
            // once deployment information is set and its IsEdge is false. With the flag false and
            // no information yet, picking is refused.
            get { return _canPickAdItems || _deploymentInformation != null && !_deploymentInformation.IsEdge; }
        }

        /// <summary>
        /// The validator is ignored. Each call returns a new ScanExcludedUserViewModel that shares
        /// the same arguments object.
        /// </summary>
        protected override IAddableItemViewModel<IScanExcludedItem> CreateItemViewModel ( ISubsetValidator validator )
        {
            return new ScanExcludedUserViewModel ( _scanExcludedUserViewModelArguments );
        }

        protected override IEnumerable<IScanExcludedItem> CreateAdUsersFromPickedObjects ( IEnumerable<ObjectSelection> selectedObjects )
        {
            // Select is lazy, so CreateItemModel runs again each time the result is enumerated.
            // Only the GUID and the container flag come from the picked object; RawExclusionValue
            // is left as CreateItemModel produced it.
            return selectedObjects.Select ( selectedObject =>
                                            {
                                                var createdItem = CreateItemModel ();
                                                createdItem.ItemGuid = selectedObject.GetGuid ();
                                                createdItem.IsContainer = selectedObject.IsContainer ();
                                                return createdItem;
                                            } );
        }
    }
}
