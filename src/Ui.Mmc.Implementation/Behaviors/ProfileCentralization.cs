/*
 * Sets and reacts to an inherited profile-centralization environment on views. When the attached
 * property's change callback runs, the element is handed to a single shared rule table, but only
 * if it is a ProfileAwareContentControl. The table reads the control's variety and the
 * environment's state. It runs the first rule whose variety matches and whose state matches, or
 * whose state is unspecified. Each rule either toggles the control's visibility or sets IsEnabled.
 * A control with no matching rule is left unchanged.
 */
using System;
using System.Linq;
using System.Windows;
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Ui.Mmc.Common.AttachedBehaviour.AttachedProperties;
using Ui.Mmc.Implementation.Controls;

namespace Ui.Mmc.Implementation.Behaviors
{
    /// <summary>
    /// Attached behavior which handles profile centralization on views.
    /// </summary>
    public class ProfileCentralization
    {
        /// <summary>
        /// Because Inherits is true, a value set on a container reaches nested controls.
        /// StandaloneServer applies wherever nothing is set. The callback ignores the old and new
        /// values, so the rule lookup re-reads the current value through GetProfileEnvironment.
        /// </summary>
        public static readonly DependencyProperty ProfileEnvironmentProperty = new DependencyPropertyRegisterer<ProfileCentralizationEnvironment, DependencyObject>("ProfileEnvironment")
        {
            DefaultValue = ProfileCentralizationEnvironment.StandaloneServer,
            Inherits = true,
            OnValueChanged = (element, _, __) => ApplyMatchingRule(element)
        }
        .RegisterAttached<ProfileCentralization>();

        public static ProfileCentralizationEnvironment GetProfileEnvironment(DependencyObject element)
        {
            // The unboxing cast relies on the property being registered with the
            // ProfileCentralizationEnvironment type, so the stored value is always of that type.
            return (ProfileCentralizationEnvironment) element.GetValue(ProfileEnvironmentProperty);
        }

        public static void SetProfileEnvironment(DependencyObject element, ProfileCentralizationEnvironment value)
        {
            element.SetValue(ProfileEnvironmentProperty, value);
        }

        private static void ApplyMatchingRule(DependencyObject dependencyObject)
        {
            // Other elements that only pass the inherited value down, such as containers, are
            // skipped here.
            var element = dependencyObject as ProfileAwareContentControl;
            if (element != null)
            {
                ProfileCentralizationRules.Rules.ApplyMatchingRule(element);
            }
        }
    }

    /// <summary>
    /// Contains rules in which different cases are handled depending on the profile centralization
    /// state and variety of controls.
    /// </summary>
    public sealed class ProfileCentralizationRules
    {
        /// <summary>
        /// This is the only instance, because the constructor is private.
        /// </summary>
        public static readonly ProfileCentralizationRules Rules = new ProfileCentralizationRules();

        /// <summary>
        /// Order matters because ApplyMatchingRule takes the first match. A NonCentralized control
        /// is collapsed when the state is Disabled and visible otherwise; a CentralizedOnly control
        /// gets the reverse. A Centralized control has rules only for Enabled, which disables it,
        /// and Mixed, which enables it, and in both cases only when ShouldManageContentStatus is
        /// true. In any other state its IsEnabled is left as it is.
        /// </summary>
        private readonly Rule[] _rules = 
            {
                new Rule(ProfileCentralizationVariety.NonCentralized,
                    ((state, element) => element.Visibility = (state == ProfileCentralizationState.Disabled) ? Visibility.Collapsed : Visibility.Visible)),

                new Rule(ProfileCentralizationState.Enabled, ProfileCentralizationVariety.Centralized,
                    (element) => { if (element.ShouldManageContentStatus) { element.IsEnabled = false;}}),

                new Rule(ProfileCentralizationState.Mixed, ProfileCentralizationVariety.Centralized,
                    (element) => { if (element.ShouldManageContentStatus) { element.IsEnabled = true;}}),

                new Rule(ProfileCentralizationVariety.CentralizedOnly,
                    ((state, element) => element.Visibility = (state == ProfileCentralizationState.Disabled) ? Visibility.Visible : Visibility.Collapsed))
            };

        private ProfileCentralizationRules()
        {
        }

        private sealed class Rule
        {
            /// <summary>
            /// A null value means the rule accepts any state. This is set only through the
            /// variety-only constructor.
            /// </summary>
            private readonly ProfileCentralizationState? _state;
            private readonly ProfileCentralizationVariety _variety;
            private readonly Action<ProfileCentralizationState, ProfileCentralizationVariety, ProfileAwareContentControl> _action;

            public Rule(ProfileCentralizationState state, ProfileCentralizationVariety variety,
                Action<ProfileAwareContentControl> action)
            {
                _state = state;
                _variety = variety;
                // The state and variety arguments are discarded, because a fixed-state rule's
                // action only needs the control.
                _action = (_, __, element) => action(element);
            }
            public Rule(ProfileCentralizationVariety variety,
                Action<ProfileCentralizationState, ProfileAwareContentControl> action)
            {
                _variety = variety;
                _action = (state, _, element) => action(state, element);
            }

            public bool Matches(ProfileCentralizationState state, ProfileCentralizationVariety variety)
            {
                // When _state is null, the coalesce yields the incoming state, so the comparison
                // is true and only the variety decides. For example, a rule (Enabled, Centralized)
                // checked against Mixed compares Enabled with Mixed and returns false.
                return (_state ?? state) == state && _variety == variety;
            }
            public void Apply(ProfileCentralizationState state, ProfileCentralizationVariety variety,
                ProfileAwareContentControl element)
            {
                _action(state, variety, element);
            }
        }

        public void ApplyMatchingRule(ProfileAwareContentControl element)
        {
            var variety = element.Variety;
            var environment = ProfileCentralization.GetProfileEnvironment(element);
            // FirstOrDefault returns null when no rule matches, and the null check below then
            // skips the control.
            var rule = _rules.FirstOrDefault(item => item.Matches(environment.State, variety));
            if (rule != null)
            {
                rule.Apply(environment.State, variety, element);
            }
        }
    }
}
