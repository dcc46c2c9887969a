using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.Users;
using SIMULTAN.Projects;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace SIMULTAN.Tests.Geometry
{
    public class ComponentGeometryExchangeTests
    {
        [Fact]
        public void ComponentOnADeletedFaceLosesItsTargetUntilTheFaceReturns()
        {
            var projectData = new ProjectData(null, null);
            var (model, _, volume) = GeometryTestModels.Box(1, 1, 1);
            model.File = new ContainedResourceFileEntry(7, "box.simgeo", SimUserRole.Administrator);
            projectData.GeometryModels.AddGeometryModel(model);
            var component = new SimComponent();
            projectData.Components.Add(component);
            var face = volume.Faces[0].Face;
            var changed = new List<BaseGeometry>();
            model.Exchange.AssociationChanged += (s, g) => changed.AddRange(g);

            var (instance, existed) = model.Exchange.Associate(component, face);
            Assert.False(existed);
            Assert.True(model.Exchange.Associate(component, face).Item2);
            Assert.Same(component, model.Exchange.GetComponents(face).Single());
            var placement = model.Exchange.GetPlacements(face).Single();
            Assert.Equal((7, face.Id), (placement.FileId, placement.GeometryId));
            Assert.Same(face, model.Exchange.GetGeometry(placement));

            var removal = new GeometryRemoveUndoItem(new BaseGeometry[] { volume, face }, model.Geometry);
            changed.Clear();
            removal.Execute();
            Assert.Equal(SimInstancePlacementState.InstanceTargetMissing, placement.State);
            Assert.Null(model.Exchange.GetGeometry(placement));
            Assert.Contains(face, changed);

            removal.Undo();
            Assert.Equal(SimInstancePlacementState.Valid, placement.State);

            model.Exchange.Disassociate(component, face);
            Assert.Empty(component.Instances);
            Assert.Empty(model.Exchange.GetPlacements(face));
        }
    }
}
