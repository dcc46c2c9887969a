using HelixToolkit.Wpf.SharpDX;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SitePlanner.Viewport.DimensionInputWindow
{
	/// <summary>
	/// A base class for View models of placement dimension input windows
	/// </summary>
	/// <typeparam name="ModeType">The enum type of placement modes</typeparam>
	public abstract class DimensionInputWindowVM<ModeType> : System.ComponentModel.INotifyPropertyChanged
		where ModeType : Enum
	{
		private int modeIndex;

		/// <summary>
		/// Defines the current placement mode
		/// </summary>
		public ModeType Mode
		{
			// Mode is stored as an index into availableModes so KeyDown can step through the modes
			// in order.
			get => availableModes[modeIndex];
			protected set
			{
				// A value not in availableModes gives index -1, and the next read of Mode throws.
				modeIndex = availableModes.FindIndex(x => x.Equals(value));
				ModeChanged?.Invoke(this, new EventArgs());
				NotifyPropertyChanged(nameof(ModeText));
				NotifyPropertyChanged(nameof(Header));
				NotifyPropertyChanged(nameof(Text));
			}
		}
		/// <summary>
		/// A short and descriptive header for the current mode
		/// </summary>
		public string ModeText => modeTexts[Mode].modeText;
		/// <summary>
		/// The header under which the user input is displayed
		/// </summary>
		public string Header => modeTexts[Mode].header;
		/// <summary>
		/// A description of the current mode in a not required short text
		/// </summary>
		public string Text => modeTexts[Mode].text;

		/// <see cref="IsTextVisible"/>
		private bool isTextVisible;
		/// <summary>
		/// Controls visibility of the text. This is used to hide the text when the user interacts with the placement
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
		/// Triggered when <see cref="Mode"/> changes
		/// </summary>
		public event EventHandler ModeChanged;
		/// <summary>
		/// Specifies if <see cref="Mode"/> is one of the given <paramref name="modes"/>
		/// </summary>
		/// <param name="modes">Possible modes</param>
		/// <returns>True if the mode is one of the given modes</returns>
		public bool IsInMode(params ModeType[] modes) => modes.Any(x => x.Equals(Mode));

		/// <summary>
		/// Stores the available modes
		/// </summary>
		private List<ModeType> availableModes;
		/// <summary>
		/// Stores the mode texts in the following order: mode text, header, text
		/// </summary>
		private Dictionary<ModeType, (string modeText, string header, string text)> modeTexts;


		/// <summary>
		/// Contains the user input. Texts are stored as <see cref="string"/> in a <see cref="KeyDownInputValue{T}"/>
		/// </summary>
		public KeyDownInputValueCollection Dimensions { get; private set; }


		/// <summary>
		/// See <see cref="INotifyPropertyChanged"/>
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <param name="modeTexts">
		/// Key: mode type
		/// Value: (mode text, header, text)
		/// </param>
		public DimensionInputWindowVM(Viewport3DX viewport, List<double> initialDimensions, List<ModeType> availableModes,
			Dictionary<ModeType, (string, string, string)> modeTexts)
		{
			if (availableModes == null || availableModes.Count == 0)
				throw new ArgumentException(string.Format(SIMULTAN.Lang.GEO_EXC_ARGUMENT_NULL_OR_EMPTY, nameof(availableModes)));

			this.Dimensions = new KeyDownInputValueCollection(initialDimensions);

			this.availableModes = availableModes;
			this.modeTexts = modeTexts;
			// Setting Mode here raises the change notifications, so modeTexts must already hold
			// entries for every mode.
			this.Mode = availableModes.First();
			IsTextVisible = true;

			// The helper text reappears after 500 ms with no key or mouse input.
			textVisibilityTimer = new System.Windows.Threading.DispatcherTimer()
			{ Interval = new TimeSpan(0, 0, 0, 0, 500) };
			textVisibilityTimer.Tick += TextVisibilityTimer_Tick;
		}


		private void TextVisibilityTimer_Tick(object sender, EventArgs e)
		{
			IsTextVisible = true;
			textVisibilityTimer.Stop();
		}

		public virtual void KeyDown(System.Windows.Input.KeyEventArgs args)
		{
			// The '/' ('?') key steps to the next mode and wraps around to the first; all other
			// keys go to the dimension input.
			if (args.Key == System.Windows.Input.Key.OemQuestion)
			{
				Mode = availableModes[(modeIndex + 1) % availableModes.Count];
			}
			else
			{
				Dimensions.KeyboardInput(args);
			}

			RestartTimer();
		}

		public void MouseMove()
		{
			RestartTimer();
		}

		private System.Windows.Threading.DispatcherTimer textVisibilityTimer;
		/// <summary>
		/// Hides the text and restarts the full 500 ms countdown on every interaction.
		/// </summary>
		private void RestartTimer()
		{
			IsTextVisible = false;
			if (textVisibilityTimer.IsEnabled)
			{
				textVisibilityTimer.Stop();
			}
			textVisibilityTimer.Start();
		}



		protected void NotifyPropertyChanged(string prop)
		{
			this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
		}
	}
}
