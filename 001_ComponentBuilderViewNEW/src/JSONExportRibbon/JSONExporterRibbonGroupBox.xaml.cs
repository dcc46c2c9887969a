/*
 * A Fluent ribbon group box whose content and layout come entirely from its XAML, which the
 * constructor loads.
 */
using System.Windows;
using System.Windows.Controls;
namespace ComponentBuilder.ViewNEW.JSONExportRibbon
{
    /// <summary>
    /// Interaction logic for JSONExporterRibbonGroupBox.xaml
    /// </summary>
    public partial class JSONExporterRibbonGroupBox : Fluent.RibbonGroupBox
    {
        public JSONExporterRibbonGroupBox()
        {
            InitializeComponent();
        }
    }
}
