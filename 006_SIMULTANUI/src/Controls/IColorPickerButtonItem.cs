using SIMULTAN.Data.Geometry;
using SIMULTAN.Utils.UndoRedo;

namespace SIMULTAN.UI.Controls
{
    /// <summary>
    /// An item whose color is shown and picked with a color picker button
    /// </summary>
    public interface IColorPickerButtonItem
    {
        /// <summary>
        /// The current color of the item
        /// </summary>
        DerivedColor Color { get; }

        /// <summary>
        /// Returns the undo item which sets the color of the item. Nothing changes before the undo item is executed
        /// </summary>
        /// <param name="color">The new color</param>
        /// <returns>The undo item which sets the color</returns>
        IUndoItem ChangeColor(DerivedColor color);
    }
}
