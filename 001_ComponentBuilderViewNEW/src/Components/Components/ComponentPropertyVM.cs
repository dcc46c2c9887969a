using ComponentBuilder.ViewNEW.Components.Mappings;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Taxonomy;
using SIMULTAN.Data.Users;
using SIMULTAN.UI;
using SIMULTAN.UI.Controls.Behaviours;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ComponentBuilder.ViewNEW.Components.Components
{
    /// <summary>
    /// Property view model of a <see cref="SimComponent"/> for the property editor
    /// </summary>
    public class ComponentPropertyVM : ViewModelBase, IComponentAccessProvider
    {
        /// <summary>
        /// Maps component property names to the properties of this view model that change with them
        /// </summary>
        private static readonly Dictionary<string, string> propertyTranslation = new Dictionary<string, string>()
        {
            { nameof(SimComponent.Name), nameof(Name) },
            { nameof(SimComponent.Description), nameof(Description) },
        };

        private SimComponent component;
        private SimUsersManager usersManager;

        /// <summary>
        /// Creates a new <see cref="ComponentPropertyVM"/>
        /// </summary>
        /// <param name="component">The component</param>
        /// <param name="isReadOnly">True when the component list is read-only</param>
        /// <param name="componentList">The component list showing the component</param>
        /// <param name="usersManager">The users manager</param>
        public ComponentPropertyVM(SimComponent component, bool isReadOnly, ComponentListVM componentList, SimUsersManager usersManager)
        {
            if (component == null)
                throw new ArgumentNullException(nameof(component));

            this.component = component;
            this.usersManager = usersManager;
            this.IsReadOnly = isReadOnly;

            this.ReferencedBy = new ReferencedByCollection();
            foreach (var reference in component.ReferencedBy.Where(x => x.Owner != null))
                this.ReferencedBy.Add(new ReferencedByComponentVM(reference.Owner, componentList));

            this.AccessProfile = new AccessProfileWidgetVM(component.AccessLocal, usersManager.CurrentUser.Role, componentList.ServiceProvider);
            // Mappings are only added and edited when this is the one selected component
            this.CalculatorMappings = new CalculatorMappingListVM(component, componentList.SelectedComponents.Count == 1,
                component.CalculatorMappings.Count == 0, componentList, componentList.Project, componentList.ServiceProvider);

            this.component.PropertyChanged += this.Component_PropertyChanged;
            this.component.Slots.CollectionChanged += this.Slots_CollectionChanged;
        }

        #region Properties

        /// <summary>
        /// The name of the component
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_NAME")]
        [LogicalSortKey("A", "A")]
        public string Name
        {
            get { return this.component.Name; }
            set { this.component.Name = value; }
        }

        /// <summary>
        /// The description of the component
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_PROP_COMPONENT_DESCRIPTION")]
        [LogicalSortKey("A", "B")]
        [EditorTemplate("EditorTemplate_String_Multiline")]
        public string Description
        {
            get { return this.component.Description; }
            set { this.component.Description = value; }
        }

        /// <summary>
        /// The slots of the component in their order; setting replaces all slots
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_GENERAL")]
        [DisplayName("CM_SIMCOMPONENTS_SLOTS_PROPERTY_SLOTS")]
        [LogicalSortKey("A", "C")]
        [EditorTemplate("OrderedMultiTaxonomyEntry_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public OrderedMultiTaxonomyEntrySelectionVM Slots
        {
            get
            {
                return new OrderedMultiTaxonomyEntrySelectionVM(this.component.Slots.Select(x => new OrderedTaxonomyEntryListEntryVM(x.Target, this.component)).ToList(),
                    this.component);
            }
            set
            {
                this.component.Slots.Clear();
                this.component.Slots.AddRange(value.Select(x => new SimTaxonomyEntryReference(x.Entry)));
            }
        }

        /// <summary>
        /// The components that reference this component
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_REFERENCE")]
        [DisplayName("CM_PROP_COMPONENT_REFERENCED_BY")]
        [LogicalSortKey("B", "A")]
        [IgnorePermission(SimComponentAccessPrivilege.Read | SimComponentAccessPrivilege.Write)]
        [ReadOnly(true)]
        [EditorTemplate("ReferencedBy_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public ReferencedByCollection ReferencedBy { get; }

        /// <summary>
        /// The local id of the component
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_ID")]
        [DebugInfo]
        [LogicalSortKey("A", "Z")]
        [IsExpanded(false, true)]
        public int Id => (int)this.component.Id.LocalId;

        /// <summary>
        /// The access profile of the component: the access of each user role, edited in place
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_ACCESS")]
        [DisplayName("CM_PROP_COMPONENT_ACCESSPROFILE")]
        [Writeable(true)]
        [EditorTemplate("AccessProfile_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public AccessProfileWidgetVM AccessProfile { get; }

        /// <summary>
        /// The last write access to the component and the role that made it
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_ACCESS")]
        [DisplayName("CM_PROP_LASTWRITEACCESS")]
        [EditorTemplate("LastAccess_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public LastAccessVM LastWriteAccess => LastAccess(x => x.LastAccessWrite);

        /// <summary>
        /// The last supervize access to the component and the role that made it
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_ACCESS")]
        [DisplayName("CM_PROP_LASTSUPERVISEACCESS")]
        [EditorTemplate("LastAccess_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public LastAccessVM LastSupervizeAccess => LastAccess(x => x.LastAccessSupervize);

        /// <summary>
        /// The last release access to the component and the role that made it
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_ACCESS")]
        [DisplayName("CM_PROP_LASTRELEASEACCESS")]
        [EditorTemplate("LastAccess_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public LastAccessVM LastReleaseAccess => LastAccess(x => x.LastAccessRelease);

        /// <summary>
        /// The calculator mappings of the component
        /// </summary>
        [Category("CM_PROP_COMPONENT_CATEGORY_MAPPINGS")]
        [DisplayName("CM_PROP_COMPONENT_CALCULATOR_MAPPINGS")]
        [EditorTemplate("CalculatorMappings_Editor", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public CalculatorMappingListVM CalculatorMappings { get; }

        #endregion

        /// <summary>
        /// The latest of the given access dates over all roles of the access profile
        /// </summary>
        private LastAccessVM LastAccess(Func<SimAccessProfileEntry, DateTime> date)
        {
            var entry = this.component.AccessLocal.OrderByDescending(date).First();
            return new LastAccessVM(entry.Role, date(entry));
        }

        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyTranslation.TryGetValue(e.PropertyName, out var translated))
                NotifyPropertyChanged(translated);
        }

        private void Slots_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(Slots));
        }

        #region IComponentAccessProvider

        /// <inheritdoc />
        [Browsable(false)]
        public bool IsAutoGenerated => this.component.IsAutomaticallyGenerated;

        /// <inheritdoc />
        [Browsable(false)]
        public bool IsReadOnly { get; }

        /// <inheritdoc />
        public SimAccessProfileEntry GetComponentTracker(SimUser user)
        {
            return this.component.AccessLocal[user.Role];
        }

        /// <inheritdoc />
        public SimAccessProfileEntry GetParentComponentTracker(SimUser user)
        {
            return this.component.Parent?.AccessLocal[user.Role];
        }

        /// <inheritdoc />
        [Browsable(false)]
        public SimComponent Component => this.component;

        /// <inheritdoc />
        [Browsable(false)]
        public SimComponent ParentComponent => this.component.Parent;

        #endregion

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                this.component.PropertyChanged -= this.Component_PropertyChanged;
                this.component.Slots.CollectionChanged -= this.Slots_CollectionChanged;
                this.CalculatorMappings.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
