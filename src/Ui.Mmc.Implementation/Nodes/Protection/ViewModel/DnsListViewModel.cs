namespace Ui.Mmc.Implementation.Nodes.Protection.ViewModel
{
	using System;
	using System.Linq;

	using Enterprise.Common;
	using Enterprise.Common.ExtensionAlgorithms;
	using Enterprise.Configuration;
	using Enterprise.Configuration.Persistence;
	using Enterprise.Configuration.Subsets;
	using Enterprise.Configuration.Validation;
	using Enterprise.Ui.Mmc.Presentation.ViewModel;

	/// <summary>
	/// Вью-модель списка элементов, в основе которых лежат экземпляры типа
	/// <see cref="IDnsListItem"/>
	/// </summary>
	public sealed class DnsListViewModel : SubsetBasedEditableListViewModel<IDnsListItem>
	{
		#region Constructors

		public DnsListViewModel(
			SubsetEditableListViewModelParameters editableListViewModelParameters,
			ISubsetTypeManager subsetTypeManager)
			: base(
				editableListViewModelParameters,
				(x, y) => x.Zone == y.Zone)
		{
			_subsetTypeManager = subsetTypeManager;
			Init();
		}

		#endregion

		#region Not public members

		#region Not public methods

		/// <summary>
		/// Десериализует <see cref="IDnsListItem"/> из его строкового представления
		/// </summary>
		/// <param name="source">Строковое представление <see cref="IDnsListItem"/></param>
		/// <returns>Экземпляр <see cref="IDnsListItem"/></returns>
		/// <remarks>Метод должен быть парным для метода <see cref="SerializeModelItem"/></remarks>
		protected override IDnsListItem DeserializeModelItem(string source)
		{
			var modelItem = CreateItemModel();
			// Runs of spaces and tabs are treated as one separator. For example, "zone \t 5" gives
			// the two tokens "zone" and "5".
			var sourceItems = source.Split(SeparatorChars, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim());
			sourceItems.GetMultiple(
				value => modelItem.Zone = value,
				value => modelItem.Weight = int.Parse(value));
			return modelItem;
		}

		/// <summary>
		/// Преобразует объект <see cref="IDnsListItem"/> в строковое представление
		/// </summary>
		/// <param name="modelItem">
		/// Экземпляр <see cref="IDnsListItem"/>, который требуется преобразовать в строку
		/// </param>
		/// <returns>Строковое представление <see cref="IDnsListItem"/></returns>
		/// <remarks>Метод должен быть парным для метода <see cref="DeserializeModelItem"/></remarks>
		protected override string SerializeModelItem(IDnsListItem modelItem)
		{
			// A single space is used, which is one of the separators DeserializeModelItem splits
			// on. A zone must contain no space or tab to round-trip.
			return string.Format("{0} {1}", modelItem.Zone, modelItem.Weight);
		}

		/// <summary>
		/// Создаёт новый элемент-декоратор <see cref="IAddableItemViewModel{TModelItem}"/>
		/// </summary>
		/// <param name="validator">Валидатор</param>
		/// <returns>Созданный элемент-декоратор</returns>
		protected override IAddableItemViewModel<IDnsListItem> CreateItemViewModel(
			ISubsetValidator validator)
		{
			// The factory given to GetNotNull builds the exception used when no validator is
			// passed.
			return new DnsItemViewModel(validator.GetNotNull(() => new InvalidOperationException("Validator not set")));
		}

		/// <summary>
		/// Создаёт новый <see cref="IDnsListItem"/>
		/// </summary>
		/// <returns>Созданный экземпляр <see cref="IDnsListItem"/></returns>
		protected override IDnsListItem CreateItemModel()
		{
			// New items start from the subset defaults, so a field not set by a parsed string
			// keeps its default value.
			return (IDnsListItem)SubsetTypeManager.GetSubsetWithDefaultValues(_subsetTypeManager.CreateObject<IDnsListItem>(), typeof(IDnsListItem));
		}

		#endregion

		#endregion

		static readonly char[] SeparatorChars = { ' ', '\t' };
		readonly ISubsetTypeManager _subsetTypeManager;

	}
}
