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

    /// <summary>
    /// An object that can give the object of type <typeparamref name="T"/> it stands for
    /// </summary>
    /// <typeparam name="T">The type of the object</typeparam>
    public interface IPropertyTypeCastable<T> where T : class
    {
        /// <summary>
        /// Returns the object of type <typeparamref name="T"/> this object stands for
        /// </summary>
        /// <returns>The object, or null when there is none</returns>
        T Cast();
    }
}
