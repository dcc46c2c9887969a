/*
 * Undoable removal of component–geometry links, described by a map from each geometry to the
 * components to detach from it. Execute runs Redo, which disassociates each pair; Undo
 * re-associates each pair. Undo also renames the resulting instance when the association reports
 * false.
 */
using SIMULTAN;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exchange;
using SIMULTAN.Utils.UndoRedo;
using System;
using System.Collections.Generic;

namespace GeometryViewer.View.Viewport
{
    public class ComponentUnassignUndoItem : IUndoItem
    {
        private Dictionary<BaseGeometry, List<SimComponent>> geometryAndComponents;
        private ComponentGeometryExchange componentManager;

        public ComponentUnassignUndoItem(Dictionary<BaseGeometry, List<SimComponent>> geometryAndComponents, ComponentGeometryExchange componentManager)
        {
            this.componentManager = componentManager;
            // The dictionary is kept by reference, so changes made to it by the caller afterwards
            // alter what Redo and Undo process.
            this.geometryAndComponents = geometryAndComponents;
        }

        public UndoExecutionResult Execute()
        {
            Redo();

            return UndoExecutionResult.Executed;
        }

        public void Redo()
        {
            foreach (var x in geometryAndComponents)
            {
                foreach (var c in x.Value)
                {
                    componentManager.Disassociate(c, x.Key);
                }
            }
        }

        public void Undo()
        {
            foreach (var x in geometryAndComponents)
            {
                foreach (var c in x.Value)
                {
                    // The single-geometry overload returns one tuple; a false second element means
                    // the instance gets the default formatted name of this geometry.
                    var res = componentManager.Associate(c, x.Key);
                    if (!res.Item2)
                        res.Item1.Name = String.Format(Lang.GEO_INSTANCE_DEFAULT_FORMAT, x.Key.Name);
                }
            }
        }
    }
}
