/*
 * Builds and caches the list of properties that the property editor shows for one network element
 * view model. GetProperties wraps each of the view model's own properties through the creator
 * delegate. When a component instance is given, it adds one descriptor per persistent instance
 * parameter. When the element references geometry found in the project's resources, it adds a
 * geometry relation entry. The finished list is cached until the instance component's parameter
 * collection changes. Then the cache is disposed and every property group of the editor is forced
 * to update, so the next call rebuilds it. Dispose releases the cached descriptors and the
 * parameter subscription.
 */
using ComponentBuilder.ViewNEW.MainWindowContent;
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN;
using SIMULTAN.Data;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.Serializer;
using SIMULTAN.Serializer.SimGeo;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.Descriptors;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    internal class BaseSimNetworkElementTypeDescriptor<T> : PropertyEditorTypeDescriptor<T>,
        IHasInstancePropertiesTypeDescriptor
        where T : class
    {
        private SimComponentInstance instance;
        /// <summary>
        /// Captured at construction so that Dispose removes the handler from the same parameter
        /// collection it was added to.
        /// </summary>
        private SimComponent instanceComponent;

        private MainWindowVM mainWindowVM;

        SimNetworkEditorWidgetVM networkEditorVM;

        /// <summary>
        /// Constructor for <see cref="BaseSimNetworkElementTypeDescriptor{T}"/>
        /// </summary>
        /// <param name="value">Backing viewmodel instance</param>
        /// <param name="creator">Factory method which wraps the properties of the viewmodel</param>
        /// <param name="instance">When null, no instance parameters are added to the properties.</param>
        /// <param name="mainWindowVM">The main window, whose project holds the linked geometry</param>
        /// <param name="networkEditorVM">The editor that created this descriptor</param>
        public BaseSimNetworkElementTypeDescriptor(
            BaseSimNetworkPropertyVM value,
            Func<PropertyDescriptor, object, PropertyDescriptor> creator,
            SimComponentInstance instance,
            MainWindowVM mainWindowVM,
            SimNetworkEditorWidgetVM networkEditorVM
            ) : base(value, creator)
        {
            this.instance = instance;
            this.instanceComponent = instance?.Component;
            this.mainWindowVM = mainWindowVM;
            this.networkEditorVM = networkEditorVM;
        }

        /// <summary>
        /// Cached result of GetProperties. A null value means the list must be rebuilt on the next
        /// call.
        /// </summary>
        private PropertyDescriptorCollection parameterPropertyCollection = null;

        #region GetProperties
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attributes filter only takes effect when the cache is empty. Later calls return
            // the cached list whatever attributes they pass.
            if (this.parameterPropertyCollection == null)
            {
                List<PropertyDescriptor> propInit = new List<PropertyDescriptor>();

                foreach (PropertyDescriptor org_prop in TypeDescriptor.GetProperties(this.Value, attributes))
                {
                    // The creator delegate decides how each original view model property is
                    // wrapped. The editor passes one that returns a
                    // BaseSimNetworkElementPropertyDescriptor.
                    propInit.Add(creator(org_prop, this.Value));
                }

                if (this.instance != null)
                {
                    // Adds one descriptor per key of InstanceParameterValuesPersistent. For
                    // example, an instance with three persistent parameter values contributes
                    // three extra rows.
                    propInit.AddRange(
                        this.instance.InstanceParameterValuesPersistent.Select(x => new InstanceParameterPropertyDescriptor(Lang.CM_INSTANCEVIEWER_PROP_CATEGORY_PROPERTIES, this.instance, x.Key)).ToList()
                        );
                    // Each rebuild subscribes again, so the earlier subscription is removed first.
                    this.instance.Component.Parameters.CollectionChanged -= this.Parameters_CollectionChanged;
                    this.instance.Component.Parameters.CollectionChanged += this.Parameters_CollectionChanged;
                }

                // Value is typed as T, so it is cast through object to reach the network element
                // behind the view model.
                var geoRef = GetGeoReference(((BaseSimNetworkPropertyVM)(object)this.Value).NetworkElement);
                // GetGeoReference returns Empty for element types it does not handle. In that case
                // no geometry entry is added.
                if (geoRef != GeometricReference.Empty)
                {
                    // The geometry resource is looked up by matching the resource key to the
                    // reference's FileId.
                    ResourceEntry geoResource = mainWindowVM.ProjectData.AssetManager.Resources.FirstOrDefault(r => r.Key == geoRef.FileId);
                    GeometryModel geoModel = null;
                    // A geometry model that the project already has loaded is reused. Otherwise
                    // the resource file is loaded here with SimGeoIO.
                    if (geoResource != null && mainWindowVM.ProjectData.GeometryModels.TryGetGeometryModel(geoResource as ResourceFileEntry, out var loadedGeoModel, true))
                        geoModel = loadedGeoModel;
                    else if (geoResource != null)
                    {
                        // Load errors are gathered into this local list.
                        List<SimGeoIOError> errors = new List<SimGeoIOError>();
                        geoModel = SimGeoIO.Load(geoResource as ResourceFileEntry, mainWindowVM.ProjectData, errors, OffsetAlgorithm.FromSetting);
                    }
                    if (geoModel != null)
                    {
                        // The geometry is matched by GeometryId. If no geometry in the model has
                        // that id, the descriptor list gets no geometry entry.
                        BaseGeometry geo = geoModel.Geometry.Geometries.FirstOrDefault(t => t.Id == geoRef.GeometryId);
                        if (geo != null)
                            propInit.Add(new SimNetworkGeometryConnectionPropertyDescriptor(
                            new SimGeometryRelationVM(geo, mainWindowVM, geoRef),
                            Lang.COM_SIMNW_EDITOR_PROPS_GEOMETRY,
                            new EditorTemplateAttribute("Geomietric_Relations_Editor")
                            {
                                ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/SimNetworkEditor/PropertyEditor/PropertyEditorTemplates.xaml"
                            },
                            new LogicalSortKeyAttribute("A", "B"),
                            new CategoryAttribute(Lang.GEO_SPECIAL_CHARACTERISTICS)));
                    }
                }
                // Stored so that repeated calls from the property grid do not rebuild descriptors
                // or load geometry again.
                parameterPropertyCollection = new PropertyDescriptorCollection(propInit.ToArray());
            }
            return this.parameterPropertyCollection;
        }
        #endregion

        #region React on Changes
        /// <summary>
        /// Any change to the component's parameter collection discards the cached descriptors.
        /// Every property group then calls ForceUpdate, which queries the properties again and so
        /// picks up added or removed parameters.
        /// </summary>
        private void Parameters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.DisposeParameterProperties();
            this.networkEditorVM.PropertyGroups.ForEach(x => x.ForceUpdate());
        }

        bool IHasInstancePropertiesTypeDescriptor.PropagateParameterChanges(SimComponentInstance instance)
        {
            // Answers from the instance stored at construction.
            return this.instance.PropagateParameterChanges;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes every cached descriptor that implements IDisposable before dropping the cache.
        /// Only descriptors from the cache are touched.
        /// </summary>
        private void DisposeParameterProperties()
        {
            if (this.parameterPropertyCollection != null)
            {
                foreach (object o in this.parameterPropertyCollection)
                {
                    if (o is IDisposable disp)
                        disp.Dispose();
                }
                this.parameterPropertyCollection = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard means a second Dispose call neither disposes descriptors again
            // nor removes the handler twice.
            if (!base.IsDisposed)
            {
                this.DisposeParameterProperties();

                if (this.instance != null)
                {
                    // The handler was only added when an instance existed, so it is only removed
                    // in that case.
                    this.instanceComponent.Parameters.CollectionChanged -= this.Parameters_CollectionChanged;
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Reads RepresentationReference from the four concrete element types handled. Any other
        /// element yields GeometricReference.Empty.
        /// </summary>
        private GeometricReference GetGeoReference(ISimNetworkElement networkElement)
        {
            switch (networkElement)
            {
                case SimNetworkBlock block:
                    return block.RepresentationReference;
                case SimNetworkConnector connector:
                    return connector.RepresentationReference;
                case SimNetwork network:
                    return network.RepresentationReference;
                case SimNetworkPort port:
                    return port.RepresentationReference;
                default:
                    return GeometricReference.Empty;
            }
        }
    }
}
