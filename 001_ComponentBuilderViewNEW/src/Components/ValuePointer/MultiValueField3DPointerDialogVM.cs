/*
 * Holds the 3D field and the X, Y and Z axis values entered in the dialog, and builds a field
 * pointer from them. There is no validity check, so CreatePointer always yields a pointer.
 */
using SIMULTAN.Data.MultiValues;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public class MultiValueField3DPointerDialogVM
    {
        public SimMultiValueField3D Table { get; private set; }

        public double ValuePointerX { get; set; }
        public double ValuePointerY { get; set; }
        public double ValuePointerZ { get; set; }

        public MultiValueField3DPointerDialogVM(SimMultiValueField3D table)
        {
            this.Table = table;
        }

        public SimMultiValueParameterSource CreatePointer()
        {
            return new SimMultiValueField3DParameterSource(this.Table, this.ValuePointerX, this.ValuePointerY, this.ValuePointerZ);
        }
    }
}
