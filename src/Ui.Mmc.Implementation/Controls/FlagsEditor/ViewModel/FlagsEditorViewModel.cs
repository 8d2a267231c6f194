/*
 * Lets the user choose a combination of flags of enum TEnum through a checkbox list with one
 * localized box per enum value. Each box's callback sets or clears that value's bits in a ulong
 * accumulator, and GetSelectedFlags converts the accumulator back to TEnum. All boxes start
 * unchecked and the accumulator starts at zero, so initial values are not loaded into the editor.
 */
using Enterprise.Common;
using Enterprise.Common.Helpers.FlaggedEnum;
using Enterprise.Common.Localizing;
using Enterprise.Ui.Mmc.Presentation.ViewModel;
using System;
using System.Linq;
using Ui.Mmc.Implementation.Nodes.Protection.ViewModel;

namespace Ui.Mmc.Implementation.Controls.FlagsEditor.ViewModel
{
    public class FlagsEditorViewModel<TEnum> : ViewModelBase
        where TEnum : struct
    {
        private readonly ITwoWayEnumValueLocalizer<TEnum> _twoWayEnumValueLocalizer;
        private ulong _integralFlags;

        public FlagsEditorViewModel ( ITwoWayEnumValueLocalizer<TEnum> twoWayEnumValueLocalizer )
        {
            var enumType = typeof ( TEnum );
            // The struct constraint admits any value type, so whether TEnum is an enum is checked
            // at run time. Passing a non-enum throws ApplicationException.
            Guard.CheckTrue ( enumType.IsEnum , () => new ApplicationException ( "Type parameter for FlagsEditorViewModel must be enum. " + enumType ) );
            AdvancedGuard.CheckValuesNotNull ( new { twoWayEnumValueLocalizer } );

            _twoWayEnumValueLocalizer = twoWayEnumValueLocalizer;

            // The labels come from the localizer. Each callback captures its own enumValue, so
            // toggling a box changes only that value's bits.
            var checkableItemViewModels = EnumExtensions.GetValues<TEnum>()
                                                        .Select ( enumValue => new CheckableItemViewModel ( isChecked =>
                                                                                                            {
                                                                                                                var integralValue = ConvertEnumValueToIntegral ( enumValue );

                                                                                                                if ( isChecked )
                                                                                                                {
                                                                                                                    // With Read = 1 and Write = 2, checking both gives 1
                                                                                                                    // | 2 = 3.
                                                                                                                    _integralFlags |= integralValue;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // Unchecking Write then gives 3 & ~2 = 1. A
                                                                                                                    // composite member such as ReadWrite = 3 clears both
                                                                                                                    // bits when unchecked, even if Read's box stays
                                                                                                                    // checked.
                                                                                                                    _integralFlags &= ~integralValue;
                                                                                                                }
                                                                                                            } ,
                                                                                                            _twoWayEnumValueLocalizer.GetLocalizedString ( enumValue ) ,
                                                                                                            false ) );

            CheckableItemsListViewModel = new CheckableItemsListViewModel ( string.Empty , checkableItemViewModels.ToArray () )
                                          {
                                              GroupCheckEnabled = true ,
                                              GroupCheckIsThreeState = false
                                          };
        }

        public CheckableItemsListViewModel CheckableItemsListViewModel { get; }

        public TEnum GetSelectedFlags ()
        {
            // The ulong is first converted to the enum's underlying type, so the unboxing cast to
            // TEnum matches. A value too large for that type makes Convert.ChangeType throw
            // OverflowException.
            return (TEnum)Convert.ChangeType ( _integralFlags , Enum.GetUnderlyingType ( typeof ( TEnum ) ) );
        }

        private static ulong ConvertEnumValueToIntegral ( TEnum enumValue )
        {
            // A negative member value makes this throw OverflowException when its box is toggled.
            return Convert.ToUInt64 ( enumValue );
        }
    }
}
