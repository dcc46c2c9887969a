/*
 * Mirrors an instance mapping rule into the lists the editor binds to: nested rules, mapped
 * properties and filters. The constructor fills each list by position from the model and then
 * subscribes to the matching model collection. Each later model change resizes the list at its
 * end, invalidates all its items and triggers a preview refresh. The add commands write to the
 * model only and leave the view side to these handlers. Dispose removes the subscriptions and
 * disposes the filter view models.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.Filter;
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using static SIMULTAN.DataMapping.SimDataMappingRuleInstance;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// View model for editing instance mapping rules
    /// </summary>
    public class MappingRuleInstanceVM : MappingRuleBaseVM<SimDataMappingRuleInstance>
    {
        /// <summary>
        /// The model rule under edit; all view model lists are derived from its collections, and
        /// Dispose unsubscribes from its events.
        /// </summary>
        private SimDataMappingRuleInstance rule;

        /// <summary>
        /// Passed to every filter view model as the way to build an instance filter from a filter
        /// property and a value.
        /// </summary>
        private static SimDataMappingFilterInstance GenerateDefaultFilter(SimDataMappingInstanceFilterProperties property, object defaultValue)
        {
            return new SimDataMappingFilterInstance(property, defaultValue);
        }

        #region Commands

        /// <inheritdoc />
        public override ISimDataMappingRuleBase Rule => this.rule;

        /// <summary>
        /// Adds a component mapping rule as child to this rule
        /// </summary>
        public ICommand AddComponentRuleCommand { get { return this.EditorVM.AddComponentRuleCommand; } }

        /// <summary>
        /// Adds a parameter mapping rule as child to this rule
        /// </summary>
        public ICommand AddParameterRuleCommand { get { return this.EditorVM.AddParameterRuleCommand; } }

        /// <summary>
        /// Adds a face mapping rule as child to this rule
        /// </summary>
        public ICommand AddFaceRuleCommand { get { return this.EditorVM.AddFaceRuleCommand; } }

        /// <summary>
        /// Adds a volume mapping rule as child to this rule
        /// </summary>
        public ICommand AddVolumeRuleCommand { get { return this.EditorVM.AddVolumeRuleCommand; } }

        #endregion

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="rule">The rule to edit</param>
        /// <param name="editorVM">The parent <see cref="DataMappingEditorVM"/></param>
        /// <param name="parentVM">The parent <see cref="MappingRuleBaseVM"/></param>
        /// <param name="serviceProvider">The program's service provider</param>
        public MappingRuleInstanceVM(SimDataMappingRuleInstance rule, DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider) : base(editorVM, parentVM, serviceProvider)
        {
            this.rule = rule;
            // Handled by Rule_PropertyChanged, which reacts to Name only.
            rule.PropertyChanged += this.Rule_PropertyChanged;

            //Add child rules
            foreach (var r in rule.Rules)
                this.ChildRules.Add(RuleVMFactory.Create(r, this.EditorVM, this, this.ServiceProvider));
            // Further changes to nested model rules are handled by the inherited
            // ChildRules_CollectionChanged.
            rule.Rules.CollectionChanged += this.ChildRules_CollectionChanged;

            //Add properties
            for (int i = 0; i < rule.Properties.Count; i++)
                this.Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleInstance, SimDataMappingInstanceMappingProperties, SimDataMappingFilterInstance>(rule, i, MappingRuleInstanceVM.AvailableProperties));
            rule.Properties.CollectionChanged += this.Properties_CollectionChanged;

            //Add filters
            for (int i = 0; i < rule.Filter.Count; i++)
            {
                // Built with the same arguments as in Filter_CollectionChanged, with i as the
                // position in rule.Filter.
                this.MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterInstance, SimDataMappingRuleInstance, SimDataMappingInstanceMappingProperties, SimDataMappingInstanceFilterProperties>(rule,
                    MappingRuleInstanceVM.AvailableFilterProperties,
                    i,
                    MappingRuleInstanceVM.GenerateDefaultFilter, serviceProvider));
            }
            rule.Filter.CollectionChanged += this.Filter_CollectionChanged;
        }

        /// <inheritdoc />
        protected override void OnAddPropertyCommand()
        {
            // Only the model changes here; the new list item comes from
            // Properties_CollectionChanged.
            this.rule.Properties.Add(SimDataMappingInstanceMappingProperties.Name);
        }

        /// <inheritdoc />
        protected override void OnAddFilterCommand()
        {
            // Starts the filter on Name with .*, a pattern that matches any string.
            this.rule.Filter.Add(new SimDataMappingFilterInstance(SimDataMappingInstanceFilterProperties.Name, new Regex(".*")));
        }

        /// <inheritdoc />
        public override RulePropertyBaseVM GetPropertyVM()
        {
            // Returns a new property view model for this rule on every call.
            return new InstanceRulePropertyVM(this.rule);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Skips unsubscribing and filter disposal once the view model is already disposed, but
            // base.Dispose is still called.
            if (!IsDisposed)
            {
                rule.PropertyChanged -= this.Rule_PropertyChanged;
                rule.Properties.CollectionChanged -= this.Properties_CollectionChanged;
                rule.Filter.CollectionChanged -= this.Filter_CollectionChanged;
                rule.Rules.CollectionChanged -= this.ChildRules_CollectionChanged;

                // Filter view models are disposable and are released here together with the view
                // model.
                foreach (var filter in this.MappingFilter)
                    if (filter is IDisposable disp) disp.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Events

        //Model changes
        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the model's Name change under this view model's Name property.
            if(e.PropertyName == nameof(SimDataMappingRuleInstance.Name))
                this.NotifyPropertyChanged(nameof(this.Name));            
        }

        /// <summary>
        /// Matches the item count to the model by trimming or appending at the end. Example: one
        /// property is added to a rule with two, so a third item with index 2 is appended.
        /// </summary>
        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //Update number of properties
            while (this.Properties.Count > this.rule.Properties.Count)
                this.Properties.RemoveAt(this.Properties.Count - 1);
            while (this.Properties.Count < this.rule.Properties.Count)
                this.Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleInstance, SimDataMappingInstanceMappingProperties, SimDataMappingFilterInstance>(rule,
                    this.Properties.Count,
                    MappingRuleInstanceVM.AvailableProperties));

            // Positions may now point at different entries, so every item is invalidated.
            this.Properties.ForEach(x => x.Invalidate());

            // The editor's preview is refreshed after every change to the property list.
            this.EditorVM.RefreshPreview();
        }

        /// <summary>
        /// Same end-only resize as the property handler, applied to the filter view models.
        /// </summary>
        private void Filter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //Update number of filters
            while (this.rule.Filter.Count < this.MappingFilter.Count)
            {
                // Disposed first, then removed from the list.
                this.MappingFilter[this.MappingFilter.Count - 1].Dispose();
                this.MappingFilter.RemoveAt(this.MappingFilter.Count - 1);
            }
            while (this.rule.Filter.Count > this.MappingFilter.Count)
            {
                // The index passed in equals the current count, which is the position of the
                // missing model filter.
                this.MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterInstance, SimDataMappingRuleInstance, SimDataMappingInstanceMappingProperties, SimDataMappingInstanceFilterProperties>(rule,
                    MappingRuleInstanceVM.AvailableFilterProperties,
                    this.MappingFilter.Count,
                    MappingRuleInstanceVM.GenerateDefaultFilter, ServiceProvider));
            }

            // All filter view models are invalidated because removal in the middle shifts the
            // positions after it.
            this.MappingFilter.ForEach(x => x.Invalidate());

            // Filter changes can alter which instances match, so the preview is refreshed.
            this.EditorVM.RefreshPreview();
        }

        #endregion

        //Static metadata
        private static List<DataMappingPropertyVM<SimDataMappingInstanceMappingProperties>> AvailableProperties = new List<DataMappingPropertyVM<SimDataMappingInstanceMappingProperties>>()
        {
            new DataMappingPropertyVM<SimDataMappingInstanceMappingProperties>(SimDataMappingInstanceMappingProperties.Name, Lang.CM_DMTOOLPROP_INST_NAME),
            new DataMappingPropertyVM<SimDataMappingInstanceMappingProperties>(SimDataMappingInstanceMappingProperties.ID, Lang.CM_DMTOOLPROP_INST_ID),
        };

        /// <summary>
        /// Instances can be filtered by Name, starting from a match-all regex, or by instance type,
        /// starting from None; each entry also names the editor built for its value.
        /// </summary>
        private static List<DataMappingFilterPropertyVM> AvailableFilterProperties = new List<DataMappingFilterPropertyVM>()
        {
            new DataMappingFilterPropertyVM<SimDataMappingInstanceFilterProperties>(SimDataMappingInstanceFilterProperties.Name, Lang.CM_DMTOOLFILTERPROP_NAME, new Regex(".*"), (f,sp) => new FilterValueEditorRegexVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingInstanceFilterProperties>(SimDataMappingInstanceFilterProperties.InstanceType, Lang.CM_DMTOOLFILTERPROP_INSTANCETYPE, SimInstanceType.None, (f,sp) => new FilterValueEditorInstanceTypeVM(f, sp)),
        };
    }
}
