namespace SIMULTAN.UI.Controls.PropertyEditor
{
    /// <summary>
    /// A type descriptor that shows an object in the <see cref="PropertyEditor"/>: the descriptor stands in for
    /// <see cref="Value"/>, whose properties it gives
    /// </summary>
    public interface PropertyEditorTypeDescriptor
    {
        /// <summary>
        /// The object whose properties are shown
        /// </summary>
        object Value { get; }
    }
}
