using SIMULTAN.Projects;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// The geometry relations of a project
    /// </summary>
    public class SimGeometryRelationCollection : SimManagedCollection<SimGeometryRelation>
    {
        /// <summary>
        /// Initializes a new instance of the SimGeometryRelationCollection class
        /// </summary>
        /// <param name="owner">The project data</param>
        public SimGeometryRelationCollection(ProjectData owner) : base(owner) { }

        /// <inheritdoc />
        protected override void InsertItem(int index, SimGeometryRelation item)
        {
            item.Factory = this;
            if (ProjectData != null && ProjectData.Owner != null)
            {
                if (item.Id == SimId.Empty)
                    ProjectData.IdGenerator.NextId(item, ProjectData.Owner);
                else
                    ProjectData.IdGenerator.Reserve(item, new SimId(ProjectData.Owner, item.Id.LocalId));
            }
            base.InsertItem(index, item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Factory = null;
            ProjectData?.IdGenerator.Remove(item);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Factory = null;
                ProjectData?.IdGenerator.Remove(item);
            }
            base.ClearItems();
        }

        /// <inheritdoc />
        protected override void SetItem(int index, SimGeometryRelation item)
        {
            this[index].Factory = null;
            item.Factory = this;
            base.SetItem(index, item);
        }

        /// <summary>
        /// Returns the relations which start or end at the geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The relations</returns>
        public IEnumerable<SimGeometryRelation> GetRelationsOf(BaseGeometry geometry)
        {
            return this.Where(x => x.Source.Refers(geometry) || x.Target.Refers(geometry));
        }

        /// <summary>
        /// Returns the relations which start or end at the referenced geometry
        /// </summary>
        /// <param name="reference">The geometry reference</param>
        /// <returns>The relations</returns>
        public IEnumerable<SimGeometryRelation> GetRelationsOf(SimBaseGeometryReference reference)
        {
            return this.Where(x => x.Source.Equals(reference) || x.Target.Equals(reference));
        }

        /// <summary>
        /// Returns the relations which start or end at geometry of the model
        /// </summary>
        /// <param name="model">The model</param>
        /// <returns>The relations</returns>
        public IEnumerable<SimGeometryRelation> GetRelationsOf(GeometryModel model)
        {
            int key = model.File.Key;
            return this.Where(x => x.Source.FileId == key || x.Target.FileId == key);
        }

        /// <summary>
        /// Returns the relations which start at the geometry
        /// </summary>
        /// <param name="geometry">The geometry</param>
        /// <returns>The relations</returns>
        public IEnumerable<SimGeometryRelation> GetRelationsFrom(BaseGeometry geometry)
        {
            return this.Where(x => x.Source.Refers(geometry));
        }
    }
}
