/*
 * Maps volumes into cell values. GetMatches collects candidate volumes from the root object and
 * keeps those that pass every filter. For a component or an instance, the candidates are the
 * volumes among the geometries the traversal state returns for its instances; for a face, they are
 * the volumes the face belongs to through its PFaces. GetPropertyValue then computes the name, id,
 * size, height or elevation of each match with VolumeAlgorithms.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that maps volumes: the volumes a component's instances (or an instance) are placed in, or the volumes a face
    /// belongs to
    /// </summary>
    public class SimDataMappingRuleVolume : SimDataMappingRuleBase<SimDataMappingVolumeMappingProperties, SimDataMappingFilterVolume>,
        ISimDataMappingComponentRuleChild, ISimDataMappingInstanceRuleChild, ISimDataMappingFaceRuleChild
    {
        #region Properties

        /// <summary>
        /// The child rules, executed for each matched volume
        /// </summary>
        public SimDataMappingRuleChildCollection<ISimDataMappingVolumeRuleChild> Rules { get; }

        /// <inheritdoc />
        private protected override IEnumerable<ISimDataMappingRuleBase> ChildRules => this.Rules;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleVolume class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        public SimDataMappingRuleVolume(string sheetName) : base(sheetName)
        {
            // Children added here get this rule as Parent, and the collection rejects a rule that
            // already has a parent or root tool.
            this.Rules = new SimDataMappingRuleChildCollection<ISimDataMappingVolumeRuleChild>(this);
        }

        /// <summary>
        /// Creates a copy of the rule and its child rules
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingRuleVolume Clone()
        {
            var copy = new SimDataMappingRuleVolume(this.SheetName);
            CopyTo(copy, x => x.Clone());
            // Child rules are cloned because the originals are already parented to this rule, and
            // adding them to the copy would throw.
            foreach (var rule in this.Rules)
                copy.Rules.Add((ISimDataMappingVolumeRuleChild)((ISimDataMappingRuleOwner)rule).CloneRule());
            return copy;
        }

        /// <inheritdoc />
        internal override ISimDataMappingRuleBase CloneRule()
        {
            return Clone();
        }

        #region Execution

        /// <inheritdoc />
        private protected override IEnumerable<object> GetMatches(object rootObject, SimTraversalState state)
        {
            IEnumerable<Volume> volumes;
            switch (rootObject)
            {
                case SimComponent component:
                    // The traversal state resolves instances to geometry; OfType drops faces and
                    // any other geometry kind.
                    volumes = state.GetGeometries(component.Instances).OfType<Volume>();
                    break;
                case SimComponentInstance instance:
                    volumes = state.GetGeometries(new SimComponentInstance[] { instance }).OfType<Volume>();
                    break;
                case Face face:
                    // Distinct keeps a volume reached through more than one PFace of the face only
                    // once.
                    volumes = face.PFaces.Select(x => x.Volume).Distinct();
                    break;
                default:
                    throw new NotSupportedException("Unsupported root object");
            }

            // Unlike the component rule, this method is not an iterator: an unsupported root
            // throws at the call, and the filters run once, eagerly, because of ToList.
            return volumes.Where(x => this.Filter.All(f => f.Match(x))).ToList();
        }

        /// <inheritdoc />
        private protected override object GetPropertyValue(object match, SimDataMappingVolumeMappingProperties property)
        {
            var volume = (Volume)match;
            switch (property)
            {
                case SimDataMappingVolumeMappingProperties.Name:
                    return volume.Name;
                case SimDataMappingVolumeMappingProperties.Id:
                    return ToCellValue(volume.Id);
                case SimDataMappingVolumeMappingProperties.Volume:
                    return VolumeAlgorithms.Volume(volume);
                case SimDataMappingVolumeMappingProperties.FloorArea:
                    // AreaBruttoNetto and Height return several figures, and only their reference
                    // value is written, while Elevation supplies separate floor and ceiling
                    // values.
                    return VolumeAlgorithms.AreaBruttoNetto(volume).reference;
                case SimDataMappingVolumeMappingProperties.Height:
                    return VolumeAlgorithms.Height(volume).reference;
                case SimDataMappingVolumeMappingProperties.CeilingElevation:
                    return VolumeAlgorithms.Elevation(volume).ceiling;
                case SimDataMappingVolumeMappingProperties.FloorElevation:
                    return VolumeAlgorithms.Elevation(volume).floor;
                default:
                    throw new NotSupportedException("Unsupported property");
            }
        }

        #endregion
    }
}
