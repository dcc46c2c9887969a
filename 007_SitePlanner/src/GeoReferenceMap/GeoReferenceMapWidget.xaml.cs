using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SitePlanner.GeoReferenceMap
{
    /// <summary>
    /// Interaction logic for GeoReferenceMapWidget.xaml: the map image of a <see cref="GeoReferenceMapVM"/> with a
    /// marker per geo-reference. While a geo-reference is added, a click on the image places it and Escape cancels it
    /// </summary>
    public partial class GeoReferenceMapWidget : UserControl
    {
        private GeoReferenceMapVM VM => DataContext as GeoReferenceMapVM;

        public GeoReferenceMapWidget()
        {
            InitializeComponent();
        }

        private void GeoReferenceMapWidget_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is GeoReferenceMapVM oldVM)
                oldVM.OnAddingGeoReferenceStarted -= VM_OnAddingGeoReferenceStarted;

            if (VM != null)
            {
                VM.OnAddingGeoReferenceStarted += VM_OnAddingGeoReferenceStarted;
                // A map shown for the first time starts unzoomed
                if (VM.ZoomFactor == 0)
                    VM.ZoomFactor = 1;
            }
        }

        private void GeoReferenceMapWidget_Loaded(object sender, RoutedEventArgs e)
        {
            // The view is created again when its tab is shown again, so the scroll position is kept in the view model
            if (VM != null)
            {
                PART_ScrollViewer.ScrollToHorizontalOffset(VM.HorizontalScroll);
                PART_ScrollViewer.ScrollToVerticalOffset(VM.VerticalScroll);
            }
        }

        private void PART_ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Changes before Loaded come from the first layout and would overwrite the kept position
            if (IsLoaded && VM != null)
            {
                VM.HorizontalScroll = e.HorizontalOffset;
                VM.VerticalScroll = e.VerticalOffset;
            }
        }

        private void PART_ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (VM != null && Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                VM.ZoomFactor *= e.Delta > 0 ? 1.1 : 1.0 / 1.1;
                e.Handled = true;
            }
        }

        private void VM_OnAddingGeoReferenceStarted(object sender, EventArgs e)
        {
            // The view takes the keyboard focus so that Escape reaches it
            PART_MapImage.Cursor = Cursors.Cross;
            Keyboard.Focus(this);
        }

        private void PART_MapImage_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (VM != null && VM.IsAddingGeoReference)
            {
                // Image positions are normalized to the image size: 0 to 1 from the top left corner
                Point position = e.GetPosition(PART_MapImage);
                VM.SelectedGeoReference.ImagePosition = new Point(position.X / PART_MapImage.ActualWidth, position.Y / PART_MapImage.ActualHeight);
                VM.CommitAddingGeoReference();
                PART_MapImage.Cursor = null;
                e.Handled = true;
            }
        }

        private void GeoReferenceMapWidget_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && VM != null && VM.IsAddingGeoReference)
            {
                VM.CancelAddingGeoReference();
                PART_MapImage.Cursor = null;
                e.Handled = true;
            }
        }
    }
}
