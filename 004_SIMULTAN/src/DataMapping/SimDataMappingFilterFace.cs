using SIMULTAN.Data.Geometry;
using System;

namespace SIMULTAN.DataMapping
{
    /// <summary>
    /// A filter of a <see cref="SimDataMappingRuleFace"/>
    /// </summary>
    public class SimDataMappingFilterFace : SimDataMappingFilterBase<SimDataMappingFaceFilterProperties>
    {
        /// <summary>
        /// Initializes a new instance of the SimDataMappingFilterFace class
        /// </summary>
        /// <param name="property">The property the filter checks</param>
        /// <param name="value">The value to compare with (see <see cref="SimDataMappingFaceFilterProperties"/> for its type)</param>
        public SimDataMappingFilterFace(SimDataMappingFaceFilterProperties property, object value) : base(property, value) { }

        /// <summary>
        /// Creates a copy of the filter
        /// </summary>
        /// <returns>The copy</returns>
        public SimDataMappingFilterFace Clone()
        {
            return new SimDataMappingFilterFace(this.Property, CloneValue());
        }

        /// <summary>
        /// Returns True when the face passes the filter
        /// </summary>
        /// <param name="face">The face</param>
        /// <returns>True when the face matches</returns>
        internal bool Match(Face face)
        {
            switch (this.Property)
            {
                case SimDataMappingFaceFilterProperties.Name:
                    return MatchName(face.Name);
                case SimDataMappingFaceFilterProperties.FaceType:
                    return MatchFaceType(face);
                case SimDataMappingFaceFilterProperties.FileId:
                    return this.Value is int key && face.ModelGeometry?.Model?.File?.Key == key;
                case SimDataMappingFaceFilterProperties.FileTag:
                    return MatchFileTag(face.ModelGeometry?.Model?.File);
                default:
                    throw new NotSupportedException("Unsupported filter property");
            }
        }

        private bool MatchFaceType(Face face)
        {
            var type = this.Value is SimDataMappingFaceType t ? t : SimDataMappingFaceType.None;
            double incline = SimDataMappingRuleFace.Incline(face);
            double orientation = SimDataMappingRuleFace.Orientation(face);
            bool isWall = Math.Abs(incline) < 45.0;

            switch (type)
            {
                case SimDataMappingFaceType.None:
                    return true;
                case SimDataMappingFaceType.Wall:
                    return isWall;
                case SimDataMappingFaceType.Floor:
                    return incline <= -45.0;
                case SimDataMappingFaceType.Ceiling:
                    return incline >= 45.0;
                case SimDataMappingFaceType.FloorOrCeiling:
                    return !isWall;
                case SimDataMappingFaceType.North:
                    return isWall && (orientation >= 315.0 || orientation < 45.0);
                case SimDataMappingFaceType.East:
                    return isWall && orientation >= 45.0 && orientation < 135.0;
                case SimDataMappingFaceType.South:
                    return isWall && orientation >= 135.0 && orientation < 225.0;
                case SimDataMappingFaceType.West:
                    return isWall && orientation >= 225.0 && orientation < 315.0;
                default:
                    throw new NotSupportedException("Unsupported face type");
            }
        }
    }
}
