/*
 * Adapts a data mapping rule to a property grid: each public property forwards to the rule, and
 * its attributes supply the display name key, category, sort order, expansion and, where needed,
 * an editor template. Setters write to the rule only when the value differs. The rule's own
 * PropertyChanged events are translated back into this view model's property names so the grid
 * refreshes when the rule changes elsewhere. VolumeRulePropertyVM narrows the constructor to
 * volume rules and adds nothing else.
 */
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;

using System.Collections.Generic;
using System.ComponentModel;
using Lang = SIMULTAN.Lang;
namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    public abstract class RulePropertyBaseVM : ViewModelBase
    {
        /// <summary>
        /// Hidden from the grid so the rule object itself is not listed as an editable property.
        /// </summary>
        [Browsable(false)]
        public ISimDataMappingRuleBase Rule { get; }

        [DisplayName("CM_DMRULE_PROPERTY_NAME")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("A", "A")]
        [IsExpanded(false, true)]
        public string Name
        {
            get => Rule.Name;
            // Comparing first means an unchanged value written back by the grid never reaches the
            // rule's setter; the other setters follow the same pattern.
            set { if (Rule.Name != value) Rule.Name = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_SHEETNAME")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("B", "A")]
        [IsExpanded(false, true)]
        public string SheetName
        {
            get => Rule.SheetName;
            set { if (Rule.SheetName != value) Rule.SheetName = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_DIRECTION")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("C", "A")]
        [EditorTemplate("EditorTemplate_DataMappingDirection", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public SimDataMappingDirection Direction
        {
            // Direction reads and writes the rule's MappingDirection, the one property whose name
            // differs between rule and view model.
            get => Rule.MappingDirection;
            set { if (Rule.MappingDirection != value) Rule.MappingDirection = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_REFERENCEPOSITION_PARENT")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("D", "A")]
        [EditorTemplate("EditorTemplate_DataMappingReferencePoint", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public SimDataMappingReferencePoint ReferencePointParent
        {
            get => Rule.ReferencePointParent;
            set { if (Rule.ReferencePointParent != value) Rule.ReferencePointParent = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_OFFSETPARENT")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("E", "A")]
        [EditorTemplate("EditorTemplate_RowColumnCount", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public IntIndex2D OffsetParent
        {
            // The rule stores a RowColumnIndex while this property is an IntIndex2D, so both
            // accessors convert between the two.
            get => Rule.OffsetParent.ToIndex2D();
            set
            {
                // The comparison is made on the converted RowColumnIndex, so writing back an equal
                // offset leaves the rule untouched.
                var rci = RowColumnIndex.FromIndex2D(value);
                if (Rule.OffsetParent != rci) Rule.OffsetParent = rci;
            }
        }

        [DisplayName("CM_DMRULE_PROPERTY_REFERENCEPOSITION_CONSECUTIVE")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("F", "A")]
        [EditorTemplate("EditorTemplate_DataMappingReferencePoint", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public SimDataMappingReferencePoint ReferencePointConsecutive
        {
            get => Rule.ReferencePointConsecutive;
            set { if (Rule.ReferencePointConsecutive != value) Rule.ReferencePointConsecutive = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_OFFSETCONSECUTIVE")]
        [Category("CM_DMRULE_CATEGORY_GENERAL")]
        [LogicalSortKey("G", "A")]
        [EditorTemplate("EditorTemplate_RowColumnCount", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        [IsExpanded(false, true)]
        public IntIndex2D OffsetConsecutive
        {
            get => Rule.OffsetConsecutive.ToIndex2D();
            set
            {
                var rci = RowColumnIndex.FromIndex2D(value);
                if (Rule.OffsetConsecutive != rci) Rule.OffsetConsecutive = rci;
            }
        }

        [DisplayName("CM_DMRULE_PROPERTY_MAXMATCHES")]
        [Category("CM_DMRULE_CATEGORY_TRAVERSAL")]
        [LogicalSortKey("H", "B")]
        [IsExpanded(false, true)]
        public int MaxMatches
        {
            get => Rule.MaxMatches;
            set { if (Rule.MaxMatches != value) Rule.MaxMatches = value; }
        }

        [DisplayName("CM_DMRULE_PROPERTY_MAXDEPTH")]
        [Category("CM_DMRULE_CATEGORY_TRAVERSAL")]
        [LogicalSortKey("I", "B")]
        [IsExpanded(false, true)]
        public int MaxDepth
        {
            get => Rule.MaxDepth;
            set { if (Rule.MaxDepth != value) Rule.MaxDepth = value; }
        }

        /// <summary>
        /// Creates a new RulePropertyBaseVM
        /// </summary>
        /// <param name="rule"></param>
        protected RulePropertyBaseVM(ISimDataMappingRuleBase rule) : base()
        {
            this.Rule = rule;
            // Subscribing here lets edits made to the rule elsewhere show up in the grid.
            Rule.PropertyChanged += Rule_PropertyChanged;
        }

        private void Rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RulePropertyChanged(e.PropertyName);
        }

        protected virtual void RulePropertyChanged(string property)
        {
            // Only rule property names listed in propertyTranslation are forwarded; anything else
            // is ignored unless a derived class overrides this method.
            if (propertyTranslation.TryGetValue(property, out string rv))
                NotifyPropertyChanged(rv);
        }

        /// <summary>
        /// Maps rule property names to view model property names; most are identical, but the
        /// rule's MappingDirection surfaces here as Direction.
        /// </summary>
        private static Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            { "Name", "Name" },
            { "SheetName", "SheetName" },
            { "OffsetParent", "OffsetParent" },
            { "OffsetConsecutive", "OffsetConsecutive" },
            { "MaxMatches", "MaxMatches" },
            { "MaxDepth", "MaxDepth" },
            { "MappingDirection", "Direction" },
        };
    }

    /// <summary>
    /// Volume rule variant that only restricts the constructor to SimDataMappingRuleVolume and
    /// exposes the shared properties.
    /// </summary>
    public class VolumeRulePropertyVM : RulePropertyBaseVM
    {
        public VolumeRulePropertyVM(SimDataMappingRuleVolume rule) : base(rule)
        { }
    }
}
