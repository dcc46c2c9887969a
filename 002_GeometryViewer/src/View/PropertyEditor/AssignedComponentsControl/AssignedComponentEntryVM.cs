using SIMULTAN.UI;
using System.Windows.Input;

namespace GeometryViewer.View.PropertyEditor.AssignedComponentsControl
{
    /// <summary>
    /// Base class of the rows in the assigned-components list
    /// </summary>
    public abstract class AssignedComponentEntryVM : ViewModelBase
    {
        /// <summary>
        /// The main view model of the viewer
        /// </summary>
        public MainWindowVM ParentVM { get; }

        /// <summary>
        /// True when the row is selected in the list
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }
        private bool isSelected = false;

        /// <summary>
        /// Removes the components of this row from the geometry
        /// </summary>
        public ICommand DisAssocComponentCommand { get; }

        /// <summary>
        /// Initializes a new instance of the AssignedComponentEntryVM class
        /// </summary>
        /// <param name="parentVM">The main view model of the viewer</param>
        protected AssignedComponentEntryVM(MainWindowVM parentVM)
        {
            this.ParentVM = parentVM;
            this.DisAssocComponentCommand = new LCommand(x => this.OnDisAssocComponent());
        }

        /// <summary>
        /// Removes the components of this row from the geometry (as one undo step)
        /// </summary>
        public abstract void OnDisAssocComponent();

        /// <summary>
        /// Attaches the event handlers to the shown components. Called when the row is shown
        /// </summary>
        public abstract void AttachEvents();

        /// <summary>
        /// Detaches the event handlers from the shown components. Called when the row is no longer shown
        /// </summary>
        public abstract void DetachEvents();
    }
}
