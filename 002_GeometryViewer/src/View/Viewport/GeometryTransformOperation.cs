/*
 * Base for interactive viewport transforms of selected geometry. Subclasses feed it keyboard and
 * mouse input and call StartOperation when a drag begins and EndOperation when it finishes, with
 * Commit or Abort. While an operation runs, geometry events to the component exchange are switched
 * off and a timer calls Synchronize once a second. The selection is turned into a distinct vertex
 * list plus an active reference position. Changes to Mode, such as switching between picking a
 * reference point and transforming, are reported through InteractionModeChanged.
 */
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Carries the geometry an operation is about to move, passed to TransformStarted listeners.
    /// </summary>
    public class GeometryTransformStartedEventArgs : EventArgs
    {
        public List<BaseGeometry> AffectedGeometry { get; private set; }

        public GeometryTransformStartedEventArgs(List<BaseGeometry> affectedGeometry)
        {
            this.AffectedGeometry = affectedGeometry;
        }
    }

    public abstract class GeometryTransformOperation
    {
        protected CustomViewportVM parentVM;

        private TransformInteractionModeEnum mode;
        /// <summary>
        /// Every assignment raises InteractionModeChanged, even when the value does not change.
        /// </summary>
        protected TransformInteractionModeEnum Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                NotifyInteractionModeChanged();
            }
        }

        /// <summary>
        /// True when this operation set the parent's IsOperationOngoing flag in StartOperation, so
        /// EndOperation clears only a flag it set itself.
        /// </summary>
        public bool SetIsOperationGoing { get; private set; }
        protected bool isStarted { get; private set; }

        public event EventHandler<GeometryTransformStartedEventArgs> TransformStarted;
        public event EventHandler<GeometryTransformFinishedEventArgs> TransformFinished;
        public event EventHandler InteractionModeChanged;

        protected SimPoint3D referencePoint;
        protected Dictionary<Vertex, SimPoint3D> vertexInitialPositions;
        protected List<BaseGeometry> tfGeometries;
        protected List<Vertex> tfVertices;
        protected List<GeometryModelData> tfModels;
        /// <summary>
        /// Ticks every 1000 ms between StartOperation and Commit or Abort, pushing pending geometry
        /// changes to the component exchange while events are suppressed.
        /// </summary>
        protected DispatcherTimer SyncTimer { get; }

        protected GeometryTransformOperation(CustomViewportVM parentVM)
        {
            this.SyncTimer = new DispatcherTimer();
            this.SyncTimer.Interval = TimeSpan.FromMilliseconds(1000);
            this.SyncTimer.Tick += SyncTimer_Tick;

            this.parentVM = parentVM;

            this.tfGeometries = new List<BaseGeometry>();
            this.tfVertices = new List<Vertex>();
            this.vertexInitialPositions = new Dictionary<Vertex, SimPoint3D>();
            this.tfModels = new List<GeometryModelData>();
        }

        public abstract void Transform(Point p, HelixToolkit.Wpf.SharpDX.Viewport3DX viewport);
        /// <summary>
        /// Static, so it is shared by all transform operations.
        /// </summary>
        public static GeometryTransformRange TransformRange { get; set; }
        public virtual bool IsSubProcess { get; set; }

        public abstract void KeyDown(KeyEventArgs args);
        public  abstract void KeyUp(KeyEventArgs args);
        public abstract void MouseDown(MouseButtonEventArgs args);
        public abstract void MouseUp(MouseButtonEventArgs args, HelixToolkit.Wpf.SharpDX.Viewport3DX viewport);

        /// <summary>
        /// Stops the sync timer and turns geometry events back on. This undoes the suppression
        /// begun in StartOperation.
        /// </summary>
        public virtual void Commit()
        {
            SyncTimer.Stop();

            this.parentVM.ParentVM.ProjectData.ComponentGeometryExchange.EnableGeometryEvents = true;
        }

        public virtual void Abort()
        {
            SyncTimer.Stop();

            this.parentVM.ParentVM.ProjectData.ComponentGeometryExchange.EnableGeometryEvents = true;
        }

        /// <summary>
        /// Raises TransformStarted when a listener is attached.
        /// </summary>
        protected void NotifyTransformStarted(GeometryTransformStartedEventArgs args)
        {
            TransformStarted?.Invoke(this, args);
        }

        protected void NotifyTransformFinished(GeometryTransformFinishedEventArgs args)
        {
            TransformFinished?.Invoke(this, args);
        }

        protected void NotifyInteractionModeChanged()
        {
            InteractionModeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Must come before any geometry is moved. It disables geometry events so that each vertex
        /// move does not trigger an exchange update, and the timer takes over synchronisation
        /// instead.
        /// </summary>
        protected void StartOperation(bool setIsOperationGoing)
        {
            this.isStarted = true;
            SetIsOperationGoing = setIsOperationGoing;

            if (SetIsOperationGoing)
            {
                this.parentVM.IsOperationOngoing = true;
            }

            this.parentVM.ParentVM.ProjectData.ComponentGeometryExchange.EnableGeometryEvents = false;
            SyncTimer.Start();
        }

        /// <summary>
        /// Resets the interaction to None and hides the snap and 2D overlays. It also switches the
        /// offset generator of the first transformed vertex's model back to the Full algorithm. The
        /// returned args list every geometry affected by tfVertices and are passed to
        /// TransformFinished before the ongoing flag and isStarted are cleared. tfVertices must not
        /// be empty, because First() throws on an empty list.
        /// </summary>
        protected GeometryTransformFinishedEventArgs EndOperation(bool committed, BaseGeometry snapGeometry)
        {
            this.Mode = TransformInteractionModeEnum.None;
            this.parentVM.OverlayVM.HideSnap();
            this.parentVM.OverlayVM.Show2DCoordinateSystem = false;

            (tfVertices.First() as BaseGeometry).ModelGeometry.OffsetModel.Generator.Algorithm = OffsetAlgorithm.Full;

            var modifiedGeometry = GeometryModelAlgorithms.GetAllAffectedGeometries(tfVertices);
            var args = new GeometryTransformFinishedEventArgs(committed, snapGeometry, modifiedGeometry);
            NotifyTransformFinished(args);

            if (SetIsOperationGoing)
            {
                this.parentVM.IsOperationOngoing = false;
            }

            this.isStarted = false;
            return args;
        }

        /// <summary>
        /// Acts only in Transform mode. Clearing the snap-ignore list makes all geometry available
        /// as a snap target again while the reference point is picked.
        /// </summary>
        public void SwitchToReferencePointMode()
        {
            if (Mode == TransformInteractionModeEnum.Transform)
            {
                this.Mode = TransformInteractionModeEnum.SetReferencePoint;
                this.parentVM.OverlayVM.SnapIgnoreGeometry.Clear();
            }
        }

        /// <summary>
        /// Acts only in SetReferencePoint mode. It adds every transformed geometry to the
        /// snap-ignore list, then applies Transform at once so the view matches the current cursor
        /// position.
        /// </summary>
        public void SwitchToTransformMode(Point point,  HelixToolkit.Wpf.SharpDX.Viewport3DX viewport)
        {
            if (Mode == TransformInteractionModeEnum.SetReferencePoint)
            {
                this.Mode = TransformInteractionModeEnum.Transform;

                foreach (var geo in tfGeometries)
                {
                    this.parentVM.OverlayVM.SnapIgnoreGeometry.Add(geo);
                }

                Transform(point, viewport);
            }
        }

        /// <summary>
        /// Expands the selection into vertices: edges, faces and volumes contribute their contained
        /// geometry, and Distinct removes vertices shared by several selected items. The second
        /// value depends on the active geometry: a vertex's position, an edge's midpoint, or the
        /// Center of a face or volume. For example, an edge from (0,0,0) to (2,4,0) gives (1,2,0).
        /// Any other active geometry, or none, gives the origin.
        /// </summary>
        protected (List<BaseGeometry>, SimPoint3D) GetTransformVertices()
        {
            var selectionModel = this.parentVM.SelectionModel;

            List<BaseGeometry> vertices = new List<BaseGeometry>();
            foreach (var geo in selectionModel.SelectedGeometry)
            {
                if (geo is Vertex)
                {
                    vertices.Add(geo);
                }
                else if (geo is Edge e)
                {
                    EdgeAlgorithms.ContainedGeometry(e, ref vertices);
                }
                else if (geo is Face f)
                {
                    FaceAlgorithms.ContainedGeometry(f, ref vertices);
                }
                else if (geo is Volume v)
                {
                    VolumeAlgorithms.ContainedGeometry(v, ref vertices);
                }
            }
            vertices = vertices.Distinct().ToList();
            SimPoint3D activePosition = new SimPoint3D(0,0,0);
            if (selectionModel.ActiveGeometry is Vertex v1)
            {
                activePosition = v1.Position;
            }
            else if (selectionModel.ActiveGeometry is Edge e)
            {
                activePosition = (SimPoint3D)(((SimVector3D)e.Vertices[0].Position + (SimVector3D)e.Vertices[1].Position) / 2.0);
            }
            else if (selectionModel.ActiveGeometry is Face f)
            {
                activePosition = f.Center();
            }
            else if (selectionModel.ActiveGeometry is Volume v)
            {
                activePosition = v.Center();
            }
            SnapDirectionFromGeometry(selectionModel.ActiveGeometry);
            return (vertices, activePosition);
        }

        /// <summary>
        /// Snap directions are always cleared. Only a vertex sets new ones: its position becomes
        /// the snap reference point, and each connected edge adds its direction and the opposite
        /// direction, so a vertex with three edges yields six directions.
        /// </summary>
        private void SnapDirectionFromGeometry(BaseGeometry geometry)
        {
            this.parentVM.OverlayVM.SnapDirection.Clear();
            if(geometry is Vertex v)
            {
                this.parentVM.OverlayVM.SnapReferencePoint = v.Position.ToPoint3D();
                foreach(var edge in v.Edges)
                {
                    Vector3D direction = edge.Direction().ToVector3D();
                    this.parentVM.OverlayVM.SnapDirection.Add(direction);
                    this.parentVM.OverlayVM.SnapDirection.Add(-direction);
                }
            }
        }

        private void SyncTimer_Tick(object sender, EventArgs e)
        {
            this.parentVM.ParentVM.ProjectData.ComponentGeometryExchange.Synchronize();
        }
    }
}
