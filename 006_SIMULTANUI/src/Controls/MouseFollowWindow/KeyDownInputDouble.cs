using SIMULTAN.UI.Utils;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// A typed floating point value
    /// </summary>
    public class KeyDownInputDouble : KeyDownInputValue<double>
    {
        /// <summary>
        /// The value
        /// </summary>
        public double DoubleValue => this.TypedValue;

        /// <summary>
        /// Creates a new <see cref="KeyDownInputDouble"/>
        /// </summary>
        /// <param name="value">The initial value</param>
        public KeyDownInputDouble(double value) : base(value)
        {
        }

        /// <inheritdoc />
        protected override bool IsValidCharacter(char c)
        {
            return char.IsDigit(c) || c == '-' || c == '+' || c == '.' || c == ',' || c == 'e' || c == 'E';
        }

        /// <inheritdoc />
        protected override bool TryParse(string text, out double value)
        {
            return NumberUtils.TryFromDisplayString(text, out value);
        }

        /// <inheritdoc />
        protected override string ToText(double value)
        {
            return NumberUtils.ToDisplayString(value, "F3");
        }
    }

    /// <summary>
    /// A typed integer value within <see cref="MinValue"/> and <see cref="MaxValue"/>
    /// </summary>
    public class KeyDownInputInteger : KeyDownInputValue<int>
    {
        /// <summary>
        /// The lowest value
        /// </summary>
        public int MinValue { get; set; } = int.MinValue;

        /// <summary>
        /// The highest value
        /// </summary>
        public int MaxValue { get; set; } = int.MaxValue;

        /// <summary>
        /// The value, limited to <see cref="MinValue"/> and <see cref="MaxValue"/>
        /// </summary>
        public int IntegerValue => this.TypedValue.Clamp(this.MinValue, this.MaxValue);

        /// <inheritdoc />
        public override object Value => this.IntegerValue;

        /// <summary>
        /// Creates a new <see cref="KeyDownInputInteger"/>
        /// </summary>
        /// <param name="value">The initial value</param>
        public KeyDownInputInteger(int value) : base(value)
        {
        }

        /// <inheritdoc />
        protected override bool IsValidCharacter(char c)
        {
            return char.IsDigit(c) || c == '-';
        }

        /// <inheritdoc />
        protected override bool TryParse(string text, out int value)
        {
            bool ok = NumberUtils.TryFromDisplayString(text, out long longValue) && longValue >= int.MinValue && longValue <= int.MaxValue;
            value = ok ? (int)longValue : 0;
            return ok;
        }

        /// <inheritdoc />
        protected override string ToText(int value)
        {
            return NumberUtils.ToDisplayString(value);
        }
    }
}
