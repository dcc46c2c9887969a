/*
 * Interactive command that inserts a vertex into an edge where the user clicks. Start arms the
 * tool, and Move records the cursor and drives line and midpoint snapping in the overlay. A
 * mouse-down calls Commit, which takes the edge from the snap result or from the nearest hit test,
 * splits it, names the new parts, registers the undo item and selects the new vertex. isSplitting
 * marks the armed state, and isSplitEnding lets the release of the committing click be marked
 * handled. The cancel gesture from user settings reaches Abort through KeyDown.
 */
using GeometryViewer.Model;
using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    public class SplitOperation
    {
        private CustomViewportVM parentVM;

        /// <summary>
        /// True between Start and Commit or Abort; Move, Commit, Abort, MouseDown and KeyDown do
        /// nothing while it is false.
        /// </summary>
        private bool isSplitting;
        /// <summary>
        /// Set by MouseDown after committing, so that MouseUp can mark the release of that same
        /// click as handled.
        /// </summary>
        private bool isSplitEnding;

        public ICommand SplitCommand { get; private set; }

        public SplitOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;

            SplitCommand = new LCommand((x) => { Start(); Keyboard.Focus(this.parentVM.ViewportControl); });
        }

        public void Start()
        {
            // Starting is refused while another viewport operation runs; the ignore list is
            // cleared so no geometry left from an earlier operation is excluded from snapping.
            if (!parentVM.IsOperationOngoing)
            {
                this.parentVM.OverlayVM.SnapIgnoreGeometry.Clear();
                this.isSplitting = true;
            }
        }

        /// <summary>
        /// Last cursor position passed to Move; Commit re-projects it when no snap is active, and
        /// it stays at (0,0) if Move has not run.
        /// </summary>
        private Point mousePosition;

        public void Move(Point p, Viewport3DX viewport)
        {
            if (this.isSplitting)
            {
                this.mousePosition = p;

                Ray r = viewport.UnProject(new SharpDX.Vector2((float)p.X, (float)p.Y));
                this.parentVM.OverlayVM.HandleSnap(r, p, viewport, SnapModeEnum.Middle | SnapModeEnum.Line);
            }
        }

        public void Commit()
        {
            if (this.isSplitting)
            {
                Edge splitEdge = null;
                Point3D splitPoint = new Point3D();

                // Without an active snap, the edge is found by ray hit testing every line model
                // and keeping the hit with the smallest distance; hits at 4.2 and 1.7 select the
                // edge of the 1.7 hit.
                if (this.parentVM.OverlayVM.Mode == SnapModeEnum.None)
                {
                    Ray r = parentVM.ViewportControl.UnProject(new SharpDX.Vector2((float)this.mousePosition.X, (float)this.mousePosition.Y));
                    double minDist = double.PositiveInfinity;
                    Edge cand = null;
                    HitTestResult hit = null;

                    HitTestContext ctx = new HitTestContext(this.parentVM.ViewportControl.RenderContext, ref r);
                    foreach (var eModel in this.parentVM.LineGeometryModels)
                    {
                        List<HitTestResult> hitsResults = new List<HitTestResult>();
                        (eModel.Geometry as LineGeometry3D).HitTest(ctx, eModel.TotalModelMatrix, ref hitsResults, eModel.SceneNode.WrapperSource, 3);

                        Edge[] edges = (Edge[])eModel.DataContext;
                        GeometryModel model = eModel.Tag as GeometryModel;

                        foreach (var h in hitsResults)
                        {
                            if (h.Distance < minDist)
                            {
                                hit = h;
                                // The hit tag is used as an index into the line model's edge array.
                                cand = edges[(int)h.Tag];
                                minDist = h.Distance;
                            }
                        }
                    }

                    // hit is assigned together with cand, so it is non-null here; with no hit at
                    // all, splitEdge stays null and nothing is split.
                    if (cand != null)
                    {
                        splitEdge = cand;
                        splitPoint = hit.PointHit.ToPoint3D();
                    }
                }
                else
                {
                    splitEdge = parentVM.OverlayVM.SnapGeometry as Edge;
                    splitPoint = parentVM.OverlayVM.Position3D;
                }

                if (splitEdge != null)
                {
                    // Splitting adds a vertex and edges, so the model must allow AddRemoveDelete;
                    // otherwise an error message is shown and the model is not touched.
                    if (!splitEdge.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(SIMULTAN.Data.Geometry.GeometryOperationPermissions.AddRemoveDelete))
                    {
                        CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_LANG_OPERATION_NOT_ALLOWED, MessageType.Error);
                    }
                    else
                    {
                        (var resVert, var resEdges, var undoAction) = EdgeAlgorithms.SplitEdge(splitEdge, splitPoint.ToSimPoint3D());

                        // The new vertex and edges are named from localized templates filled with
                        // their Ids.
                        resVert.Name = string.Format(SIMULTAN.Lang.GEO_VERTEX_DEFAULTNAME, resVert.Id);
                        resEdges.ForEach(x => x.Name = string.Format(SIMULTAN.Lang.GEO_EDGE_DEFAULTNAME, x.Id));

                        this.parentVM.ParentVM.UndoManager.Register(undoAction);
                        this.parentVM.SelectionModel.Select(resVert, true);
                    }
                }

                // Reached whether or not an edge was split, so a click on empty space also ends
                // the tool.
                this.parentVM.OverlayVM.HideSnap();
                this.isSplitting = false;
            }
        }

        public void Abort()
        {
            if (this.isSplitting)
            {
                this.isSplitting = false;
                this.parentVM.OverlayVM.HideSnap();
            }
        }

        public void MouseDown(Point p, Viewport3DX viewport, MouseEventArgs args)
        {
            if (this.isSplitting)
            {
                this.Commit();
                this.isSplitEnding = true;

                args.Handled = true;
            }
        }

        public void MouseUp(MouseEventArgs args)
        {
            if (this.isSplitEnding)
            {
                // Commit has already cleared isSplitting; here the click's release is swallowed
                // and the ending flag is reset.
                this.isSplitting = false;
                this.isSplitEnding = false;
                args.Handled = true;
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
            if (this.isSplitting && UserSettings.CancelGesture.Matches(this, args))
            {
                this.Abort();
                args.Handled = true;
            }
        }
    }
}
