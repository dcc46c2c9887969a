/*
 * Colors faces and edges from the project's active value mapping while value mapping is enabled. A
 * face's color index comes from a component placed on one of its adjacent volumes: the first
 * component whose double parameter is tagged with the reserved "ptg" key and has a value of at
 * least 1. The index is that instance's persistent value minus one. Edges search the faces of
 * their edge loops the same way, sharing one set of visited volumes. When the mapping control
 * invalidates its colors, the viewport is told to recompute them.
 */
using GeometryViewer.View.ValueMappings;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeometryViewer.View.ColoringEffects
{
    class ValueMappingColorEffect : IColorEffect
    {
        ValueMappingControlVM valueMappingControlVM;
        CustomViewportVM viewportVM;
        public ValueMappingColorEffect(CustomViewportVM viewportVM, ValueMappingControlVM valueMappingControlVM)
        {
            this.viewportVM = viewportVM;
            this.valueMappingControlVM = valueMappingControlVM;
            this.valueMappingControlVM.ColorMappingInvalidated += ValueMappingControlVM_ColorMappingInvalidated;
        }

        private void ValueMappingControlVM_ColorMappingInvalidated(object sender, EventArgs e)
        {
            viewportVM.InvalidateColor();
        }

        /// <summary>
        /// The incoming color is returned unchanged when mapping is off or the model has no active
        /// mapping. Geometry that is neither a face nor an edge, or that yields no index, gets a
        /// nearly transparent gray (alpha 5 of 255).
        /// </summary>
        public SimColor GetColor(BaseGeometry geometry, SimColor currentColor)
        {
            if (!valueMappingControlVM.IsValueMappingEnabled) return currentColor;
            if (geometry.ModelGeometry.Model.ActiveValueMapping == null) return currentColor;

            int colorIndex = -1;
            if (geometry is Face face) colorIndex = this.FirstMappingIndex(face);
            else if (geometry is Edge edge) colorIndex = this.FirstMappingIndex(edge);

            // For example, an instance value of 3 gives index 2, which the active mapping turns
            // into a color for the current timeline position.
            if (colorIndex >= 0) {
                return geometry.ModelGeometry.Model.ActiveValueMapping.ApplyMapping(colorIndex, valueMappingControlVM.TimelineCurrent);
            }

            return SimColor.FromArgb(5, 150, 150, 150);
        }

        /// <summary>
        /// The checkedVolumes set is shared across calls made from the edge overload, so a volume
        /// that borders several of the edge's faces is examined only once. A volume already in the
        /// set is skipped.
        /// </summary>
        int FirstMappingIndex(Face face, HashSet<Volume> checkedVolumes = null)
        {
            if (checkedVolumes == null) checkedVolumes = new HashSet<Volume>();

            var toGeoTax = ReservedParameterKeys.GetReservedParameter(this.viewportVM.ParentVM.ProjectData.Taxonomies, "ptg");

            var faceVolumes = (from x in face.PFaces select x.Volume);
            foreach (var volume in faceVolumes)
            {
                if (!checkedVolumes.Contains(volume))
                {
                    checkedVolumes.Add(volume);

                    // Only the first placement of a volume is considered; a volume without any
                    // placement is skipped.
                    var placement = volume.ModelGeometry.Model.Exchange.GetPlacements(volume).FirstOrDefault();
                    if (placement != null)
                    {
                        var geoParameter = placement.Instance.Component.Parameters.FirstOrDefault(x => x.NameTaxonomyEntry.HasTaxonomyEntry &&
                        x.NameTaxonomyEntry.TaxonomyEntryReference.Target == toGeoTax) as SimDoubleParameter;
                        if (geoParameter != null)
                        {
                            // The check uses the component parameter's own value, while the index
                            // comes from the instance's persistent value: a persistent value of 4
                            // gives index 3, and a persistent value of 0 gives -1, which GetColor
                            // treats as no index.
                            if (geoParameter.Value >= 1)
                            {
                                return (int)placement.Instance.InstanceParameterValuesPersistent[geoParameter] - 1;
                            }
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Walks every loop that uses this edge and every face of those loops, returning the first
        /// index found. Edge uses whose parent is not an EdgeLoop are ignored, and -1 means no face
        /// yielded an index.
        /// </summary>
        int FirstMappingIndex(Edge edge)
        {
            HashSet<Volume> checkedVolumes = new HashSet<Volume>();
            foreach (var edg in edge.PEdges)
            {
                if (edg.Parent is EdgeLoop loop)
                {
                    foreach (var face in loop.Faces)
                    {
                        int value = this.FirstMappingIndex(face, checkedVolumes);
                        if (value >= 0) return value;
                    }
                }
            }
            return -1;
        }
    }
}
