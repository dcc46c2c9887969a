using ComponentBuilder.Settings;
using Newtonsoft.Json;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.Utils;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Options
{
    /// <summary>
    /// ViewModel of the ResetSettingsVM Widget of the options page
    /// </summary>
    public class ResetSettingsVM : BaseOptionsWidgetVM
    {
        /// <summary>
        /// The command to reset the layout VisState.
        /// </summary>
        public ICommand ResetLayoutCommand { get; private set; }
        /// <summary>
        /// The command to reset all AppSettings.
        /// </summary>
        public ICommand ResetSettingsCommand { get; private set; }
        /// <summary>
        /// The command to clear the deserialized Autoupdate credentials
        /// </summary>
        public ICommand ClearCredentialsCommand { get; private set; }


        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="serviceProvider">The service provider of the calling object</param>
        public ResetSettingsVM(IServicesProvider serviceProvider) : base(SIMULTAN.Lang.CM_OPT_CLEAR_SETTINGS_TITLE, serviceProvider)
        {
            // Each command sets an AppSettings flag; Apply reports true while any of the three
            // flags is set.
            ResetLayoutCommand = new LCommand((x) =>
            {
                AppSettings.Instance.ResetLayout = true;
                // The layout reset clears visualisations but keeps display settings; the full
                // settings reset does the opposite.
                ServiceProvider.GetService<IGeometryViewerService>().ResetSettings(includeDisplaySettings: false, includeVisualisations: true);
            });
            ClearCredentialsCommand = new LCommand((x) =>
            {
                // Only the flag is set; the geometry viewer state is not touched.
                AppSettings.Instance.ClearCredentials = true;
            });
            ResetSettingsCommand = new LCommand((x) =>
            {
                AppSettings.Instance.ResetSettings = true;
                ServiceProvider.GetService<IGeometryViewerService>().ResetSettings(includeDisplaySettings: true, includeVisualisations: false);
            });
        }

        /// <inheritdoc/>
        public override bool Apply() => AppSettings.Instance.ResetLayout || AppSettings.Instance.ClearCredentials || AppSettings.Instance.ResetSettings;

    }
}
