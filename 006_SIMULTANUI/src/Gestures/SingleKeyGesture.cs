using System.Windows.Input;

namespace SIMULTAN.UI.Gestures
{
    /// <summary>
    /// A gesture of a single key pressed without modifier keys. Unlike <see cref="KeyGesture"/>, any key (also letters) is allowed
    /// </summary>
    public class SingleKeyGesture : InputGesture
    {
        /// <summary>
        /// The key
        /// </summary>
        public Key Key { get; }

        /// <summary>
        /// Creates a new gesture
        /// </summary>
        /// <param name="key">The key</param>
        public SingleKeyGesture(Key key)
        {
            this.Key = key;
        }

        /// <summary>
        /// Returns True when the input is a key event of the key while no modifier key is held
        /// </summary>
        /// <param name="targetElement">The target of the input</param>
        /// <param name="inputEventArgs">The input</param>
        /// <returns>True when the input matches the gesture</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (inputEventArgs is KeyEventArgs keyArgs)
            {
                var key = keyArgs.Key == Key.System ? keyArgs.SystemKey : keyArgs.Key;
                return key == this.Key && Keyboard.Modifiers == ModifierKeys.None;
            }
            return false;
        }
    }
}
