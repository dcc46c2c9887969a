using System;
using System.Collections.Generic;
using System.Linq;
using HelixToolkit.Wpf.SharpDX;
using HelixToolkit.SharpDX.Core;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;
using SharpDX;
using SIMULTAN.Exceptions;
using System.Runtime.CompilerServices;
using static SIMULTAN.Lang;
using Point = System.Windows.Point;

namespace GeometryViewer.View
{
    /// <summary>
    /// ViewModel for a <see cref="MouseFollowWindowVM"/> concerning input of dimensions.
    /// The dimensions are acquired via a <see cref="KeyDownInputValueCollection"/>, which can be accessed via the <see cref="Dimensions"/> property
    /// The ViewModel allows for different input modes (<see cref="availableModes"/>) depending on geometrical constructions.
    /// Keyboard input is passed via <see cref="KeyDown(KeyEventArgs)"/>, mouse movement via <see cref="MouseMove"/>.
    /// While input is happening, the hint text is hidden (<see cref="IsTextVisible"/>) and shown again after a short delay.
    /// </summary>
    public abstract class DimensionInputWindowVM<ModeType> : System.ComponentModel.INotifyPropertyChanged
        where ModeType : Enum
    {
        #region members
        #region mode
        /// <summary>
        /// Index into availableModes; always valid, since Mode only accepts modes found in the
        /// list.
        /// </summary>
        private int modeIndex;

        /// <summary>
        /// List of all available modes
        /// </summary>
        protected List<ModeType> availableModes { get; private set; }

        /// <summary>
        /// Mode
        /// </summary>
        public ModeType Mode
        {
            get => availableModes[modeIndex];
            protected set
            {
                // Modes not in availableModes are ignored without an error, and no change
                // notification is raised.
                var newModeIndex = availableModes.FindIndex(x => x.Equals(value));
                if (newModeIndex != -1)
                {
                    modeIndex = newModeIndex;
                    ModeChanged?.Invoke(this, EventArgs.Empty);
                    NotifyPropertyChanged(nameof(ModeText));
                    NotifyPropertyChanged(nameof(Header));
                    NotifyPropertyChanged(nameof(Text));
                }
            }
        }

        /// <summary>
        /// Textual representation of the mode as specified in <see cref="modeTexts"/>
        /// </summary>
        public virtual string ModeText => modeTexts[Mode].Item1;

        /// <summary>
        /// Textual representation of the mode as specified in <see cref="modeTexts"/>
        /// </summary>
        public virtual string Header => modeTexts[Mode].Item2;

        /// <summary>
        /// Textual representation of the mode as specified in <see cref="modeTexts"/>
        /// </summary>
        public virtual string Text => modeTexts[Mode].Item3;

        /// <summary>
        /// Event for notifying about changes in <see cref="Mode"/>
        /// </summary>
        public event EventHandler ModeChanged;
        #endregion

        #region dimensions
        /// <summary>
        /// Collection of dimensions gathered from keyboard input and user coordinate input
        /// </summary>
        public KeyDownInputValueCollection Dimensions { get; }

        #endregion

        #region visibility
        private bool isTextVisible;

        /// <summary>
        /// Used to control the visibility of a workaround text, which appears on top of the <see cref="GeometryViewViewModel.Viewport"/> after mouse-move
        /// helps reminding the user, that double click is prohibited.
        /// </summary>
        public bool IsTextVisible
        {
            get => isTextVisible;
            private set
            {
                isTextVisible = value;
                NotifyPropertyChanged(nameof(IsTextVisible));
            }
        }

        /// <summary>
        /// The <see cref="DispatcherTimer"/> used for checking, whether to set <see cref="IsTextVisible"/> to true again after showing the intitial hint.
        /// </summary>
        private DispatcherTimer textVisibilityTimer;

        #endregion

        /// <summary>
        /// Is raised, when a property was changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Creates a new instance of <see cref="DimensionInputWindowVM{ModeType}"/>
        /// </summary>
        /// <param name="viewport">The viewport, will be used as parent of the input window</param>
        /// <param name="initialDimensions">List of initial dimensions, if the controlled input is shorter<see cref="Dimensions"/> will be shortened</param>
        /// <param name="availableModes">The modes this viewmodel offers</param>
        /// <param name="modeTexts">A dictionary containing the textual representation of the modes in availableModes. Keys are the modes, items are the description (displayed in the combobox), the header (displayed on top of the input window) & the text (displayed in the input window).</param>
        /// <exception cref="ArgumentException"><paramref name="availableModes"/> must not be null or empty</exception>
        public DimensionInputWindowVM(Viewport3DX viewport, List<double> initialDimensions, List<ModeType> availableModes, Dictionary<ModeType, (string, string, string)> modeTexts)
        {
            if (availableModes == null || availableModes.Count == 0)
            {
                // Mode reads availableModes[modeIndex], so an empty list would make every Mode
                // access fail.
                throw new ArgumentException(string.Format(SIMULTAN.Lang.GEO_EXC_ARGUMENT_NULL_OR_EMPTY, nameof(availableModes)));
            }

            this.Dimensions = new KeyDownInputValueCollection(initialDimensions);

            this.availableModes = availableModes;
            this.modeTexts = modeTexts;
            // modeTexts must be assigned before Mode, since setting Mode raises notifications that
            // read the texts.
            this.Mode = availableModes.First();

            this.IsTextVisible = true;

            textVisibilityTimer = new DispatcherTimer();
            // 500 ms of quiet after the last key or mouse move before the hint returns.
            textVisibilityTimer.Interval = new System.TimeSpan(0, 0, 0, 0, 500);
            textVisibilityTimer.Tick += TextVisibilityTimer_Tick;
        }

        #region event handlers
        /// <summary>
        /// Handler of <see cref="textVisibilityTimer"/> event
        /// </summary>
        private void TextVisibilityTimer_Tick(object sender, EventArgs e)
        {
            IsTextVisible = true;
            // One-shot use: the timer stops after its first tick until input restarts it.
            textVisibilityTimer.Stop();
        }
        #endregion

        #region userinput methods
        /// <summary>
        /// Called when a key was pressed
        /// </summary>
        public virtual void KeyDown(KeyEventArgs args)
        {
            // The question-mark key cycles modes instead of entering a value; with modes A, B, C
            // at index 2, the next is (2+1) % 3 = 0, back to A.
            if (args.Key == Key.OemQuestion)
            {
                Mode = availableModes[(modeIndex + 1) % availableModes.Count];
            }
            else
            {
                Dimensions.KeyboardInput(args);
            }
            RestartTimer();
        }

        /// <summary>
        /// Called when the mouse was moved
        /// </summary>
        public void MouseMove()
        {
            RestartTimer();
        }

        private void RestartTimer()
        {
            // Any input hides the hint; stopping and starting resets the full 500 ms delay.
            IsTextVisible = false;
            if (textVisibilityTimer.IsEnabled)
            {
                textVisibilityTimer.Stop();
            }
            textVisibilityTimer.Start();
        }
        #endregion


        #region commands

        /// <summary>
        /// Textual representations of the modes, keys are the modes, items are the description (displayed in the combobox), the header (displayed on top of the input window) & the text (displayed in the input window)
        /// </summary>
        private Dictionary<ModeType, (string, string, string)> modeTexts;

        #endregion


        /// <summary>
        /// Notifies that the property with name <paramref name="prop"/> has changed
        /// </summary>
        /// <param name="prop">The name of the changed property</param>
        protected void NotifyPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
    }
}
