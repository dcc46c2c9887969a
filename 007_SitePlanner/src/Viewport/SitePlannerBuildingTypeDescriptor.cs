/*
 * Custom type descriptor that shows a building's property view model and the parameters of every
 * component placed on the building as one property list. GetProperties builds the list once and
 * caches it. While building it, the descriptor subscribes to each placed component's Parameters
 * collection. When any of those collections changes, the cache is dropped and every property
 * editor item is forced to update, so the next GetProperties call rebuilds the list. Dispose
 * releases the view model and the descriptors and removes the subscriptions.
 */
using SIMULTAN.UI.Controls.PropertyEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SIMULTAN.Utils;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters;
using SIMULTAN.Data.Users;
using SIMULTAN.Data.Assets;
using System.ComponentModel.Design.Serialization;
using SIMULTAN.Data.SitePlanner;
using SIMULTAN.Exchange;
using SIMULTAN.Data.Components;
using System.Reflection;
using SIMULTAN.UI.Services;
using SIMULTAN.Data;
using System.Collections.Specialized;

namespace SitePlanner.Viewport
{
    internal class SitePlannerBuildingTypeDescriptor : System.ComponentModel.CustomTypeDescriptor, IDisposable, PropertyEditorTypeDescriptor
    {
        /// <summary>
        /// Cached property list. Null means it is rebuilt on the next GetProperties call.
        /// </summary>
        private PropertyDescriptorCollection parameterPropertyCollection = null;
        private object propertyVM;
        private ComponentGeometryExchange exchange;
        private IPropertyEditorService propertyEditorVM;

        /// <summary>
        /// Components whose Parameters collection carries this descriptor's handler, kept so each
        /// handler can be removed again.
        /// </summary>
        private List<SimComponent> attachedComponents = null;
        private SitePlannerBuilding building;

        public object Value => this.propertyVM;

        public SitePlannerBuildingTypeDescriptor(object propertyVM, ComponentGeometryExchange exchange, SitePlannerBuilding building, IPropertyEditorService propertyEditorVM)
        {
            this.propertyVM = propertyVM;
            this.exchange = exchange;
            this.propertyEditorVM = propertyEditorVM;
            this.building = building;
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            if (this.parameterPropertyCollection == null)
            {
                // Removes the previous subscriptions before rebuilding, so a rebuild never adds a
                // second handler to the same component.
                this.DetachComponentEvents();

                this.attachedComponents = new List<SimComponent>();

                PropertyDescriptorCollection col = TypeDescriptor.GetProperties(this.propertyVM);
                List<PropertyDescriptor> descr = new List<PropertyDescriptor>();

                foreach (PropertyDescriptor d in col)
                {
                    // Every property of the view model is wrapped in a
                    // BaseModifierPropertyDescriptor.
                    descr.Add(new BaseModifierPropertyDescriptor(d));
                }

                var placements = exchange.GetPlacements(this.building);
                foreach (var placement in placements)
                {
                    // A component placed several times is subscribed only once. Its parameters are
                    // still added once per placement, because the loop below runs for every
                    // placement.
                    if (!this.attachedComponents.Contains(placement.Instance.Component))
                    {
                        this.attachedComponents.Add(placement.Instance.Component);
                        placement.Instance.Component.Parameters.CollectionChanged += this.Parameters_CollectionChanged;
                    }

                    foreach (SimBaseParameter parameter in placement.Instance.Component.Parameters)
                    {
                        // The category joins "[Component]", the component name and its local id.
                        // For example, a component named Wall with local id 7 gives
                        // "[Component]Wall7", so all placements of one component share a category.
                        PropertyDescriptor pDescr = new InstanceParameterPropertyDescriptor(placement.Instance, parameter,
                            new Attribute[]
                            {
                                new CategoryAttribute("[Component]" + placement.Instance.Component.Name + placement.Instance.Component.Id.LocalId.ToString()),
                                new IsExpandedAttribute(false, true)
                            });
                        descr.Add(pDescr);
                    }
                }

                this.parameterPropertyCollection = new PropertyDescriptorCollection(descr.ToArray());
            }


            return this.parameterPropertyCollection;
        }

        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property, including the component parameters, reports the view model as its
            // owner.
            return propertyVM;
        }

        public void Dispose()
        {
            // The view model is disposed first, then the cached descriptors, and the handlers are
            // removed last.
            if (this.propertyVM is IDisposable d) d.Dispose();
            this.DisposeParameterProperties();
            this.DetachComponentEvents();
        }

        private void DisposeParameterProperties()
        {
            if (this.parameterPropertyCollection != null)
            {
                foreach (var obj in this.parameterPropertyCollection)
                {
                    if (obj is IDisposable d)
                    {
                        d.Dispose();
                    }
                }
                this.parameterPropertyCollection = null;
            }
        }

        private void DetachComponentEvents()
        {
            if (this.attachedComponents != null)
            {
                foreach (var component in this.attachedComponents)
                {
                    component.Parameters.CollectionChanged -= this.Parameters_CollectionChanged;
                }
                this.attachedComponents = null;
            }
        }

        /// <summary>
        /// The handler ignores which component changed and how. It drops the cache but leaves the
        /// subscriptions in place, and GetProperties replaces them during the rebuild.
        /// </summary>
        private void Parameters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.DisposeParameterProperties();

            this.propertyEditorVM.Items.ForEach(x => x.ForceUpdate());
        }
    }
}
