using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Controls.TypeEditors;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.Behaviours
{
    /// <summary>
    /// A taxonomy entry in the ordered list of an <see cref="OrderedMultiTaxonomyEntrySelectionControl"/> (the slots of a
    /// component): can be removed, moved forward or backward and set as the main slot, and be a drop target
    /// </summary>
    public class OrderedTaxonomyEntryListEntryVM : BaseTaxonomyEntryListEntryVM
    {
        /// <summary>
        /// The component whose slots the list shows
        /// </summary>
        public SimComponent Component { get; }

        /// <summary>
        /// The control that shows the entry. Set by the control
        /// </summary>
        public OrderedMultiTaxonomyEntrySelectionControl ParentControl { get; set; }

        /// <summary>
        /// Where a dragged entry would be dropped relative to this one
        /// </summary>
        public DropState IsValidDropOver
        {
            get { return isValidDropOver; }
            set { isValidDropOver = value; NotifyPropertyChanged(); }
        }
        private DropState isValidDropOver = DropState.None;

        /// <summary>
        /// Removes the entry
        /// </summary>
        public ICommand RemoveCommand { get; }
        /// <summary>
        /// Moves the entry one place forward
        /// </summary>
        public ICommand OrderForwardCommand { get; }
        /// <summary>
        /// Moves the entry one place backward
        /// </summary>
        public ICommand OrderBackwardCommand { get; }
        /// <summary>
        /// Makes the entry the main slot of the component
        /// </summary>
        public ICommand SetToMainCommand { get; }

        /// <summary>
        /// Creates a new <see cref="OrderedTaxonomyEntryListEntryVM"/>
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        /// <param name="component">The component whose slots the list shows</param>
        public OrderedTaxonomyEntryListEntryVM(SimTaxonomyEntry entry, SimComponent component) : base(entry)
        {
            this.Component = component;
            this.RemoveCommand = new LCommand(x => this.ParentControl?.RemoveSlot(this), x => this.ParentControl != null && this.ParentControl.RemoveSlot_CanExecute());
            this.OrderForwardCommand = new LCommand(x => this.ParentControl?.OnOrderForwardCommand(this), x => this.ParentControl != null && this.ParentControl.OnOrderForwardCommand_CanExecute());
            this.OrderBackwardCommand = new LCommand(x => this.ParentControl?.OnOrderBackwardCommand(this), x => this.ParentControl != null && this.ParentControl.OnOrderBackwardCommand_CanExecute());
            this.SetToMainCommand = new LCommand(x => this.ParentControl?.OnSetToMainCommand(this), x => this.ParentControl != null && this.ParentControl.SetToMainCommand_CanExecute());
        }

        /// <summary>
        /// Moves the dragged entries (a list of taxonomy entries) before (<see cref="DropState.Front"/>) or after
        /// (<see cref="DropState.Back"/>) this entry
        /// </summary>
        /// <param name="data">The dragged data</param>
        /// <param name="state">Where the entries are dropped</param>
        public void Drop(IDataObject data, DropState state)
        {
            if (this.ParentControl == null || state == DropState.None || !(data.GetData(typeof(List<SimTaxonomyEntry>)) is List<SimTaxonomyEntry> entries))
                return;

            foreach (var entry in entries)
                this.ParentControl.ChangeTaxEntryOrder(entry, this, state == DropState.Front);
        }
    }

    /// <summary>
    /// The ordered taxonomy entries (slots) of a component as an <see cref="OrderedMultiTaxonomyEntrySelectionControl"/>
    /// edits them. The control hands a new instance back when the entries change
    /// </summary>
    public class OrderedMultiTaxonomyEntrySelectionVM : IEnumerable<OrderedTaxonomyEntryListEntryVM>
    {
        private List<OrderedTaxonomyEntryListEntryVM> entries;

        /// <summary>
        /// The component whose slots these are
        /// </summary>
        public SimComponent Component { get; }

        /// <summary>
        /// The number of entries
        /// </summary>
        public int Count => this.entries.Count;

        /// <summary>
        /// Creates a new <see cref="OrderedMultiTaxonomyEntrySelectionVM"/>
        /// </summary>
        /// <param name="entries">The entries in their order</param>
        /// <param name="component">The component whose slots these are</param>
        public OrderedMultiTaxonomyEntrySelectionVM(List<OrderedTaxonomyEntryListEntryVM> entries, SimComponent component)
        {
            this.entries = new List<OrderedTaxonomyEntryListEntryVM>(entries);
            this.Component = component;
        }

        /// <summary>
        /// Removes an entry
        /// </summary>
        /// <param name="entry">The entry</param>
        /// <returns>True when the entry was part of the list</returns>
        public bool Remove(BaseTaxonomyEntryListEntryVM entry)
        {
            return entry is OrderedTaxonomyEntryListEntryVM typed && this.entries.Remove(typed);
        }

        /// <inheritdoc />
        public IEnumerator<OrderedTaxonomyEntryListEntryVM> GetEnumerator()
        {
            return this.entries.GetEnumerator();
        }

        /// <inheritdoc />
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
