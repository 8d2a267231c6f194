/*
 * Wraps content in a control that carries two profile-centralization settings:
 * ShouldManageContentStatus, which defaults to true, and Variety, which defaults to Centralized.
 * Each change of Variety passes the control to ProfileCentralizationRules.Rules.ApplyMatchingRule,
 * so the rules are re-applied whenever the variety is switched. The wrapper itself never takes
 * keyboard focus.
 */
using Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ui.Mmc.Implementation.Behaviors;

namespace Ui.Mmc.Implementation.Controls
{
    public sealed class ProfileAwareContentControl : ContentControl
    {
        public static readonly DependencyProperty ShouldManageContentStatusProperty = DependencyProperty.Register ( nameof ( ShouldManageContentStatus ),
                                                                                                                     typeof   ( bool ),
                                                                                                                     typeof   ( ProfileAwareContentControl ),
                                                                                                                     new PropertyMetadata ( true ) );

        /// <summary>
        /// The change callback ignores the old and new values and hands only the element to the
        /// rule set, which reads what it needs from the control.
        /// </summary>
        private static readonly DependencyProperty VarietyProperty = new DependencyPropertyRegisterer<ProfileCentralizationVariety, ProfileAwareContentControl>( nameof ( Variety ) )
                                                                     {
                                                                         DefaultValue = ProfileCentralizationVariety.Centralized ,
                                                                         OnValueChanged = ( element , _ , __ ) => ProfileCentralizationRules.Rules.ApplyMatchingRule ( element )
                                                                     }.Register ();

        public ProfileAwareContentControl ()
        {
            Focusable = false;
        }

        public bool ShouldManageContentStatus
        {
            get { return (bool)GetValue ( ShouldManageContentStatusProperty ); }
            set { SetValue ( ShouldManageContentStatusProperty , value ); }
        }

        public ProfileCentralizationVariety Variety
        {
            get { return (ProfileCentralizationVariety)GetValue ( VarietyProperty ); }
            set { SetValue ( VarietyProperty , value ); }
        }
    }
}
