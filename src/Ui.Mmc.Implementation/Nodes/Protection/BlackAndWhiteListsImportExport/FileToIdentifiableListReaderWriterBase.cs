/*
 * Reads exclusion items from a file and writes the stored list to one. The file extension picks
 * the input format. A match with the configured export extension is parsed as an XML-serialized
 * subset, and anything else is read as plain text with one item value per line. Text lines become
 * new items stamped with a fresh Id, the value, the current UTC time and the acting user, then
 * passed to the subclass hook. WriteToFile serializes the loaded subset, so a file it writes under
 * the export extension reads back through the subset branch.
 */
using Configuration.SecurityForExchange;
using Configuration.SecurityForExchange.Antispam.Engine;
using Common.Configuration.BigListStorage;
using Enterprise.Common;
using Enterprise.Common.XmlSerialization;
using Enterprise.Configuration;
using Enterprise.Configuration.Persistence;
using Enterprise.Configuration.Subsets;
using Enterprise.Ui.Mmc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ui.Mmc.Implementation.Nodes.Protection.BlackAndWhiteListsImportExport
{
	public abstract class FileToIdentifiableListReaderWriterBase<TItemsSubset, TItem> : IFileToIdentifiableListReader<TItem>,
		ISettingsToFileWriter
		where TItemsSubset : IBigListSubset<TItem> where TItem : class, IAntispamExclusionsItem
	{
		private readonly string _exportedSubsetRelatedFileExtension;
		private readonly IXmlSerializerProvider _xmlSerializerProvider;
		private readonly ICurrentTimeProvider _currentTimeProvider;
		private readonly IObjectCreator _objectCreator;
		private readonly string _actingUserDisplayName;
		private readonly ISubsetTypeManager _subsetTypeManager;
		private readonly IConfigurationManager _configurationManager;

		/// <summary>
		/// Called last for each text-line item, after the base fields are set, so a subclass can
		/// fill type-specific fields or overwrite the base ones.
		/// </summary>
		protected abstract void InitializeItem(TItem item);

		protected FileToIdentifiableListReaderWriterBase(IXmlSerializerProvider xmlSerializerProvider, ISubsetTypeManager subsetTypeManager, IConfigurationManager configurationManager,
			ICurrentTimeProvider currentTimeProvider, IObjectCreator objectCreator, string actingUserDisplayName, string exportedSubsetRelatedFileExtension)
		{
			_xmlSerializerProvider = xmlSerializerProvider;
			_currentTimeProvider = currentTimeProvider;
			_objectCreator = objectCreator;
			_actingUserDisplayName = actingUserDisplayName;
			_subsetTypeManager = subsetTypeManager;
			_configurationManager = configurationManager;
			_exportedSubsetRelatedFileExtension = exportedSubsetRelatedFileExtension;
		}

		public virtual IEnumerable<TItem> ReadFromFile(string filePath, IOperationTracker operationTracker)
		{
			string fileContent = File.ReadAllText(filePath);

			var readItems = new List<TItem>();

			if (IsInputFileSubset(filePath))
			{
				readItems = DeserializeItemsFromSubsetFile(fileContent);

				// Ids stored in the file are discarded; each item gets a new Guid string.
				readItems.ForEach(item => item.Id = Guid.NewGuid().ToString());
			}
			else
			{
				// Splitting on both characters and dropping empties handles CRLF and blank lines,
				// so "a\r\n\r\nb" yields two values; a line of only spaces is kept and trims to an
				// empty value.
				var lines = fileContent.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				// ShouldStop is checked before each line while AddRange enumerates; once it is
				// set, later lines are skipped and the partial list is returned.
				readItems.AddRange(lines.TakeWhile(line => !operationTracker.ShouldStop).Select(line => CreateAndInitItem(line.Trim())));
			}

			return readItems;
		}

		public void WriteToFile(string filePath)
		{
			var subset = _configurationManager.Load<TItemsSubset>();

			File.WriteAllText(filePath, _xmlSerializerProvider.Serialize(subset));
		}

		private TItem CreateAndInitItem(string itemValue)
		{
			var item = _objectCreator.CreateObject<TItem>();

			item.Id = Guid.NewGuid().ToString();
			item.ItemValue = itemValue;
			item.ModificationDateTimeUtc = _currentTimeProvider.GetCurrentUtcTime();
			item.ModifiedByUser = _actingUserDisplayName;

			InitializeItem(item);

			return item;
		}

		private bool IsInputFileSubset(string filePath)
		{
			var extension = Path.GetExtension(filePath);

			if (extension == null)
				return false;

			// The leading dot is trimmed and case is ignored, so with a configured extension of
			// abc both list.abc and LIST.ABC match.
			return string.Equals(_exportedSubsetRelatedFileExtension, extension.TrimStart('.'), StringComparison.OrdinalIgnoreCase);
		}

		private List<TItem> DeserializeItemsFromSubsetFile(string content)
		{
			// The subset type parameter is mapped to its implementation type, which is the type
			// handed to the deserializer.
			var subsetType = _subsetTypeManager.GetImplementationType(typeof(TItemsSubset));

			return _xmlSerializerProvider.Deserialize<TItemsSubset>(content, subsetType).Items.ToList();
		}
	}
}
