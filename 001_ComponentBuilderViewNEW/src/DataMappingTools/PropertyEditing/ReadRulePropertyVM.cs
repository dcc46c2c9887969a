/*
 * View model that exposes a read rule's sheet name and cell range to a property grid. It splits
 * the range into a start and a size, each edited as a 2D index.
 */
using Resources = SIMULTAN.Lang;
using SIMULTAN.DataMapping;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using System;
using System.ComponentModel;

namespace ComponentBuilder.ViewNEW.DataMappingTools.PropertyEditing
{
    public class ReadRulePropertyVM : ViewModelBase
    {
        /// <summary>
        /// Hidden from the grid, so only the context properties below are edited.
        /// </summary>
        [Browsable(false)]
        public SimDataMappingReadRule Rule { get; }

        public ReadRulePropertyVM(SimDataMappingReadRule rule) : base()
        {
            Rule = rule;
        }

        #region Context UI Properties

        [DisplayName(nameof(Resources.CM_DMRULE_PROPERTY_SHEETNAME))]
        [Category(nameof(Resources.CM_DMUNMAPRULE_CATEGORY_GENERAL))]
        [LogicalSortKey("A", "A")]
        [IsExpanded(false, true)]
        public string SheetName
        {
            get => Rule.SheetName;
            set
            {
                // Assigns only when the name actually changes.
                if (Rule.SheetName != value)
                    Rule.SheetName = value;
            }
        }

        [DisplayName(nameof(Resources.CM_DMRULE_PROPERTY_RANGESTART))]
        [Category(nameof(Resources.CM_DMUNMAPRULE_CATEGORY_GENERAL))]
        [LogicalSortKey("B", "A")]
        [IsExpanded(false, true)]
        [EditorTemplate("EditorTemplate_RowColumnCount", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        public IntIndex2D RangeStart
        {
            // IntIndex2D uses X for the column and Y for the row, while RowColumnRange takes rows
            // first. For example, setting the start to X=2, Y=5 keeps the size and gives a range
            // that begins at row 5, column 2.
            get => new IntIndex2D(Rule.Range.ColumnStart, Rule.Range.RowStart);
            set => Rule.Range = new RowColumnRange(value.Y, value.X, Rule.Range.RowCount, Rule.Range.ColumnCount);
        }

        [DisplayName(nameof(Resources.CM_DMRULE_PROPERTY_RANGESIZE))]
        [Category(nameof(Resources.CM_DMUNMAPRULE_CATEGORY_GENERAL))]
        [LogicalSortKey("C", "A")]
        [IsExpanded(false, true)]
        [EditorTemplate("EditorTemplate_RowColumnCount", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/DataMappingTools/PropertyEditorTemplates.xaml")]
        public IntIndex2D RangeSize
        {
            get => new IntIndex2D(Rule.Range.ColumnCount, Rule.Range.RowCount);
            // The size setter keeps the start and applies the new counts the same way, with Y as
            // the row count and X as the column count. In both setters the whole Range is replaced
            // rather than edited in place.
            set => Rule.Range = new RowColumnRange(Rule.Range.RowStart, Rule.Range.ColumnStart, value.Y, value.X);
        }

        #endregion
    }
}
