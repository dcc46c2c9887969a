/*
 * Drives the ribbon's building search box and its popup against SitePlannerVM and its ViewportVM.
 * While no building is selected, the box shows the placeholder SP_SEARCHBOX_EMPTY in italics.
 * Opening the popup clears the placeholder for typing and closing it puts it back, handled through
 * the PropertyChanged events of both view models. Keyboard focus and key presses open and close
 * the popup. A click on a popup item or the Down key selects a building through SelectBuilding,
 * and Enter or Down drop the keyboard focus.
 */
using SIMULTAN.Data.Assets;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Linq;

namespace SitePlanner
{
    /// <summary>
    /// Interaction logic for SitePlannerRibbonTab.xaml
    /// </summary>
    public partial class SitePlannerRibbonTab : Fluent.RibbonTabItem
    {
        private SitePlannerVM VM => this.DataContext as SitePlannerVM;

        public SitePlannerRibbonTab()
        {
            InitializeComponent();
            Loaded += SitePlannerRibbonTab_Loaded;

            DataContextChanged += SitePlannerRibbonTab_DataContextChanged;
        }

        private void SitePlannerRibbonTab_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Subscribes to the new view model and its ViewportVM, then shows the placeholder if
            // nothing is selected yet; when DataContext becomes something else, the handlers are
            // taken off the previous view model.
            if (VM != null)
            {
                VM.PropertyChanged += VM_PropertyChanged;
                VM.ViewportVM.PropertyChanged += ViewportVM_PropertyChanged;

                if (VM.ViewportVM.SelectedBuilding == null)
                {
                    PART_BuildingSearchBox.FontStyle = FontStyles.Italic;
                    VM.BuildingSearchText = SIMULTAN.Lang.SP_SEARCHBOX_EMPTY;
                }
            }
            else if (e.OldValue is SitePlannerVM oldVM)
            {
                oldVM.PropertyChanged -= VM_PropertyChanged;
                oldVM.ViewportVM.PropertyChanged -= ViewportVM_PropertyChanged;
            }
        }

        private void ViewportVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VM.ViewportVM.SelectedBuilding))
            {
                // Clearing the selection puts the placeholder back, while a new selection only
                // restores the normal font and leaves the current text as it is.
                if (VM.ViewportVM.SelectedBuilding == null)
                {
                    PART_BuildingSearchBox.FontStyle = FontStyles.Italic;
                    VM.BuildingSearchText = SIMULTAN.Lang.SP_SEARCHBOX_EMPTY;
                }
                else
                {
                    PART_BuildingSearchBox.FontStyle = FontStyles.Normal;
                }
            }
        }

        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VM.IsBuildingSearchPopupOpen))
            {
                if (VM.IsBuildingSearchPopupOpen)
                {
                    // The placeholder is swapped for empty text, or back again, only while nothing
                    // is selected; with a selected building the text is left untouched.
                    if (VM.ViewportVM.SelectedBuilding == null)
                    {
                        PART_BuildingSearchBox.FontStyle = FontStyles.Normal;
                        VM.BuildingSearchText = string.Empty;
                    }
                }
                else
                {
                    if (VM.ViewportVM.SelectedBuilding == null)
                    {
                        PART_BuildingSearchBox.FontStyle = FontStyles.Italic;
                        VM.BuildingSearchText = SIMULTAN.Lang.SP_SEARCHBOX_EMPTY;
                    }
                }
            }
        }

        private void SitePlannerRibbonTab_Loaded(object sender, RoutedEventArgs e)
        {
            // Anchors the popup to the search box.
            PART_BuildingSearchPopup.PlacementTarget = PART_BuildingSearchBox;
        }

        private void PART_BuildingSearchPopup_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Each popup item is expected to carry its SitePlannerBuildingVM as DataContext; after
            // selecting it the popup is closed.
            var building = (sender as FrameworkElement).DataContext as SitePlannerBuildingVM;
            VM.SelectBuilding(building);
            VM.IsBuildingSearchPopupOpen = false;
        }

        private void BuildingSearchBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            VM.IsBuildingSearchPopupOpen = true;
        }

        private void BuildingSearchBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            VM.IsBuildingSearchPopupOpen = false;

            if (VM.ViewportVM.SelectedBuilding != null)
            {
                // Shows the name of the first building whose IsSelected is set. First throws if
                // none is, so SelectedBuilding and the IsSelected flags are expected to agree.
                VM.BuildingSearchText = VM.SitePlannerBuildingVMs.First(x => x.IsSelected).Name;
            }

        }

        private void BuildingSearchBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release opens the popup, including an Enter that clears the focus right
            // after, which closes it again.
            VM.IsBuildingSearchPopupOpen = true;

            if (e.Key == Key.Down)
            {
                // Down selects the first item of BuildingCollectionView in its current order and
                // filter; the cast expects the view to be a ListCollectionView.
                var cv = (VM.BuildingCollectionView as ListCollectionView);

                if (cv.IsEmpty == false)
                {
                    var building = (SitePlannerBuildingVM)cv.GetItemAt(0);
                    VM.SelectBuilding(building);
                }
            }

            if (e.Key == Key.Enter || e.Key == Key.Down)
            {
                // Clearing both the logical focus in the box's focus scope and the keyboard focus
                // raises LostKeyboardFocus, which closes the popup and writes the selected name
                // into the box.
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(PART_BuildingSearchBox), null);
                Keyboard.ClearFocus();
            }
        }

        private void PART_BuildingSearchComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            VM.IsBuildingSearchPopupOpen = false;
        }
    }
}
