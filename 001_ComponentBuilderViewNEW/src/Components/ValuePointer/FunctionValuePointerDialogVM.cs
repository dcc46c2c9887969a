/*
 * Carries the function, graph name and X and Y values edited in the function pointer dialog, and
 * builds a function pointer from them on demand. It has no validity check, so CreatePointer always
 * returns a pointer.
 */
using SIMULTAN.Data.MultiValues;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public class FunctionValuePointerDialogVM
    {
        public SimMultiValueFunction FunctionField { get; private set; }

        public string GraphName { get; set; }
        public double ValuePointerX { get; set; }
        public double ValuePointerY { get; set; }
        
        public FunctionValuePointerDialogVM(SimMultiValueFunction functionField)
        {
            this.FunctionField = functionField;
        }

        public SimMultiValueParameterSource CreatePointer()
        {
            return new SimMultiValueFunctionParameterSource(this.FunctionField, this.GraphName, this.ValuePointerX, this.ValuePointerY);
        }
    }
}
