using System;
using System.ComponentModel;
using System.Linq;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace ComponentBuilder.ViewNEW.InstanceViewer
{
    /// <summary>
    /// Component descriptor for instances
    /// </summary>
    public class ComponentInstanceTypeDescriptor : CustomTypeDescriptor, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The component is kept so that Dispose unsubscribes from the same Parameters collection
        /// it subscribed to.
        /// </summary>
        SimComponent instanceComponent;

        object propertyVM;
        /// <summary>
        /// Cache for GetProperties. Null means the cache is rebuilt on the next call.
        /// </summary>
        PropertyDescriptorCollection parameterPropertyCollection;

        string groupName;

        /// <summary>
        /// Gets the instance
        /// </summary>
        public SimComponentInstance Instance { get; }

        /// <summary>
        /// Gets if this instance is persistent
        /// </summary>
        bool IsPersistent { get; }

        private InstanceViewerWidgetVM instanceViewerVM;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the property changed event
        /// </summary>
        /// <param name="propertyName">The name of the changed property</param>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="instance">The instance to display</param>
        /// <param name="groupName">The name of the property group that the instance parameters are displayed in</param>
        /// <param name="propertyVM">Additional properties that are displayed</param>
        /// <param name="isPersistent">True if this instance contains the persistent parameters, false for the temporary ones</param>
        /// <param name="instanceViewerVM">The instance viewer view model</param>
        public ComponentInstanceTypeDescriptor(SIMULTAN.Data.Components.SimComponentInstance instance, string groupName, object propertyVM, 
            bool isPersistent, InstanceViewerWidgetVM instanceViewerVM)
        {
            this.groupName = groupName;
            this.propertyVM = propertyVM;

            this.Instance = instance;
            this.IsPersistent = isPersistent;
            this.instanceViewerVM = instanceViewerVM;

            this.instanceComponent = this.Instance.Component;

            // Adding or removing parameters invalidates the cache. Instance property changes are
            // forwarded under the same name.
            instanceComponent.Parameters.CollectionChanged += Parameters_CollectionChanged;
            instance.PropertyChanged += Instance_PropertyChanged;
        }

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.NotifyPropertyChanged(e.PropertyName);
        }

        private void Parameters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.InvalidateParameterProperties();
            // After the cache is dropped, every property group is forced to update so that added
            // or removed parameters appear.
            this.instanceViewerVM.PropertyGroups.ForEach(x => x.ForceUpdate());
        }

        /// <inheritdoc />
        public override PropertyDescriptorCollection GetProperties()
        {
            // Built lazily, then reused until InvalidateParameterProperties clears it.
            if (parameterPropertyCollection == null)
            {
                //Get normal properties
                PropertyDescriptorCollection normalProps = TypeDescriptor.GetProperties(propertyVM);

                List<PropertyDescriptor> allProps = new List<PropertyDescriptor>();

                // The flag chooses between the persistent and the temporary value dictionary, with
                // one descriptor per key. Instance parameters come before the properties of
                // propertyVM.
                if (IsPersistent)
                    allProps.AddRange(Instance.InstanceParameterValuesPersistent.Select(x => new InstanceParameterPropertyDescriptor(groupName, Instance, x.Key)).ToList());
                else
                    allProps.AddRange(Instance.InstanceParameterValuesTemporary.Select(x => new InstanceParameterPropertyDescriptor(groupName, Instance, x.Key)).ToList());
                foreach (PropertyDescriptor prop in normalProps) allProps.Add(prop);

                parameterPropertyCollection = new PropertyDescriptorCollection(allProps.ToArray());
            }
            return parameterPropertyCollection;
        }

        /// <inheritdoc />
        public override object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Instance parameter descriptors are evaluated against this object. All other
            // descriptors are evaluated against propertyVM, which they were read from.
            if (pd is InstanceParameterPropertyDescriptor)
                return this;
            else
                return propertyVM;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Instance.PropertyChanged -= Instance_PropertyChanged;
            instanceComponent.Parameters.CollectionChanged -= Parameters_CollectionChanged;

            // This descriptor owns propertyVM and disposes it when propertyVM is disposable.
            if (propertyVM is IDisposable) ((IDisposable)propertyVM).Dispose();

            // Also disposes the cached descriptors and drops the cache.
            InvalidateParameterProperties();
        }

        /// <summary>
        /// Invalidates the parameter properties (used to refresh them when the instance changed)
        /// </summary>
        public void InvalidateParameterProperties()
        {
            if (parameterPropertyCollection != null)
            {
                // Descriptors that implement IDisposable are disposed before the cache is dropped.
                foreach (var item in parameterPropertyCollection)
                {
                    if (item is IDisposable)
                        ((IDisposable)item).Dispose();
                }
                parameterPropertyCollection = null;
            }
        }
    }
}
