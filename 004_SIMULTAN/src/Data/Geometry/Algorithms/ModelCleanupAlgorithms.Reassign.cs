using SIMULTAN.Data.Components;
using SIMULTAN.Exchange;
using SIMULTAN.Projects;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    public static partial class ModelCleanupAlgorithms
    {
        /// <summary>
        /// Moves the components attached to replaced geometry to the geometry replacing it.
        /// The clean-up runs on a copy of the model, so the removed geometry is looked up by id in the original collection
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        /// <param name="replacements">The replacements (geometry of the copy)</param>
        /// <param name="originalGeometry">The geometry of the original model</param>
        /// <param name="exchange">The exchange of the original model</param>
        /// <param name="newPlacements">Receives the placements to create (geometry of the copy, component)</param>
        /// <param name="removedPlacements">Receives the placements to remove</param>
        public static void ReassignComponentsAfterReplacement<T>(List<(T original, List<T> replacements)> replacements, IEnumerable<T> originalGeometry,
            ComponentGeometryExchange exchange, List<(BaseGeometry geo, SimComponent comp)> newPlacements, HashSet<SimInstancePlacementGeometry> removedPlacements)
            where T : BaseGeometry
        {
            if (exchange == null)
                return;
            var lookup = originalGeometry.ToDictionary(x => x.Id);
            foreach (var (original, parts) in replacements)
            {
                if (!lookup.TryGetValue(original.Id, out var originalGeo))
                    continue;
                foreach (var placement in exchange.GetPlacements(originalGeo))
                {
                    removedPlacements.Add(placement);
                    foreach (var part in parts)
                        AddPlacement(newPlacements, part, placement.Instance.Component);
                }
            }
        }

        /// <summary>
        /// Moves the components attached to merged geometry to the remaining geometry
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        /// <param name="merges">The merges (geometry of the copy)</param>
        /// <param name="originalGeometry">The geometry of the original model</param>
        /// <param name="exchange">The exchange of the original model</param>
        /// <param name="newPlacements">Receives the placements to create (geometry of the copy, component)</param>
        /// <param name="removedPlacements">Receives the placements to remove</param>
        /// <param name="replacements">When the remaining geometry has been replaced afterwards, the components go to its replacements</param>
        public static void ReassignComponentsAfterMerge<T>(List<(T target, List<T> merged)> merges, IEnumerable<T> originalGeometry,
            ComponentGeometryExchange exchange, List<(BaseGeometry geo, SimComponent comp)> newPlacements, HashSet<SimInstancePlacementGeometry> removedPlacements,
            ReplacementTracker<T> replacements = null)
            where T : BaseGeometry
        {
            if (exchange == null)
                return;
            var lookup = originalGeometry.ToDictionary(x => x.Id);
            foreach (var (target, merged) in merges)
            {
                var targets = replacements != null ? replacements.GetFinalReplacements(target) : new List<T> { target };
                var existing = lookup.TryGetValue(target.Id, out var originalTarget)
                    ? exchange.GetComponents(originalTarget).ToList() : new List<SimComponent>();

                foreach (var geometry in merged)
                {
                    if (!lookup.TryGetValue(geometry.Id, out var originalGeo))
                        continue;
                    foreach (var placement in exchange.GetPlacements(originalGeo))
                    {
                        removedPlacements.Add(placement);
                        var component = placement.Instance.Component;
                        if (!existing.Contains(component))
                            foreach (var t in targets)
                                AddPlacement(newPlacements, t, component);
                    }
                }
            }
        }

        private static void AddPlacement(List<(BaseGeometry geo, SimComponent comp)> newPlacements, BaseGeometry geometry, SimComponent component)
        {
            if (component != null && !newPlacements.Any(x => x.geo == geometry && x.comp == component))
                newPlacements.Add((geometry, component));
        }

        /// <summary>
        /// Points relations of replaced geometry to the geometry replacing it. When a geometry is replaced by several, the relation
        /// is moved to the first and copied for the others
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        /// <param name="replacements">The replacements (geometry of the copy)</param>
        /// <param name="originalGeometry">The geometry of the original model</param>
        /// <param name="projectData">The project data containing the relations</param>
        /// <returns>The undo items which perform the changes when executed</returns>
        public static List<IUndoItem> ReassignRelationsAfterReplacement<T>(List<(T original, List<T> replacements)> replacements, IEnumerable<T> originalGeometry,
            ProjectData projectData) where T : BaseGeometry
        {
            var result = new List<IUndoItem>();
            var lookup = originalGeometry.ToDictionary(x => x.Id);
            foreach (var (original, parts) in replacements)
            {
                if (!lookup.TryGetValue(original.Id, out var originalGeo) || parts.Count == 0)
                    continue;
                foreach (var relation in projectData.GeometryRelations.GetRelationsOf(originalGeo).ToList())
                {
                    foreach (var (reference, property) in Ends(relation, originalGeo))
                    {
                        result.Add(new RetargetGeometryRelationUndoItem(relation, Retarget(reference, parts[0]), property));
                        foreach (var part in parts.Skip(1))
                        {
                            var copy = property == RetargetGeometryRelationUndoItem.TargetProperty.Source
                                ? new SimGeometryRelation(relation.RelationType, Retarget(reference, part), relation.Target, relation.IsAutogenerated)
                                : new SimGeometryRelation(relation.RelationType, relation.Source, Retarget(reference, part), relation.IsAutogenerated);
                            result.Add(new AddGeometryRelationUndoItem(copy, projectData.GeometryRelations));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Points relations of merged geometry to the remaining geometry
        /// </summary>
        /// <typeparam name="T">The type of geometry</typeparam>
        /// <param name="merges">The merges (geometry of the copy)</param>
        /// <param name="originalGeometry">The geometry of the original model</param>
        /// <param name="projectData">The project data containing the relations</param>
        /// <param name="replacements">When the remaining geometry has been replaced afterwards, the relations go to its first replacement</param>
        /// <returns>The undo items which perform the changes when executed</returns>
        public static List<IUndoItem> ReassignRelationsAfterMerge<T>(List<(T target, List<T> merged)> merges, IEnumerable<T> originalGeometry,
            ProjectData projectData, ReplacementTracker<T> replacements = null) where T : BaseGeometry
        {
            var result = new List<IUndoItem>();
            var lookup = originalGeometry.ToDictionary(x => x.Id);
            foreach (var (target, merged) in merges)
            {
                var finalTarget = replacements != null ? replacements.GetFinalReplacements(target).First() : target;
                foreach (var geometry in merged)
                {
                    if (!lookup.TryGetValue(geometry.Id, out var originalGeo))
                        continue;
                    foreach (var relation in projectData.GeometryRelations.GetRelationsOf(originalGeo).ToList())
                        foreach (var (reference, property) in Ends(relation, originalGeo))
                            result.Add(new RetargetGeometryRelationUndoItem(relation, Retarget(reference, finalTarget), property));
                }
            }
            return result;
        }

        private static IEnumerable<(SimBaseGeometryReference, RetargetGeometryRelationUndoItem.TargetProperty)> Ends(SimGeometryRelation relation, BaseGeometry geometry)
        {
            if (relation.Source.Refers(geometry))
                yield return (relation.Source, RetargetGeometryRelationUndoItem.TargetProperty.Source);
            if (relation.Target.Refers(geometry))
                yield return (relation.Target, RetargetGeometryRelationUndoItem.TargetProperty.Target);
        }

        private static SimBaseGeometryReference Retarget(SimBaseGeometryReference reference, BaseGeometry geometry)
        {
            return new SimBaseGeometryReference(reference.ProjectId, reference.FileId, geometry.Id);
        }
    }
}
