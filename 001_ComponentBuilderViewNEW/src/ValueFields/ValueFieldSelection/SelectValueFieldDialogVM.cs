using SIMULTAN.Data.MultiValues;
using SIMULTAN.UI;
using SIMULTAN.UI.Filters;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace ComponentBuilder.ViewNEW.ValueFields.ValueFieldSelection
{
    /// <summary>
    /// View model of the <see cref="SelectValueFieldDialog"/>: lists the value fields the filter lets through, grouped by type
    /// </summary>
    public class SelectValueFieldDialogVM : ViewModelBase
    {
        /// <summary>
        /// The groups of value fields, one per type. Holds at least one group
        /// </summary>
        public ObservableCollection<ValueFieldListGroupVM> Groups { get; }

        /// <summary>
        /// The selected value field, null when no value field is selected
        /// </summary>
        public SimMultiValue SelectedItem
        {
            get { return selectedItem; }
            private set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;
                    NotifyPropertyChanged(nameof(SelectedItem));
                }
            }
        }
        private SimMultiValue selectedItem;

        /// <summary>
        /// The services of the application
        /// </summary>
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Creates a new <see cref="SelectValueFieldDialogVM"/>
        /// </summary>
        /// <param name="multiValueCollection">The value fields</param>
        /// <param name="filter">Decides which value fields are offered, null offers all</param>
        /// <param name="serviceProvider">The services of the application</param>
        public SelectValueFieldDialogVM(SimMultiValueCollection multiValueCollection, IValueFieldFilter filter, IServicesProvider serviceProvider)
        {
            if (multiValueCollection == null)
                throw new ArgumentNullException(nameof(multiValueCollection));

            this.ServiceProvider = serviceProvider;
            this.Groups = new ObservableCollection<ValueFieldListGroupVM>();

            foreach (var fields in multiValueCollection.Where(x => filter == null || filter.IsMatch(x)).GroupBy(x => x.MVType).OrderBy(x => x.Key))
            {
                var group = new ValueFieldListGroupVM(fields.Key);
                fields.ForEach(x => group.Fields.Add(new ReadonlyValueFieldVM(x)));
                this.Groups.Add(group);
            }

            // The dialog and its callers expect at least one group
            if (this.Groups.Count == 0)
                this.Groups.Add(new ValueFieldListGroupVM(SimMultiValueType.BigTable));
        }

        /// <summary>
        /// Filters the value fields
        /// </summary>
        /// <param name="filter">The filter, null shows all value fields</param>
        /// <param name="highlightRegex">The regular expression for highlighting matched names</param>
        public void Filter(IFilter filter, Regex highlightRegex)
        {
            this.Groups.ForEach(x => x.Filter(filter, highlightRegex));
        }

        /// <summary>
        /// Takes over the selection of the list after it has changed
        /// </summary>
        public void SelectionChanged()
        {
            var selection = new List<BaseValueFieldListVM>();
            this.Groups.ForEach(x => x.GetSelectedItems(selection));

            this.SelectedItem = selection.OfType<ReadonlyValueFieldVM>().FirstOrDefault()?.Field;
        }
    }
}
