using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace GeometryViewer.View.Controls
{
    /// <summary>
    /// This <see cref="ScrollViewer"/> Implementiton routes it's left mouse click to the ScrollViewer behind it
    /// </summary>
    public class ClickRouteScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Reused across hit tests and cleared at the start of each one.
        /// </summary>
        private List<HitTestResult> hitResults = new List<HitTestResult>();

        /// <inheritdoc />
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            // Only events whose source is this viewer itself are forwarded. For events from child
            // elements, neither the base handler nor forwarding runs.
            var elementBelow = ElementBelow();
            if (elementBelow != null && e.OriginalSource == this)
            {
                base.OnPreviewMouseDown(e);
                // The same event args are raised again on the element below.
                elementBelow.RaiseEvent(e);
            }
        }

        /// <inheritdoc />
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            var elementBelow = ElementBelow();
            if (elementBelow != null && e.OriginalSource == this)
            {
                base.OnPreviewMouseUp(e);
                elementBelow.RaiseEvent(e);
            }
        }

        /// <summary>
        /// Handled by visuakl children implementations (DataGrid)
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
        }

        /// <inheritdoc />
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            var elementBelow = ElementBelow();
            if (elementBelow != null && e.OriginalSource == this)
            {
                base.OnMouseDown(e);
                elementBelow.RaiseEvent(e);
            }
        }

        /// <inheritdoc />
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            var elementBelow = ElementBelow();
            if (elementBelow != null && e.OriginalSource == this)
            {
                base.OnMouseUp(e);
                elementBelow.RaiseEvent(e);
            }
        }

        /// <inheritdoc />
        protected override void OnMouseMove(MouseEventArgs e)
        {
            var elementBelow = ElementBelow();
            if (elementBelow != null && e.OriginalSource == this)
            {
                base.OnMouseMove(e);
                elementBelow.RaiseEvent(e);
            }
        }

        /// <summary>
        /// Gets the first hit below this element
        /// </summary>
        /// <returns></returns>
        private FrameworkElement ElementBelow()
        {
            // Stale hits from the previous call would shift the index lookup below.
            hitResults.Clear();

            //Get Elements under Mouse
            var parentWindow = Window.GetWindow(this);
            // Hit-tests the whole window at the mouse position. Results arrive topmost first, so
            // the element after this viewer is the one directly behind it.
            VisualTreeHelper.HitTest(parentWindow, null, FindAllHits,
                                    new PointHitTestParameters(Mouse.GetPosition(parentWindow)));
            // Hits on elements that are not hit-test visible are dropped, so they are never chosen
            // as the target.
            hitResults.RemoveWhere(x => !((x.VisualHit as FrameworkElement)?.IsHitTestVisible ?? true));

            //First hit should be ScrollViewer (if not, undefined behaviour -> return null)
            //ScrollViewer.GetParent() in OnPreviewMouseDown for example
            int subIndex = hitResults.FindIndex(x => x.VisualHit == this);
            if (subIndex < 0 || subIndex + 1 >= hitResults.Count)
                return null;

            //return next hit element
            return hitResults[subIndex + 1].VisualHit as FrameworkElement;
        }

        /// <summary>
        /// Filter Callback
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private HitTestResultBehavior FindAllHits(HitTestResult result)
        {
            hitResults.Add(result);
            // Continue collects every hit under the point, not only the topmost.
            return HitTestResultBehavior.Continue;
        }
    }
}
