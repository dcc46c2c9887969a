using ComponentBuilder.ViewNEW.Components.Components;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Errors
{
    /// <summary>
    /// A popup menu button that allows handling all errors with a given source 
    /// </summary>
    public partial class ErrorMenuButton : PopupMenuButton
    {
        /// <summary>
        /// Gets or sets a value that specifies if the Go to buttons are shown
        /// </summary>
        public bool ShowGotoButtons
        {
            get { return (bool)GetValue(ShowGotoButtonsProperty); }
            set { SetValue(ShowGotoButtonsProperty, value); }
        }

        public static readonly DependencyProperty ShowGotoButtonsProperty =
            DependencyProperty.Register(nameof(ShowGotoButtons), typeof(bool), typeof(ErrorMenuButton), new PropertyMetadata(true));

        /// <summary>
        /// Creates a new instance of the <see cref="ErrorMenuButton"/> class
        /// </summary>
        public ErrorMenuButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set the <see cref="BaseComponentListVM"/> that is the source of the error to selected
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Selecting the source when the button is clicked makes the erroring item visible in
            // the list.
            if (this.DataContext is BaseComponentListVM errorSource)
            {
                errorSource.ComponentListVM.DeselectAll();
                errorSource.IsSelected = true;
            }
            // The base handler still runs so that the popup opens as usual.
            base.OnMouseUp(e);
        }

        private void GoToButton_Click(object sender, RoutedEventArgs e)
        {
            // Closes the popup after a go-to so the menu does not cover the selected item.
            IsPopupOpen = false;
        }
    }
}
