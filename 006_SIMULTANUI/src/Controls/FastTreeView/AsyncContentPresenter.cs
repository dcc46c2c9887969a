/*
 * Defers showing content: AsyncContent is held until LoadContent copies it and the owner's
 * template selector into Content. Init runs at initialization and reads the owner from a
 * FastTreeViewItem DataContext. If that owner has async content disabled, Init loads the content
 * at once. Otherwise each render before loading registers this presenter with the enclosing
 * FastTreeViewListBoxItem's owner.
 */
using SIMULTAN.UI.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class AsyncContentPresenter : ContentControl
    {
        public bool ContentLoaded => contentLoaded;
        private bool contentLoaded = false;
        private bool contentLoading = false;

        private DataTemplateSelector templateSelector;

        public object AsyncContent
        {
            get { return GetValue(AsyncContentProperty); }
            set { SetValue(AsyncContentProperty, value); }
        }
        public static readonly DependencyProperty AsyncContentProperty =
            DependencyProperty.Register(nameof(AsyncContent), typeof(object), typeof(AsyncContentPresenter), new PropertyMetadata(null));

        protected override void OnInitialized(EventArgs e)
        {
            // Init runs before base.OnInitialized, so synchronously loaded content is already in
            // place when the Initialized event fires.
            Init();
            base.OnInitialized(e);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Until content is loaded, every render registers again, so the owner can receive the
            // same presenter more than once.
            if (!this.contentLoaded && !this.contentLoading)
            {
                var itemOwner = XamlUtils.FindParent<FastTreeViewListBoxItem>(this);
                if (itemOwner != null)
                    itemOwner.Owner.RegisterAsyncContent(this);
            }
        }

        public void LoadContent()
        {
            // The guard makes repeated calls no-ops, so Content is assigned at most once.
            if (!contentLoaded)
            {
                this.ContentTemplateSelector = this.templateSelector;
                this.Content = this.AsyncContent;
                contentLoaded = true;
            }
        }

        private void Init()
        {
            FastTreeViewItem item = DataContext as FastTreeViewItem;
            if (item != null)
            {
                this.templateSelector = item.Owner.ItemTemplateSelector;
                // Setting contentLoading as well keeps OnRender from registering a presenter whose
                // content was loaded here.
                if (!item.Owner.EnableAsyncContent)
                {
                    contentLoading = true;
                    LoadContent();
                }
            }
        }
    }
}
