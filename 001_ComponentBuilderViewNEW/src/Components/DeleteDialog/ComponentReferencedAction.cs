/*
 * Two choices, Remove or Keep, for a referenced component; Remove is 0, so it is the default
 * value.
 */
namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    public enum ComponentReferencedAction
    {
        Remove,
        Keep,
    }
}
