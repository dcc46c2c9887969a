/*
 * Shows the shared CommunicationProvider message list as an overlay. The overlay stays fully
 * visible while messages arrive or the mouse is over it, and fades out afterwards. A
 * DispatcherTimer waits for the last message's visibility duration and then starts a one-second
 * opacity storyboard, which collapses the root when it finishes. Every path back to visible first
 * stops both the timer and the storyboard, so a fade already under way cannot hide new content.
 */
using GeometryViewer.View.Controls;
using SIMULTAN.UI.Communication;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace GeometryViewer.View.UserCommunication
{
    /// <summary>
    /// Interaction logic for MessageDisplay.xaml
    /// </summary>
    public partial class MessageDisplay : UserControl
    {
        private System.Windows.Threading.DispatcherTimer fadeOutTimer;
        private Storyboard fadeoutBoard;

        public MessageDisplay()
        {
            InitializeComponent();

            // Each Tick starts the fade, and the handler stops the timer, so it fires once per
            // Start.
            this.fadeOutTimer = new System.Windows.Threading.DispatcherTimer();
            this.fadeOutTimer.Tick += FadeOutTimer_Tick;
            this.DataContext = CommunicationProvider.Instance;

            // FillBehavior.Stop returns opacity to its base value when the animation ends instead
            // of holding it at 0, so the next display starts opaque; hiding is left to the
            // collapse in Storyboard_Completed.
            var storyboard = new DoubleAnimation(1, 0, new Duration(new TimeSpan(0, 0, 0, 1))) { FillBehavior = FillBehavior.Stop };
            this.fadeoutBoard = new Storyboard();
            this.fadeoutBoard.Children.Add(storyboard);
            Storyboard.SetTarget(storyboard, this.PART_MessageDisplayRoot);
            Storyboard.SetTargetProperty(storyboard, new PropertyPath(UIElement.OpacityProperty));

            this.fadeoutBoard.Completed += Storyboard_Completed;

            this.Loaded += MessageDisplay_Loaded;
            this.Unloaded += MessageDisplay_Unloaded;
        }

        private void MessageDisplay_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler is attached on Loaded and detached on Unloaded, so it is only attached
            // while the control is loaded.
            CommunicationProvider.Instance.Messages.CollectionChanged += Messages_CollectionChanged;
            this.SetVisible();
        }
        private void MessageDisplay_Unloaded(object sender, RoutedEventArgs e)
        {
            CommunicationProvider.Instance.Messages.CollectionChanged -= Messages_CollectionChanged;
        }

        private void FadeOutTimer_Tick(object sender, EventArgs e)
        {
            this.fadeOutTimer.Stop();
            this.fadeoutBoard.Stop();
            // Seeking to zero restarts the fade from full opacity, even if an earlier run was
            // interrupted.
            this.fadeoutBoard.Seek(TimeSpan.Zero);
            this.fadeoutBoard.Begin();
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.PART_MessageDisplayRoot.Visibility = Visibility.Collapsed;
            this.Opacity = 1.0;
        }

        private void Messages_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.fadeOutTimer.Stop();
            this.fadeoutBoard.Stop();

            this.PART_MessageDisplayRoot.Opacity = 1;
            this.PART_MessageDisplayRoot.Visibility = Visibility.Visible;

            // New messages are scrolled into view before the countdown to fading starts.
            this.PART_MessageScrollViewer.ScrollToBottom();
            this.FadeOut();
        }


        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this.SetVisible();
        }
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the control starts the countdown to fading.
            this.FadeOut();
        }


        private void PART_MessageDisplayPlaceholder_MouseEnter(object sender, MouseEventArgs e)
        {
            this.SetVisible();
        }

        private void SetVisible()
        {
            this.fadeOutTimer.Stop();
            this.fadeoutBoard.Stop();

            this.PART_MessageDisplayRoot.Opacity = 1;
            this.PART_MessageDisplayRoot.Visibility = Visibility.Visible;
        }
        private void FadeOut()
        {
            if (CommunicationProvider.Instance.Messages.Count > 0)
            {
                // A fade is only scheduled when the last message has no actions or one of its
                // actions is selected. For example, a message with two unselected actions starts
                // no timer and stays visible.
                if (CommunicationProvider.Instance.Messages.Last().Actions.Count == 0 || CommunicationProvider.Instance.Messages.Last().Actions.Any(x => x.IsSelected))
                {
                    // The delay before fading is the last message's VisibilityDuration.
                    this.fadeOutTimer.Interval = CommunicationProvider.Instance.Messages.Last().VisibilityDuration.Value;
                    this.fadeOutTimer.Start();
                }
            }
            else
            {
                //This case can only happen if the last message is TEMPORARY, and sets the ExecuteOnRenderComplete action
                //Then, it is important that this message is disposed, even if the mouse stayed inside the message area

                this.fadeOutTimer.Interval = new TimeSpan(0, 0, 1);
                this.fadeOutTimer.Start();
            }
        }
    }
}
