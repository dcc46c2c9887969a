using Newtonsoft.Json.Linq;
using SIMULTAN.Utils;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Options
{
    /// <summary>
    /// View Model of the ComponentBuilder Options
    /// </summary>
    public class OptionsWindowVM : INotifyPropertyChanged
    {
        /// <summary>
        /// All options pages/widgets
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BaseOptionsWidgetVM> Widgets { get; private set; }

        /// <summary>
        /// Null marks a separator entry, so a null selection is possible.
        /// </summary>
        private BaseOptionsWidgetVM selectedWidget;
        /// <summary>
        /// The currently selected widget (used for binding)
        /// </summary>
        public BaseOptionsWidgetVM SelectedWidget
        {
            get { return selectedWidget; }
            // PropertyChanged is raised on every set, even when the value is unchanged.
            set { selectedWidget = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedWidget))); }
        }

        /// <inheritdoc/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates a new instance of this class
        /// </summary>
        /// <param name="serviceProvider">The service provider of the calling object</param>
        public OptionsWindowVM(IServicesProvider serviceProvider)
        {
            // The null entry is a separator, so every loop over Widgets must skip nulls, as Apply
            // does.
            Widgets = new System.Collections.ObjectModel.ObservableCollection<BaseOptionsWidgetVM>()
            {
                new EnvironmentGeneralWidgetVM(serviceProvider),
                new ResetSettingsVM(serviceProvider),
                null,   // Separator
                new LicenseWidgetVM(serviceProvider),
                new DevelopmentTermsNoticeWidgetVM(serviceProvider),
            };

            // The first entry is the general page and is never null; First() would throw on an
            // empty list.
            SelectedWidget = Widgets.First();
        }

        /// <summary>
        /// Conforms and applies the all widget views
        /// </summary>
        /// <returns>True when an option was changed which requires to restart the application, false otherwise</returns>
        public bool Apply()
        {
            // If any widget's ConformApply returns true, the method returns true at once and no
            // widget's Apply runs.
            foreach (var widget in Widgets.Where(x => x != null))
            {
                if (widget.ConformApply())
                    return true;
            }

            bool res = false;
            // The |= operator does not short-circuit, so every non-null widget's Apply runs, in
            // list order.
            foreach (var widget in Widgets.Where(x => x != null))
                res |= widget.Apply();

            return false;
        }
    }
}
