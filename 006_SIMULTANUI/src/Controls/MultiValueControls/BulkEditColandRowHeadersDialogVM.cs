using SIMULTAN.Data.MultiValues;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SIMULTAN.UI.Controls.MultiValueControls
{
    /// <summary>
    /// View model of the <see cref="BulkEditColandRowHeadersDialog"/>: the editors to choose from and their parameters.
    /// <see cref="Edit"/> applies the chosen editor to the table
    /// </summary>
    public class BulkEditColandRowHeadersDialogVM : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The editors to choose from
        /// </summary>
        public List<ValueFieldColRowHeaderBulkEditor> Editors { get; } = new List<ValueFieldColRowHeaderBulkEditor>();

        /// <summary>
        /// The chosen editor
        /// </summary>
        public ValueFieldColRowHeaderBulkEditor SelectedEditor
        {
            get { return selectedEditor; }
            private set
            {
                selectedEditor = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(IsIncreaseValue));
                NotifyPropertyChanged(nameof(IsValueForAll));
            }
        }
        private ValueFieldColRowHeaderBulkEditor selectedEditor;

        /// <summary>
        /// True when the chosen editor numbers the headers (it takes <see cref="StartValue"/> and <see cref="Increment"/>)
        /// </summary>
        public bool IsIncreaseValue => this.SelectedEditor?.EditorType == BulkEditorType.IncreaseValue;

        /// <summary>
        /// True when the chosen editor gives all headers one name (it takes <see cref="HeaderName"/>)
        /// </summary>
        public bool IsValueForAll => this.SelectedEditor?.EditorType == BulkEditorType.ValueForAll;

        /// <summary>
        /// The number of the first header
        /// </summary>
        public double StartValue { get; set; } = 0.0;

        /// <summary>
        /// The step from header to header
        /// </summary>
        public double Increment { get; set; } = 1.0;

        /// <summary>
        /// The name given to all headers
        /// </summary>
        public string HeaderName { get; set; } = string.Empty;

        #endregion

        private SimMultiValueBigTable table;

        /// <summary>
        /// Creates a new <see cref="BulkEditColandRowHeadersDialogVM"/>
        /// </summary>
        /// <param name="table">The table whose headers are edited</param>
        /// <param name="targetType">Which headers can be edited</param>
        public BulkEditColandRowHeadersDialogVM(SimMultiValueBigTable table, BulkEditorTargetType targetType)
        {
            this.table = table;

            if (targetType != BulkEditorTargetType.RowHeaders)
            {
                this.Editors.Add(new ValueFieldColRowHeaderBulkEditor(Lang.CM_VALUEFIELDS_BULKEDITOR_COLINCRE, BulkEditorType.IncreaseValue, BulkEditorTargetType.ColumnHeaders));
                this.Editors.Add(new ValueFieldColRowHeaderBulkEditor(Lang.CM_VALUEFIELDS_BULKEDITOR_COLSAMEFORALL, BulkEditorType.ValueForAll, BulkEditorTargetType.ColumnHeaders));
            }
            if (targetType != BulkEditorTargetType.ColumnHeaders)
            {
                this.Editors.Add(new ValueFieldColRowHeaderBulkEditor(Lang.CM_VALUEFIELDS_BULKEDITHEADERS_INCREMENT, BulkEditorType.IncreaseValue, BulkEditorTargetType.RowHeaders));
                this.Editors.Add(new ValueFieldColRowHeaderBulkEditor(Lang.CM_VALUEFIELDS_BULKEDITHEADERS_VALUEFORALL, BulkEditorType.ValueForAll, BulkEditorTargetType.RowHeaders));
            }
        }

        /// <summary>
        /// Chooses an editor
        /// </summary>
        /// <param name="selected">The editor chosen in the dialog</param>
        public void OnSelectionChanged(object selected)
        {
            this.SelectedEditor = selected as ValueFieldColRowHeaderBulkEditor;
        }

        /// <summary>
        /// Applies the chosen editor with its parameters to the table. Does nothing when no editor is chosen
        /// </summary>
        public void Edit()
        {
            this.SelectedEditor?.Edit(this.table, this.StartValue, this.Increment, this.HeaderName);
        }
    }
}
