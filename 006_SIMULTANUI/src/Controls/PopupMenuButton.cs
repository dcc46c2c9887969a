using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// Shows its content as a button; a click opens a popup below it with <see cref="PopupContent"/>. The popup closes when
    /// the user clicks elsewhere or <see cref="IsPopupOpen"/> is set to false
    /// </summary>
    public class PopupMenuButton : ContentControl
    {
        #region Properties

        /// <summary>
        /// Whether the popup is open
        /// </summary>
        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="IsPopupOpen"/>. Binds two way by default
        /// </summary>
        public static readonly DependencyProperty IsPopupOpenProperty =
            DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupMenuButton),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The content of the popup
        /// </summary>
        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="PopupContent"/>
        /// </summary>
        public static readonly DependencyProperty PopupContentProperty =
            DependencyProperty.Register(nameof(PopupContent), typeof(object), typeof(PopupMenuButton), new PropertyMetadata(null));

        #endregion

        private Popup popup;

        /// <summary>
        /// Creates a new <see cref="PopupMenuButton"/>
        /// </summary>
        public PopupMenuButton()
        {
            var presenter = new ContentPresenter();
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(PopupContent)) { Source = this });

            this.popup = new Popup
            {
                PlacementTarget = this,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border { Child = presenter, Background = SystemColors.ControlBrush, BorderBrush = SystemColors.ActiveBorderBrush, BorderThickness = new Thickness(1) },
            };
            this.popup.SetBinding(Popup.IsOpenProperty, new Binding(nameof(IsPopupOpen)) { Source = this, Mode = BindingMode.TwoWay });
            AddLogicalChild(this.popup);
        }

        /// <inheritdoc />
        protected override IEnumerator LogicalChildren
        {
            get
            {
                var children = new ArrayList { this.popup };
                if (this.Content != null)
                    children.Add(this.Content);
                return children.GetEnumerator();
            }
        }

        /// <summary>
        /// Opens the popup
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.ChangedButton == MouseButton.Left)
            {
                this.IsPopupOpen = true;
                e.Handled = true;
            }
        }
    }
}
