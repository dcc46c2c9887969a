/*
 * A Border subclass that adds no members, so it behaves as a plain Border.
 */
using SIMULTAN.UI.Utils;

namespace SIMULTAN.UI.Controls.FastTreeView
{
    public class FastTreeViewItemRoot : System.Windows.Controls.Border
    {
    }
}
