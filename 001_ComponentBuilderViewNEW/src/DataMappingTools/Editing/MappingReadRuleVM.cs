/*
 * Wraps a read rule for a tree view and exposes its parameter and a formatted description. It
 * forwards the rule's change notifications under the wrapper's own property names so bindings
 * refresh. The constructor subscribes to the rule's PropertyChanged, and Dispose only sets a flag.
 * GetPropertyVM builds a new property editor for the same rule on every call.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// The ViewModel for the <see cref="SimDataMappingReadRule"/>
    /// </summary>
    public class MappingReadRuleVM : BaseTreeViewItemVM, IDisposable
    {
        public SimDataMappingReadRule Rule { get; }
        public IServicesProvider ServiceProvider { get; }

        /// <summary>
        /// Gets or sets the <see cref="SimDataMappingReadRule.Parameter"/> property
        /// </summary>
        public SimBaseParameter Parameter
        {
            get => Rule.Parameter;
            // Assigns straight into the rule. If the rule then raises PropertyChanged named
            // Parameter, the table below re-raises it on this wrapper.
            set => Rule.Parameter = value;
        }


        /// <summary>
        /// Maps rule property names to wrapper property names. Range and SheetName both feed
        /// DescriptionText, so a change to either one re-raises DescriptionText.
        /// </summary>
        private static Dictionary<string, string> propertyTranslation = new Dictionary<string, string> {
            {"Parameter", nameof(Parameter)},
            {"Range", nameof(DescriptionText)},
            {"SheetName", nameof(DescriptionText)}
        };
        private void Rule_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Names that are not in the table are ignored, so other rule changes raise nothing on
            // this wrapper.
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translatedName))
                NotifyPropertyChanged(translatedName);
        }

        /// <summary>
        /// Gets the description text
        /// </summary>
        public string DescriptionText => string.Format(Lang.CM_DMTOOL_READRULE_DESCRIPTION, Rule.Range.ColumnStart, Rule.Range.RowStart, Rule.Range.ColumnCount, Rule.Range.RowCount, Rule.SheetName);

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <param name="rule">The rule</param>
        /// <param name="serviceProvider">The service provider</param>
        public MappingReadRuleVM(SimDataMappingReadRule rule, IServicesProvider serviceProvider)
        {
            this.Rule = rule;
            this.Rule.PropertyChanged += this.Rule_PropertyChanged;

            this.ServiceProvider = serviceProvider;
        }

        protected bool IsDisposed { get; private set; }
        public void Dispose() => Dispose(true);
        protected virtual void Dispose(bool disposing)
        {
            this.IsDisposed = true;
        }

        /// <summary>
        /// Gets the property view
        /// </summary>
        /// <returns>The property view model</returns>
        internal ReadRulePropertyVM GetPropertyVM() => new ReadRulePropertyVM(this.Rule);
    }
}
