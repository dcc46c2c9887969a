using System.Windows;
using System.Windows;
using System.Windows.Controls;
using SIMULTAN.UI;
using SIMULTAN.UI.SimQuant;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Controls;

namespace SitePlanner.ValueMapping
{
    /// <summary>
    /// Interaction logic for ValueMappingTool.xaml
    /// </summary>
    public partial class ValueMappingTool : UserControl
    {
        /// <summary>
        /// Hosts the value mapping tool; for now it only loads its layout from the XAML file.
        /// </summary>
        public ValueMappingTool()
        {
            // Builds the control's content from its XAML layout.
            InitializeComponent();
        }
    }
}
