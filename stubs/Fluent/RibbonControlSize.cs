// Stands in for Fluent.RibbonControlSize (and the size definition strings) of the Fluent.Ribbon package.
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
        Middle,
        /// <summary>
        /// A small icon beside the header.
        /// </summary>
        Small,
    }
}
