/*
 * Ribbon tab for the data-mapping editor, whose code-behind only loads its XAML.
 */
using ComponentBuilder.ViewNEW.DataMappingTools.Editing;
using Fluent;

namespace ComponentBuilder.ViewNEW.DataMappingTools.Editing
{
    public partial class DataMappingEditorRibbon : RibbonTabItem
    {
        public DataMappingEditorRibbon()
        {
            InitializeComponent();
        }
    }
}
