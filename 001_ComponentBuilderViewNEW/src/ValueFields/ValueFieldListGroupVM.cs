using SIMULTAN;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI.Filters;
using SIMULTAN.Utils;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// A group of the value fields of one <see cref="SimMultiValueType"/> in a value field list
    /// </summary>
    public class ValueFieldListGroupVM : BaseValueFieldListVM
    {
        /// <summary>
        /// The type of the value fields in this group
        /// </summary>
        public SimMultiValueType Type { get; }

        /// <summary>
        /// The name of the type in the language of the user interface
        /// </summary>
        public string TypeLocalizedNaming
        {
            get
            {
                switch (Type)
                {
                    case SimMultiValueType.Field3D: return Lang.CM_MULTIVALUETYPE_FIELD;
                    case SimMultiValueType.Function: return Lang.CM_MULTIVALUETYPE_FUNCTION;
                    default: return Lang.CM_MULTIVALUETYPE_TABLE;
                }
            }
        }

        /// <summary>
        /// The value fields of this group
        /// </summary>
        public ObservableCollection<ReadonlyValueFieldVM> Fields { get; }

        /// <summary>
        /// A view of the value fields sorted by name and filtered
        /// </summary>
        public ICollectionView FieldsView { get; }

        /// <inheritdoc/>
        public override IEnumerable Children => FieldsView;
        /// <inheritdoc/>
        public override IEnumerable UnfilteredChildren => Fields;

        /// <summary>
        /// Creates a new <see cref="ValueFieldListGroupVM"/>
        /// </summary>
        /// <param name="type">The type of the value fields in this group</param>
        public ValueFieldListGroupVM(SimMultiValueType type)
        {
            this.Type = type;
            this.Fields = new ObservableCollection<ReadonlyValueFieldVM>();
            this.Fields.CollectionChanged += Fields_CollectionChanged;

            this.FieldsView = CollectionViewSource.GetDefaultView(this.Fields);
            this.FieldsView.SortDescriptions.Add(new SortDescription(nameof(ReadonlyValueFieldVM.Name), ListSortDirection.Ascending));
            ((ListCollectionView)this.FieldsView).IsLiveSorting = true;
            ((ListCollectionView)this.FieldsView).LiveSortingProperties.Add(nameof(ReadonlyValueFieldVM.Name));
            this.FieldsView.Filter = x => x is ReadonlyValueFieldVM vm && vm.IsMatch;
        }

        private void Fields_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed fields are no longer shown, so they let go of their value field
            if (e.OldItems != null)
            {
                foreach (ReadonlyValueFieldVM field in e.OldItems)
                    field.Dispose();
            }
        }

        /// <inheritdoc/>
        public override void GetSelectedItems(List<BaseValueFieldListVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
            this.Fields.ForEach(x => x.GetSelectedItems(resultList));
        }

        /// <inheritdoc/>
        public override bool Filter(IFilter filter, Regex highlightRegex)
        {
            bool isMatch = base.Filter(filter, highlightRegex);
            this.FieldsView.Refresh();
            return isMatch;
        }
    }
}
