using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Creates parameters whose values come from the geometry the component's instances are placed on
    /// </summary>
    public static class GeometrySourceHelpers
    {
        /// <summary>
        /// Returns True when a geometry source can be attached to the parameter: it has no value source yet and the current user
        /// may write its component
        /// </summary>
        /// <param name="parameter">The parameter, may be null</param>
        /// <param name="usersManager">Provides the current user, may be null</param>
        /// <param name="property">The geometry property</param>
        /// <returns>True when <see cref="AddGeometrySource"/> may be called</returns>
        public static bool CanAddGeometrySource(SimDoubleParameter parameter, SimUsersManager usersManager, SimGeometrySourceProperty property)
        {
            if (parameter == null || parameter.ValueSource != null)
                return false;
            var user = usersManager?.CurrentUser;
            return parameter.Component == null || user == null || parameter.Component.HasAccess(user, SimComponentAccessPrivilege.Write);
        }

        /// <summary>
        /// Attaches a geometry source to the parameter
        /// </summary>
        /// <param name="parameter">The parameter</param>
        /// <param name="property">The geometry property</param>
        public static void AddGeometrySource(SimDoubleParameter parameter, SimGeometrySourceProperty property)
        {
            parameter.ValueSource = new SimGeometryParameterSource(property);
        }

        /// <summary>
        /// Returns True when the component has no parameter taking its value from the geometry property yet
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="property">The geometry property</param>
        /// <returns>True when <see cref="AddGeometrySourceParameter"/> may be called</returns>
        public static bool CanAddGeometrySourceParameter(this SimComponent component, SimGeometrySourceProperty property)
        {
            return component != null && !component.Parameters.Any(p => p.ValueSource is SimGeometryParameterSource s && s.GeometryProperty == property);
        }

        /// <summary>
        /// Adds a parameter to the component which takes its (instance) values from the geometry property
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="property">The geometry property</param>
        /// <returns>The new parameter</returns>
        public static SimDoubleParameter AddGeometrySourceParameter(this SimComponent component, SimGeometrySourceProperty property)
        {
            var parameter = new SimDoubleParameter(property.ToString(), Unit(property), 0.0)
            {
                Category = SimCategory.ParameterGeometryInput,
            };
            parameter.ValueSource = new SimGeometryParameterSource(property);
            component.Parameters.Add(parameter);
            return parameter;
        }

        private static string Unit(SimGeometrySourceProperty property)
        {
            switch (property)
            {
                case SimGeometrySourceProperty.FaceArea:
                case SimGeometrySourceProperty.VolumeFloorArea:
                    return "m²";
                case SimGeometrySourceProperty.VolumeVolume:
                    return "m³";
                case SimGeometrySourceProperty.FaceOrientation:
                case SimGeometrySourceProperty.FaceIncline:
                    return "°";
                default:
                    return "m";
            }
        }
    }
}
