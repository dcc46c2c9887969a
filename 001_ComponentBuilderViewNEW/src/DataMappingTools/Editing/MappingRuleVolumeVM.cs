/*
 * Keeps a SimDataMappingRuleVolume and its editor rows in step for editing. The constructor wraps
 * the rule's child rules, mapping properties and filters in view models and then subscribes to
 * their CollectionChanged events. The Properties and Filter handlers resync by count only: they
 * trim or append at the end, invalidate every remaining row and ask the editor to refresh its
 * preview. Dispose detaches these collection handlers and disposes the filter rows.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.Filter;
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using SIMULTAN;
using SIMULTAN.DataMapping;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public class MappingRuleVolumeVM : MappingRuleBaseVM<SimDataMappingRuleVolume>
    {
        /// <summary>
        /// Shared by all instances and passed to every property row, so each row offers the same
        /// seven volume properties, each paired with its localized label.
        /// </summary>
        private static List<DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>> AvailableProperties = new List<DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>>
        {
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.Name, Lang.CM_DMTOOLPROP_VOLUME_NAME),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.Id, Lang.CM_DMTOOLPROP_VOLUME_ID),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.Volume, Lang.CM_DMTOOLPROP_VOLUME_VOLUME),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.FloorArea, Lang.CM_DMTOOLPROP_VOLUME_FLOORAREA),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.Height, Lang.CM_DMTOOLPROP_VOLUME_HEIGHT),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.CeilingElevation, Lang.CM_DMTOOLPROP_VOLUME_CEILINGELEVATION),
            new DataMappingPropertyVM<SimDataMappingVolumeMappingProperties>(SimDataMappingVolumeMappingProperties.FloorElevation, Lang.CM_DMTOOLPROP_VOLUME_FLOORELEVATION),
        };
        /// <summary>
        /// Each entry pairs a filter property with its default value and a factory that builds its
        /// value editor from the filter and service provider: Name defaults to a match-everything
        /// regex, FileIndex to 0 and FileTag to null.
        /// </summary>
        private static List<DataMappingFilterPropertyVM> AvailableFilterProperties = new List<DataMappingFilterPropertyVM>
        {
            new DataMappingFilterPropertyVM<SimDataMappingVolumeFilterProperties>(SimDataMappingVolumeFilterProperties.Name, Lang.CM_DMTOOLFILTERPROP_NAME, new Regex(".*"), (f,sp) => new FilterValueEditorRegexVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingVolumeFilterProperties>(SimDataMappingVolumeFilterProperties.FileIndex, Lang.CM_DMTOOLFILTERPROP_FILEID, 0, (f,sp) => new FilterValueEditorIntVM(f, sp)),
            new DataMappingFilterPropertyVM<SimDataMappingVolumeFilterProperties>(SimDataMappingVolumeFilterProperties.FileTag, Lang.CM_DMTOOLFILTERPROP_FILETAG, null, (f,sp) => new FilterValueEditorTaxonomyEntryVM(f, sp)),
        };

        private SimDataMappingRuleVolume rule;

        /// <summary>
        /// Passed to each filter row so it can build a new SimDataMappingFilterVolume from a chosen
        /// property and its default value.
        /// </summary>
        private static SimDataMappingFilterVolume GenerateDefaultFilter(SimDataMappingVolumeFilterProperties property, object defaultValue) => new SimDataMappingFilterVolume(property, defaultValue);

        /// <inheritdoc/>
        public override ISimDataMappingRuleBase Rule => this.rule;

        /// <inheritdoc/>
        public ICommand AddComponentRuleCommand => this.EditorVM.AddComponentRuleCommand;

        /// <inheritdoc/>
        public ICommand AddInstanceRuleCommand => this.EditorVM.AddInstanceRuleCommand;

        /// <inheritdoc/>
        public ICommand AddFaceRuleCommand => this.EditorVM.AddFaceRuleCommand;

        /// <summary>
        /// Creates a new <see cref="MappingRuleVolumeVM"/>
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="editorVM"></param>
        /// <param name="serviceProvider"></param>
        public MappingRuleVolumeVM(SimDataMappingRuleVolume rule, DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider)
            : base(editorVM, parentVM, serviceProvider)
        {
            this.rule = rule;
            // Only Name changes are forwarded, see Rule_PropertyChanged.
            this.rule.PropertyChanged += Rule_PropertyChanged;

            // RuleVMFactory picks the view model type from the child's runtime type and throws
            // NotSupportedException for unknown rule types; this instance becomes the parent.
            foreach (ISimDataMappingVolumeRuleChild child in rule.Rules)
                this.ChildRules.Add(RuleVMFactory.Create(child, this.EditorVM, this, this.ServiceProvider));
            this.rule.Rules.CollectionChanged += ChildRules_CollectionChanged;

            // Each row gets the rule and its position i rather than a value, which is why the
            // change handlers can resync by count and then invalidate.
            for (int i = 0; i < this.rule.Properties.Count; i++)
                this.Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleVolume, SimDataMappingVolumeMappingProperties, SimDataMappingFilterVolume>(rule, i, AvailableProperties));
            this.rule.Properties.CollectionChanged += Properties_CollectionChanged;

            for (int i = 0; i < this.rule.Filter.Count; i++)
                this.MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterVolume, SimDataMappingRuleVolume, SimDataMappingVolumeMappingProperties, SimDataMappingVolumeFilterProperties>(rule, AvailableFilterProperties, i, GenerateDefaultFilter, serviceProvider));
            this.rule.Filter.CollectionChanged += Filter_CollectionChanged;
        }

        #region Rule operations

        /// <inheritdoc/>
        protected override void OnAddPropertyCommand()
        {
            // New mapping properties always start as Name; the row added by
            // Properties_CollectionChanged then shows it.
            this.rule.Properties.Add(SimDataMappingVolumeMappingProperties.Name);
        }

        /// <inheritdoc/>
        protected override void OnAddFilterCommand()
        {
            // The pattern ".*" matches any name, so a newly added filter does not narrow the
            // result until it is edited.
            this.rule.Filter.Add(new SimDataMappingFilterVolume(SimDataMappingVolumeFilterProperties.Name, new Regex(".*")));
        }

        #endregion

        /// <inheritdoc/>
        public override ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing.RulePropertyBaseVM GetPropertyVM()
        {
            // A new property view model is built on every call, wrapping the same rule.
            return new VolumeRulePropertyVM(this.rule);
        }

        #region Event Callbacks

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Skips the cleanup once IsDisposed is set, so a repeated Dispose does not unsubscribe
            // or dispose the filter rows twice.
            if (!this.IsDisposed)
            {
                //Cleanup of event handlers
                this.rule.Properties.CollectionChanged -= Properties_CollectionChanged;
                this.rule.Filter.CollectionChanged -= Filter_CollectionChanged;
                this.rule.Rules.CollectionChanged -= ChildRules_CollectionChanged;

                // Filter rows are disposable, so they are disposed here, just as
                // Filter_CollectionChanged disposes the rows it drops.
                foreach (var filter in MappingFilter)
                    filter.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SimDataMappingRuleVolume.Name))
            {
                NotifyPropertyChanged(nameof(Name));
            }
        }

        private void Properties_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Rows are matched to rule entries by position, so only the count needs fixing. For
            // example, if the first of three properties is removed, the last row (index 2) is
            // dropped and the rows at 0 and 1 are invalidated so they re-read the shifted entries.
            while (this.Properties.Count > this.rule.Properties.Count)
                this.Properties.RemoveAt(this.Properties.Count - 1);

            while (this.Properties.Count < this.rule.Properties.Count)
                this.Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleVolume, SimDataMappingVolumeMappingProperties, SimDataMappingFilterVolume>(rule, this.Properties.Count, AvailableProperties));

            // Every row is invalidated, not only new ones, because an insert or removal in the
            // middle shifts what each index refers to.
            this.Properties.ForEach(x => x.Invalidate());
            // The preview is rebuilt after every change to the property list.
            EditorVM.RefreshPreview();
        }

        private void Filter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            while (this.rule.Filter.Count < this.MappingFilter.Count)
            {
                // The row is disposed before it is removed, so it can release its own resources
                // before it leaves the collection.
                this.MappingFilter[this.MappingFilter.Count - 1].Dispose();
                this.MappingFilter.RemoveAt(this.MappingFilter.Count - 1);
            }

            // New rows take the current count as their index, so they bind to the rule's trailing
            // filters.
            while (this.rule.Filter.Count > this.MappingFilter.Count)
                this.MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterVolume, SimDataMappingRuleVolume, SimDataMappingVolumeMappingProperties, SimDataMappingVolumeFilterProperties>(rule, AvailableFilterProperties, this.MappingFilter.Count, GenerateDefaultFilter, this.ServiceProvider));

            this.MappingFilter.ForEach(x => x.Invalidate());
            EditorVM.RefreshPreview();
        }

        #endregion
    }
}
