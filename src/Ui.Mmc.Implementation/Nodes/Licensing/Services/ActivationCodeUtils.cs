/*
 * Splits activation code text into a fixed number of fixed-length parts after removing every
 * character that is not an ASCII letter or digit. It also checks a single part for any such
 * character.
 */
using System;
using System.Text.RegularExpressions;

namespace Ui.Mmc.Implementation.Nodes.Licensing.Services
{
	sealed class ActivationCodeUtils
	{
		private static readonly Regex SymbolsValidator = new Regex("[^a-zA-Z0-9]", RegexOptions.Compiled);

		private readonly Int32 _partsCount;
		private readonly Int32 _partLength;

		public ActivationCodeUtils(Int32 partsCount, Int32 partLength)
		{
			_partsCount = partsCount;
			_partLength = partLength;
		}

		public String[] SplitTextIntoParts(String text)
		{
			var parts = new String[_partsCount];
			String adjustedText = AdjustedText(text);
			for (var i = 0; i < _partsCount; i++)
			{
				Int32 startIndex = i * _partLength;
				Int32 realStartIndex = startIndex < adjustedText.Length ? startIndex : 0;
				// Example with 2 parts of length 4: "ab-cd" becomes "abcd    ", which yields
				// "abcd" and an empty second part after TrimEnd.
				parts[i] = adjustedText.Substring(realStartIndex, _partLength).TrimEnd(' ');
			}
			return parts;
		}

		public Boolean IsActivationCodePartValid(String partText)
		{
			Boolean result = !SymbolsValidator.IsMatch(partText);
			return result;
		}

		private String AdjustedText(String text)
		{
			// Padding to partsCount × partLength keeps every Substring in range. Longer text is
			// not cut, so characters past the last part are ignored.
			String clearedText = SymbolsValidator.Replace(text, String.Empty);
			Int32 minimumLength = _partsCount * _partLength;
			if (clearedText.Length < minimumLength)
			{
				clearedText = clearedText.PadRight(minimumLength, ' ');
			}
			return clearedText;
		}
	}
}
