using SIMULTAN.UI.Utils;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Text box for a text value
    /// </summary>
    public class DTTextBox : DTTextBoxBase<string, StringComparer>
    {
        /// <summary>
        /// Creates a new <see cref="DTTextBox"/>
        /// </summary>
        public DTTextBox() : base(new StringComparer())
        {
        }

        /// <inheritdoc />
        protected override string StringFromValue(string value, bool isEditing)
        {
            return value ?? string.Empty;
        }

        /// <inheritdoc />
        protected override bool ValueFromString(string text, out string value)
        {
            value = text;
            return true;
        }
    }

    /// <summary>
    /// Text box for a floating point value
    /// </summary>
    public class DoubleTextBox : DTTextBoxBase<double, DoubleComparer>
    {
        /// <summary>
        /// Creates a new <see cref="DoubleTextBox"/>
        /// </summary>
        public DoubleTextBox() : base(new DoubleComparer())
        {
        }

        /// <inheritdoc />
        protected override string StringFromValue(double value, bool isEditing)
        {
            return NumberUtils.ToDisplayString(value, null);
        }

        /// <inheritdoc />
        protected override bool ValueFromString(string text, out double value)
        {
            return NumberUtils.TryFromDisplayString(text, out value);
        }
    }
}
