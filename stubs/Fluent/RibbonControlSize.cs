// Stands in for Fluent.RibbonControlSize (the values of SizeDefinition) of the Fluent.Ribbon package.
namespace Fluent
{
    /// <summary>
    /// The size a ribbon control is shown in.
    /// </summary>
    public enum RibbonControlSize
    {
        /// <summary>
        /// A large icon above the header.
        /// </summary>
        Large,
        /// <summary>
        /// A small icon beside the header.
        /// </summary>
        Small,
    }
}
