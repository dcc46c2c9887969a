using SIMULTAN.UI;

namespace ComponentBuilder.ViewNEW.Errors
{
    /// <summary>
    /// ViewModel for the base of all list errors
    /// </summary>
    public class BaseListItemErrorVM : ViewModelBase
    {
        /// <summary>
        /// The error message
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// The error state
        /// </summary>
        public ListItemErrorState State { get; set; }
    }
}
