using SIMULTAN.Data.Taxonomy;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.TypeEditors
{
    /// <summary>
    /// A taxonomy entry in the list of a taxonomy entry selection control
    /// </summary>
    public abstract class BaseTaxonomyEntryListEntryVM : INotifyPropertyChanged
    {
        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The taxonomy entry
        /// </summary>
        public SimTaxonomyEntry Entry { get; }

        /// <summary>
        /// Whether the entry is selected in the list
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; NotifyPropertyChanged(); }
        }
        private bool isSelected;

        /// <summary>
        /// Initializes the entry
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        protected BaseTaxonomyEntryListEntryVM(SimTaxonomyEntry entry)
        {
            this.Entry = entry;
        }

        /// <summary>
        /// Starts following the changes of the entry (for example its name), while the entry is shown
        /// </summary>
        public void AttachEvents()
        {
            if (this.Entry is INotifyPropertyChanged changed)
                changed.PropertyChanged += Entry_PropertyChanged;
        }

        /// <summary>
        /// Stops following the changes of the entry
        /// </summary>
        public void DetachEvents()
        {
            if (this.Entry is INotifyPropertyChanged changed)
                changed.PropertyChanged -= Entry_PropertyChanged;
        }

        private void Entry_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(Entry));
        }
    }

    /// <summary>
    /// A taxonomy entry in the list of a <see cref="MultiTaxonomyEntrySelectionControl"/>
    /// </summary>
    public class TaxonomyEntryListEntryVM : BaseTaxonomyEntryListEntryVM
    {
        /// <summary>
        /// The control that shows the entry. Set by the control
        /// </summary>
        public MultiTaxonomyEntrySelectionControl ParentControl { get; set; }

        /// <summary>
        /// Removes the entry from the selection of <see cref="ParentControl"/>
        /// </summary>
        public ICommand RemoveCommand { get; }

        /// <summary>
        /// Creates a new <see cref="TaxonomyEntryListEntryVM"/>
        /// </summary>
        /// <param name="entry">The taxonomy entry</param>
        public TaxonomyEntryListEntryVM(SimTaxonomyEntry entry) : base(entry)
        {
            this.RemoveCommand = new LCommand(x => this.ParentControl?.RemoveTag(this), x => this.ParentControl != null && this.ParentControl.RemoveTag_CanExecute());
        }
    }
}
