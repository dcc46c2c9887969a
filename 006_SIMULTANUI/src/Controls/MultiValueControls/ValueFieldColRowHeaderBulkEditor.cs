using SIMULTAN.Data.MultiValues;
using System.Globalization;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// allSimulation multi value bulk editors for rows and columns
    /// </summary>
    public class ValueFieldColRowHeaderBulkEditor
    {
        /// <summary>
        /// Gets or sets the name of the Editor
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of editor
        /// </summary>
        public BulkEditorType EditorType { get; set; }

        /// <summary>
        /// Gets or sets the target type of the Editor
        /// </summary>
        public BulkEditorTargetType TargetType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueFieldColRowHeaderBulkEditor"/> class.
        /// </summary>
        /// <param name="name">Name of the Editor</param>
        /// <param name="editorType">Type of the Editor</param>
        /// <param name="targetType">Target type of the Editor</param>
        public ValueFieldColRowHeaderBulkEditor(string name, BulkEditorType editorType, BulkEditorTargetType targetType)
        {
            this.Name = name;
            this.EditorType = editorType;
            this.TargetType = targetType;
        }

        /// <summary>
        /// Edit multiValue data values
        /// </summary>
        /// <param name="table">table</param>
        /// <param name="startValue">Start Value</param>
        /// <param name="increment">Increment</param>
        /// <param name="headerName">header name</param>
        public void Edit(SimMultiValueBigTable table, double startValue, double increment, string headerName)
        {
            // TargetType picks the axis and EditorType the mode; any other combination leaves the
            // table unchanged.
            if (this.TargetType == BulkEditorTargetType.ColumnHeaders)
            {
                if (this.EditorType == BulkEditorType.IncreaseValue)
                {
                    // Headers are numbered in collection order; an empty collection changes
                    // nothing.
                    foreach (var item in table.ColumnHeaders)
                    {
                        // InvariantCulture keeps the decimal point as "." whatever the UI culture,
                        // so 0.5 is written "0.5" rather than "0,5" and headers read the same on
                        // every machine.
                        item.Name = startValue.ToString(CultureInfo.InvariantCulture);
                        // Accumulates by repeated addition, so the step builds up in double
                        // precision: start 0 with step 0.1 gives headers "0", "0.1", "0.2", then
                        // "0.30000000000000004".
                        startValue += increment;
                    }
                }
                else if (this.EditorType == BulkEditorType.ValueForAll)
                {
                    // headerName is written as given to every column, so all columns end up with
                    // the same name, including null.
                    foreach (var item in table.ColumnHeaders)
                    {
                        item.Name = headerName;
                    }
                }
            }
            else if (this.TargetType == BulkEditorTargetType.RowHeaders)
            {
                if (this.EditorType == BulkEditorType.IncreaseValue)
                {
                    foreach (var item in table.RowHeaders)
                    {
                        // Same numbering as for columns, with an invariant-culture decimal point.
                        item.Name = startValue.ToString(CultureInfo.InvariantCulture);
                        startValue += increment;
                    }
                }
                else if (this.EditorType == BulkEditorType.ValueForAll)
                {
                    foreach (var item in table.RowHeaders)
                    {
                        item.Name = headerName;
                    }
                }
            }
        }
    }
}
