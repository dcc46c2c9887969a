/*
 * Three choices for a parameter used in a calculation; ReplaceWithValue is 0, so it is the default
 * value.
 */
namespace ComponentBuilder.ViewNEW.Components.DeleteDialog
{
    public enum ParameterInCalculationDeleteAction
    {
        ReplaceWithValue,
        Remove,
        Unbind,
    }
}
