using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.ValueFields
{
    /// <summary>
    /// Base class for all value field editors
    /// </summary>
    public abstract class BaseEditMultiValueVM : BaseDockWidgetVM
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="name">Name of this element</param>
        /// <param name="services">The services provider</param>
        public BaseEditMultiValueVM(string name, IServicesProvider services) : base(name, services) { }

        /// <summary>
        /// Should be set to true if the name field should be focused in the user interface
        /// </summary>
        public bool NameFocusRequested { get; set; } = false;
        /// <summary>
        /// Requests the focus for the name field in the user interface
        /// </summary>
        public void FocusName()
        {
            // Setting the flag alone raises no event; the explicit notification lets a view that
            // is bound to it react.
            this.NameFocusRequested = true;
            this.NotifyPropertyChanged(nameof(NameFocusRequested));
        }
    }
}
