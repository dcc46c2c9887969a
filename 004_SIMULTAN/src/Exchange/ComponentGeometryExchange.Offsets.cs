/*
 * Keeps each face's inner and outer offsets equal to the sums of the composite thickness
 * parameters of the components placed on it. When a thickness parameter's Value changes, the
 * handler finds the faces that its component's geometry placements resolve to and recomputes them.
 * Each recompute walks every placement in the project, and the offset model is written only when a
 * sum differs from the stored value. Nothing is recomputed while geometry events are disabled.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Taxonomy;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SIMULTAN.Exchange
{
    public partial class ComponentGeometryExchange
    {
        /// <summary>
        /// Sets the offsets (thicknesses) of faces from the components attached to them: the parameters with the reserved keys
        /// <see cref="ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_IN"/> (against the face normal) and
        /// <see cref="ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_OUT"/> (in normal direction). Several components add up
        /// </summary>
        /// <param name="faces">The faces</param>
        private void UpdateFaceOffsets(IEnumerable<Face> faces)
        {
            if (!EnableGeometryEvents)
                return;
            // The placements are listed once so that the per-face filter below does not walk the
            // component tree again for every face.
            var placements = AllPlacements().ToList();
            foreach (var face in faces.Where(f => f.IsInModel && f.ModelGeometry != null))
            {
                double inner = 0, outer = 0;
                // Distinct makes a component count once even if several of its instances sit on
                // the same face; for example, components with D_IN 0.2 and 0.3 give an inner
                // offset of 0.5.
                var components = placements.Where(p => Refers(p, face)).Select(p => p.Instance?.Component).Where(c => c != null).Distinct();
                foreach (var component in components)
                {
                    inner += ParameterValue(component, ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_IN);
                    outer += ParameterValue(component, ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_OUT);
                }
                var current = face.ModelGeometry.OffsetModel.GetOffset(face);
                // This is an exact comparison, so SetOffset runs only when either sum has actually
                // changed.
                if (current.inner != inner || current.outer != outer)
                    face.ModelGeometry.OffsetModel.SetOffset(face, inner, outer);
            }
        }

        private static double ParameterValue(SimComponent component, string key)
        {
            var parameter = component.Parameters.FirstOrDefault(p => p.HasReservedTaxonomyEntry(key));
            // A component without the parameter, or with a null value, adds 0 to the sum.
            if (parameter == null || parameter.Value == null)
                return 0;
            return SimDoubleParameter.ConvertFromValue(parameter.Value);
        }

        private void Components_OffsetParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value changes of parameters that belong to a component go on.
            if (!(sender is SimBaseParameter parameter) || parameter.Component == null || e.PropertyName != nameof(SimBaseParameter.Value))
                return;
            if (!parameter.HasReservedTaxonomyEntry(ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_IN)
                && !parameter.HasReservedTaxonomyEntry(ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_OUT))
                return;

            // GetGeometry returns null for unloaded models or missing geometry, and OfType<Face>
            // drops those along with non-face geometry.
            var faces = parameter.Component.Instances.SelectMany(i => i.Placements).OfType<SimInstancePlacementGeometry>()
                .Select(GetGeometry).OfType<Face>().ToList();
            UpdateFaceOffsets(faces);
        }
    }
}
