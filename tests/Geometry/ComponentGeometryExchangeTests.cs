/*
 * Checks how components are linked to geometry through a model's Exchange. Associate creates an
 * instance with a placement made of the model's file id and the geometry id, lookups work in both
 * directions, and removing the geometry marks the placement missing until undo restores it. Each
 * test builds a box, assigns it a resource file entry so placements carry that id, and registers
 * the model with a project before associating. The other tests check values derived from the link:
 * room heights and areas from the reserved inner and outer thickness parameters, and a
 * geometry-source parameter that follows the face area.
 */
using System;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Data.Taxonomy;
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
            // Collects every geometry reported by AssociationChanged, so the removal can be
            // checked for a notice about the face.
            model.Exchange.AssociationChanged += (s, g) => changed.AddRange(g);

            var (instance, existed) = model.Exchange.Associate(component, face);
            Assert.False(existed);
            // A repeated Associate returns true for "already existed" and adds no second
            // placement, as the Single below confirms.
            Assert.True(model.Exchange.Associate(component, face).Item2);
            Assert.Same(component, model.Exchange.GetComponents(face).Single());
            var placement = model.Exchange.GetPlacements(face).Single();
            // The placement holds the file id 7 given to the model and the face's id.
            Assert.Equal((7, face.Id), (placement.FileId, placement.GeometryId));
            Assert.Same(face, model.Exchange.GetGeometry(placement));

            var removal = new GeometryRemoveUndoItem(new BaseGeometry[] { volume, face }, model.Geometry);
            changed.Clear();
            removal.Execute();
            Assert.Equal(SimInstancePlacementState.InstanceTargetMissing, placement.State);
            Assert.Null(model.Exchange.GetGeometry(placement));
            Assert.Contains(face, changed);

            removal.Undo();
            // Undoing the removal brings the face back, and the same placement becomes valid
            // again.
            Assert.Equal(SimInstancePlacementState.Valid, placement.State);

            model.Exchange.Disassociate(component, face);
            // Disassociating the only face removes the whole instance from the component.
            Assert.Empty(component.Instances);
            Assert.Empty(model.Exchange.GetPlacements(face));
        }

        [Fact]
        public void ThicknessOfAnAttachedComponentGivesNettoAndBruttoValues()
        {
            var projectData = new ProjectData(null, null);
            projectData.Taxonomies.RestoreDefaultTaxonomies();
            var (model, _, volume) = GeometryTestModels.Box(4, 3, 4);
            model.File = new ContainedResourceFileEntry(3, "box.simgeo", SimUserRole.Administrator);
            projectData.GeometryModels.AddGeometryModel(model);
            var wall = new SimComponent();
            projectData.Components.Add(wall);
            // Reserved inner and outer thickness parameters of 0.5 m each; the geometry values
            // below are derived from them.
            var din = new SimDoubleParameter(ReservedParameterKeys.GetReservedParameter(projectData.Taxonomies, ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_IN), "m", 0.5);
            wall.Parameters.Add(din);
            wall.Parameters.Add(new SimDoubleParameter(ReservedParameterKeys.GetReservedParameter(projectData.Taxonomies, ReservedParameterKeys.RP_MATERIAL_COMPOSITE_D_OUT), "m", 0.5));

            model.Exchange.Associate(wall, volume.Faces.Select(x => x.Face).ToList());

            // For the 4×3×4 box the reference height is 3. The clear height is 3 − 0.5 − 0.5 = 2,
            // and the gross height is 3 + 0.5 + 0.5 = 4.
            var (reference, clear, brutto) = VolumeAlgorithms.Height(volume);
            Assert.Equal((3.0, 2.0, 4.0), (reference, Math.Round(clear, 6), Math.Round(brutto, 6)));
            // The 4×4 floor gives 16. Moving each side out by 0.5 gives 5·5 = 25 gross, and moving
            // each side in by 0.5 gives 3·3 = 9 net.
            var (area, bruttoArea, nettoArea) = VolumeAlgorithms.AreaBruttoNetto(volume);
            Assert.Equal((16.0, 25.0, 9.0), (Math.Round(area, 6), Math.Round(bruttoArea, 6), Math.Round(nettoArea, 6)));

            //Both sides of a face count from its normal, so a thicker inner layer makes the room lower
            din.Value = 1.0;
            Assert.True(VolumeAlgorithms.Height(volume).clear < 2.0);
        }

        [Fact]
        public void GeometrySourceParameterFollowsTheFaceArea()
        {
            var projectData = new ProjectData(null, null);
            var (model, _, volume) = GeometryTestModels.Box(2, 2, 2);
            model.File = new ContainedResourceFileEntry(5, "box.simgeo", SimUserRole.Administrator);
            projectData.GeometryModels.AddGeometryModel(model);
            var component = new SimComponent();
            projectData.Components.Add(component);
            Assert.True(component.CanAddGeometrySourceParameter(SimGeometrySourceProperty.FaceArea));
            var area = component.AddGeometrySourceParameter(SimGeometrySourceProperty.FaceArea);
            // Only one parameter per geometry property can be added to a component.
            Assert.False(component.CanAddGeometrySourceParameter(SimGeometrySourceProperty.FaceArea));
            var top = volume.Faces.Select(x => x.Face).Single(f => f.Center().Y == 2);

            var (instance, _) = model.Exchange.Associate(component, top);
            // The top face of the 2×2×2 box has area 2·2 = 4.
            Assert.Equal(4.0, (double)instance.InstanceParameterValuesPersistent[area], 6);

            // Moving the vertices at X = 2 to X = 3 widens the face to 3×2, so the instance value
            // becomes 6 without a new association.
            foreach (var v in top.Boundary.GetVertices().Where(v => v.Position.X == 2))
                v.Position = new SimPoint3D(3, v.Position.Y, v.Position.Z);
            Assert.Equal(6.0, (double)instance.InstanceParameterValuesPersistent[area], 6);
        }
    }
}
