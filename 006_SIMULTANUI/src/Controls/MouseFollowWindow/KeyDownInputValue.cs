namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// A <see cref="BaseKeyDownInput"/> of type <typeparamref name="T"/>: the typed text is kept as a string and converted
    /// when the value is read
    /// </summary>
    /// <typeparam name="T">The type of the value</typeparam>
    public abstract class KeyDownInputValue<T> : BaseKeyDownInput
    {
        /// <summary>
        /// The value given by the program
        /// </summary>
        protected T ProgramValue { get; private set; }

        /// <summary>
        /// The value: the typed value when the typed text converts, otherwise the value given by the program
        /// </summary>
        public T TypedValue
        {
            get
            {
                if (this.HasInput && TryParse(this.Input, out var value))
                    return value;
                return this.ProgramValue;
            }
        }

        /// <inheritdoc />
        public override object Value => this.TypedValue;

        /// <inheritdoc />
        public override string Text => this.HasInput ? this.Input : ToText(this.ProgramValue);

        /// <summary>
        /// Creates a new <see cref="KeyDownInputValue{T}"/>
        /// </summary>
        /// <param name="value">The initial value</param>
        protected KeyDownInputValue(T value)
        {
            this.ProgramValue = value;
        }

        /// <inheritdoc />
        public override void SetValue(object value)
        {
            this.ProgramValue = (T)value;
            NotifyPropertyChanged(nameof(Text));
            NotifyPropertyChanged(nameof(Value));
        }

        /// <summary>
        /// Converts typed text into a value
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="value">The value</param>
        /// <returns>True when the text converts</returns>
        protected abstract bool TryParse(string text, out T value);

        /// <summary>
        /// The text of a value given by the program
        /// </summary>
        /// <param name="value">The value</param>
        /// <returns>The text</returns>
        protected abstract string ToText(T value);
    }
}
