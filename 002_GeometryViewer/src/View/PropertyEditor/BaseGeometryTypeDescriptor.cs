/*
 * Builds the property rows a property editor shows for one geometry: the view model's own
 * properties, a network element row when the geometry's model has a network connector, and the
 * parameters of every component placed on the geometry. GetProperties builds this list once and
 * caches it. A change to any placed component's parameter collection drops the cache, disposes the
 * old descriptors and asks every editor item to update, so the next call builds a fresh list.
 * Property changes on the view model are re-raised with this descriptor as sender. Dispose unhooks
 * all events and disposes the view model and cached descriptors where they are disposable.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Geometry;
using SIMULTAN.Exchange;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.Descriptors;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace GeometryViewer.View.PropertyEditor
{
    /// <summary>
    /// Type Descriptor for any geometry used in the node-based properties.
    /// </summary>
    internal class BaseGeometryTypeDescriptor : CustomTypeDescriptor, IDisposable, PropertyEditorTypeDescriptor, INotifyPropertyChanged, IHasInstancePropertiesTypeDescriptor
    {
        private BaseGeometry geometry;
        private ComponentGeometryExchange exchange;
        private object propertyVM;
        /// <summary>
        /// Cached descriptor list; null means it has not been built yet or was invalidated by
        /// DisposeParameterProperties.
        /// </summary>
        private PropertyDescriptorCollection parameterPropertyCollection;
        private PropertyEditorVM propertyEditorVM;
        /// <summary>
        /// Components whose Parameters.CollectionChanged is hooked, each listed once; null when
        /// nothing is hooked.
        /// </summary>
        private List<SimComponent> attachedComponents;

        /// <summary>
        /// Raised when a propertychanged event occurs in the encapsulated property instance
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The view model whose properties are edited.
        /// </summary>
        public object Value { get { return propertyVM; } }

        /// <summary>
        /// Creates a new instance of type <see cref="BaseGeometryTypeDescriptor"/>
        /// </summary>
        /// <param name="propertyVM">The VM on which the properties are edited.</param>
        /// <param name="geometry">The geometry to be edited.</param>
        /// <param name="exchange">The geometry exchange of the current viewer.</param>
        /// <param name="propertyEditorVM">The parent viewmodel of the propertyeditor.</param>
        public BaseGeometryTypeDescriptor(object propertyVM, BaseGeometry geometry, ComponentGeometryExchange exchange, PropertyEditorVM propertyEditorVM)
        {
            this.propertyVM = propertyVM;
            this.geometry = geometry;
            this.exchange = exchange;
            this.propertyEditorVM = propertyEditorVM;

            // The view model's notifications are forwarded only when it implements
            // INotifyPropertyChanged; Dispose removes this handler with the same check.
            if (this.propertyVM is INotifyPropertyChanged)
                (this.propertyVM as INotifyPropertyChanged).PropertyChanged += PropertyVM_PropertyChanged;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            if (parameterPropertyCollection == null)
            {
                // Unhooks any earlier subscriptions before rebuilding, so a rebuild never leaves a
                // second handler on the same component.
                DetachComponentEvents();
                this.attachedComponents = new List<SimComponent>();

                var baseProps = TypeDescriptor.GetProperties(propertyVM);

                var collection = new List<PropertyDescriptor>();
                foreach (var baseProp in baseProps)
                {
                    // The cast requires propertyVM to be a BaseGeometryPropertyVM; any other view
                    // model throws InvalidCastException here.
                    collection.Add(new BaseGeometryPropertyDescriptor((PropertyDescriptor)baseProp, (BaseGeometryPropertyVM)propertyVM));
                }

                // The network row appears only when the exchange has a connector for this
                // geometry's model. FirstOrDefault passes null on when the geometry maps to no
                // network element.
                if (exchange.SimNetworkModelConnectors.TryGetValue(geometry.ModelGeometry.Model, out var modelConnector))
                {
                    var simNetworkRelationVM = new SimNetworkRelationVM(modelConnector.GetNetworkElements(geometry).FirstOrDefault(), propertyEditorVM.ParentVM);
                    collection.Add(new SimNetworkConnectionPropertyDescriptor(simNetworkRelationVM, SIMULTAN.Lang.GEO_PROP_NETWORKELEMENT,
                        new EditorTemplateAttribute("EditorTemplate_SimNetworkElements")
                        {
                            ResourcePath = "pack://application:,,,/GeometryViewer;Component/View/PropertyEditor/GeometryViewerPropertyEditorTemplates.xaml"
                        },
                        new LogicalSortKeyAttribute("A", "B"), new CategoryAttribute(SIMULTAN.Lang.GEO_SPECIAL_CHARACTERISTICS)));
                }

                foreach (var placement in exchange.GetPlacements(geometry))
                {
                    // When one component is placed several times, it is subscribed only once, so a
                    // single unhook removes its handler. Each placement still adds its own
                    // parameter rows below.
                    if (!attachedComponents.Contains(placement.Instance.Component))
                    {
                        attachedComponents.Add(placement.Instance.Component);
                        placement.Instance.Component.Parameters.CollectionChanged += Parameters_CollectionChanged;
                    }

                    // The category joins the component name and local id: a component "Wall" with
                    // local id 12 gives "[Component]Wall12". All placements of one component
                    // therefore share a category.
                    foreach (var param in placement.Instance.Component.Parameters)
                        collection.Add(new InstanceParameterPropertyDescriptor(placement.Instance, param,
                            new CategoryAttribute("[Component]" + placement.Instance.Component.Name + placement.Instance.Component.Id.LocalId.ToString()),
                            new IsExpandedAttribute(false,true))
                            );
                }

                this.parameterPropertyCollection = new PropertyDescriptorCollection(collection.ToArray());
            }

            return this.parameterPropertyCollection;
        }

        /// <summary>
        /// Every descriptor reads and writes against the view model, not against this descriptor.
        /// </summary>
        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this.propertyVM;
        }

        public void Dispose()
        {
            if (propertyVM is INotifyPropertyChanged)
                (propertyVM as INotifyPropertyChanged).PropertyChanged -= PropertyVM_PropertyChanged;

            // The descriptor owns the view model, so it disposes it, not just unhooks it.
            if (propertyVM is IDisposable)
                (propertyVM as IDisposable).Dispose();

            DisposeParameterProperties();
            DetachComponentEvents();
        }

        private void DisposeParameterProperties()
        {
            if (parameterPropertyCollection != null)
            {
                foreach (var item in this.parameterPropertyCollection)
                {
                    if (item is IDisposable)
                        (item as IDisposable).Dispose();
                }

                this.parameterPropertyCollection = null;
            }
        }

        private void DetachComponentEvents()
        {
            if (attachedComponents != null)
            {
                foreach (var comp in attachedComponents)
                    comp.Parameters.CollectionChanged -= Parameters_CollectionChanged;
                this.attachedComponents = null;
            }
        }

        /// <summary>
        /// Any add or remove in a placed component's parameters invalidates the cache, because the
        /// parameter rows no longer match.
        /// </summary>
        private void Parameters_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            DisposeParameterProperties();
            // The cache is cleared first, so the updates that follow cannot be served the stale
            // list.
            propertyEditorVM.Items.ForEach(x => x.ForceUpdate());
        }

        private void PropertyVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e.PropertyName));
        }

        /// <summary>
        /// Returns whether parameter changes are propagated for the given instance placed on this geometry
        /// </summary>
        public bool PropagateParameterChanges(SimComponentInstance instance)
        {
            // Returns the propagation flag of the placement whose instance matches; false when the
            // instance is not placed on this geometry.
            foreach (var placement in exchange.GetPlacements(geometry))
            {
                if (placement.Instance == instance)
                {
                    return placement.Instance.PropagateParameterChanges;
                }
            }

            return false;
        }
    }
}
