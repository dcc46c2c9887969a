namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Represents a list of parent <see cref="ReferencedByComponentVM" />s
    /// </summary>
    public class ReferencedByCollection : System.Collections.ObjectModel.ObservableCollection<ReferencedByComponentVM>
    {
    }
}
