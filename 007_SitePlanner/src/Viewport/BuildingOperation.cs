using GeometryViewer.Model;
using HelixToolkit.Wpf.SharpDX;
using SIMULTAN;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Serializer.SimGeo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SitePlanner.Viewport
{
    /// <summary>
    /// Base class for operations that change the selected building on the earth by changing the geo-references of its
    /// geometry. A left click or the accept gesture commits the operation (the geometry file is saved), the cancel gesture
    /// restores the geo-references.
    /// </summary>
    public abstract class BuildingOperation
    {
        /// <summary>
        /// The viewport whose selected building is changed
        /// </summary>
        protected SitePlannerViewportWidgetVM parentVM;
        /// <summary>
        /// The building that is changed
        /// </summary>
        protected BuildingVM building;
        /// <summary>
        /// The geo-references of the building with their reference points from before the operation
        /// </summary>
        protected Dictionary<GeoReference, SimPoint3D> initialReferences = new Dictionary<GeoReference, SimPoint3D>();
        /// <summary>
        /// The ground center of the building (in WGS84)
        /// </summary>
        protected SimPoint3D center;

        /// <summary>
        /// True while the operation runs
        /// </summary>
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Initializes a new instance of the BuildingOperation class
        /// </summary>
        /// <param name="parentVM">The viewport whose selected building is changed</param>
        protected BuildingOperation(SitePlannerViewportWidgetVM parentVM)
        {
            this.parentVM = parentVM;
        }

        #region Operation

        /// <summary>
        /// Starts the operation on the selected building. Does nothing when no shown building is selected
        /// </summary>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void Start(Viewport3DX viewport)
        {
            if (IsStarted)
                return;

            this.building = parentVM.GetBuildingVM(parentVM.SelectedBuilding);
            if (building == null || building.Meshes.Count == 0)
                return;

            this.initialReferences = building.GeometryModel.Geometry.GeoReferences.ToDictionary(x => x, x => x.ReferencePoint);
            // The building is moved and rotated by its ground center (in WGS84)
            var box = building.BoundingBoxWGS;
            this.center = new SimPoint3D((box.Minimum.X + box.Maximum.X) / 2.0, (box.Minimum.Y + box.Maximum.Y) / 2.0, box.Minimum.Z);

            StartInput(viewport);

            IsStarted = true;
        }

        /// <summary>
        /// A left click commits the operation
        /// </summary>
        /// <param name="args">The mouse event args</param>
        public void MouseDown(MouseButtonEventArgs args)
        {
            if (IsStarted && args.ChangedButton == MouseButton.Left)
            {
                Commit();
                args.Handled = true;
            }
        }

        /// <summary>
        /// Mouse releases are taken while the operation runs
        /// </summary>
        /// <param name="args">The mouse event args</param>
        /// <param name="viewport">The viewport the operation takes place in</param>
        public void MouseUp(MouseButtonEventArgs args, Viewport3DX viewport)
        {
            if (IsStarted)
                args.Handled = true;
        }

        /// <summary>
        /// The accept gesture commits, the cancel gesture aborts, all other keys go to the input window
        /// </summary>
        /// <param name="args">The key event args</param>
        public void KeyDown(KeyEventArgs args)
        {
            if (!IsStarted)
                return;

            if (UserSettings.CancelGesture.Matches(this, args))
                Abort();
            else if (UserSettings.AcceptGesture.Matches(this, args))
                Commit();
            else
                InputKeyDown(args);

            args.Handled = true;
        }

        /// <summary>
        /// Key releases are taken while the operation runs
        /// </summary>
        /// <param name="args">The key event args</param>
        public void KeyUp(KeyEventArgs args)
        {
            if (IsStarted)
                args.Handled = true;
        }

        /// <summary>
        /// Ends the operation and saves the geometry file with the new geo-references
        /// </summary>
        public void Commit()
        {
            End();
            SimGeoIO.Save(building.GeometryModel, building.GeometryModel.File, SimGeoIO.WriteMode.Plaintext);
            parentVM.SynchronizeEntities();
        }

        /// <summary>
        /// Ends the operation and restores the geo-references
        /// </summary>
        public void Abort()
        {
            End();
            foreach (var reference in initialReferences)
                reference.Key.ReferencePoint = reference.Value;
            parentVM.SynchronizeEntities();
        }

        private void End()
        {
            IsStarted = false;
            EndInput();
        }

        #endregion

        #region Input window

        /// <summary>
        /// Opens the input window of the operation. Called by <see cref="Start"/> after the building and its center are set
        /// </summary>
        /// <param name="viewport">The viewport the operation takes place in</param>
        protected abstract void StartInput(Viewport3DX viewport);

        /// <summary>
        /// Passes a key that neither accepts nor cancels to the input window
        /// </summary>
        /// <param name="args">The key event args</param>
        protected abstract void InputKeyDown(KeyEventArgs args);

        /// <summary>
        /// Closes the input window of the operation
        /// </summary>
        protected abstract void EndInput();

        /// <summary>
        /// The mouse position on the screen in device independent units (where the input window is placed)
        /// </summary>
        internal static Point MouseScreenPosition(Viewport3DX viewport)
        {
            var pos = viewport.PointToScreen(Mouse.GetPosition(viewport));
            var source = PresentationSource.FromVisual(viewport);
            return new Point(pos.X * source.CompositionTarget.TransformFromDevice.M11, pos.Y * source.CompositionTarget.TransformFromDevice.M22);
        }

        #endregion
    }
}
