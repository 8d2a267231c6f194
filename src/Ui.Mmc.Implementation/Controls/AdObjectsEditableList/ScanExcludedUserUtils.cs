/*
 * Trims leading and trailing spaces and tabs, not other whitespace.
 */
using System;

namespace Ui.Mmc.Implementation.Controls.AdObjectsEditableList
{
    public static class ScanExcludedUserUtils
    {
        public static string TrimRawExcludedValue ( this string rawValue )
        {
            return rawValue.Trim(' ', '\t');
        }
    }
}
