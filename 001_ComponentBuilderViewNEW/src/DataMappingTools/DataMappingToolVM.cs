/*
 * Wraps a SimDataMappingTool for data binding and exposes its Name. When the tool raises a Name
 * change, it is forwarded as this view model's own Name change, so views bound to Name refresh
 * after a rename.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.DataMappingTools
{
    public class DataMappingToolVM : SIMULTAN.UI.ViewModelBase
    {
        #region Properties

        public SIMULTAN.DataMapping.SimDataMappingTool Tool { get; }
        public string Name => this.Tool.Name;

        #endregion

        #region Constructor
        public DataMappingToolVM(SIMULTAN.DataMapping.SimDataMappingTool tool)
        {
            this.Tool = tool;
            this.Tool.PropertyChanged += Tool_PropertyChanged;
        }
        #endregion

        #region Event Callbacks
        /// <summary>
        /// Maps property names raised by the tool to the names this view model exposes.
        /// Notifications for any property not listed here are dropped.
        /// </summary>
        private readonly static Dictionary<string, string> propertyTranslation = new Dictionary<string, string>
        {
            {nameof(SIMULTAN.DataMapping.SimDataMappingTool.Name), nameof(Name) }
        };

        private void Tool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var result))
                this.NotifyPropertyChanged(result);
        }
        #endregion
    }
}
