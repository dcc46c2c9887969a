/*
 * Edits the taxonomy-entry tags of several values at once. Each change to Values runs
 * UpdateEntries, which shows the shared entries only when every MultiTaxonomyEntrySelectionVM
 * matches the first in count and contents; otherwise Entries is empty and HasSameValue is false.
 * AddTag and RemoveTag never edit the current values. They build one new VM and assign a fresh
 * list that repeats it once per value, which fires Values_Changed and rebuilds Entries. The
 * Entries setter moves event subscriptions from the old items to the new ones and raises change
 * notifications.
 */
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    public class MultiTaxonomyEntrySelectionControl : Control, System.ComponentModel.INotifyPropertyChanged
    {

        public static readonly DependencyProperty ServicesProviderProperty =
           DependencyProperty.Register("ServiceProvider", typeof(IServicesProvider), typeof(MultiTaxonomyEntrySelectionControl),
               new PropertyMetadata(null));
        public IServicesProvider ServiceProvider
        {
            get { return (IServicesProvider)GetValue(ServicesProviderProperty); }
            set { SetValue(ServicesProviderProperty, value); }
        }


        public static readonly DependencyProperty ValuesProperty =
           DependencyProperty.Register("Values", typeof(IEnumerable<object>), typeof(MultiTaxonomyEntrySelectionControl),
               new PropertyMetadata(null, Values_Changed));
        public IEnumerable<object> Values
        {
            get { return (IEnumerable<object>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }
        /// <summary>
        /// Yields only the items of Values that are MultiTaxonomyEntrySelectionVM, and an empty
        /// sequence when Values is null.
        /// </summary>
        public IEnumerable<MultiTaxonomyEntrySelectionVM> TypedValues
        {
            get { return Values == null ? Enumerable.Empty<MultiTaxonomyEntrySelectionVM>() : Values.OfType<MultiTaxonomyEntrySelectionVM>(); }
        }


        public static readonly DependencyProperty HasSameValueProperty =
            DependencyProperty.Register("HasSameValue", typeof(bool), typeof(MultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(true)); //Do not add a change handler, it will bot work
        public bool HasSameValue
        {
            get { return (bool)GetValue(HasSameValueProperty); }
            set { SetValue(HasSameValueProperty, value); }
        }

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(MultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(false));
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private List<TaxonomyEntryListEntryVM> entries;
        public List<TaxonomyEntryListEntryVM> Entries
        {
            get => entries;
            // Detaching before replacing the list means items that are no longer shown stop
            // reacting. IsEmpty is raised as well because it is derived from Entries.
            set
            {
                entries?.ForEach(x => x.DetachEvents());
                entries = value;
                entries?.ForEach(x => x.AttachEvents());

                NotifyPropertyChanged(nameof(Entries));
                NotifyPropertyChanged(nameof(IsEmpty));


                AddTagCommand.RaiseExecuteChanged();
            }
        }

        public bool IsEmpty => this.Entries == null || !this.Entries.Any();

        public LCommand AddTagCommand { get; }

        public MultiTaxonomyEntrySelectionControl()
        {
            // Values is still null here, so UpdateEntries returns at once and never reaches the
            // Entries setter, which uses AddTagCommand before the next line assigns it.
            this.UpdateEntries();

            this.AddTagCommand = new LCommand((x) => this.AddTag(), (x) => this.AddTag_CanExecute());
        }


        private void AddTag()
        {
            if (this.ServiceProvider != null)
            {
                var service = this.ServiceProvider.GetService<ITaxonomyEntrySelectionService>();

                // The first shown entry is passed to the selection service, or null when there is
                // none. A null result leaves every value unchanged.
                var selection = service.SelectTaxonomyEntries(this.Entries?.FirstOrDefault()?.Entry);
                if (selection != null)
                {
                    List<MultiTaxonomyEntrySelectionVM> newValue = new List<MultiTaxonomyEntrySelectionVM>(); //Create a copy of the values that we can manipulate
                    var count = this.Values.Count();
                    // The hash set unions current and selected entries without duplicates. For
                    // example, current {A,B} and selection {B,C} give {A,B,C}.
                    HashSet<SimTaxonomyEntry> filtered = this.Entries.Select(x => x.Entry).ToHashSet();
                    selection.ForEach(x => filtered.Add(x));
                    MultiTaxonomyEntrySelectionVM newVM = new MultiTaxonomyEntrySelectionVM(filtered.Select(x => new TaxonomyEntryListEntryVM(x)));
                    // The same VM instance is added once per original value. With three values,
                    // the list holds three references to one VM, so all values receive identical
                    // entries.
                    for (int i = 0; i < count; i++)
                    {
                        newValue.Add(newVM);
                    }
                    this.Values = newValue; //Trigger changed event
                }
            }
        }
        private bool AddTag_CanExecute()
        {
            return !this.IsReadOnly;
        }

        internal void RemoveTag(BaseTaxonomyEntryListEntryVM entry)
        {
            // Without an entry or shown entries there is nothing to remove, and Values stays as it
            // is.
            if (entry == null || this.Entries == null) return;

            List<MultiTaxonomyEntrySelectionVM> newValue = new List<MultiTaxonomyEntrySelectionVM>(); //Create a copy of the values that we can manipulate
            var count = this.Values.Count();
            MultiTaxonomyEntrySelectionVM newVM = new MultiTaxonomyEntrySelectionVM(this.Entries);
            // Only the new VM loses the entry. It is then repeated once per value, as in AddTag.
            newVM.Remove(entry);
            for (int i = 0; i < count; i++)
            {
                newValue.Add(newVM);
            }
            this.Values = newValue; //Trigger changed event

        }

        internal bool RemoveTag_CanExecute()
        {
            return !this.IsReadOnly;
        }

        private void UpdateEntries()
        {
            if (Values != null)
            {
                var typed = this.TypedValues;
                // When Values contains no MultiTaxonomyEntrySelectionVM, Entries and HasSameValue
                // keep their previous state.
                if (!typed.Any()) return;

                bool nonMatchingValues = false;

                //Check if all values have the same number of entries
                var countFirst = typed.First().Count;
                foreach (var typedVal in typed)
                {
                    if (typedVal.Count != countFirst)
                    {
                        nonMatchingValues = true;
                        break;
                    }
                }

                //Check if all entries are the same
                if (!nonMatchingValues)
                {
                    // With equal counts, any entry outside the first value's set marks a mismatch.
                    // For example, first {A,B} and other {A,C} fails because C is not in the set.
                    var indexEntries = typed.First().Select(x => x.Entry).ToHashSet(); //Create a hashset containing all entries of the first value

                    foreach (var typedVal in typed)
                    {
                        foreach (var item in typedVal)
                        {
                            if (!indexEntries.Contains(item.Entry))
                            {
                                nonMatchingValues = true;
                                break;
                            }
                        }
                        if (nonMatchingValues) break;
                    }
                }

                if (!nonMatchingValues)
                {
                    // The first value's items stand for all values once they are known to match.
                    var first = typed.First().ToList();
                    // Links each entry back to this control.
                    first.ForEach(x => x.ParentControl = this);
                    // Items that are not TaxonomyEntryListEntryVM are dropped from the shown list.
                    this.Entries = first.OfType<TaxonomyEntryListEntryVM>().ToList();
                }
                else
                {
                    this.Entries = new List<TaxonomyEntryListEntryVM>();
                }


                // HasSameValue is set on every pass that finds typed values, including when the
                // values differ.
                this.HasSameValue = !nonMatchingValues;
            }
        }

        /// <summary>
        /// Static callback of ValuesProperty that forwards each change to the instance so its
        /// Entries are rebuilt.
        /// </summary>
        private static void Values_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (MultiTaxonomyEntrySelectionControl)d;
            control.UpdateEntries();
        }


        #region INotifyPropertyChanged

        public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's property name. A null name raises no event.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            if (propertyName != null)
            {
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
