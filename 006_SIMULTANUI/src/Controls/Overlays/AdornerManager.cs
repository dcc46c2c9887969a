using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace SIMULTAN.UI.Controls.Overlays
{
    /// <summary>
    /// Shows one adorner (for example the drop marker of a drag) on an adorner layer: creates it on the first
    /// <see cref="Update(object, object)"/>, updates it on later ones and removes it on <see cref="Remove(bool)"/>
    /// </summary>
    public class AdornerManager
    {
        #region Fields

        private AdornerLayer layer;
        private Func<object, object, Adorner> createAdorner;
        private Action<Adorner, object, object> updateAdorner;
        private Adorner adorner;
        /// <summary>
        /// Removes the adorner after a delayed <see cref="Remove(bool)"/>, unless an update comes first
        /// </summary>
        private DispatcherTimer removeTimer;

        #endregion

        /// <summary>
        /// Creates a new <see cref="AdornerManager"/>
        /// </summary>
        /// <param name="layer">The layer on which the adorner is shown</param>
        /// <param name="createAdorner">Creates the adorner from the item and the data given to <see cref="Update(object, object)"/></param>
        /// <param name="updateAdorner">Updates the adorner with the item and the data given to <see cref="Update(object, object)"/></param>
        /// <param name="owner">The element whose dispatcher runs the delayed removal</param>
        public AdornerManager(AdornerLayer layer, Func<object, object, Adorner> createAdorner, Action<Adorner, object, object> updateAdorner,
            UIElement owner)
        {
            this.layer = layer;
            this.createAdorner = createAdorner;
            this.updateAdorner = updateAdorner;

            this.removeTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Normal,
                (s, e) => Remove(false), owner.Dispatcher);
            this.removeTimer.Stop();
        }

        /// <summary>
        /// Shows the adorner for an item, creating it when it is not shown. Cancels a delayed removal
        /// </summary>
        /// <param name="item">The item the adorner marks</param>
        /// <param name="data">Further data of the adorner</param>
        public void Update(object item, object data = null)
        {
            this.removeTimer.Stop();
            if (this.layer == null)
                return;

            if (this.adorner == null)
            {
                this.adorner = this.createAdorner(item, data);
                if (this.adorner != null)
                    this.layer.Add(this.adorner);
            }
            else
                this.updateAdorner(this.adorner, item, data);
        }

        /// <summary>
        /// Removes the adorner
        /// </summary>
        /// <param name="delayed">When true, the adorner is removed shortly after, unless an update comes first (a drag that
        /// leaves an element often enters a child of it at once); when false, it is removed now</param>
        public void Remove(bool delayed)
        {
            if (delayed)
            {
                this.removeTimer.Stop();
                this.removeTimer.Start();
            }
            else
            {
                this.removeTimer.Stop();
                if (this.adorner != null)
                {
                    this.layer?.Remove(this.adorner);
                    this.adorner = null;
                }
            }
        }
    }
}
