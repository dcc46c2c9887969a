using SIMULTAN.Data.Assets;
using SIMULTAN.Projects;
using SIMULTAN.Serializer.SimGeo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIMULTAN.Data.Geometry
{
    /// <summary>
    /// Handler for the <see cref="SimGeometryModelCollection.ImporterWarning"/> event
    /// </summary>
    /// <param name="messages">The warnings</param>
    public delegate void ImporterWarningEventHandler(IEnumerable<ImportWarningMessage> messages);

    /// <summary>
    /// The geometry models which are loaded in a project. Models are counted: every <see cref="AddGeometryModel"/>
    /// (and every owning <see cref="TryGetGeometryModel"/>) needs a matching <see cref="RemoveGeometryModel"/>
    /// </summary>
    public class SimGeometryModelCollection
    {
        /// <summary>
        /// The project data this collection belongs to
        /// </summary>
        public ProjectData ProjectData { get; }

        private Dictionary<ResourceFileEntry, (GeometryModel model, int count)> models = new Dictionary<ResourceFileEntry, (GeometryModel, int)>();

        /// <summary>
        /// Invoked when importing geometry produced warnings
        /// </summary>
        public event ImporterWarningEventHandler ImporterWarning;

        /// <summary>
        /// Invoked when a model has been added (first registration)
        /// </summary>
        internal event EventHandler<GeometryModel> GeometryModelAdded;
        /// <summary>
        /// Invoked when a model has been removed (last registration removed)
        /// </summary>
        internal event EventHandler<GeometryModel> GeometryModelRemoved;

        /// <summary>
        /// Initializes a new instance of the SimGeometryModelCollection class
        /// </summary>
        /// <param name="projectData">The project data</param>
        public SimGeometryModelCollection(ProjectData projectData)
        {
            this.ProjectData = projectData;
        }

        /// <summary>
        /// Registers a model (or counts one more use of an already registered model)
        /// </summary>
        /// <param name="model">The model</param>
        /// <exception cref="ArgumentException">Thrown when another model of the same file is registered</exception>
        public void AddGeometryModel(GeometryModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));
            if (models.TryGetValue(model.File, out var entry))
            {
                if (entry.model != model)
                    throw new ArgumentException("Another model of this file is loaded already");
                models[model.File] = (model, entry.count + 1);
            }
            else
            {
                models.Add(model.File, (model, 1));
                GeometryModelAdded?.Invoke(this, model);
            }
        }

        /// <summary>
        /// Removes one use of a model. The model is unregistered when no use is left
        /// </summary>
        /// <param name="model">The model</param>
        /// <returns>True when the model has been unregistered, False when it is still in use (or was not registered)</returns>
        public bool RemoveGeometryModel(GeometryModel model)
        {
            if (model == null || !models.TryGetValue(model.File, out var entry) || entry.model != model)
                return false;
            if (entry.count > 1)
            {
                models[model.File] = (model, entry.count - 1);
                return false;
            }
            models.Remove(model.File);
            GeometryModelRemoved?.Invoke(this, model);
            return true;
        }

        /// <summary>
        /// Looks for the loaded model of a file
        /// </summary>
        /// <param name="file">The file</param>
        /// <param name="model">The model, or null when the file is not loaded</param>
        /// <param name="isOwning">When True, the use is counted like an <see cref="AddGeometryModel"/></param>
        /// <returns>True when the model is loaded</returns>
        public bool TryGetGeometryModel(ResourceFileEntry file, out GeometryModel model, bool isOwning = true)
        {
            model = null;
            if (file == null || !models.TryGetValue(file, out var entry))
                return false;
            model = entry.model;
            if (isOwning)
                models[file] = (entry.model, entry.count + 1);
            return true;
        }

        /// <summary>
        /// Enumerates all registered models
        /// </summary>
        internal IEnumerable<GeometryModel> Models => models.Values.Select(x => x.model);

        /// <summary>
        /// Invokes the <see cref="ImporterWarning"/> event
        /// </summary>
        /// <param name="messages">The warnings</param>
        internal void OnImporterWarning(IEnumerable<ImportWarningMessage> messages)
        {
            ImporterWarning?.Invoke(messages);
        }

        /// <summary>
        /// Adds the model and all models linked into it (recursively) to the dictionary
        /// </summary>
        /// <param name="model">The model to start from</param>
        /// <param name="reachableModels">Receives the models by file</param>
        public static void GetAllReachableModels(GeometryModel model, Dictionary<ResourceFileEntry, GeometryModel> reachableModels)
        {
            if (model == null || reachableModels.ContainsKey(model.File))
                return;
            reachableModels.Add(model.File, model);
            foreach (var linked in model.LinkedModels)
                GetAllReachableModels(linked, reachableModels);
        }
    }
}
