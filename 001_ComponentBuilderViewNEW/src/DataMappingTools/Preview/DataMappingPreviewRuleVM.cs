/*
 * Runs one data mapping rule against a component and shows the result as a table. Construction and
 * RefreshCommand run the rule and pass the mapped data to ExcelToolExecuter for warning display,
 * while assigning Component or Rule reruns it without warnings. Table raises a change so bound
 * views update.
 */
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System.ComponentModel;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Preview
{
    public class DataMappingPreviewRuleVM : ServiceProviderVM
    {
        public ICommand RefreshCommand { get; }

        private SimMultiValueBigTable table;
        public SimMultiValueBigTable Table
        {
            get => table;
            private set
            {
                table = value;
                NotifyPropertyChanged();
            }
        }

        private SimComponent component;
        public SimComponent Component
        {
            get => component;
            set
            {
                component = value;
                Refresh();
            }
        }

        private ISimDataMappingRuleBase rule;
        public ISimDataMappingRuleBase Rule
        {
            get => rule;
            set
            {
                rule = value;
                Refresh();
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="DataMappingPreviewRuleVM"/>
        /// </summary>
        public DataMappingPreviewRuleVM(ISimDataMappingRuleBase rule, SimComponent component, IServicesProvider serviceProvider) : base(serviceProvider)
        {
            this.component = component;
            this.rule = rule;

            RefreshCommand = new LCommand((x) => RefreshWithWarnings());

            RefreshWithWarnings();
        }

        private void RefreshWithWarnings()
        {
            ExcelToolExecuter.DisplayWarningsMessage(Refresh(), ServiceProvider);
        }

        /// <summary>
        /// Refreshes the table.
        /// </summary>
        public SimMappedData Refresh()
        {
            var traversalState = new SimTraversalState();
            var mapped = new SimMappedData();
            // A new traversal state and result container are created for each run, so nothing
            // carries over between previews.
            this.rule.Execute(Component, traversalState, mapped);

            // Models loaded during traversal are released from the component's project data right
            // after execution.
            traversalState.ReleaseModels(Component.Factory.ProjectData);

            // Convert the mapping results to a table
            if (mapped.Data.ContainsKey(rule.SheetName))
                Table = mapped.ConvertToTable(rule.SheetName, this.Table);
            else
                Table = null;

            // Returns the mapped data so RefreshWithWarnings can report its warnings; Table was
            // set to null above when the rule produced nothing for its sheet name.
            return mapped;
        }
    }
}
