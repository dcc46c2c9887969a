using SIMULTAN.Data.Components;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// A small sign beside a name that tells whether the name is a taxonomy entry (a tag sign, its display name as
    /// tooltip) or a plain text (nothing shown)
    /// </summary>
    public class TaxonomyEntryStateIcon : Control
    {
        /// <summary>
        /// The name whose state is shown
        /// </summary>
        public SimTaxonomyEntryOrString TaxonomyEntry
        {
            get { return (SimTaxonomyEntryOrString)GetValue(TaxonomyEntryProperty); }
            set { SetValue(TaxonomyEntryProperty, value); }
        }
        /// <summary>
        /// Dependency property for <see cref="TaxonomyEntry"/>
        /// </summary>
        public static readonly DependencyProperty TaxonomyEntryProperty =
            DependencyProperty.Register(nameof(TaxonomyEntry), typeof(SimTaxonomyEntryOrString), typeof(TaxonomyEntryStateIcon),
                new PropertyMetadata(null, (d, e) => ((TaxonomyEntryStateIcon)d).Update()));

        /// <summary>
        /// The sign of a taxonomy entry
        /// </summary>
        private const string TaxonomyEntrySign = "\u25C6";

        private TextBlock sign;

        /// <summary>
        /// Creates a new <see cref="TaxonomyEntryStateIcon"/>
        /// </summary>
        public TaxonomyEntryStateIcon()
        {
            this.sign = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0) };
            AddVisualChild(this.sign);
            Update();
        }

        private void Update()
        {
            bool hasEntry = this.TaxonomyEntry != null && this.TaxonomyEntry.HasTaxonomyEntry;
            this.sign.Text = hasEntry ? TaxonomyEntrySign : string.Empty;
            this.ToolTip = hasEntry ? this.TaxonomyEntry.GetDisplayName() : null;
        }

        #region Visual child

        /// <inheritdoc />
        protected override int VisualChildrenCount => 1;

        /// <inheritdoc />
        protected override System.Windows.Media.Visual GetVisualChild(int index)
        {
            return this.sign;
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size constraint)
        {
            this.sign.Measure(constraint);
            return this.sign.DesiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            this.sign.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        #endregion
    }
}
