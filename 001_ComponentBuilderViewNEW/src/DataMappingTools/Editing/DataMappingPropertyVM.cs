namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// Base VM for data mapping properties
    /// </summary>
    public abstract class DataMappingPropertyVM : SIMULTAN.UI.ViewModelBase
    {
        /// <summary>
        /// The displayed name
        /// </summary>
        public abstract string DisplayText { get; }
    }

    /// <summary>
    /// VM for data mapping properties
    /// </summary>
    /// <typeparam name="PropertyEnum">The enum for the properties</typeparam>
    public class DataMappingPropertyVM<PropertyEnum> : DataMappingPropertyVM
    {

        /// <summary>
        /// The property
        /// </summary>
        public PropertyEnum Property { get; }

        /// <summary>
        /// The displayed name
        /// </summary>
        public override string DisplayText { get; }

        /// <summary>
        /// Pairs an enum value with its label; equality of selections is decided by Property, not
        /// by DisplayText.
        /// </summary>
        public DataMappingPropertyVM(PropertyEnum property, string displayText)
        {
            this.Property = property;
            this.DisplayText = displayText;
        }
    }
}
