using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls.MouseFollowWindow
{
    /// <summary>
    /// The values of a mouse follow window that the user can type while the mouse moves: keys are typed into the active
    /// value, Tab (Shift+Tab) moves to the next (previous) shown value and Backspace removes the last typed character
    /// </summary>
    public class KeyDownInputValueCollection : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The values
        /// </summary>
        public List<BaseKeyDownInput> Items { get; }

        /// <summary>
        /// The index of the value that is typed into, -1 when none
        /// </summary>
        public int ActiveDimension
        {
            get { return activeDimension; }
            set
            {
                activeDimension = value;
                for (int i = 0; i < this.Items.Count; i++)
                    this.Items[i].IsActive = i == value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ActiveDimension)));
            }
        }
        private int activeDimension = -1;

        #endregion

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when a value was typed or the active value changed
        /// </summary>
        public event EventHandler<InputValuesChangedEventArgs> ValueChanged;

        /// <summary>
        /// Raised when a typed value changed, so the transformation has to be done with the new values
        /// </summary>
        public event EventHandler TransformationChanged;

        #endregion

        /// <summary>
        /// Creates a collection of floating point values
        /// </summary>
        /// <param name="initialValues">The initial values</param>
        public KeyDownInputValueCollection(List<double> initialValues)
            : this(initialValues.Select(x => (BaseKeyDownInput)new KeyDownInputDouble(x)).ToList())
        {
        }

        /// <summary>
        /// Creates a collection of the given values
        /// </summary>
        /// <param name="items">The values</param>
        public KeyDownInputValueCollection(List<BaseKeyDownInput> items)
        {
            this.Items = items;
        }

        #region Values

        /// <summary>
        /// Sets the values given by the program (shown where the user typed nothing)
        /// </summary>
        /// <param name="values">The values, in the order of <see cref="Items"/></param>
        public void SetDoubleValues(List<double> values)
        {
            SetValues(values.Cast<object>().ToList());
        }

        /// <summary>
        /// Sets the values given by the program (shown where the user typed nothing)
        /// </summary>
        /// <param name="values">The values, in the order of <see cref="Items"/>, each of the type of its item</param>
        public void SetValues(List<object> values)
        {
            for (int i = 0; i < values.Count && i < this.Items.Count; i++)
                this.Items[i].SetValue(values[i]);
        }

        #endregion

        #region Keyboard

        /// <summary>
        /// Handles a key typed while the window follows the mouse
        /// </summary>
        /// <param name="args">The key event</param>
        public void KeyboardInput(KeyEventArgs args)
        {
            if (args.Key == Key.Tab)
            {
                bool backwards = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift);
                this.ActiveDimension = NextShownDimension(this.ActiveDimension, backwards ? -1 : 1);
                this.ValueChanged?.Invoke(this, new InputValuesChangedEventArgs(this.ActiveDimension));
                args.Handled = true;
                return;
            }

            if (this.ActiveDimension < 0 || this.ActiveDimension >= this.Items.Count)
                this.ActiveDimension = NextShownDimension(-1, 1);
            if (this.ActiveDimension < 0)
                return;

            var item = this.Items[this.ActiveDimension];
            bool changed = args.Key == Key.Back ? item.RemoveInput() : item.AppendInput(WPFInputKeyToUnicode.Convert(args));
            if (changed)
            {
                this.ValueChanged?.Invoke(this, new InputValuesChangedEventArgs(this.ActiveDimension));
                this.TransformationChanged?.Invoke(this, EventArgs.Empty);
                args.Handled = true;
            }
        }

        /// <summary>
        /// The index of the next shown value in a direction, wrapping around; -1 when no value is shown
        /// </summary>
        private int NextShownDimension(int start, int step)
        {
            int count = this.Items.Count;
            for (int i = 1; i <= count; i++)
            {
                int index = ((start + i * step) % count + count) % count;
                if (this.Items[index].Visibility == Visibility.Visible)
                    return index;
            }
            return -1;
        }

        #endregion
    }
}
