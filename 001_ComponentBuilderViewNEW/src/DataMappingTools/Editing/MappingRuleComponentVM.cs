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
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    /// <summary>
    /// VM for an editor deposited in a DataMappingTool used to edit a <see cref="SimDataMappingRuleComponent"/><br></br>
    /// BaseVM as top level editor element
    /// </summary>
    public class MappingRuleComponentVM : MappingRuleBaseVM<SimDataMappingRuleComponent>
    {
        private SimDataMappingRuleComponent rule;

        /// <inheritdoc/>
        public override ISimDataMappingRuleBase Rule { get => rule; }

        /// <summary>
        /// Passed to every filter VM as the factory for a new filter of the given property and its
        /// default value from AvailableFilterProperties.
        /// </summary>
        private static SimDataMappingFilterComponent GenerateDefaultFilter(SimDataMappingComponentFilterProperties property, object defaultValue)
        {
            return new SimDataMappingFilterComponent(property, defaultValue);
        }

        /// <summary>
        /// Execute this command to add a component rule<br></br>
        /// See <see cref="DataMappingEditorVM.AddComponentRuleCommand"/>
        /// </summary>
        public ICommand AddComponentRuleCommand => EditorVM.AddComponentRuleCommand;
        /// <summary>
        /// Execute this command to add a parameter rule<br></br>
        /// See <see cref="DataMappingEditorVM.AddParameterRuleCommand"/>
        /// </summary>
        public ICommand AddParameterRuleCommand => EditorVM.AddParameterRuleCommand;
        /// <summary>
        /// Execute this command to add an instance rule<br></br>
        /// See <see cref="DataMappingEditorVM.AddInstanceRuleCommand"/>
        /// </summary>
        public ICommand AddInstanceRuleCommand => EditorVM.AddInstanceRuleCommand;
        /// <summary>
        /// Execute this command to add a face rule<br></br>
        /// See <see cref="DataMappingEditorVM.AddFaceRuleCommand"/>
        /// </summary>
        public ICommand AddFaceRuleCommand => EditorVM.AddFaceRuleCommand;
        /// <summary>
        /// Execute this command to add a volume rule<br></br>
        /// See <see cref="DataMappingEditorVM.AddVolumeRuleCommand"/>
        /// </summary>
        public ICommand AddVolumeRuleCommand => EditorVM.AddVolumeRuleCommand;

        /// <summary>
        /// Creates a new instance of <see cref="MappingRuleComponentVM"/>
        /// </summary>
        /// <param name="rule"><inheritdoc cref="MappingRuleBaseVM{TRuleType}.rule"/></param>
        /// <param name="editorVM"><inheritdoc cref="MappingRuleBaseVM{TRuleType}.EditorVM"/></param>
        /// <param name="parentVM"><inheritdoc cref="MappingRuleBaseVM{TRuleType}.ParentRule"/></param>
        /// <param name="serviceProvider"><inheritdoc cref="DataMappingRuleBaseVM{TRuleType}.ServiceProvider"/></param>
        public MappingRuleComponentVM(SimDataMappingRuleComponent rule, DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider) : base(editorVM, parentVM, serviceProvider)
        {
            this.rule = rule;
            // Forwards name changes of the rule to this VM's Name; the handler is not removed in
            // Dispose, so the rule keeps a reference to this VM.
            this.rule.PropertyChanged += Rule_PropertyChanged;

            // Child rule VMs are built before subscribing, so the existing children are not added
            // a second time through ChildRules_CollectionChanged.
            foreach (ISimDataMappingComponentRuleChild r in rule.Rules)
                ChildRules.Add(RuleVMFactory.Create(r, EditorVM, this, ServiceProvider));
            rule.Rules.CollectionChanged += ChildRules_CollectionChanged;

            // One list item VM per existing property index; the items read their value from the
            // rule by index.
            for (int i = 0; i < rule.Properties.Count; i++)
            {
                Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleComponent, SimDataMappingComponentMappingProperties, SimDataMappingFilterComponent>(rule, i, AvailableProperties));
            }
            rule.Properties.CollectionChanged += Properties_CollectionChanged;

            // One filter VM per existing filter index, built before the subscription below so
            // existing filters are only added once.
            for (int i = 0; i < rule.Filter.Count; i++)
            {
                MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterComponent, SimDataMappingRuleComponent, SimDataMappingComponentMappingProperties, SimDataMappingComponentFilterProperties>(rule, AvailableFilterProperties, i, GenerateDefaultFilter, serviceProvider));
            }
            rule.Filter.CollectionChanged += Filter_CollectionChanged;
        }

        /// <summary>
        /// See <see cref="DataMappingRuleBaseVM.OnAddPropertyCommand"/>
        /// </summary>
        protected override void OnAddPropertyCommand()
        {
            // Adds a new output column with the value 0 as its initial entry; the preview is
            // refreshed through Properties_CollectionChanged, not here.
            rule.Properties.Add(0);
        }
        /// <summary>
        /// See <see cref="DataMappingRuleBaseVM.OnAddFilterCommand"/>
        /// </summary>
        protected override void OnAddFilterCommand()
        {
            // The pattern ".*" matches any name, so a newly added filter keeps every component
            // until the user narrows it.
            rule.Filter.Add(new SimDataMappingFilterComponent(SimDataMappingComponentFilterProperties.Name, new Regex(".*")));
        }

        /// <inheritdoc cref="DataMappingRuleBaseVM.GetPropertyVM"/>
        public override RulePropertyBaseVM GetPropertyVM()
        {
            return new ComponentRulePropertyVM(rule);
        }

        /// <summary>
        /// <inheritdoc cref="ViewModelBase.Dispose(bool)"/><br></br>
        /// See <see cref="DataMappingRuleBaseVM.Dispose(bool)"/>
        /// </summary>
        /// <param name="disposing">See: <see cref="ViewModelBase.Dispose(bool)"/></param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing only once keeps a repeated Dispose from disposing the filter VMs a
            // second time.
            if (!IsDisposed)
            {
                // Without these removals the rule's collections would keep this VM alive and keep
                // updating it after it is disposed.
                rule.Properties.CollectionChanged -= Properties_CollectionChanged;
                rule.Filter.CollectionChanged -= Filter_CollectionChanged;
                rule.Rules.CollectionChanged -= ChildRules_CollectionChanged;
                foreach (DataMappingFilterVM filter in MappingFilter)
                    filter.Dispose();
            }
            // The base Dispose is always called, even on a repeated call, so the base class
            // applies its own IsDisposed check.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Invoked when the <see cref="SimDataMappingRuleComponent"/> within the <see cref="MappingRuleComponentVM"/> instance changes state
        /// </summary>
        /// <param name="sender">Object that invoked the call (typically <see cref="SimDataMappingRuleComponent"/>)</param>
        /// <param name="e">Argument pertaining backing data</param>
        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name is forwarded; other property changes of the rule do not raise a change on
            // this VM.
            if (e.PropertyName == nameof(SimDataMappingRuleComponent.Name))
                NotifyPropertyChanged(nameof(Name));
        }
        /// <summary>
        /// Shared by all instances: the columns a user can choose for a component rule, each with
        /// its display text.
        /// </summary>
        private static List<DataMappingPropertyVM<SimDataMappingComponentMappingProperties>> AvailableProperties = new List<DataMappingPropertyVM<SimDataMappingComponentMappingProperties>>()
        {
            new DataMappingPropertyVM<SimDataMappingComponentMappingProperties>(SimDataMappingComponentMappingProperties.Id, Lang.CM_DMTOOLPROP_COMP_ID),
            new DataMappingPropertyVM<SimDataMappingComponentMappingProperties>(SimDataMappingComponentMappingProperties.Name,  Lang.CM_DMTOOLPROP_COMP_NAME),
            new DataMappingPropertyVM<SimDataMappingComponentMappingProperties>(SimDataMappingComponentMappingProperties.Slot,  Lang.CM_DMTOOLPROP_COMP_SLOT),
        };

        /// <summary>
        /// Invoked when the <see cref="SimDataMappingRuleComponent.Properties"/> collection within the <see cref="MappingRuleComponentVM"/> instance changes state<br></br>
        /// Invokes <see cref="DataMappingEditorVM.RefreshPreview"/> at its final state
        /// </summary>
        /// <param name="sender">Object that invoked the call (typically <see cref="SimDataMappingRuleComponent"/>)</param>
        /// <param name="e">Argument pertaining backing data</param>
        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Remove elements
            while (Properties.Count > rule.Properties.Count)
                Properties.RemoveAt(Properties.Count - 1);

            // Only the count is reconciled here; new row VMs are appended for the trailing
            // indices, e.g. going from 2 to 3 properties adds one VM bound to index 2.
            while (Properties.Count < rule.Properties.Count)
                Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleComponent, SimDataMappingComponentMappingProperties, SimDataMappingFilterComponent>(rule, Properties.Count, AvailableProperties));

            // Row VMs are bound by index, not by item, so after an insert or remove in the middle
            // every row may now point at a different property; invalidating all of them rebinds
            // each row to whatever now sits at its index.
            Properties.ForEach(x => x.Invalidate());
            EditorVM.RefreshPreview();
        }

        /// <summary>
        /// Shared by all instances: each entry pairs a filter property with its display text, the
        /// value used when that property is chosen, and a factory for the matching value editor.
        /// Slot starts as null, Type as default(SimInstanceType) and IsRealized as false.
        /// </summary>
        private static List<DataMappingFilterPropertyVM> AvailableFilterProperties = new List<DataMappingFilterPropertyVM>()
        {
            new DataMappingFilterPropertyVM<SimDataMappingComponentFilterProperties>(SimDataMappingComponentFilterProperties.Name, Lang.CM_DMTOOLFILTERPROP_NAME, new Regex(".*"),
                (f, sp) => new FilterValueEditorRegexVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingComponentFilterProperties>(SimDataMappingComponentFilterProperties.Slot, Lang.CM_DMTOOLFILTERPROP_SLOT, null,
                (f, sp) => new FilterValueEditorSlotVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingComponentFilterProperties>(SimDataMappingComponentFilterProperties.Type, Lang.CM_DMTOOLFILTERPROP_INSTANCETYPE, default(SimInstanceType),
                (f, sp) => new FilterValueEditorInstanceTypeVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingComponentFilterProperties>(SimDataMappingComponentFilterProperties.IsRealized, Lang.CM_DMTOOLFILTERPROP_ISREALIZED, false,
                (f, sp) => new FilterValueEditorBooleanVM(f, sp)),
        };

        /// <summary>
        /// Invoked when the <see cref="SimDataMappingFilterComponent"/> within the <see cref="MappingRuleComponentVM"/> instance changes state
        /// </summary>
        /// <param name="sender">Object that invoked the call (typically <see cref="SimDataMappingRuleComponent"/>)</param>
        /// <param name="e">Argument pertaining backing data</param>
        private void Filter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Remove elements
            while (rule.Filter.Count < MappingFilter.Count)
            {
                // The filter VM is disposed before it is removed, because once it leaves the list
                // it can no longer be reached and disposed by Dispose.
                MappingFilter[MappingFilter.Count - 1].Dispose();
                MappingFilter.RemoveAt(MappingFilter.Count - 1);
            }

            // Each new filter VM takes the current count as its index, which is the index of the
            // next filter in rule.Filter that has no VM yet.
            while (rule.Filter.Count > MappingFilter.Count)
                MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterComponent, SimDataMappingRuleComponent, SimDataMappingComponentMappingProperties, SimDataMappingComponentFilterProperties>(rule, AvailableFilterProperties, MappingFilter.Count, GenerateDefaultFilter, ServiceProvider));

            // Filter VMs are bound by index as well, so after any change all remaining ones are
            // invalidated to reread the filter now at their position.
            MappingFilter.ForEach(x => x.Invalidate());
            EditorVM.RefreshPreview();
        }
    }
}
