/*
 * Keeps a parameter mapping rule and its editor lists in step, so a user can change the rule's
 * output properties and filters. The constructor builds one property item and one filter item for
 * each entry the rule already has, then subscribes to the rule's collection events. Later changes,
 * including those made by the add commands, reach the lists only through those events. Each event
 * trims or appends items at the end, invalidates every item and asks the editor to refresh its
 * preview. The static tables define which properties and filter properties can be chosen, with
 * their labels, defaults and value editors.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.DataMapping;
using SIMULTAN.Exceptions;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing;
using System.ComponentModel;
using SIMULTAN.UI;
using ComponentBuilder.ViewNEW.DataMappingTools.Filter;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public class MappingRuleParameterVM : MappingRuleBaseVM<SimDataMappingRuleParameter>
    {
        #region Properties

        public override ISimDataMappingRuleBase Rule { get { return rule; } }

        /// <summary>
        /// Set once in the constructor and exposed through Rule as the base interface.
        /// </summary>
        private SimDataMappingRuleParameter rule;

        #endregion
        #region Constructor
        public MappingRuleParameterVM(SimDataMappingRuleParameter rule, DataMappingEditorVM editorVM, MappingRuleBaseVM parentVM, IServicesProvider serviceProvider)
            : base(editorVM, parentVM, serviceProvider)
        {
            this.rule = rule;
            rule.PropertyChanged += Rule_PropertyChanged;
            // Each item is created with its position in the rule's Properties rather than with the
            // entry itself, so item i stands for whatever rule entry is currently at index i.
            for (int i = 0; i < rule.Properties.Count; i++)
                Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleParameter, SimDataMappingParameterMappingProperties, SimDataMappingFilterParameter>(rule, i, AvailableProperties));
            // The handler is attached after the initial items exist, so later changes only ever
            // need to add or remove items at the end of the list.
            rule.Properties.CollectionChanged += Properties_CollectionChanged;

            for (int i = 0; i < rule.Filter.Count; ++i)
                MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterParameter, SimDataMappingRuleParameter, SimDataMappingParameterMappingProperties, SimDataMappingParameterFilterProperties>
                    (rule, AvailableFilterProperties, i, GenerateDefaultFilter, serviceProvider));
            rule.Filter.CollectionChanged += Filter_CollectionChanged;
        }

        #endregion
        #region Events

        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the rule's Name is passed on, as this view model's own Name; other changes to
            // the rule's properties raise nothing here.
            if(e.PropertyName == nameof(SimDataMappingRuleParameter.Name))
            {
                NotifyPropertyChanged(nameof(Name));
            }
        }

        private void Properties_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The lists are matched by count alone. For example, if the rule drops from 4 entries
            // to 3, the last item is removed even when the rule lost its first entry; the
            // invalidation below makes the remaining items show the shifted entries.
            while (Properties.Count > rule.Properties.Count)
                Properties.RemoveAt(Properties.Count - 1);
            while (Properties.Count < rule.Properties.Count)
                Properties.Add(new DataMappingPropertiesListItemVM<SimDataMappingRuleParameter, SimDataMappingParameterMappingProperties, SimDataMappingFilterParameter>(rule, Properties.Count, AvailableProperties));

            // Every item is invalidated, not only new ones, because a removal or move in the rule
            // can change which entry an existing index refers to.
            Properties.ForEach(x => x.Invalidate());

            EditorVM.RefreshPreview();
        }

        private void Filter_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Filter items are disposed before removal, whereas property items are simply dropped.
            while (rule.Filter.Count < MappingFilter.Count)
            {
                MappingFilter[MappingFilter.Count - 1].Dispose();
                MappingFilter.RemoveAt(MappingFilter.Count - 1);
            }

            while (rule.Filter.Count > MappingFilter.Count)
            {
                MappingFilter.Add(new DataMappingFilterVM<SimDataMappingFilterParameter, SimDataMappingRuleParameter, SimDataMappingParameterMappingProperties, SimDataMappingParameterFilterProperties>
                    (rule, AvailableFilterProperties, MappingFilter.Count, GenerateDefaultFilter, ServiceProvider));
            }

            MappingFilter.ForEach(x => x.Invalidate());

            EditorVM.RefreshPreview();
        }

        /// <summary>
        /// Starts when the user want to add a new mapping 
        /// </summary>
        protected override void OnAddPropertyCommand()
        {
            // Changes only the rule and starts with the Name property;
            // Properties_CollectionChanged then creates the matching list item.
            rule.Properties.Add(SimDataMappingParameterMappingProperties.Name);
        }



        protected override void OnAddFilterCommand()
        {
            // The new filter tests the parameter name against a pattern that matches any text, and
            // Filter_CollectionChanged adds its list item.
            rule.Filter.Add(new SimDataMappingFilterParameter(SimDataMappingParameterFilterProperties.Name, new Regex(".*")));
        }
        #endregion
        #region Methods

        public override RulePropertyBaseVM GetPropertyVM()
        {
            // Each call returns a new property view model for the same rule.
            return new ParameterRulePropertyVM(rule);
        }
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from detaching handlers twice or
            // disposing the filter items again.
            if (!IsDisposed)
            {
                // Detaching stops the rule's collections from calling back into this view model
                // after it is disposed.
                rule.Properties.CollectionChanged -= Properties_CollectionChanged;
                rule.Filter.CollectionChanged -= Filter_CollectionChanged;

                foreach (var item in MappingFilter)
                {
                    item.Dispose();
                }
            }
            base.Dispose(disposing);
        }



        #endregion

        #region PropertiesHelper

        /// <summary>
        /// This static list contains an enumeration of all available properties and their presentation strings
        /// </summary>
        private static List<DataMappingPropertyVM<SimDataMappingParameterMappingProperties>> AvailableProperties
            = new List<DataMappingPropertyVM<SimDataMappingParameterMappingProperties>>()
            {
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.ID, Lang.CM_DMTOOLPROP_PARAM_ID),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.Name, Lang.CM_DMTOOLPROP_PARAM_NAME),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.Value, Lang.CM_DMTOOLPROP_PARAM_VALUE),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.Min, Lang.CM_DMTOOLPROP_PARAM_MIN),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.Max, Lang.CM_DMTOOLPROP_PARAM_MAX),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.TextValue, Lang.CM_DMTOOLPROP_PARAM_TEXTVALUE),
                new DataMappingPropertyVM<SimDataMappingParameterMappingProperties>(SimDataMappingParameterMappingProperties.Unit, Lang.CM_DMTOOLPROP_PARAM_UNIT),
            };

        /// <summary>
        /// Each entry pairs a filter property with its label, a default value of the type that
        /// property expects (a Regex for Name, a SimInfoFlow for Propagation, a SimCategory for
        /// Category, a string for Unit) and a factory for its value editor.
        /// </summary>
        private static List<DataMappingFilterPropertyVM> AvailableFilterProperties
            = new List<DataMappingFilterPropertyVM>()
            {
                new DataMappingFilterPropertyVM<SimDataMappingParameterFilterProperties>(SimDataMappingParameterFilterProperties.Name, Lang.CM_DMTOOLFILTERPROP_NAME, new Regex(".*"), (SimDataMappingFilterBase f, IServicesProvider sp)=> {return new FilterValueEditorRegexVM(f, sp); }),
                new DataMappingFilterPropertyVM<SimDataMappingParameterFilterProperties>(SimDataMappingParameterFilterProperties.Propagation, Lang.CM_DMTOOLFILTERPROP_PROPAGATION, SimInfoFlow.Input, (SimDataMappingFilterBase f, IServicesProvider sp) => {return new FilterValueEditorInfoFlowVM(f, sp); }),
                new DataMappingFilterPropertyVM<SimDataMappingParameterFilterProperties>(SimDataMappingParameterFilterProperties.Category, Lang.CM_DMTOOLFILTERPROP_CATEGORY, SimCategory.None, (SimDataMappingFilterBase f, IServicesProvider sp) => {return new FilterValueEditorCategoryVM(f, sp); }),
                new DataMappingFilterPropertyVM<SimDataMappingParameterFilterProperties>(SimDataMappingParameterFilterProperties.Unit, Lang.CM_DMTOOLFILTERPROP_UNIT, "", (SimDataMappingFilterBase f, IServicesProvider sp) => {return new FilterValueEditorStringVM(f, sp); }),
            };
        /// <summary>
        /// Passed to every filter item as the factory that builds a parameter filter from a chosen
        /// property and its default value.
        /// </summary>
        private static SimDataMappingFilterParameter GenerateDefaultFilter(SimDataMappingParameterFilterProperties property, object defaultValue)
        {
            return new SimDataMappingFilterParameter(property, defaultValue);
        }

        #endregion
    }
}
