// Stands in for Fluent.Backstage of the Fluent.Ribbon package.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>
    /// The ribbon's menu: a "File" button that opens a page covering the window. The page shows
    /// the backstage's content and closes by its back button, by Escape or by clicking elsewhere.
    /// </summary>
    [ContentProperty(nameof(Content))]
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_BackButton", Type = typeof(ButtonBase))]
    public class Backstage : Control
    {
        private Popup popup;

        #region Properties

        /// <summary>
        /// True while the backstage page is open.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="IsOpen"/>.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(Backstage),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsOpen_Changed));

        /// <summary>
        /// What the backstage page shows.
        /// </summary>
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
        /// <summary>
        /// The property of <see cref="Content"/>.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(Backstage), new PropertyMetadata(null, Content_Changed));

        #endregion

        static Backstage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Backstage), new FrameworkPropertyMetadata(typeof(Backstage)));
        }

        /// <inheritdoc />
        protected override IEnumerator LogicalChildren
        {
            get { return (Content == null ? new object[0] : new[] { Content }).GetEnumerator(); }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            popup = GetTemplateChild("PART_Popup") as Popup;
            if (popup != null)
                popup.PreviewKeyDown += Popup_PreviewKeyDown;
            if (GetTemplateChild("PART_BackButton") is ButtonBase backButton)
                backButton.Click += (s, e) => IsOpen = false;
        }

        private void Popup_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                IsOpen = false;
                e.Handled = true;
            }
        }

        /// <summary>
        /// On opening, the page is laid over the whole content of the window.
        /// </summary>
        private static void IsOpen_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var backstage = (Backstage)d;
            if (!(bool)e.NewValue || backstage.popup == null)
                return;

            if (Window.GetWindow(backstage)?.Content is FrameworkElement windowContent && backstage.popup.Child is FrameworkElement page)
            {
                backstage.popup.PlacementTarget = windowContent;
                page.Width = windowContent.ActualWidth;
                page.Height = windowContent.ActualHeight;
            }
        }

        private static void Content_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var backstage = (Backstage)d;
            if (e.OldValue != null)
                backstage.RemoveLogicalChild(e.OldValue);
            if (e.NewValue != null)
                backstage.AddLogicalChild(e.NewValue);
        }
    }
}
