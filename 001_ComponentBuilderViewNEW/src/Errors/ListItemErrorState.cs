/*
 * Three error states for a list item; None is 0, so an unset field reads as None.
 */
namespace ComponentBuilder.ViewNEW.Errors
{
    public enum ListItemErrorState
    {
        None,
        Warning,
        Error,
    }
}
