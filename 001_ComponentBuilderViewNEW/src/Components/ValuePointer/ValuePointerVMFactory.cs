/*
 * Maps a parameter value source to the matching pointer view model by its runtime type. Each of 3D
 * field, big table and function pointers gets its own view model. Any other source, including
 * null, yields null, so callers must handle a missing view model.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.MultiValues;

namespace ComponentBuilder.ViewNEW.Components.ValuePointer
{
    public static class ValuePointerVMFactory
    {
        public static BaseMVPointerVM Create(SimParameterValueSource source)
        {
            if (source is SimMultiValueField3DParameterSource)
            {
                return new MultiValueField3DPointerVM((SimMultiValueField3DParameterSource)source);
            }
            else if (source is SimMultiValueBigTableParameterSource)
            {
                return new MultiValueBigTablePointerVM((SimMultiValueBigTableParameterSource)source);
            }
            else if (source is SimMultiValueFunctionParameterSource)
            {
                return new MultiValueFunctionPointerVM((SimMultiValueFunctionParameterSource)source);
            }
            return null;
        }
    }
}
