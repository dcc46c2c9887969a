/*
 * Interactive command that removes a vertex joining exactly two edges and replaces those edges
 * with one edge between their outer endpoints. It uses the same lifecycle as the split tool: Start
 * arms it, Move snaps to points, MouseDown commits, MouseUp swallows the release, and KeyDown
 * aborts on the cancel gesture. Commit picks the vertex from the snap or from the nearest visible
 * point hit. It rewires each container of the removed edges and removes the old geometry. All of
 * these steps are registered as one grouped undo item inside a batch operation.
 */
using GeometryViewer.Model;
using HelixToolkit.SharpDX.Core;
using HelixToolkit.Wpf.SharpDX;
using SharpDX;
using SIMULTAN.Data.Geometry;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    public class UnsplitOperation
    {
        /// <summary>
        /// True from Start until Commit or Abort; isEnding then carries the committed click over to
        /// the following MouseUp.
        /// </summary>
        private bool isInProgress;
        private bool isEnding;
        private CustomViewportVM parentVM;

        public ICommand UnsplitCommand { get; private set; }

        public UnsplitOperation(CustomViewportVM parentVM)
        {
            this.isInProgress = false;
            this.parentVM = parentVM;


            this.UnsplitCommand = new LCommand((x) => { this.Start(); Keyboard.Focus(this.parentVM.ViewportControl); });
        }

        public void Start()
        {
            if (!this.parentVM.IsOperationOngoing)
            {
                this.parentVM.OverlayVM.SnapIgnoreGeometry.Clear();
                this.isInProgress = true;
                this.isEnding = false;
            }
        }

        public void Commit()
        {
            if (this.isInProgress)
            {
                Vertex splitVertex = null;

                if (this.parentVM.OverlayVM.Mode == SnapModeEnum.None)
                {
                    Ray r = parentVM.ViewportControl.UnProject(new SharpDX.Vector2((float)this.mousePosition.X, (float)this.mousePosition.Y));
                    double minDist = double.PositiveInfinity;

                    foreach (var ptModel in this.parentVM.PointGeometryModels)
                    {
                        List<HitTestResult> hitsResults = new List<HitTestResult>();
                        HelixToolkitExtensions.HitTestAllIntersections(ptModel.Geometry as PointGeometry3D, this.parentVM.ViewportControl.RenderContext, ptModel.TotalModelMatrix, ref r, ref hitsResults, ptModel.SceneNode.WrapperSource, 3);

                        foreach (var h in hitsResults)
                        {
                            // The hit tag indexes the point model's vertex array; hidden vertices
                            // are skipped, so the nearest visible vertex is picked.
                            var v = (ptModel.DataContext as Vertex[])[(int)h.Tag];
                            if (v.IsActuallyVisible && h.Distance < minDist)
                            {
                                minDist = h.Distance;
                                splitVertex = v;
                            }
                        }
                    }
                }
                else
                {
                    splitVertex = parentVM.OverlayVM.SnapGeometry as Vertex;
                }



                if (splitVertex != null)
                {
                    // Unsplitting needs MergeSplit permission; a vertex with any edge count other
                    // than two gets a warning instead, and nothing changes.
                    if (!splitVertex.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(SIMULTAN.Data.Geometry.GeometryOperationPermissions.MergeSplit))
                    {
                        CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_LANG_OPERATION_NOT_ALLOWED, MessageType.Error);
                    }
                    else if (splitVertex.Edges.Count == 2)
                    {
                        List<IUndoItem> undoActions = new List<IUndoItem>();

                        // All changes below happen inside one batch operation on the vertex's
                        // model, and the batch is ended only after the undo group is registered.
                        splitVertex.ModelGeometry.StartBatchOperation();

                        // Add
                        var removeEdges = splitVertex.Edges.ToList();

                        // For each removed edge, the endpoint other than the vertex is taken;
                        // edges A–V and V–B give [A, B], the endpoints of the new edge.
                        var connVerts = removeEdges.Select(e => e.Vertices.First(x => x != splitVertex)).ToList();
                        var newEdge = new Edge(removeEdges.First().Layer, SIMULTAN.Lang.GEO_EDGE_DEFAULTNAME, connVerts);
                        // Layer, colour and name are copied from the first removed edge, so the
                        // merged edge inherits its appearance.
                        newEdge.Color.Color = removeEdges.First().Color.LocalColor;
                        newEdge.Color.IsFromParent = removeEdges.First().Color.IsFromParent;
                        newEdge.Name = removeEdges.First().Name;

                        undoActions.Add(new GeometryAddUndoItem(new List<BaseGeometry>() { newEdge }, newEdge.ModelGeometry));

                        // Collect all edge containers
                        foreach (var container in removeEdges.SelectMany(e => e.PEdges.Select(pe => pe.Parent)).Distinct().ToList())
                        {
                            // minIndex is the lowest position of either removed edge in this
                            // container. With edges [a, e1, e2, b] it is 1, so after both entries
                            // are removed, the new edge is inserted at 1, giving [a, new, b].
                            var minIndex = removeEdges.Select(e => e.PEdges.First(pe => pe.Parent == container)).Min(pe => container.Edges.IndexOf(pe));

                            foreach (var entryEdgePEdge in container.Edges.Where(pe => removeEdges.Contains(pe.Edge)).ToArray())
                            {
                                undoActions.Add(CollectionUndoItem.Remove(container.Edges, entryEdgePEdge));
                            }

                            undoActions.Add(CollectionUndoItem.Insert(
                                container.Edges,
                                new PEdge(newEdge, GeometricOrientation.Undefined, container), minIndex));
                        }

                        // Remove elements
                        var removeGeo = new List<BaseGeometry>();
                        removeGeo.AddRange(removeEdges);
                        removeGeo.Add(splitVertex);
                        // The old edges and the vertex are removed together and recorded in a
                        // single remove item.
                        removeGeo.ForEach(x => x.RemoveFromModel());
                        undoActions.Add(new GeometryRemoveUndoItem(removeGeo, splitVertex.ModelGeometry));

                        // Every recorded step (add, container edits, removal) is registered as one
                        // group tied to the vertex's model.
                        parentVM.ParentVM.UndoManager.Register(new SIMULTAN.Data.Geometry.BatchOperationGroupUndoItem(splitVertex.ModelGeometry, undoActions));

                        splitVertex.ModelGeometry.EndBatchOperation();
                    }
                    else
                    {
                        CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_UNSPLIT_INVALID_VERTEX, MessageType.Warning);
                    }
                }


                // Reached whether or not a vertex was merged, so any click ends the tool.
                this.parentVM.OverlayVM.HideSnap();
                this.isInProgress = false;
            }
        }

        public void Abort()
        {
            if (this.isInProgress)
            {
                this.isInProgress = false;
                this.parentVM.OverlayVM.HideSnap();
            }
        }

        /// <summary>
        /// Last cursor position passed to Move, used by Commit when no snap is active; it is (0,0)
        /// until Move runs.
        /// </summary>
        private Point mousePosition;

        public void Move(Point p, Viewport3DX viewport)
        {
            if (this.isInProgress)
            {
                this.mousePosition = p;

                Ray r = viewport.UnProject(new SharpDX.Vector2((float)p.X, (float)p.Y));
                this.parentVM.OverlayVM.HandleSnap(r, p, viewport, SnapModeEnum.Point);
            }
        }

        public void MouseDown(Point p, Viewport3DX viewport, MouseEventArgs args)
        {
            if (this.isInProgress)
            {
                this.Commit();
                isEnding = true;

                args.Handled = true;
            }
        }

        public void MouseUp(MouseEventArgs args)
        {
            if (this.isEnding)
            {
                // Commit has already cleared isInProgress; here only the click's release is marked
                // handled.
                this.isEnding = false;
                args.Handled = true;
            }
        }

        public void KeyDown(KeyEventArgs args)
        {
            if (this.isInProgress && UserSettings.CancelGesture.Matches(this, args))
            {
                this.Abort();
                args.Handled = true;
            }
        }
    }
}
