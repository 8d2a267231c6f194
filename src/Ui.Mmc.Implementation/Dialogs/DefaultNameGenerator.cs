/*
 * Picks a name not yet taken, comparing case-insensitively. It returns the template itself if that
 * is free, otherwise the template followed by a space and the first free number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Common;

namespace Ui.Mmc.Implementation.Dialogs
{
	public class DefaultNameGenerator : IDefaultNameGenerator
	{
		private readonly String _nameTemplate;

		public DefaultNameGenerator(String nameTemplate)
		{
			AdvancedGuard.CheckValuesNotNull(new { nameTemplate });

			_nameTemplate = nameTemplate;
		}

		public String GetNewName(ICollection<String> existingNames)
		{
			var existingNamesLowercase = existingNames.Select(name => name.ToLowerInvariant()).ToList();

			if (!existingNamesLowercase.Contains(_nameTemplate.ToLowerInvariant()))
			{
				return _nameTemplate;
			}

			Int32 index = 1;
			String name;
			do
			{
				// The pre-increment makes the first candidate suffix 2, so with "Rule" already
				// taken the result is "Rule 2".
				name = String.Format("{0} {1}", _nameTemplate, ++index);
			} while (existingNamesLowercase.Contains(name.ToLowerInvariant()));

			return name;
		}
	}
}
