// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AttachedBehaviour): one column of a grid, as the user arranged it.
namespace Enterprise.Ui.Mmc.Presentation.AttachedBehaviour
{
    public sealed class ColumnDefinition
    {
        public string PropertyName { get; set; }

        public double Width { get; set; }

        public bool IsVisible { get; set; }
    }
}
