/*
 * Code-behind for a FastTreeView subclass that shows the component list tree, whose layout is
 * defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Errors;
using SIMULTAN.UI.Controls.FastTreeView;
using SIMULTAN.UI.Services;

namespace ComponentBuilder.ViewNEW.Components
{
    /// <summary>
    /// Interaction logic for ComponentListTreeWidget.xaml
    /// </summary>
    public partial class ComponentListTreeWidget : FastTreeView
    {
        public ComponentListTreeWidget() : base()
        {
            // Loads the XAML-defined content of this tree.
            InitializeComponent();
        }

        
    }
}
