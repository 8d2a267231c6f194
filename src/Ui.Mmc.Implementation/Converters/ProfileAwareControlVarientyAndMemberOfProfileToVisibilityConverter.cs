/*
 * Turns two bound values, a profile-centralization variety and a profile-centralization state,
 * into a Visibility. The values are recognized by type, so their order in the multi-binding does
 * not matter. A NonCentralized variety always yields NotPresentVisibility. Otherwise the state is
 * compared with In by an EnumToVisibilityConverter, and a missing state counts as Out.
 */
using Configuration.SecurityForExchange.Profiles;
using Enterprise.Common;
using Enterprise.Ui.Mmc.Presentation.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Ui.Mmc.Implementation.Behaviors;

namespace Ui.Mmc.Implementation.Converters
{
    public sealed class ProfileAwareControlVarientyAndMemberOfProfileToVisibilityConverter : IMultiValueConverter
    {
        public ProfileAwareControlVarientyAndMemberOfProfileToVisibilityConverter ()
        {
            NotPresentVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Defaults to Collapsed. It can only be set, typically from XAML, and the same value is
        /// handed to the inner converter.
        /// </summary>
        public Visibility NotPresentVisibility { private get; set; }

        public object Convert ( [NullIsOk] object[] values , Type targetType , [NullIsOk] object parameter , CultureInfo culture )
        {
            if ( values.Length != 2 )
            {
                throw new ArgumentException ( "Number of bindings for ProfileAwareControlVarientyAndMemberOfProfileToVisibilityConverter should be equal 2." );
            }

            // When neither value is a state (for example an unset binding), Out is used. When both
            // are states, Single throws.
            var memberOfProfileState = values.OfType<ProfileCentralizationState> ().Any ()
                                           ? values.OfType<ProfileCentralizationState> ().Single ()
                                           : ProfileCentralizationState.Out;

            // For [In, NonCentralized] the state is never consulted and NotPresentVisibility is
            // returned.
            if ( values.OfType<ProfileCentralizationVariety> ().Any () &&
                 values.OfType<ProfileCentralizationVariety> ().Single () == ProfileCentralizationVariety.NonCentralized )
            {
                return NotPresentVisibility;
            }

            var enumToVisibilityConverter = new EnumToVisibilityConverter { NotPresentVisibility = NotPresentVisibility };
            // For [Centralized, In], or a missing variety with In, the result depends on the state
            // matching the parameter "In".
            return enumToVisibilityConverter.Convert ( memberOfProfileState , typeof ( Visibility ) , ProfileCentralizationState.In.ToString () , culture );
        }

        public object[] ConvertBack ( [NullIsOk] object value , Type[] targetTypes , [NullIsOk] object parameter , CultureInfo culture )
        {
            throw new NotSupportedException ();
        }
    }
}
