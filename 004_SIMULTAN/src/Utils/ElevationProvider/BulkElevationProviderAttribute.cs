using System;

namespace SIMULTAN.Utils.ElevationProvider
{
    /// <summary>
    /// Marks a class of a plugin as <see cref="IBulkElevationProvider"/>. The class needs a public parameterless constructor
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class BulkElevationProviderAttribute : Attribute
    {
    }
}
