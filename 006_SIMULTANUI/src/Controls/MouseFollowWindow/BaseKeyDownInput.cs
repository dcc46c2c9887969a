using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// One value of a <see cref="KeyDownInputValueCollection"/>: shows a value given by the program (for example the
    /// distance the mouse moved) until the user types one
    /// </summary>
    public abstract class BaseKeyDownInput : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The color of the value's text
        /// </summary>
        public Color Foreground
        {
            get { return foreground; }
            set { foreground = value; NotifyPropertyChanged(); }
        }
        private Color foreground = Colors.Black;

        /// <summary>
        /// Whether the value is shown
        /// </summary>
        public Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; NotifyPropertyChanged(); }
        }
        private Visibility visibility = Visibility.Visible;

        /// <summary>
        /// True while the user types into this value
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; NotifyPropertyChanged(); }
        }
        private bool isActive;

        /// <summary>
        /// The text the user typed, null when the user typed nothing
        /// </summary>
        public string Input
        {
            get { return input; }
            protected set
            {
                input = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(HasInput));
                NotifyPropertyChanged(nameof(Text));
                NotifyPropertyChanged(nameof(Value));
            }
        }
        private string input;

        /// <summary>
        /// True when the user typed a value
        /// </summary>
        public bool HasInput => this.Input != null;

        /// <summary>
        /// The text shown: the typed text, or the value given by the program
        /// </summary>
        public abstract string Text { get; }

        /// <summary>
        /// The value: the typed value when the typed text is a valid value, otherwise the value given by the program
        /// </summary>
        public abstract object Value { get; }

        #endregion

        #region Input

        /// <summary>
        /// Appends a typed character when it can be part of the value
        /// </summary>
        /// <param name="c">The character</param>
        /// <returns>True when the character was taken</returns>
        public bool AppendInput(char c)
        {
            if (!IsValidCharacter(c))
                return false;
            this.Input = (this.Input ?? string.Empty) + c;
            return true;
        }

        /// <summary>
        /// Removes the last typed character; removing the last one returns to the value given by the program
        /// </summary>
        /// <returns>True when there was a typed character</returns>
        public bool RemoveInput()
        {
            if (!this.HasInput)
                return false;
            this.Input = this.Input.Length > 1 ? this.Input.Substring(0, this.Input.Length - 1) : null;
            return true;
        }

        /// <summary>
        /// Whether a character can be part of a typed value
        /// </summary>
        /// <param name="c">The character</param>
        /// <returns>True when the character can be typed</returns>
        protected abstract bool IsValidCharacter(char c);

        /// <summary>
        /// Sets the value given by the program, shown while the user typed nothing
        /// </summary>
        /// <param name="value">The value</param>
        public abstract void SetValue(object value);

        #endregion
    }
}
