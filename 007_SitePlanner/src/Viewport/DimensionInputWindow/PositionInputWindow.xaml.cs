/*
 * Code-behind for a window derived from MouseFollowWindowBase whose constructor does nothing but
 * build the markup-defined content through InitializeComponent.
 */
using SIMULTAN.UI.Controls.MouseFollowWindow;
using System.Windows;
using System.Windows.Baml2006;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xaml;

namespace SitePlanner.Viewport.DimensionInputWindow
{
	/// <summary>
	/// Interaction logic for PositionInputWindow.xaml
	/// </summary>
	public partial class PositionInputWindow : MouseFollowWindowBase
	{
		public PositionInputWindow()
		{
			InitializeComponent();
		}
	}
}
