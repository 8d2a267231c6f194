// Stand-in for the maker's framework (Enterprise.Ui.Mmc.Presentation.AttachedBehaviour): the columns of a grid, their fixed settings and the kept widths and visibility.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Enterprise.Configuration;

namespace Enterprise.Ui.Mmc.Presentation.AttachedBehaviour
{
    public interface IColumnDefinitionSubset
    {
        string Name { get; set; }

        double Width { get; set; }

        bool Visible { get; set; }
    }

    public interface IColumnDefinitionsSubset
    {
        ICollection<IColumnDefinitionSubset> Columns { get; }
    }

    public sealed class PermanentColumnSettings
    {
        public PermanentColumnSettings(string propertyName, string caption, bool canUserSort, bool isAlwaysVisible, string sortMemberPath)
            : this(propertyName, caption, canUserSort, isAlwaysVisible, sortMemberPath, null)
        {
        }

        public PermanentColumnSettings(string propertyName, string caption, bool canUserSort, bool isAlwaysVisible, string sortMemberPath, string cellTemplateKey)
        {
            PropertyName = propertyName;
            Caption = caption;
            CanUserSort = canUserSort;
            IsAlwaysVisible = isAlwaysVisible;
            SortMemberPath = sortMemberPath;
            CellTemplateKey = cellTemplateKey;
        }

        public string PropertyName { get; private set; }

        public string Caption { get; private set; }

        public bool CanUserSort { get; private set; }

        public bool IsAlwaysVisible { get; private set; }

        public string SortMemberPath { get; private set; }

        public string CellTemplateKey { get; private set; }
    }

    public sealed class ColumnDefinition
    {
        public ColumnDefinition(PermanentColumnSettings settings, IColumnDefinitionSubset column)
        {
            Settings = settings;
            Width = column == null ? double.NaN : column.Width;
            Visible = settings.IsAlwaysVisible || (column != null && column.Visible);
        }

        public PermanentColumnSettings Settings { get; private set; }

        public double Width { get; set; }

        public bool Visible { get; set; }
    }

    public sealed class ColumnDefinitions : IEnumerable<ColumnDefinition>
    {
        private readonly ColumnDefinition[] _columns;

        public ColumnDefinitions(IEnumerable<PermanentColumnSettings> permanentSettings, IColumnDefinitionsSubset subset)
        {
            _columns = permanentSettings.Select(settings => new ColumnDefinition(settings, subset.Columns.FirstOrDefault(column => column.Name == settings.PropertyName))).ToArray();
        }

        public IEnumerator<ColumnDefinition> GetEnumerator()
        {
            return ((IEnumerable<ColumnDefinition>)_columns).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public sealed class ColumnDefinitionsSubsetFactory
    {
        private readonly IObjectCreator _objectCreator;

        public ColumnDefinitionsSubsetFactory(IObjectCreator objectCreator)
        {
            _objectCreator = objectCreator;
        }

        public double CreateDataGridLength(int width)
        {
            return width;
        }

        public double CreateAutoSizedDataGridLength()
        {
            return double.NaN;
        }

        public void FillColumnDefinitionsSubset(IColumnDefinitionsSubset subset, ColumnTemplate[] templates)
        {
            foreach (var template in templates)
            {
                var column = _objectCreator.CreateObject<IColumnDefinitionSubset>();
                column.Name = template.Name;
                column.Width = template.Width;
                column.Visible = template.Visible;
                subset.Columns.Add(column);
            }
        }

        public sealed class ColumnTemplate
        {
            public ColumnTemplate(string name, double width, bool visible)
            {
                Name = name;
                Width = width;
                Visible = visible;
            }

            public string Name { get; private set; }

            public double Width { get; private set; }

            public bool Visible { get; private set; }
        }
    }
}
