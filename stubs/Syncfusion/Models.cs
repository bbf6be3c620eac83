// Stand-in for Syncfusion Essential JS 1 (not served here): the control settings the site builds.
using System.Collections.Generic;

namespace Syncfusion.JavaScript.Models
{
    public class GridProperties
    {
        public GridProperties()
        {
            Columns = new List<Column>();
        }

        public List<Column> Columns { get; set; }
    }

    /// <summary>
    /// A grid column. A column with a DataSource, ForeignKeyField and ForeignKeyValue shows the
    /// ForeignKeyValue of the DataSource item whose ForeignKeyField equals the row's Field.
    /// </summary>
    public class Column
    {
        public string Field { get; set; }
        public string HeaderText { get; set; }
        public object DataSource { get; set; }
        public string ForeignKeyField { get; set; }
        public string ForeignKeyValue { get; set; }
    }

    public class DropDownListProperties
    {
        public object DataSource { get; set; }
        public DropDownListFields DropDownListFields { get; set; }
        public string WatermarkText { get; set; }
        public string Width { get; set; }
    }

    public class DropDownListFields
    {
        public string Text { get; set; }
        public string Id { get; set; }
        public string Value { get; set; }
    }

    public class AutocompleteProperties
    {
        public object DataSource { get; set; }
        public AutocompleteFields AutocompleteFields { get; set; }
        public FilterOperatorType FilterType { get; set; }
        public string WatermarkText { get; set; }
        public string Width { get; set; }
        public bool ShowPopupButton { get; set; }
        public string Select { get; set; }
    }

    public class AutocompleteFields
    {
        public string Key { get; set; }
        public string Text { get; set; }
    }
}
