using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A rule that maps faces: the faces a component's instances (or an instance) are placed on, the faces of a volume,
    /// or the faces lying in the holes of a face (started from a face)
    /// </summary>
    public class SimDataMappingRuleFace : SimDataMappingRuleBase<SimDataMappingFaceMappingProperties, SimDataMappingFilterFace>,
        ISimDataMappingComponentRuleChild, ISimDataMappingInstanceRuleChild, ISimDataMappingFaceRuleChild, ISimDataMappingVolumeRuleChild
    {
        #region Properties

        /// <summary>
        /// The child rules, executed for each matched face
        /// </summary>
        public SimDataMappingRuleChildCollection<ISimDataMappingFaceRuleChild> Rules { get; }

        /// <inheritdoc />
        private protected override IEnumerable<ISimDataMappingRuleBase> ChildRules => this.Rules;

        #endregion

        /// <summary>
        /// Initializes a new instance of the SimDataMappingRuleFace class
        /// </summary>
        /// <param name="sheetName">The sheet the rule writes to</param>
        public SimDataMappingRuleFace(string sheetName) : base(sheetName)
        {
            this.Rules = new SimDataMappingRuleChildCollection<ISimDataMappingFaceRuleChild>(this);
        }

        /// <summary>
        /// Creates a copy of the rule and its child rules
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingRuleFace Clone()
        {
            var copy = new SimDataMappingRuleFace(this.SheetName);
            CopyTo(copy, x => x.Clone());
            foreach (var rule in this.Rules)
                copy.Rules.Add((ISimDataMappingFaceRuleChild)((ISimDataMappingRuleOwner)rule).CloneRule());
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
            IEnumerable<Face> faces;
            switch (rootObject)
            {
                case SimComponent component:
                    faces = state.GetGeometries(component.Instances).OfType<Face>();
                    break;
                case SimComponentInstance instance:
                    faces = state.GetGeometries(new SimComponentInstance[] { instance }).OfType<Face>();
                    break;
                case Volume volume:
                    faces = volume.Faces.Select(x => x.Face).Distinct();
                    break;
                case Face face:
                    faces = face.Holes.SelectMany(hole => hole.Faces.Where(x => x != face && x.Boundary == hole)).Distinct();
                    break;
                default:
                    throw new NotSupportedException("Unsupported root object");
            }

            return faces.Where(x => this.Filter.All(f => f.Match(x))).ToList();
        }

        /// <inheritdoc />
        private protected override object GetPropertyValue(object match, SimDataMappingFaceMappingProperties property)
        {
            var face = (Face)match;
            switch (property)
            {
                case SimDataMappingFaceMappingProperties.Name:
                    return face.Name;
                case SimDataMappingFaceMappingProperties.ID:
                    return ToCellValue(face.Id);
                case SimDataMappingFaceMappingProperties.Area:
                    return FaceAlgorithms.Area(face);
                case SimDataMappingFaceMappingProperties.Normal_Incline:
                    return Incline(face);
                case SimDataMappingFaceMappingProperties.Normal_Orientation:
                    return Orientation(face);
                default:
                    throw new NotSupportedException("Unsupported property");
            }
        }

        /// <summary>
        /// Returns the incline of the face's normal in degrees: 0 for a horizontal normal (a wall), 90 when it points up,
        /// -90 when it points down
        /// </summary>
        /// <param name="face">The face</param>
        /// <returns>The incline in degrees</returns>
        internal static double Incline(Face face)
        {
            var normal = face.Normal;
            double length = normal.Length;
            if (length == 0.0)
                return 0.0;
            return Math.Asin(Math.Max(-1.0, Math.Min(1.0, normal.Y / length))) * 180.0 / Math.PI;
        }

        /// <summary>
        /// Returns the orientation of the face's normal in the horizontal plane in degrees, clockwise from north:
        /// 0 = north (-Z), 90 = east (+X), 180 = south (+Z), 270 = west (-X)
        /// </summary>
        /// <param name="face">The face</param>
        /// <returns>The orientation in degrees, from 0 up to (not including) 360</returns>
        internal static double Orientation(Face face)
        {
            var normal = face.Normal;
            if (normal.X == 0.0 && normal.Z == 0.0)
                return 0.0;
            double angle = Math.Atan2(normal.X, -normal.Z) * 180.0 / Math.PI;
            return angle < 0.0 ? angle + 360.0 : angle;
        }

        #endregion
    }
}
