/*
 * Keeps only the components whose geometry relation type equals the type fixed at construction.
 */
using System;
using ParameterStructure.Component;
using ParameterStructure.Geometry;

namespace SIMULTAN.UI.Filters
{
    public class ComponentGeometryRelationTypeFilter : BaseFilter<ParameterStructure.Component.Component>
    {
        private GeometryRelationType type;

        /// <summary>
        /// Returns false
        /// </summary>
        public override bool IsExpansionPreserving => false;

        public ComponentGeometryRelationTypeFilter(GeometryRelationType type)
        {
            this.type = type;
        }

        protected override bool IsMatchInternal(Component item)
        {
            // Only the type is compared; the realized state plays no part.
            return item.GeometryRelationState.Type == this.type;
        }
    }
}
