/*
 * Two mapping line directions; DataToCalculator is 0, so it is the default value.
 */
namespace ComponentBuilder.ViewNEW.Components.Mappings
{
    public enum MappingLineDirection
    {
        DataToCalculator,
        CalculatorToData,
    }
}
