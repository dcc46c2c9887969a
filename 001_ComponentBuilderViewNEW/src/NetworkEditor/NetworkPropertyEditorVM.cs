using ComponentBuilder.ViewNEW.Components.InstanceViewer;
using ComponentBuilder.ViewNEW.NetworkEditor.Childs;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.FlowNetworks;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.Windows;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ComponentBuilder.ViewNEW.NetworkEditor
{
    [ContextRibbonGroup(false)]
    public class NetworkPropertyEditorVM : ViewModelBase
    {
        /// <summary>
        /// Never null after construction because the constructor rejects null. HasContent and Name
        /// read it without further checks.
        /// </summary>
        private SimFlowNetworkElement networkElement;

        public IServicesProvider ServiceProvider { get; }

        public IReadOnlyCollection<PropertyItemsGroup> PersistentParameters { get; set; }

        public IReadOnlyCollection<PropertyItemsGroup> Parameters { get; set; }

        private IReadOnlyCollection<PropertyItemsGroup> activeItems;

        public IReadOnlyCollection<PropertyItemsGroup> ActiveItems
        {
            get => activeItems;
            private set
            {
                activeItems = value;
                NotifyPropertyChanged(nameof(ActiveItems));
            }
        }

        private bool persistentIsChecked = false;
        public bool PersistentIsChecked
        {
            get => persistentIsChecked;
            set
            {
                persistentIsChecked = value;
                NotifyPropertyChanged(nameof(PersistentIsChecked));
            }
        }
        private bool transientIsChecked = false;
        public bool TransientIsChecked
        {
            get => transientIsChecked;
            set
            {
                transientIsChecked = value;
                NotifyPropertyChanged(nameof(TransientIsChecked));
            }
        }

        public string Title { get; set; }

        /// <summary>
        /// This is not stored per dialog. It reads and writes the application-wide setting, so a
        /// change here affects every editor that uses that setting.
        /// </summary>
        public PropertyEditorSortMode SortMode { get => Settings.AppSettings.Instance.PropertySortMode; set => Settings.AppSettings.Instance.PropertySortMode = value; }

        public string ContentId { get; private set; }

        public bool HasContent => networkElement.Content != null;

        public string Name
        {
            get => networkElement.Name; set
            {
                networkElement.Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        public bool ShowProperties { get; set; } = true;

        /// <summary>
        /// Throws ArgumentNullException for a null element. serviceProvider is stored as given,
        /// without a check.
        /// </summary>
        public NetworkPropertyEditorVM(SimFlowNetworkElement networkElement, IServicesProvider serviceProvider)
        {
            if (networkElement == null)
                throw new ArgumentNullException(nameof(networkElement));
            this.networkElement = networkElement;
            Title = SIMULTAN.Lang.CM_TITLE_PROPERTYEDITOR;
            ServiceProvider = serviceProvider;
            // Without Content there is no component instance to describe. Both collections become
            // empty lists rather than null, so bindings and the dialog's reference checks still
            // work.
            if (networkElement.Content != null)
            {
                // Each collection is built once here. The dialog compares ActiveItems by
                // reference, so it must always point at one of these two instances.
                this.PersistentParameters = new List<PropertyItemsGroup>(this.InstancesToPropertyEditor(networkElement.Content.Component, networkElement.Content));
                this.Parameters = new List<PropertyItemsGroup>(this.InstancesToPropertyEditorPersistent(networkElement.Content.Component, networkElement.Content));
            }
            else
            {
                this.PersistentParameters = new List<PropertyItemsGroup>();
                this.Parameters = new List<PropertyItemsGroup>();
            }

            // Start state: the PersistentParameters view is shown and checked, and
            // TransientIsChecked stays false.
            PersistentIsChecked = true;
            ActiveItems = PersistentParameters;
        }

        /// <summary>
        /// The argument is not checked. The dialog's comparisons only work if callers pass
        /// PersistentParameters or Parameters.
        /// </summary>
        public void ChangeActiveItems(IReadOnlyCollection<PropertyItemsGroup> items)
        {
            ActiveItems = items;
        }

        /// <summary>
        /// Always yields exactly one group, wrapping one descriptor built with persistent: true.
        /// </summary>
        private IEnumerable<PropertyItemsGroup> InstancesToPropertyEditorPersistent(SimComponent comp, SimComponentInstance geomRel)
        {
            var pig = new PropertyItemsGroup("", "persistent", PropertyVMFromGeometryInstancePersistentParams(comp, geomRel));
            yield return pig;
        }

        private IEnumerable<PropertyItemsGroup> InstancesToPropertyEditor(SimComponent comp, SimComponentInstance geomRel)
        {
            var pig = new PropertyItemsGroup("", "transient", PropertyVMFromGeometryInstanceNonPersistentParams(comp, geomRel));
            yield return pig;
        }

        /// <summary>
        /// The returned list always holds a single ComponentInstanceTypeDescriptor for the given
        /// instance.
        /// </summary>
        private List<object> PropertyVMFromGeometryInstancePersistentParams(SimComponent component, SimComponentInstance geomRelation)
        {
            var ret = new List<object>();


            var instanceVM = new InstancePropertyVM(geomRelation);
            var instanceProp = new ComponentInstanceTypeDescriptor(component, geomRelation, instanceVM, persistent: true);
            ret.Add(instanceProp);

            return ret;
        }

        private List<object> PropertyVMFromGeometryInstanceNonPersistentParams(SimComponent component, SimComponentInstance geomRelation)
        {
            var ret = new List<object>();


            var instanceVM = new InstancePropertyVM(geomRelation);
            var instanceProp = new ComponentInstanceTypeDescriptor(component, geomRelation, instanceVM, persistent: false);
            ret.Add(instanceProp);

            return ret;
        }
    }
}
