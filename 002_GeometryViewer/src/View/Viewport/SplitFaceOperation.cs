/*
 * Splits every selected face that has holes, working on clones of the affected geometry models.
 * Start is the only entry point and runs in one pass. It groups the faces by their owning model
 * and clones each model once. It splits the matching faces inside the clone within a batch
 * operation, then registers undo items that pair each clone with the model of its original.
 */
using GeometryViewer.Model;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Linq;
using SIMULTAN.Utils;

namespace GeometryViewer.View.Viewport
{
    public class SplitFaceOperation
    {
        private CustomViewportVM parentVM;

        public System.Windows.Input.ICommand SplitCommand { get; private set; }

        public SplitFaceOperation(CustomViewportVM parentVM)
        {
            this.parentVM = parentVM;

            this.SplitCommand = new SIMULTAN.UI.LCommand((x) => { this.Start(); });
        }

        public void Start()
        {
            System.Windows.Input.Keyboard.Focus(parentVM.ViewportControl);
            if (!this.parentVM.IsOperationOngoing)
            {
                // Only faces with at least one hole are taken and other selected geometry is
                // ignored; if none qualify, nothing is cloned or registered.
                var faces = parentVM.SelectionModel.SelectedGeometry.Where(x => x is SIMULTAN.Data.Geometry.Face && (x as SIMULTAN.Data.Geometry.Face).Holes.Count > 0).Select(x => (SIMULTAN.Data.Geometry.Face)x).ToList();

                // Maps each original model data to its clone, so several selected faces from the
                // same model are split together in one shared clone.
                var modelDict = new Dictionary<SIMULTAN.Data.Geometry.GeometryModelData, SIMULTAN.Data.Geometry.GeometryModelData>();

                if (faces.Count > 0)
                {
                    foreach (var originalFace in faces)
                    {
                        if (!modelDict.TryGetValue(originalFace.ModelGeometry, out var clonedModel))
                        {
                            clonedModel = originalFace.ModelGeometry.Clone();

                            modelDict.Add(originalFace.ModelGeometry, clonedModel);
                            clonedModel.StartBatchOperation();
                        }

                        // The face is looked up in the clone by the original face's Id; First
                        // throws if the clone holds no face with that Id.
                        var cloneFace = clonedModel.Faces.First(x => x.Id == originalFace.Id);

                        SIMULTAN.Data.Geometry.FaceAlgorithms.SplitFace(cloneFace);
                    }

                    modelDict.ForEach(x => x.Value.EndBatchOperation());

                    // Register undo action
                    var undoActions = modelDict.Select(x => new SIMULTAN.Data.Geometry.ModelCompleteStateUndoItem(x.Value, x.Key.Model)).ToList<SIMULTAN.Utils.UndoRedo.IUndoItem>();

                    // Here faces is non-empty, so the list holds at least one item and First
                    // cannot fail; when two or more models were changed, their items are wrapped
                    // in one group and registered as a single step.
                    if (undoActions.Count > 1)
                    {
                        var uGroup = new SIMULTAN.Utils.UndoRedo.GroupUndoItem(undoActions);

                        parentVM.ParentVM.UndoManager.Register(uGroup);
                    }
                    else
                    {
                        parentVM.ParentVM.UndoManager.Register(undoActions.First());
                    }
                }
            }
        }
    }
}
