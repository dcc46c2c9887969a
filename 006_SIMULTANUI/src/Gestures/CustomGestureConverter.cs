using System.Globalization;
using System.Windows.Input;

namespace SIMULTAN.UI.Gestures
{
    /// <summary>
    /// Reads key gestures from text in the invariant form ("Ctrl+Shift+S", "Delete", "M")
    /// </summary>
    public static class CustomGestureConverter
    {
        private static readonly KeyGestureConverter keyGestureConverter = new KeyGestureConverter();
        private static readonly KeyConverter keyConverter = new KeyConverter();

        /// <summary>
        /// Reads a gesture. Gestures with modifier keys become <see cref="KeyGesture"/>s, single keys <see cref="SingleKeyGesture"/>s
        /// </summary>
        /// <param name="text">The gesture in the invariant form</param>
        /// <returns>The gesture, or null when the text is null or empty</returns>
        public static InputGesture FromInvariantString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            text = text.Trim();
            if (text.Contains("+"))
                return (KeyGesture)keyGestureConverter.ConvertFrom(null, CultureInfo.InvariantCulture, text);

            return new SingleKeyGesture((Key)keyConverter.ConvertFrom(null, CultureInfo.InvariantCulture, text));
        }
    }
}
