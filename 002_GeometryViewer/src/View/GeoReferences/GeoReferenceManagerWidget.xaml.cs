/*
 * Code-behind for a control that lists geo references. It copies the list view's selection into
 * the view model's SelectedObjects and starts editing a reference on double click. The view model
 * is read from DataContext, so DataContext must already be a GeoReferenceManagerVM when these
 * handlers run.
 */
using SIMULTAN.Data.Geometry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GeometryViewer.View.GeoReferences
{
    /// <summary>
    /// Interaction logic for GeoReferenceManagerWidget.xaml
    /// </summary>
    public partial class GeoReferenceManagerWidget : UserControl
    {
        private GeoReferenceManagerVM VM => (GeoReferenceManagerVM)DataContext;

        public GeoReferenceManagerWidget()
        {
            InitializeComponent();
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The collection is cleared and then refilled from the whole current selection, so it
            // always matches the list. Selected items that are not GeoReferenceVM are left out.
            VM.SelectedObjects.Clear();
            foreach (var item in PART_ListView_Reference.SelectedItems)
            {
                if (item is GeoReferenceVM refVM)
                    VM.SelectedObjects.Add(refVM);
            }
        }

        private void PART_ListView_Reference_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the element that was actually hit, such as a text block inside a
            // row, and it inherits the row item's DataContext.
            if (e.OriginalSource is FrameworkElement element && element.DataContext != null)
                VM.StartEdit(element.DataContext as GeoReferenceVM);
        }
    }
}
