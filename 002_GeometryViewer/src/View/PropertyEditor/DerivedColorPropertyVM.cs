/*
 * Adapts a geometry's color for a color picker button. Color is read once, at construction.
 * ChangeColor only creates a PropertyUndoItem aimed at the owner's Color property and hands it
 * back without applying it.
 */
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI.Controls;
using SIMULTAN.Utils.UndoRedo;

namespace GeometryViewer.View.PropertyEditor
{
    public class DerivedColorPropertyVM : IColorPickerButtonItem
    {
        private BaseGeometry owner;

        public DerivedColor Color { get; }

        public DerivedColorPropertyVM(BaseGeometry owner)
        {
            this.owner = owner;
            this.Color = owner.Color;
        }

        public IUndoItem ChangeColor(DerivedColor color)
        {
            return new PropertyUndoItem(owner, nameof(BaseGeometry.Color), color);
        }
    }
}
