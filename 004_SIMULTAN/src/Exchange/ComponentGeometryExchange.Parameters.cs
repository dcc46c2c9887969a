/*
 * Writes values measured from geometry into the instance values of component parameters whose
 * value source is a geometry property. Geometry change events and association changes pass the
 * affected geometry in; it is matched to placements by file key and id, and each matching
 * parameter gets the value that GeometryValue computes for its property. Properties that do not
 * apply to the kind of geometry yield NaN.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Exchange
{
    public partial class ComponentGeometryExchange
    {
        /// <summary>
        /// Sets the instance values of parameters with a <see cref="SimGeometryParameterSource"/> for all instances placed on the geometry
        /// </summary>
        /// <param name="geometries">The geometry</param>
        private void UpdateGeometryParameters(IEnumerable<BaseGeometry> geometries)
        {
            if (!EnableGeometryEvents)
                return;
            // Only edges, faces and volumes still in their model are measured, since the other
            // kinds have no supported property.
            var list = geometries.Where(g => g.IsInModel && (g is Edge || g is Face || g is Volume)).ToList();
            if (list.Count == 0)
                return;
            // Placements are reduced to components that carry at least one geometry-sourced
            // parameter, so the common case with none returns early.
            var placements = AllPlacements().Where(p => p.Instance?.Component != null
                && p.Instance.Component.Parameters.Any(x => x.ValueSource is SimGeometryParameterSource)).ToList();
            if (placements.Count == 0)
                return;

            foreach (var geometry in list)
                foreach (var placement in placements.Where(p => Refers(p, geometry)))
                    foreach (var parameter in placement.Instance.Component.Parameters.Where(x => x.ValueSource is SimGeometryParameterSource))
                    {
                        var value = GeometryValue(geometry, ((SimGeometryParameterSource)parameter.ValueSource).GeometryProperty);
                        // Only parameters that already have an entry in the instance's persistent
                        // values are overwritten; no entry is added here.
                        if (placement.Instance.InstanceParameterValuesPersistent.Contains(parameter))
                            placement.Instance.InstanceParameterValuesPersistent[parameter] = value;
                    }
        }

        /// <summary>
        /// Returns the value of a geometry property, NaN when the property does not exist for the kind of geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <param name="property">The property</param>
        /// <returns>The value</returns>
        private static double GeometryValue(BaseGeometry geometry, SimGeometrySourceProperty property)
        {
            switch (property)
            {
                case SimGeometrySourceProperty.EdgeLength:
                    if (geometry is Edge edge)
                        return EdgeAlgorithms.Length(edge);
                    if (geometry is Face face)
                        return face.Boundary.Edges.Sum(x => EdgeAlgorithms.Length(x.Edge));
                    if (geometry is Volume lengthVolume)
                        return VolumeAlgorithms.FloorPerimeter(lengthVolume);
                    break;
                case SimGeometrySourceProperty.FaceArea:
                    if (geometry is Face areaFace)
                        return FaceAlgorithms.Area(areaFace);
                    if (geometry is Volume areaVolume)
                        return VolumeAlgorithms.AreaBruttoNetto(areaVolume).reference;
                    break;
                case SimGeometrySourceProperty.FaceOrientation:
                    if (geometry is Face orientationFace)
                    {
                        var n = orientationFace.Normal;
                        // Atan2(X, Z) lies in (-180, 180] degrees, and adding 360 then taking mod
                        // 360 maps it to [0, 360): the normal (0,0,1) gives 0, (1,0,0) gives 90,
                        // and (-1,0,0) gives -90 + 360 = 270.
                        return (Math.Atan2(n.X, n.Z) * 180.0 / Math.PI + 360.0) % 360.0;
                    }
                    break;
                case SimGeometrySourceProperty.FaceIncline:
                    if (geometry is Face inclineFace)
                        return Math.Acos(Math.Max(-1, Math.Min(1, inclineFace.Normal.Y))) * 180.0 / Math.PI;
                    break;
            }

            // A case from the first switch whose geometry did not match falls through to here, and
            // the volume-only properties are checked only for volumes.
            if (geometry is Volume volume)
            {
                switch (property)
                {
                    case SimGeometrySourceProperty.VolumeFloorElevation:
                        return VolumeAlgorithms.Elevation(volume).floor;
                    case SimGeometrySourceProperty.VolumeCeilingElevation:
                        return VolumeAlgorithms.Elevation(volume).ceiling;
                    case SimGeometrySourceProperty.VolumeHeight:
                        return VolumeAlgorithms.Height(volume).clear;
                    case SimGeometrySourceProperty.VolumeFloorArea:
                        return VolumeAlgorithms.AreaBruttoNetto(volume).netto;
                    case SimGeometrySourceProperty.VolumeVolume:
                        return VolumeAlgorithms.Volume(volume);
                }
            }
            // This covers properties that do not fit the geometry kind, for example FaceIncline on
            // an edge, as well as volume properties requested for a face.
            return double.NaN;
        }

        private void Geometry_GeometryChanged(object sender, IEnumerable<BaseGeometry> geometries)
        {
            UpdateGeometryParameters(geometries.GetAllAffectedGeometries());
        }
    }
}
