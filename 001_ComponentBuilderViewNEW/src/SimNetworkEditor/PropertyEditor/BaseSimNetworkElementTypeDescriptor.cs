using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.PropertyEditor.InstanceParameters;
using SIMULTAN.UI.Controls.SimNetworkEditorControls;
using System;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    /// <summary>
    /// Custom local <see cref="ICustomTypeDescriptor"/> to serve an abstract NetworkObject and expand that for all contained
    /// Properties
    /// </summary>
    /// <typeparam name="T"><see cref="BaseSimNetworkElementPropertyVM"/></typeparam>
    public class BaseSimNetworkElementTypeDescriptor<T> : ICustomTypeDescriptor where T : BaseSimNetworkElementPropertyVM
    {
        /// <summary>
        /// Backing viewmodel instance
        /// </summary>
        private T VM;
        /// <summary>
        /// When null, no instance parameters are added to the properties.
        /// </summary>
        private object componentInstance;
        private MainWindowContent.MainWindowVM mainWindow;
        private SimNetworkEditorWidgetVM editor;

        /// <summary>
        /// Factory method which wraps the additional properties of the viewmodel
        /// </summary>
        private Func<PropertyDescriptor, object, PropertyDescriptor> DescriptorFactory;

        /// <summary>
        /// Constructor for <see cref="BaseSimNetworkElementTypeDescriptor{T}"/>
        /// </summary>
        /// <param name="vm">Backing viewmodel instance</param>
        /// <param name="factory">Factory method</param>
        public BaseSimNetworkElementTypeDescriptor(T vm, Func<PropertyDescriptor, object, PropertyDescriptor> factory, object componentInstance, MainWindowContent.MainWindowVM mainWindow, SimNetworkEditorWidgetVM editor)
        {
            this.DescriptorFactory = factory;
            this.VM = vm;
            this.componentInstance = componentInstance;
            this.mainWindow = mainWindow;
            this.editor = editor;
        }

        #region ICustomTypeDescriptor

        /// <summary>
        /// Gets all properties associated with this viewmodel
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            // Only properties of this type already on the descriptor are kept; the view model's
            // own properties are added after them.
            PropertyDescriptorCollection props = new PropertyDescriptorCollection(TypeDescriptor.GetProperties(this, true).OfType<BaseSimNetworkElementPropertyDescriptor>().ToArray());

            //Get additional Properties from VM
            foreach (var prop in VM.GetAdditionalProperties())
            {
                // The second argument is the view model, which the editor's factory ignores.
                props.Add(DescriptorFactory(prop, VM));
            }
            if (componentInstance != null)
            {
                // Instance parameters are rebuilt on every call, so the list reflects the current
                // component state.
                var instanceParameterItemTypeDescriptor = new InstanceParameterItemTypeDescriptor(null, 0);
                var instanceparameter = new InstanceParameterStructureVM(componentInstance, VM.SimNetworkElement, mainWindow, editor);
                // A structure without children adds no parameter properties.
                if (instanceparameter.Children != null)
                {
                    var propDescriptors = instanceParameterItemTypeDescriptor.GetPropertiesRecursively((InstanceParameterItemVM)instanceparameter);
                    for (int i = 0; i < propDescriptors.Count; i++)
                    {
                        props.Add(propDescriptors[i]);
                    }
                }
            }

            return props;
        }

        public AttributeCollection GetAttributes()
        {
            return new AttributeCollection();
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// This overload is never used
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return TypeDescriptor.GetProperties(this, attributes, true);
        }

        /// <summary>
        /// This overload is never used
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Returns null because the wrapped descriptors read and write through their own
            // controllers, not through an owner.
            return null;
        }

        #endregion
    }
}
