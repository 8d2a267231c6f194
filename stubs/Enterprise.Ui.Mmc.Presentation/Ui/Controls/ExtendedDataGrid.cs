// Stand-in for the maker's ExtendedDataGrid (Enterprise.Ui.Mmc.Presentation.Controls): the WPF data grid the views use, its columns built from their definitions.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ColumnDefinition = Enterprise.Ui.Mmc.Presentation.AttachedBehaviour.ColumnDefinition;

namespace Enterprise.Ui.Mmc.Presentation.Controls
{
    public class ExtendedDataGrid : DataGrid
    {
        public static readonly DependencyProperty ColumnDefinitionsProperty = DependencyProperty.Register("ColumnDefinitions", typeof(IEnumerable<ColumnDefinition>), typeof(ExtendedDataGrid),
            new PropertyMetadata((grid, e) => ((ExtendedDataGrid)grid).CreateColumns((IEnumerable<ColumnDefinition>)e.NewValue)));

        public IEnumerable<ColumnDefinition> ColumnDefinitions
        {
            get { return (IEnumerable<ColumnDefinition>)GetValue(ColumnDefinitionsProperty); }
            set { SetValue(ColumnDefinitionsProperty, value); }
        }

        private void CreateColumns(IEnumerable<ColumnDefinition> definitions)
        {
            Columns.Clear();
            foreach (var definition in definitions ?? new ColumnDefinition[0])
            {
                var settings = definition.Settings;
                var column = settings.CellTemplateKey == null
                    ? (DataGridColumn)new DataGridTextColumn { Binding = new Binding(settings.PropertyName) }
                    : new DataGridTemplateColumn { CellTemplate = (DataTemplate)FindResource(settings.CellTemplateKey) };
                column.Header = settings.Caption;
                column.SortMemberPath = settings.SortMemberPath;
                column.CanUserSort = settings.CanUserSort;
                column.Visibility = definition.Visible ? Visibility.Visible : Visibility.Collapsed;
                column.Width = double.IsNaN(definition.Width) ? DataGridLength.Auto : new DataGridLength(definition.Width);
                Columns.Add(column);
            }
        }
    }
}
