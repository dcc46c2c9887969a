namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// The small sign a <see cref="ModifierIcon"/> draws over its image
    /// </summary>
    public enum ModifierIconModifier
    {
        /// <summary>
        /// No sign
        /// </summary>
        None,
        /// <summary>
        /// A plus: something is added
        /// </summary>
        Add,
        /// <summary>
        /// A minus: something is removed
        /// </summary>
        Remove,
    }
}
