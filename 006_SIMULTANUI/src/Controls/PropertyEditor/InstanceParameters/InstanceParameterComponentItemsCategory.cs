namespace SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters
{
    /// <summary>
    /// Category of the instance parameters of one component: its name is the component's name, shown as it is
    /// since it is no localization key
    /// </summary>
    public class InstanceParameterComponentItemsCategory : PropertyItemsCategory
    {
        /// <inheritdoc />
        public override string DisplayName => this.Name;

        /// <summary>
        /// Creates a new <see cref="InstanceParameterComponentItemsCategory"/>
        /// </summary>
        /// <param name="name">The name of the component</param>
        /// <param name="sortKey">The key by which the categories are sorted</param>
        /// <param name="group">The group the category belongs to</param>
        public InstanceParameterComponentItemsCategory(string name, string sortKey, PropertyItemsGroup group) : base(name, sortKey, group)
        {
        }
    }
}
