// Stands in for Fluent.RibbonGroupBox of the Fluent.Ribbon package.
using System.Windows;
using System.Windows.Controls;

namespace Fluent
{
    /// <summary>
    /// A group of controls in a ribbon tab, with its header below them. Large controls take the
    /// full height, small ones are stacked in columns.
    /// </summary>
    public class RibbonGroupBox : HeaderedItemsControl
    {
        static RibbonGroupBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonGroupBox), new FrameworkPropertyMetadata(typeof(RibbonGroupBox)));
        }
    }
}
