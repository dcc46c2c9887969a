/*
 * Builds the general options page: theme choices from every UITheme value, neutral cultures sorted
 * by display name, and update branches fetched from the update server. The saved theme, the
 * current UI culture and the saved branch are preselected.
 */
using ComponentBuilder.Settings;
using ComponentBuilder.ViewNEW.Options.Environment;
using SIMULTAN.AutoUpdate.Client;
using SIMULTAN.UI;
using SIMULTAN.UI.Localize;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ComponentBuilder.ViewNEW.Options
{
    public partial class EnvironmentGeneralWidgetVM
    {
        /// <summary>
        /// Creates the general options page: theme, user interface language and update branch
        /// </summary>
        /// <param name="serviceProvider">The applications <see cref="IServicesProvider"/></param>
        public EnvironmentGeneralWidgetVM(IServicesProvider serviceProvider) : base(SIMULTAN.Lang.CM_OPT_GROUP_VISUAL, serviceProvider)
        {
            this.Themes = Enum.GetValues(typeof(UITheme)).Cast<UITheme>().Select(x => new ThemeSelectionVM(x.ToString(), x)).ToList();
            this.SelectedTheme = this.Themes.FirstOrDefault(x => x.Theme == AppSettings.Instance.Theme);

            // CultureInfo.InvariantCulture is itself among the neutral cultures, so it is filtered
            // out before sorting by the name shown to the user.
            this.AvailableCultures = new CollectionView(CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .Where(x => x != CultureInfo.InvariantCulture).OrderBy(x => x.DisplayName).ToList());
            this.SelectedCulture = LocalizationProvider.Instance.UICulture;

            // The branches are read from the update server; when it cannot be reached the updater settings stay disabled
            this.Branches = new List<UpdateBranchVM>();
            try
            {
                this.updateService = new UpdateService(AppSettings.Instance.UpdateServiceUri);
                IEnumerable<string> branches = null;
                // Wait blocks the constructor until GetBranches completes; a failure inside the
                // task surfaces as an AggregateException and is handled by the catch below.
                Task.Run(async () =>
                {
                    branches = await this.updateService.GetBranches();
                }).Wait();

                this.Branches = branches.Select(x => new UpdateBranchVM(x)).ToList();
                this.ServerAvailable = true;
            }
            catch (Exception)
            {
                // Branches keeps the empty list assigned above, so the branch selection below
                // finds nothing.
                this.ServerAvailable = false;
            }
            // FirstOrDefault leaves the selection null when the saved branch is not in the fetched
            // list, including when that list is empty.
            this.selectedBranch = this.Branches.FirstOrDefault(x => x.Branch == AppSettings.Instance.UpdateServiceBranch);
        }
    }
}
