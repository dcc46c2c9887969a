/*
 * Edits an ordered list of taxonomy entries that is shared by one or more edited items in a WPF
 * control. Values holds one view model per item. Values_Changed calls UpdateEntries, which
 * compares those view models: when they match, it exposes the first one's rows as Entries; when
 * they differ, it shows an empty list and sets HasSameValue to false. Adding, removing and
 * reordering all build one new view model from the current Entries and assign it once per item to
 * Values, and the same callback then rebuilds Entries. The preview drag handlers ask CanDrop for
 * an effect and a front/back position, which they pass to a lazily created adorner manager and, on
 * drop, to the row's view model.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.Overlays;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// Control for editing lists of taxonomy references
    /// </summary>
    public class OrderedMultiTaxonomyEntrySelectionControl : Control, System.ComponentModel.INotifyPropertyChanged, IDragCommandSource
    {
        #region Properties
        /// <summary>
        /// Gets or sets the services provider used by the control
        /// </summary>
        public static readonly DependencyProperty ServicesProviderProperty =
            DependencyProperty.Register(nameof(ServiceProvider), typeof(IServicesProvider), typeof(OrderedMultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(null));
        /// <summary>
        /// Gets or sets the services provider used by the control
        /// </summary>
        public IServicesProvider ServiceProvider
        {
            get => (IServicesProvider)GetValue(ServicesProviderProperty);
            set => SetValue(ServicesProviderProperty, value);
        }



        /// <summary>
        /// Gets or sets the values displayed in this control
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(nameof(Values), typeof(IEnumerable<object>), typeof(OrderedMultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(null, Values_Changed));

        /// <summary>
        /// Gets or sets the values displayed in this control
        /// </summary>
        public IEnumerable<object> Values
        {
            get => (IEnumerable<object>)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }

        /// <summary>
        /// Gets the values displayed in this control
        /// </summary>
        public List<OrderedMultiTaxonomyEntrySelectionVM> TypedValues
        {
            get
            {
                // A null Values yields a new empty list. Items of other types are dropped by
                // OfType, and every read builds a fresh list.
                if (Values == null) { return new List<OrderedMultiTaxonomyEntrySelectionVM>(); }
                return Values.OfType<OrderedMultiTaxonomyEntrySelectionVM>().ToList();
            }
        }


        /// <summary>
        /// Gets or sets if the control displays different data. True if the control displays equal data.
        /// </summary>
        public static readonly DependencyProperty HasSameValueProperty =
            DependencyProperty.Register(nameof(HasSameValue), typeof(bool), typeof(OrderedMultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(true));
        /// <summary>
        /// Gets or sets if the control displays different data. True if the control displays equal data.
        /// </summary>
        public bool HasSameValue
        {
            get => (bool)GetValue(HasSameValueProperty);
            set => SetValue(HasSameValueProperty, value);
        }

        /// <summary>
        /// Gets or sets if the edit is readonly
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(OrderedMultiTaxonomyEntrySelectionControl),
                new PropertyMetadata(false));
        /// <summary>
        /// Gets or sets if the edit is readonly
        /// </summary>
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        /// <summary>
        /// The <see cref="ICommand"/> for starting the drag events
        /// </summary>
        public ICommand StartDragCommand { get; private set; }

        /// <summary>
        /// Gets the command for adding a tag
        /// </summary>
        public LCommand AddTagCommand { get; }

        /// <summary>
        /// Backing field for Entries. Its row view models have their events attached only while the
        /// control is loaded.
        /// </summary>
        private List<OrderedTaxonomyEntryListEntryVM> entries;
        /// <summary>
        /// Gets the list with taxonomy entries
        /// </summary>
        public List<OrderedTaxonomyEntryListEntryVM> Entries
        {
            get => entries;
            set
            {
                // Detaching the outgoing rows first keeps replaced view models from staying
                // subscribed after the list is swapped.
                if (entries != null)
                {
                    entries.ForEach(x => { x.DetachEvents(); });
                }

                entries = value;

                // While the control is not loaded, attaching is left to the Loaded handler, so
                // rows are never subscribed outside the visual tree.
                if (entries != null && IsLoaded)
                {
                    entries.ForEach(x => { x.AttachEvents(); });
                }

                NotifyPropertyChanged(nameof(Entries));
                // IsEmpty is derived from Entries, so both names are raised together.
                NotifyPropertyChanged(nameof(IsEmpty));

                // Whether a tag can be added depends on the control's state, so bound buttons are
                // told to re-query after every list change.
                AddTagCommand.RaiseExecuteChanged();

            }
        }

        /// <summary>
        /// Gets if there is no taxonomy entry
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True both for a null list and for a list with zero rows.
                return Entries == null || !Entries.Any();
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Creates a new instance of <see cref="OrderedMultiTaxonomyEntrySelectionControl"/>
        /// </summary>
        public OrderedMultiTaxonomyEntrySelectionControl()
        {
            // At construction Values still holds its default null, so this returns at once. The
            // Entries setter, which touches AddTagCommand, is therefore not reached before the
            // command is created below.
            UpdateEntries();

            this.AddTagCommand = new LCommand(
                execute: x => AddTag(),
                canExecute: (x) => AddTag_CanExecute());

            this.StartDragCommand = new LCommand(x => OnStartDragCommand(), t => true);


            // These two handlers mirror the Entries setter's attach/detach, so row subscriptions
            // follow the control entering and leaving the visual tree.
            Unloaded += OrderedMultiTaxonomyEntrySelectionControl_Unloaded;
            Loaded += OrderedMultiTaxonomyEntrySelectionControl_Loaded;
        }

        private void OrderedMultiTaxonomyEntrySelectionControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Entries != null)
            {
                Entries.ForEach(x => { x.AttachEvents(); });
            }
        }

        private void OrderedMultiTaxonomyEntrySelectionControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (Entries != null)
            {
                Entries.ForEach(x => { x.DetachEvents(); });
            }
        }

        /// <summary>
        /// Called when the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Preview (tunnelling) drag events reach this control before child elements such as
            // the list items can handle them.
            this.PreviewDragEnter += OrderedTaxEntryList_PreviewDragEnter;
            this.PreviewDragOver += OrderedTaxEntryList_PreviewDragOver;
            this.PreviewDrop += OrderedTaxEntryList_PreviewDrop;
            this.PreviewDragLeave += OrderedTaxEntryList_PreviewDragLeave;
        }

        private void OnStartDragCommand()
        {
            // Package the data.
            var data = new DataObject();

            // Only selected rows are packaged. With none selected the DataObject stays empty, and
            // CanDrop later answers None for it.
            var selectedEntries = Entries.Where(t => t.IsSelected);
            if (selectedEntries.Count() > 0)
            {
                data.SetData(typeof(List<SimTaxonomyEntry>), selectedEntries.Select(t => t.Entry).ToList());
            }

            // Inititate the drag-and-drop operation.
            DragDropEffects de = DragDropEffects.Copy | DragDropEffects.Link;
            // Copy, Link and Move are all offered, but CanDrop only ever accepts Move or None.
            de |= DragDropEffects.Move;

            DragDropUtils.DoDragDropLocal(this, data, de);
        }
        #endregion



        #region Drag/Drop

        private void OrderedTaxEntryList_PreviewDragEnter(object sender, DragEventArgs e)
        {
            // Both lookups start at the element under the cursor. listViewItem can be null when
            // the cursor is between rows.
            ListView listView = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListView>();
            ListViewItem listViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListViewItem>();

            var effects = CanDrop(e.Data, e);
            e.Effects = effects.Item1;
            e.Handled = true;


            // The adorner manager is built from the first ListView found and then reused by all
            // drag handlers.
            if (listAdornerManager == null)
            { listAdornerManager = new OrderedListViewAdornerManager(listView); }
            // The drop state tells the adorner whether to mark the front or the back of the
            // hovered item.
            listAdornerManager?.Update(listViewItem, effects.Item2);
        }

        private void OrderedTaxEntryList_PreviewDragOver(object sender, DragEventArgs e)
        {
            var effects = CanDrop(e.Data, e);

            // The adorner is only redrawn while the payload is acceptable.
            if (effects.Item1 != DragDropEffects.None)
            {
                ListView listView = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListView>();
                ListViewItem listViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListViewItem>();

                if (listAdornerManager == null)
                { listAdornerManager = new OrderedListViewAdornerManager(listView); }
                listAdornerManager?.Update(listViewItem, effects.Item2);
            }

            // Effects is also written when it is None, so the cursor shows a no-drop sign over
            // invalid targets.
            e.Effects = effects.Item1;
            e.Handled = true;
        }

        private void OrderedTaxEntryList_PreviewDragLeave(object sender, DragEventArgs e)
        {
            // The adorner is refreshed with the state at the point where the cursor leaves.
            // Effects is not changed here.
            var effects = CanDrop(e.Data, e);

            if (effects.Item1 != DragDropEffects.None)
            {
                ListView listView = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListView>();
                ListViewItem listViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListViewItem>();

                if (listAdornerManager == null) { listAdornerManager = new OrderedListViewAdornerManager(listView); }
                listAdornerManager?.Update(listViewItem, effects.Item2);
            }

            e.Handled = true;
        }

        private void OrderedTaxEntryList_PreviewDrop(object sender, DragEventArgs e)
        {
            var effects = CanDrop(e.Data, e);

            if (effects.Item1 != DragDropEffects.None)
            {
                e.Effects = effects.Item1;

                ListView listView = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListView>();
                ListViewItem listViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<ListViewItem>();
                // The target row's view model is taken from the nearest parent Border's
                // DataContext. If none is found, only the adorner is updated and nothing is
                // dropped.
                OrderedTaxonomyEntryListEntryVM entryEntry = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual().FindParent<Border>()?.DataContext as OrderedTaxonomyEntryListEntryVM;

                if (listAdornerManager == null) { listAdornerManager = new OrderedListViewAdornerManager(listView); }
                listAdornerManager?.Update(listViewItem, effects.Item2);

                if (entryEntry != null)
                {
                    // The row view model carries out the drop, given the payload and whether the
                    // cursor was in the front or back half.
                    entryEntry.Drop(e.Data, effects.Item2);
                }
            }

            e.Handled = true;
        }

        private (DragDropEffects, DropState) CanDrop(IDataObject data, DragEventArgs e)
        {
            Grid targetListViewItem = null;
            // The hit element's visual is tried as a Grid first. Failing that, the nearest parent
            // Grid named TaxEntryItem is used as the row.
            targetListViewItem = (e.OriginalSource as DependencyObject).FindParentOrSelfVisual() as Grid;
            if (targetListViewItem == null)
            {
                targetListViewItem = (e.OriginalSource as DependencyObject).FindParentByName<Grid>("TaxEntryItem");
            }

            OrderedTaxonomyEntryListEntryVM targetTaxEntryVM = (targetListViewItem)?.DataContext as OrderedTaxonomyEntryListEntryVM;

            if (targetTaxEntryVM != null)
            {
                var position = e.GetPosition(targetListViewItem);
                double height = targetListViewItem.ActualHeight;

                // Example: for a row 30 high, Y=12 gives Front and Y=15 gives Back, because 15 is
                // not below 15.
                if (position.Y < height / 2)
                {
                    // IsValidDropOver is written on every call that finds a row, even when the
                    // payload turns out to be unacceptable.
                    targetTaxEntryVM.IsValidDropOver = DropState.Front;
                }
                else
                {
                    targetTaxEntryVM.IsValidDropOver = DropState.Back;
                }

                if (data.GetDataPresent(typeof(List<SimTaxonomyEntry>)))
                {
                    var draggedEntries = data.GetData(typeof(List<SimTaxonomyEntry>)) as List<SimTaxonomyEntry>;
                    if (draggedEntries != null && draggedEntries.Count > 0)
                    {
                        // Move is returned only for a non-empty List<SimTaxonomyEntry> payload
                        // over a row. Everything else falls through to None.
                        return (DragDropEffects.Move, targetTaxEntryVM.IsValidDropOver);
                    }
                }
            }

            return (DragDropEffects.None, DropState.None);
        }
        #endregion

        #region Commands

        private void AddTag()
        {
            if (ServiceProvider != null)
            {
                // The first row's entry is handed to the selection service along with a null
                // second argument.
                var dialogService = ServiceProvider.GetService<ITaxonomyEntrySelectionService>();

                var entry = dialogService.SelectTaxonomyEntries(Entries?.FirstOrDefault()?.Entry, null);

                // When the service returns null, Values and Entries are left untouched.
                if (entry != null)
                {
                    List<object> values = new List<object>();
                    // count is the number of edited items. Each one receives the same new view
                    // model, so all end up sharing one list.
                    var count = Values.Count();
                    // Adding the picked entries through the set skips any entry already in the
                    // list.
                    var filtered = Entries.Select(x => x.Entry).ToHashSet();
                    entry.ForEach(x => filtered.Add(x));
                    // Every new row view model is tied to the first edited value's Component.
                    var entryVM = new OrderedMultiTaxonomyEntrySelectionVM(filtered.Select(x => new OrderedTaxonomyEntryListEntryVM(x, TypedValues[0].Component)).ToList(), TypedValues[0].Component);
                    for (int i = 0; i < count; i++)
                    {
                        values.Add(entryVM);
                    }
                    // Assigning Values runs Values_Changed and then UpdateEntries, which rebuilds
                    // Entries from the new view model.
                    Values = values;
                }
            }
        }

        private bool AddTag_CanExecute()
        {
            // The read-only flag alone decides whether adding is enabled.
            return !IsReadOnly;
        }

        internal void RemoveSlot(BaseTaxonomyEntryListEntryVM entry)
        {
            // Returns without change for a null entry, a missing list, read-only mode, or a list
            // with fewer than two rows.
            if (entry == null || Entries == null || !RemoveSlot_CanExecute()) { return; }

            List<object> values = new List<object>();
            var count = Values.Count();

            // The new view model is built from the existing row objects rather than fresh ones,
            // and the given entry is then removed from it.
            var createdVM = new OrderedMultiTaxonomyEntrySelectionVM(Entries, TypedValues[0].Component);
            createdVM.Remove(entry);

            for (int i = 0; i < count; i++)
            {
                values.Add(createdVM);
            }
            Values = values;
        }


        internal bool RemoveSlot_CanExecute()
        {
            // Example: with a single row this returns false, so the last remaining entry cannot be
            // removed.
            if (IsReadOnly || Entries.Count < 2) { return false; }
            return true;
        }
        #endregion
        #region Logic

        /// <summary>
        /// Derives Entries and HasSameValue from Values. If Values is null or holds no matching
        /// view models, both properties keep their previous values.
        /// </summary>
        void UpdateEntries()
        {
            if (Values != null)
            {
                var typed = TypedValues;

                if (!typed.Any()) { return; }

                bool different = false;

                //Simple check
                var count = typed.First().Count;
                foreach (var item in typed)
                {
                    if (item.Count != count)
                    {
                        different = true;
                        break;
                    }
                }

                //In-depth check
                if (!different)
                {
                    // Every entry of every item must appear in the first item's set. Order is not
                    // compared, so [A,B] and [B,A] count as the same.
                    var test = typed.First().Select(x => x.Entry).ToHashSet();

                    foreach (var item in typed)
                    {
                        foreach (var entryVM in item)
                        {
                            if (!test.Contains(entryVM.Entry)) { different = true; break; }
                        }
                        if (different) { break; }
                    }
                }

                if (!different)
                {
                    var firstEntries = typed.First().ToList();
                    // The first item's rows are told which control owns them before they are
                    // shown.
                    firstEntries.ForEach(x => x.ParentControl = this);

                    // Only ordered row view models are kept for display.
                    Entries = firstEntries.OfType<OrderedTaxonomyEntryListEntryVM>().ToList();
                }
                else
                {
                    // Items that disagree show an empty list rather than any one item's entries.
                    Entries = new List<OrderedTaxonomyEntryListEntryVM>();
                }

                HasSameValue = !different;

            }

        }

        private static void Values_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property is registered on this type, so the sender is always this control.
            var control = (OrderedMultiTaxonomyEntrySelectionControl)d;
            control.UpdateEntries();
        }
        #endregion


        #region INotifyPropertyChanged

        /// <summary>
        /// Property Changed Event
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Notify Property Changed Method
        /// </summary>
        /// <param name="propertyName"></param>
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // A null property name raises no event.
            if (propertyName != null)
                this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region interactions

        /// <summary>
        /// Shared by the four drag handlers and created on first need from the ListView under the
        /// cursor.
        /// </summary>
        private SIMULTAN.UI.Controls.Overlays.AdornerManager listAdornerManager;

        /// <summary>
        /// Example with [A,B,C,D], dragging A onto C: A is removed, leaving C at index 1. Forward
        /// inserts at 1, giving [B,A,C,D]; backward inserts at 2, giving [B,C,A,D].
        /// </summary>
        internal void ChangeTaxEntryOrder(SimTaxonomyEntry draggedTaxEntry, OrderedTaxonomyEntryListEntryVM moveToTaxEntry, bool forward)
        {
            var entryToMove = Entries.FirstOrDefault(x => x.Entry == draggedTaxEntry);
            var destinationEntry = Entries.FirstOrDefault(x => x.Entry == moveToTaxEntry.Entry);
            // Dropping an entry onto itself does nothing.
            if (entryToMove == destinationEntry) { return; }

            var initialPosition = Entries.IndexOf(entryToMove);

            Entries.RemoveAt(Entries.IndexOf(entryToMove));

            int indexToMoveTo = Entries.IndexOf(destinationEntry);
            // Forward places the entry in front of the destination, and backward places it right
            // after.
            if (!forward) { indexToMoveTo++; }

            // When the computed slot equals the original index, the move would be a no-op.
            // Example: dragging B onto C forward in [A,B,C,D] yields index 1 again, so B is just
            // put back.
            if (indexToMoveTo >= 0 && indexToMoveTo != initialPosition)
            {
                var count = Values.Count();
                List<object> values = new List<object>();
                // Entries is changed in place first, and the new shared view model is then built
                // from that order.
                Entries.Insert(indexToMoveTo, entryToMove);
                // ToHashSet drops duplicate entries before fresh row view models are made for the
                // first value's component.
                var entryVM = new OrderedMultiTaxonomyEntrySelectionVM(Entries.Select(x => x.Entry).ToHashSet().Select(x => new OrderedTaxonomyEntryListEntryVM(x, TypedValues[0].Component)).ToList(), TypedValues[0].Component);
                for (int i = 0; i < count; i++)
                {
                    values.Add(entryVM);
                }
                Values = values;
            }
            else
            {
                // Restores the entry at its original index, leaving Values untouched.
                Entries.Insert(initialPosition, entryToMove);
            }
        }

        internal void OnOrderForwardCommand(OrderedTaxonomyEntryListEntryVM entryVM)
        {
            int index = Entries.IndexOf(entryVM);

            // Example: a row at index 2 moves to 1. A row at index 0, or one not in the list
            // (index -1), stays put.
            if (index > 0)
            {
                int newPos = index - 1;

                List<object> values = new List<object>();
                var count = Values.Count();

                Entries.RemoveAt(index);
                Entries.Insert(newPos, entryVM);
                var entry = new OrderedMultiTaxonomyEntrySelectionVM(Entries.Select(x => x.Entry).ToHashSet().Select(x => new OrderedTaxonomyEntryListEntryVM(x, TypedValues[0].Component)).ToList(), TypedValues[0].Component);
                for (int i = 0; i < count; i++)
                {
                    values.Add(entry);
                }
                Values = values;

            }
        }
        internal bool OnOrderForwardCommand_CanExecute()
        {
            // Bounds are checked inside OnOrderForwardCommand, so the command itself is always
            // enabled.
            return true;
        }

        internal void OnOrderBackwardCommand(OrderedTaxonomyEntryListEntryVM entryVM)
        {
            int index = Entries.IndexOf(entryVM);

            // The last row cannot move further back. Example: with 4 rows, only indices below 3
            // move.
            if (index < Entries.Count - 1)
            {
                int newPos = index + 1;

                List<object> values = new List<object>();
                var count = Values.Count();

                Entries.RemoveAt(index);
                Entries.Insert(newPos, entryVM);
                var entry = new OrderedMultiTaxonomyEntrySelectionVM(Entries.Select(x => x.Entry).ToHashSet().Select(x => new OrderedTaxonomyEntryListEntryVM(x, TypedValues[0].Component)).ToList(), TypedValues[0].Component);
                for (int i = 0; i < count; i++)
                {
                    values.Add(entry);
                }
                Values = values;
            }
        }
        internal bool OnOrderBackwardCommand_CanExecute()
        {
            // Bounds are checked inside OnOrderBackwardCommand, so the command is always enabled.
            return true;
        }

        /// <summary>
        /// Replaces the slot of every selected item's container with the chosen entry. Each container
        /// keeps its own slot extension. Values is not
        /// reassigned here, so UpdateEntries is called directly to refresh the display.
        /// </summary>
        internal void OnSetToMainCommand(OrderedTaxonomyEntryListEntryVM entryVM)
        {
            if (SetToMainCommand_CanExecute())
            {
                foreach (var entry in TypedValues)
                {
                    entry.Component.ParentContainer.Slot = new SimSlot(new SimTaxonomyEntryReference(entryVM.Entry), entry.Component.ParentContainer.Slot.SlotExtension);
                }

                UpdateEntries();
            }
        }
        internal bool SetToMainCommand_CanExecute()
        {
            // Every edited value needs a component inside a parent container, because the slot is
            // written on that container. With no values, All is true and the loop does nothing.
            return TypedValues.All(x => x.Component != null && x.Component.ParentContainer != null);
        }
        #endregion
    }
}
