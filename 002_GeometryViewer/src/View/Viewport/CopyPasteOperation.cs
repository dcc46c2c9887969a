/*
 * Duplicates selected geometry through a copy/paste service and attaches components or instances
 * of copied geometry to other geometry. Copy stores the current selection in the service. The
 * paste commands copy that list into the active layer, build a map from each source to its copy,
 * and register one undo item. They select the copies and start an interactive move from the first
 * copied vertex. If that move ends uncommitted, the undo item is reversed and unregistered.
 * Aligned paste first rotates the copies from the plane of the copied geometry onto the plane of
 * the selection or the last drawing plane.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimMath;
using SIMULTAN.Exchange;
using SIMULTAN.UI;
using SIMULTAN.UI.Communication;
using SIMULTAN.UI.Services;
using MessageType = SIMULTAN.UI.Communication.MessageType;
using SIMULTAN.UI.Utils;
using SIMULTAN.Utils;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;

namespace GeometryViewer.View.Viewport
{
    /// <summary>
    /// Holds the pending paste undo item between the paste and the end of the move that follows it,
    /// so only one paste-and-move cycle can be tracked at a time.
    /// </summary>
    public class CopyPasteOperation
    {
        /// <summary>
        /// Viewport view model that supplies the viewport control, selection, move operation and
        /// the owning view model, which holds the undo manager and services.
        /// </summary>
        private CustomViewportVM parentVM;

        /// <summary>
        /// Undo item of the latest paste; it is set before the move starts and cleared in
        /// OnMoveFinished when that move is cancelled.
        /// </summary>
        private GeometryAddUndoItem undoItem;

        /// <summary>
        /// Command for copying geometry
        /// </summary>
        public ICommand CopyCommand { get; }
        /// <summary>
        /// Command for pasting geometry
        /// </summary>
        public ICommand PasteCommand { get; }
        /// <summary>
        /// Command for pasting geometry aligned with the source geometry (if possible)
        /// </summary>
        public ICommand PasteAlignedCommand { get; }

        /// <summary>
        /// Command for component placement copying
        /// </summary>
        public ICommand PasteSpecialComponentCommand { get; }
        /// <summary>
        /// Command for instance placement copying
        /// </summary>
        public ICommand PasteSpecialInstanceCommand { get; }


        /// <summary>
        /// Wraps each handler in an LCommand; the paste commands also pass a can-execute check, so
        /// they are disabled while the service holds no geometry list.
        /// </summary>
        public CopyPasteOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;
            CopyCommand = new LCommand((x) =>
            {
                OnCopy();
            });
            PasteCommand = new LCommand((x) =>
            {
                OnPaste();
            }, (x) =>
            {
                return OnPaste_CanExecute();
            });
            PasteAlignedCommand = new LCommand((x) =>
            {
                OnPasteAligned();
            }, (x) =>
            {
                return OnPasteAligned_CanExecute();
            });

            PasteSpecialComponentCommand = new LCommand((x) =>
            {
                OnPasteComponent();
            }, (x) =>
            {
                return OnPasteComponent_CanExecute();
            });
            PasteSpecialInstanceCommand = new LCommand((x) =>
            {
                OnPasteInstance();
            }, (x) =>
            {
                return OnPasteInstance_CanExecute();
            });
            // Subscribes to move completion; OnMoveFinished removes itself on the first call, and
            // each paste subscribes again before starting its move.
            parentVM.MoveOperation.TransformFinished += OnMoveFinished;
        }

        #region Move handling

        /// <summary>
        /// Runs once per move and then unsubscribes, so later moves that are not pastes do not undo
        /// a paste.
        /// </summary>
        private void OnMoveFinished(object sender, GeometryTransformFinishedEventArgs args)
        {
            parentVM.MoveOperation.TransformFinished -= OnMoveFinished;

            //If paste move was not committed, undo the paste operation
            if (!args.IsCommitted && undoItem != null)
            {
                // Undoing removes the pasted copies, and unregistering keeps the cancelled paste
                // out of the undo history; an undoItem of null means no paste is pending.
                undoItem.Undo();
                parentVM.ParentVM.UndoManager.UnRegister(undoItem);
                undoItem = null;
            }
        }

        #endregion

        #region Copy operation

        /// <summary>
        /// Focus goes to the viewport first so later keyboard shortcuts reach it even when a
        /// toolbar button started the copy.
        /// </summary>
        private void OnCopy()
        {
            Keyboard.Focus(parentVM.ViewportControl);
            // Copying is ignored while another viewport operation is running.
            if (parentVM.IsOperationOngoing) return;

            // Passes a new list, so later changes to the selection do not change the stored copy
            // data.
            parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>().SetData(CopyCutType.Copy,
                new List<BaseGeometry>(parentVM.ParentVM.SelectionModel.SelectedGeometry));
        }

        #endregion

        #region Paste operation

        /// <summary>
        /// Copies the stored geometry into the active layer, registers one undo item, selects the
        /// copies and starts a move so the user places them.
        /// </summary>
        private void OnPaste()
        {
            Keyboard.Focus(parentVM.ViewportControl);
            // Pasting is ignored while another viewport operation such as a move is running.
            if (parentVM.IsOperationOngoing) return;

            Dictionary<BaseGeometry, BaseGeometry> copiedGeometries = new Dictionary<BaseGeometry, BaseGeometry>();
            var activeLayer = parentVM.ParentVM.ActiveLayer;

            // The service may hold some other kind of data; then the cast gives null and nothing
            // is pasted.
            var pasteGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>().DataObject as List<BaseGeometry>;
            if (pasteGeometry != null && pasteGeometry.Count > 0)
            {
                //Check permissions
                if (!pasteGeometry.All(x => x.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.AddRemoveReconnect)))
                {
                    // If any source geometry's model lacks the AddRemoveReconnect permission,
                    // nothing is pasted at all.
                    CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_OPERATION_PERMITTED_PARTIAL, MessageType.Error);
                    return;
                }

                // Each distinct geometry model is put into batch mode once, so adding many new
                // elements is batched rather than handled one by one.
                var models = pasteGeometry.Select(x => x.ModelGeometry).Distinct().ToList();
                models.ForEach(x => x.StartBatchOperation());

                // The copiedGeometries map is shared by all helpers, so geometry reached from
                // several selected items, such as a vertex of both a selected edge and a selected
                // face, is copied only once.
                foreach (var geo in pasteGeometry)
                {
                    if (geo is Vertex vertex)
                    {
                        CopyVertex(vertex, activeLayer, copiedGeometries);
                    }
                    else if (geo is Edge edge)
                    {
                        CopyEdge(edge, activeLayer, copiedGeometries);
                    }
                    else if (geo is EdgeLoop edgeLoop)
                    {
                        CopyEdgeLoop(edgeLoop, activeLayer, copiedGeometries);
                    }
                    else if (geo is Face face)
                    {
                        CopyFace(face, activeLayer, copiedGeometries);
                    }
                    else if (geo is Volume volume)
                    {
                        CopyVolume(volume, activeLayer, copiedGeometries);
                    }
                }

                // Batch mode is closed on the same models that were opened, after all copies
                // exist.
                models.ForEach(x => x.EndBatchOperation());

                if (copiedGeometries.Count == 0)
                    return;

                // One undo item covers every copy, including vertices and edges that were created
                // only as parts of a copied face or volume; the model of the first map entry is
                // used.
                undoItem = new GeometryAddUndoItem(copiedGeometries.Values.ToList(), copiedGeometries.First().Value.ModelGeometry);
                parentVM.ParentVM.UndoManager.Register(undoItem);

                // Only copies that the select operation accepts are selected.
                parentVM.SelectionModel.Select(copiedGeometries.Values.Where(x => parentVM.SelectOperation.CanSelect(x)), true);

                if (copiedGeometries.Count > 0)
                {
                    parentVM.MoveOperation.TransformFinished -= OnMoveFinished;
                    parentVM.MoveOperation.TransformFinished += OnMoveFinished;
                    // The move takes all copies and uses the position of the first copied vertex
                    // as its start point; a vertex is present because every copied edge, loop,
                    // face or volume copies its vertices.
                    parentVM.MoveOperation.Start(parentVM.ViewportControl, copiedGeometries.Values, (copiedGeometries.Values.First(x => x is Vertex) as Vertex).Position, false);
                }
            }
        }
        /// <summary>
        /// Enables both plain paste and its keyboard shortcut only when the service holds a
        /// non-empty geometry list.
        /// </summary>
        private bool OnPaste_CanExecute()
        {
            var pasteGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>().DataObject as List<BaseGeometry>;
            return (pasteGeometry != null && pasteGeometry.Count > 0);
        }


        /// <summary>
        /// Works like OnPaste, but before the move it rotates and shifts the copies so the plane of
        /// the copied geometry lies on a target plane.
        /// </summary>
        private void OnPasteAligned()
        {
            Keyboard.Focus(parentVM.ViewportControl);
            if (parentVM.IsOperationOngoing) return;

            Dictionary<BaseGeometry, BaseGeometry> copiedGeometries = new Dictionary<BaseGeometry, BaseGeometry>();
            var activeLayer = parentVM.ParentVM.ActiveLayer;

            var pasteGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>().DataObject as List<BaseGeometry>;
            if (pasteGeometry != null && pasteGeometry.Count > 0)
            {
                //Check permissions
                if (!pasteGeometry.All(x => x.ModelGeometry.Model.Permissions.GeometryPermissions.HasFlag(GeometryOperationPermissions.AddRemoveReconnect)))
                {
                    CommunicationProvider.Instance.ShowMessage(SIMULTAN.Lang.GEO_OPERATION_PERMITTED_PARTIAL, MessageType.Error);
                    return;
                }

                var models = pasteGeometry.Select(x => x.ModelGeometry).Distinct().ToList();
                models.ForEach(x => x.StartBatchOperation());

                foreach (var geo in pasteGeometry)
                {
                    if (geo is Vertex vertex)
                    {
                        CopyVertex(vertex, activeLayer, copiedGeometries);
                    }
                    else if (geo is Edge edge)
                    {
                        CopyEdge(edge, activeLayer, copiedGeometries);
                    }
                    else if (geo is EdgeLoop edgeLoop)
                    {
                        CopyEdgeLoop(edgeLoop, activeLayer, copiedGeometries);
                    }
                    else if (geo is Face face)
                    {
                        CopyFace(face, activeLayer, copiedGeometries);
                    }
                    else if (geo is Volume volume)
                    {
                        CopyVolume(volume, activeLayer, copiedGeometries);
                    }
                }

                // The source plane is taken from the original geometry; the copies sit at the same
                // positions, so this plane also fits them.
                var (sourcePoint, sourceNormal) = ExtractAlignmentPlane(pasteGeometry);
                SimPoint3D targetPoint = new SimPoint3D();
                SimVector3D targetNormal = new SimVector3D();

                bool canAlign = true;
                // The target plane comes first from the current selection, then from the last
                // drawing plane; with neither, the copies stay at the source positions.
                if (parentVM.SelectionModel.SelectedGeometry.Count > 0)
                {
                    // Use the currently selected geometry
                    (targetPoint, targetNormal) = ExtractAlignmentPlane(parentVM.SelectionModel.SelectedGeometry.ToList());
                }
                else if (parentVM.LastDrawPlane.HasValue)
                {
                    // The point is found by scaling the plane normal by D, the point on that
                    // normal's line at signed distance D from the origin.
                    targetPoint = (parentVM.LastDrawPlane.Value.Normal * parentVM.LastDrawPlane.Value.D).ToSimPoint3D();
                    targetNormal = parentVM.LastDrawPlane.Value.Normal.ToSimVector3D();
                }
                else
                    canAlign = false;


                if (canAlign)
                {
                    // The Y axis is the reference for building frames, which fails when a normal
                    // is parallel to it, so that case uses an axis-angle rotation instead.
                    SimVector3D defaultAxis = new SimVector3D(0, 1, 0);

                    // The collinearity test uses a tolerance of 1e-3 and covers both parallel and
                    // opposite normals.
                    if (sourceNormal.IsCollinear(defaultAxis, 1e-3) ||
                        targetNormal.IsCollinear(defaultAxis, 1e-3))
                    {
                        // The dot product is clamped to [-1, 1] before Acos, because rounding can
                        // push it just outside that range, where Acos returns NaN.
                        var angle = Math.Acos(Math.Max(-1.0, Math.Min(1.0, SimVector3D.DotProduct(sourceNormal, targetNormal))));
                        var rotationAxis = SimVector3D.CrossProduct(sourceNormal, targetNormal);
                        // Parallel or opposite normals give a near-zero cross product; the X axis
                        // is used instead, so for source (0,1,0) and target (0,-1,0) the dot is
                        // -1, the angle is pi, and the copies turn 180 degrees about X.
                        if (rotationAxis.Length < 1e-9)
                            rotationAxis = new SimVector3D(1, 0, 0);
                        rotationAxis.Normalize();
                        // AxisAngleRotation3D takes degrees, so the radian angle is converted; pi
                        // becomes 180.
                        RotateTransform3D rotation = new RotateTransform3D(new AxisAngleRotation3D(rotationAxis.ToVector3D(), angle * (180 / Math.PI)));


                        // Distinct is needed because shared vertices are reached through several
                        // copied elements and must move only once.
                        var vertices = copiedGeometries.SelectMany(x => BaseGeometryAlgorithms.GetVertices(x.Value)).Distinct().ToList();

                        for (int i = 0; i < vertices.Count; i++)
                        {
                            var p = vertices[i].Position;
                            // Each vertex is moved so the source point is at the origin, rotated
                            // there, and then moved to the target point, so the rotation pivots
                            // about the source point.
                            p = p - (SimVector3D)sourcePoint;
                            p = rotation.Transform(p.ToPoint3D()).ToSimPoint3D();
                            p = p + (SimVector3D)targetPoint;

                            vertices[i].Position = p;
                        }
                    }
                    else
                    {
                        //Transform from source plane to normalized plane

                        var u = sourceNormal;
                        // Because u is not parallel to Y, u × Y is non-zero; crossing that again
                        // with u gives a third axis perpendicular to both, so the three form an
                        // orthogonal frame.
                        var u_n = SimVector3D.CrossProduct(u, defaultAxis);
                        var u_o = SimVector3D.CrossProduct(u_n, u);
                        var toOrigin = CommonExtensions.MatrixFromAxes(u_o, u, u_n, sourcePoint);
                        // Inverting the source frame gives a map from world coordinates into local
                        // coordinates in which the source plane lies at the origin.
                        toOrigin.Invert();

                        //Transform from normalized plane to target plane
                        var v = targetNormal;
                        var v_n = SimVector3D.CrossProduct(v, defaultAxis);
                        var v_o = SimVector3D.CrossProduct(v_n, v);
                        // The target frame is built the same way from the target normal and point,
                        // so local coordinates map onto the target plane.
                        var fromOrigin = CommonExtensions.MatrixFromAxes(v_o, v, v_n, targetPoint);

                        var vertices = copiedGeometries.SelectMany(x => BaseGeometryAlgorithms.GetVertices(x.Value)).Distinct().ToList();

                        for (int i = 0; i < vertices.Count; i++)
                        {
                            var p = vertices[i].Position;
                            // Applying the inverse source frame and then the target frame carries
                            // each vertex from the source plane onto the target plane in one step.
                            vertices[i].Position = fromOrigin.Transform(toOrigin.Transform(p));
                        }
                    }
                }

                // Batch mode ends after the vertex moves, so the alignment falls inside the same
                // batch as the creation of the copies.
                models.ForEach(x => x.EndBatchOperation());

                if (copiedGeometries.Count == 0)
                    return;

                undoItem = new GeometryAddUndoItem(copiedGeometries.Values.ToList(), copiedGeometries.First().Value.ModelGeometry);
                parentVM.ParentVM.UndoManager.Register(undoItem);

                parentVM.SelectionModel.Select(copiedGeometries.Values.Where(x => parentVM.SelectOperation.CanSelect(x)), true);

                if (copiedGeometries.Count > 0)
                {
                    parentVM.MoveOperation.TransformFinished -= OnMoveFinished;
                    parentVM.MoveOperation.TransformFinished += OnMoveFinished;
                    parentVM.MoveOperation.Start(parentVM.ViewportControl, copiedGeometries.Values, (copiedGeometries.Values.First(x => x is Vertex) as Vertex).Position, false);
                }
            }
        }
        /// <summary>
        /// Uses the same test as OnPaste_CanExecute: a non-empty geometry list in the service.
        /// </summary>
        private bool OnPasteAligned_CanExecute()
        {
            var copyGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>().DataObject as List<BaseGeometry>;
            return (copyGeometry != null && copyGeometry.Count > 0);
        }

        #endregion

        #region Special paste

        /// <summary>
        /// Gives selected geometry the components placed on the first copied geometry, skipping
        /// geometry that already has a given component.
        /// </summary>
        private void OnPasteComponent()
        {
            // The can-execute check is repeated because the command may be invoked after the
            // selection or the service data changed.
            if (OnPasteComponent_CanExecute())
            {
                var pasteGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>()?.DataObject as List<BaseGeometry>;
                var source = pasteGeometry.First();
                // Only the first copied geometry supplies placements; other copied items are
                // ignored.
                var assignGeometries = source.ModelGeometry.Model.Exchange.GetPlacements(source);

                if (assignGeometries.Any())
                {
                    // The models of the selected geometry are grouped so that all assignments undo
                    // and redo as one step; the exchange of the first model is used for every
                    // assignment.
                    var models = parentVM.SelectionModel.SelectedGeometry.Select(x => x.ModelGeometry).Distinct().ToList();
                    var exchange = models[0].Model.Exchange;
                    var undoCollection = new BatchOperationGroupUndoItem(models);

                    // Find distinct connected components
                    foreach (var assignGeom in assignGeometries)
                    {
                        var assignComponent = assignGeom.Instance.Component;
                        var targetGeometries = new List<BaseGeometry>();
                        // A selected geometry becomes a target only if none of its placements
                        // already belongs to the same component, which prevents duplicate
                        // assignments.
                        foreach (var geom in parentVM.SelectionModel.SelectedGeometry)
                        {
                            var geometries = exchange.GetPlacements(geom);
                            if (!geometries.Any(x => x.Instance.Component == assignComponent))
                            {
                                targetGeometries.Add(geom);
                            }
                        }

                        if (targetGeometries.Count > 0)
                        {
                            // One undo item per source component, listing all geometry that still
                            // lacks it.
                            var undoItem = new ComponentAssignUndoItem(targetGeometries, new List<SimComponent>() { assignGeom.Instance.Component }, exchange);
                            undoCollection.Items.Add(undoItem);
                        }
                    }

                    // Nothing is registered when every selected geometry already holds every
                    // component.
                    if (undoCollection.Items.Count > 0)
                    {
                        parentVM.ParentVM.UndoManager.Register(undoCollection);
                    }
                }
            }
        }
        /// <summary>
        /// Requires copied geometry, at least one selected geometry that is not itself part of the
        /// copied list, and at least one placement on the first copied geometry.
        /// </summary>
        private bool OnPasteComponent_CanExecute()
        {
            var copyPasteService = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>();

            var pasteGeometry = copyPasteService?.DataObject as List<BaseGeometry>;
            var selectedGeometries = parentVM.SelectionModel.SelectedGeometry;

            return
                pasteGeometry != null &&
                pasteGeometry.Any() &&
                selectedGeometries.Any(x => !pasteGeometry.Contains(x)) &&
                parentVM.ParentVM.ProjectData.ComponentGeometryExchange.GetPlacements(pasteGeometry.First()).Any();
        }

        /// <summary>
        /// Works like OnPasteComponent but shares the same component instances instead of the
        /// components.
        /// </summary>
        private void OnPasteInstance()
        {
            if (OnPasteInstance_CanExecute())
            {
                var pasteGeometry = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>()?.DataObject as List<BaseGeometry>;
                var source = pasteGeometry.First();
                var assignGeometries = source.ModelGeometry.Model.Exchange.GetPlacements(source);

                if (assignGeometries.Any())
                {
                    var models = parentVM.SelectionModel.SelectedGeometry.Select(x => x.ModelGeometry).Distinct().ToList();
                    var exchange = models[0].Model.Exchange;
                    var undoCollection = new BatchOperationGroupUndoItem(models);

                    // Find distinct connected components
                    foreach (var assignGeom in assignGeometries)
                    {
                        var assignInstance = assignGeom.Instance;
                        var targetGeometries = new List<BaseGeometry>();
                        foreach (var geom in parentVM.SelectionModel.SelectedGeometry)
                        {
                            var geometries = exchange.GetPlacements(geom);
                            // Instances are compared rather than components, so geometry holding
                            // another instance of the same component still receives this instance.
                            if (!geometries.Any(x => x.Instance == assignInstance))
                            {
                                targetGeometries.Add(geom);
                            }
                        }

                        if (targetGeometries.Any())
                        {
                            // One undo item per source instance, covering every selected geometry
                            // that lacks it.
                            var undoItem = new InstanceAssignUndoItem(targetGeometries, new List<SimComponentInstance>() { assignInstance }, exchange);
                            undoCollection.Items.Add(undoItem);
                        }
                    }

                    if (undoCollection.Items.Count > 0)
                    {
                        parentVM.ParentVM.UndoManager.Register(undoCollection);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same conditions as OnPasteComponent_CanExecute.
        /// </summary>
        private bool OnPasteInstance_CanExecute()
        {
            var copyPasteService = parentVM.ParentVM.ServiceProvider.GetService<ICopyPasteService>();

            var pasteGeometry = copyPasteService?.DataObject as List<BaseGeometry>;
            var selectedGeometries = parentVM.SelectionModel.SelectedGeometry;

            return
                pasteGeometry != null &&
                pasteGeometry.Any() &&
                selectedGeometries.Any(x => !pasteGeometry.Contains(x)) &&
                parentVM.ParentVM.ProjectData.ComponentGeometryExchange.GetPlacements(pasteGeometry.First()).Any();
        }

        #endregion

        #region Copy helper functions

        /// <summary>
        /// Creates a vertex at the source position with the copy name format, the same visibility
        /// and a color derived from the source color.
        /// </summary>
        private Vertex CopyVertex(Vertex source, Layer targetLayer, Dictionary<BaseGeometry, BaseGeometry> copiedGeometries)
        {
            // With no active layer, the copy goes to the source's own layer; sub-elements then get
            // the layer chosen here, not their own layers.
            targetLayer = targetLayer ?? source.Layer;

            // Returns the copy made earlier in this paste, so elements sharing a vertex stay
            // connected in the copy.
            if (copiedGeometries.ContainsKey(source))
                return copiedGeometries[source] as Vertex;

            var newVertex = new Vertex(targetLayer, String.Format(SIMULTAN.Lang.GEO_COPY_NAME_FORMAT, source.Name), source.Position)
            {
                IsVisible = source.IsVisible,
                Color = new DerivedColor(source.Color)
            };

            // The map entry is added after construction; each helper depends on this to avoid
            // creating duplicates.
            copiedGeometries.Add(source, newVertex);
            return newVertex;
        }

        /// <summary>
        /// Copies both end vertices through the map first, so two edges that share a vertex also
        /// share its copy.
        /// </summary>
        private Edge CopyEdge(Edge source, Layer targetLayer, Dictionary<BaseGeometry, BaseGeometry> copiedGeometries)
        {
            targetLayer = targetLayer ?? source.Layer;

            if (copiedGeometries.ContainsKey(source))
                return copiedGeometries[source] as Edge;

            // For edges A–B and B–C pasted together, B is copied once, which gives three new
            // vertices rather than four.
            var v0 = CopyVertex(source.Vertices[0], targetLayer, copiedGeometries);
            var v1 = CopyVertex(source.Vertices[1], targetLayer, copiedGeometries);

            var newEdge = new Edge(targetLayer, String.Format(SIMULTAN.Lang.GEO_COPY_NAME_FORMAT, source.Name), new Vertex[] { v0, v1 })
            {
                IsVisible = source.IsVisible,
                Color = new DerivedColor(source.Color)
            };

            copiedGeometries.Add(source, newEdge);
            return newEdge;
        }

        /// <summary>
        /// Builds the new loop from copies of its edges in their source order.
        /// </summary>
        private EdgeLoop CopyEdgeLoop(EdgeLoop source, Layer targetLayer, Dictionary<BaseGeometry, BaseGeometry> copiedGeometries)
        {
            targetLayer = targetLayer ?? source.Layer;

            if (copiedGeometries.ContainsKey(source))
                return copiedGeometries[source] as EdgeLoop;

            List<Edge> newBoundary = new List<Edge>();
            // Each PEdge is unwrapped to its edge, and the edge is copied or taken from the map.
            foreach (var pedge in source.Edges)
            {
                var edge = CopyEdge(pedge.Edge, targetLayer, copiedGeometries);
                newBoundary.Add(edge);
            }

            var newLoop = new EdgeLoop(targetLayer, String.Format(SIMULTAN.Lang.GEO_COPY_NAME_FORMAT, source.Name), newBoundary)
            {
                IsVisible = source.IsVisible,
                Color = new DerivedColor(source.Color)
            };

            copiedGeometries.Add(source, newLoop);
            return newLoop;
        }

        /// <summary>
        /// Copies the outer loop and each hole loop, then creates the face with the source
        /// orientation and the copied holes.
        /// </summary>
        private Face CopyFace(Face source, Layer targetLayer, Dictionary<BaseGeometry, BaseGeometry> copiedGeometries)
        {
            targetLayer = targetLayer ?? source.Layer;

            if (copiedGeometries.ContainsKey(source))
                return copiedGeometries[source] as Face;

            // The boundary is copied before the holes, and both go through the shared map so loops
            // used by neighbouring faces stay shared.
            var boundary = CopyEdgeLoop(source.Boundary, targetLayer, copiedGeometries);

            var holes = new List<EdgeLoop>();
            foreach (var hole in source.Holes)
            {
                var h = CopyEdgeLoop(hole, targetLayer, copiedGeometries);
                holes.Add(h);

                // A face whose outer boundary is exactly this hole, for example one that fills the
                // opening, is copied too; it is only added to the map, not to the new face.
                var face = hole.Faces.FirstOrDefault(x => x.Boundary == hole);
                if (face != null)
                {
                    CopyFace(face, targetLayer, copiedGeometries);
                }
            }

            // Source orientation is kept so the copy's normal points the same way.
            var newFace = new Face(targetLayer, String.Format(SIMULTAN.Lang.GEO_COPY_NAME_FORMAT, source.Name), boundary, source.Orientation, holes)
            {
                IsVisible = source.IsVisible,
                Color = new DerivedColor(source.Color)
            };

            copiedGeometries.Add(source, newFace);
            return newFace;
        }

        /// <summary>
        /// Copies every bounding face through the map, so faces shared by two volumes pasted
        /// together stay shared.
        /// </summary>
        private Volume CopyVolume(Volume source, Layer targetLayer, Dictionary<BaseGeometry, BaseGeometry> copiedGeometries)
        {
            targetLayer = targetLayer ?? source.Layer;

            if (copiedGeometries.ContainsKey(source))
                return copiedGeometries[source] as Volume;

            List<Face> newFaces = new List<Face>();
            // Each PFace is unwrapped to its face before copying.
            foreach (var f in source.Faces)
            {
                var face = CopyFace(f.Face, targetLayer, copiedGeometries);
                newFaces.Add(face);
            }

            var newVolume = new Volume(targetLayer, String.Format(SIMULTAN.Lang.GEO_COPY_NAME_FORMAT, source.Name), newFaces)
            {
                IsVisible = source.IsVisible,
                Color = new DerivedColor(source.Color)
            };

            copiedGeometries.Add(source, newVolume);
            return newVolume;
        }

        #endregion

        /// <summary>
        /// Extract a alignment plane from a geometry collection
        /// If the list contains only one face, the face center and the normal is returned.
        /// Otherwise all vertices are used for plane detection
        /// </summary>
        /// <param name="geometries">The geometry collection</param>
        /// <returns>The aligment plane</returns>
        private (SimPoint3D, SimVector3D) ExtractAlignmentPlane(List<BaseGeometry> geometries)
        {
            int numFaces = 0;
            Face face = null;
            SimPoint3D point = new SimPoint3D(0, 0, 0);
            SimVector3D normal = new SimVector3D(0, 0, 0);

            foreach (var geom in geometries)
            {
                if (geom is Face)
                {
                    numFaces++;
                    face = geom as Face;
                }
            }
            // With zero or several faces, the plane is fitted through the distinct vertex
            // positions of all given geometry, which also covers edges or vertices alone.
            if (numFaces == 1)
            {
                var vertices = face.GetVertices();
                foreach (var v in vertices) point += (SimVector3D)v.Position;
                // The centroid is the mean of the face vertices: a square with corners (0,0,0),
                // (2,0,0), (2,2,0), (0,2,0) gives (1,1,0).
                point = (SimPoint3D)((SimVector3D)point / vertices.Count);
                normal = face.Normal;
            }
            else
            {
                (point, normal, _) = DetectionAlgorithms.BestFittingPlane(geometries.SelectMany(x => x.GetVertices()).Distinct().Select(x => x.Position));
            }

            return (point, normal);
        }
    }
}
