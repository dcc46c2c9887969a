namespace SIMULTAN.Utils
{
    /// <summary>
    /// An object that wraps (or stands for) an instance of <typeparamref name="T"/> and can return it
    /// </summary>
    /// <typeparam name="T">The type the object can be cast to</typeparam>
    public interface IPropertyTypeCastable<T>
    {
        /// <summary>
        /// Returns the wrapped instance of <typeparamref name="T"/>
        /// </summary>
        /// <returns>The instance, or null when there is none</returns>
        T Cast();
    }
}
