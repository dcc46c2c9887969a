/*
 * Chooses a container style by the container's type: anchorable items get AnchorableStyle and
 * document items get DocumentStyle. Any other container falls back to StyleSelector's default,
 * which returns null.
 */
using AvalonDock.Controls;
using System.Windows;
using System.Windows.Controls;

namespace SIMULTAN.UI.Controls
{
    public class AvalonStyleSelector : StyleSelector
    {
        public Style DocumentStyle { get; set; }
        public Style AnchorableStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (container is LayoutAnchorableItem)
            {
                return AnchorableStyle;
            }

            if (container is LayoutDocumentItem)
            {
                return DocumentStyle;
            }

            return base.SelectStyle(item, container);
        }
    }
}
