/*
 * Code-behind for a Fluent ribbon group box; the constructor only loads the content defined in
 * XAML.
 */
using SIMULTAN.Data.SimMath;
using System.Windows.Controls;

namespace ComponentBuilder.ViewNEW.DataMappingTools
{
    /// <summary>
    /// Interaction logic for DataMappingToolsRibbonGroupBox.xaml
    /// </summary>
    public partial class DataMappingToolsRibbonGroupBox : Fluent.RibbonGroupBox
    {
        public DataMappingToolsRibbonGroupBox()
        {
            InitializeComponent();
        }
    }
}
