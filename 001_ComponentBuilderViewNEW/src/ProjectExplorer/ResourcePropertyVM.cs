/*
 * Presents one resource entry in a property grid, with its name, path, tags, owner, visibility and
 * some debug values as properties that read from or write to the entry. Most setters change the
 * entry directly, but renaming goes through the project and may first ask the user to confirm.
 * Changes flow back through two subscriptions made in the constructor: entry property changes are
 * translated via a lookup table, and tag collection changes raise a Tags notification. Dispose
 * removes both handlers.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using SIMULTAN.Projects;
using SIMULTAN.UI;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Controls.PropertyEditor;
using SIMULTAN.UI.Controls.TypeEditors;
using SIMULTAN.Utils;

namespace ComponentBuilder.ViewNEW.ProjectExplorer
{
    /// <summary>
    /// Shows Information about a resource entry in the project explorer
    /// </summary>
    public class ResourcePropertyVM : ServiceProviderVM
    {     
        /// <summary>
        /// The wrapped entry, which every property reads or writes; the constructor subscribes to
        /// its events at once, so it must not be null.
        /// </summary>
        private SIMULTAN.Data.Assets.ResourceEntry resource;
        /// <summary>
        /// Used only by the Name setter, to check whether a rename is allowed and then to carry it
        /// out.
        /// </summary>
        private HierarchicalProject project;

        /// <summary>
        /// A command that removes all tags from the associated resource
        /// </summary>
        [Browsable(false)]
        public LCommand ClearTagsCommand { get; }

        /// <summary>
        /// The name of the resource
        /// </summary>
        [Category("CM_PROP_RESOURCE_CATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_NAME")]
        [LogicalSortKey(Categorie: "A", Key: "A")]
        [OwnerOnly]
        public string Name
        {
            get { return resource.Name; }
            set
            {
                //If the extension has been changed, check if the user want's to change it.
                string extA = System.IO.Path.GetExtension(resource.Name);
                // The extensions are compared without regard to case, so "plan.PDF" to "plan.pdf"
                // does not prompt, while "plan.pdf" to "plan.txt" does.
                string extB = System.IO.Path.GetExtension(value);
                bool change = true;
                if (!string.Equals(extA, extB, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBoxResult? result = this.ServiceProvider.GetService<IMessageService>()?.ShowMessage(SIMULTAN.Lang.CM_PROJECTEXPLORER_EXTENSION_CHANGE_CONFIRM,
                        MessageBoxButton.YesNo, MessageBoxResult.Yes,
                        SIMULTAN.Lang.CM_WARNING, MessageType.Question);
                    // When no message service is registered, result is null and change becomes
                    // false, so a rename that changes the extension is refused, just as if the
                    // user had answered No.
                    change = result.HasValue && result.Value == MessageBoxResult.Yes;
                }

                // When the project reports that the rename is not allowed, the setter does nothing
                // and shows no message; the grid keeps showing the old name.
                if (change
                    && project.CanRenameResourceEntry(resource, value, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT).Item1)
                {
                    project.RenameResourceEntry(resource, value, SIMULTAN.Lang.UTIL_GENERAL_COLLISION_FORMAT);
                }
            }
        }

        /// <summary>
        /// The path of the resource
        /// </summary>
        [Category("CM_PROP_RESOURCE_CATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_PATH")]
        [LogicalSortKey(Categorie: "B", Key: "A")]
        [EditorTemplate("EditorTemplate_String_Wrapping")]
        public string Path
        {
            get
            {
                // An entry that exists on disk shows its full path; otherwise only its relative
                // path is shown.
                if (resource.Exists)
                    return resource.CurrentFullPath;
                else
                    return resource.CurrentRelativePath;
            }
        }

        /// <summary>
        /// The list of tags associated with this resource
        /// </summary>
        [Category("CM_PROP_RESOURCE_CATEGORY")]
        [LogicalSortKey(Categorie: "C", Key: "A")]
        [EditorTemplate("MultiTaxonomyEntry_SelectionControl", ResourcePath = "pack://application:,,,/ComponentBuilder;Component/ViewNEW/Components/PropertyEditorTemplates.xaml")]
        public MultiTaxonomyEntrySelectionVM Tags
        {
            // Each read builds a new selection object from the targets of the current tag
            // references.
            get { return new MultiTaxonomyEntrySelectionVM(resource.Tags.Select(x => new TaxonomyEntryListEntryVM(x.Target))); }
            set
            {
                // The setter replaces the whole tag list: it clears first, which raises a Tags
                // notification through Tags_CollectionChanged, and then adds one reference per
                // selected entry.
                resource.Tags.Clear();
                resource.Tags.AddRange(value.Select(x => new SIMULTAN.Data.Taxonomy.SimTaxonomyEntryReference(x.Entry)));
            }
        }

        /// <summary>
        /// Owner of the resource
        /// </summary>
        [Category("CM_PROP_RESOURCE_CATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_OWNER")]
        [LogicalSortKey(Categorie: "D", Key: "A")]
        [OwnerOnly]
        public SIMULTAN.Data.Users.SimUserRole Owner
        {
            get { return resource.UserWithWritingAccess; }
            // Changing the owner raises UserWithWritingAccess on the entry, which the lookup table
            // turns into an Owner notification.
            set { resource.UserWithWritingAccess = value; }
        }

        /// <summary>
        /// Visibility of the resource
        /// </summary>
        [Category("CM_PROP_RESOURCE_CATEGORY")]
        [DisplayName("CM_PROP_ISPUBLIC")]
        [LogicalSortKey(Categorie: "E", Key: "A")]
        [OwnerOnly]
        public bool IsPublic
        {
            get { return resource.Visibility == SIMULTAN.Data.Components.SimComponentVisibility.Public; }
            set
            {
                // True maps to Public and false to Owner; the getter treats any value other than
                // Public as false.
                if (value)
                    resource.Visibility = SIMULTAN.Data.Components.SimComponentVisibility.Public;
                else
                    resource.Visibility = SIMULTAN.Data.Components.SimComponentVisibility.Owner;
            }
        }

        /// <summary>
        /// ID of the resource
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_ID")]
        [LogicalSortKey(Categorie: "A", Key: "Z")]
        [DebugInfo()]
        public int Id
        {
            get { return resource.Key; }
        }

        /// <summary>
        /// Relative path of the resource
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_RELPATH")]
        [LogicalSortKey(Categorie: "B", Key: "Z")]
        [EditorTemplate("EditorTemplate_String_Wrapping")]
        [DebugInfo()]
        public string RelPath
        {
            get { return resource.CurrentRelativePath; }
        }

        /// <summary>
        /// Whether the resource exists on the harddisk or not
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_EXISTS")]
        [LogicalSortKey(Categorie: "C", Key: "Z")]
        [DebugInfo()]
        public bool Exists
        {
            get { return resource.Exists; }
        }

        /// <summary>
        /// The type of the resource, i.e. containe, linked, folder
        /// </summary>
        [Category("CM_PROP_DEBUGCATEGORY")]
        [DisplayName("CM_PROP_RESOURCE_TYPE")]
        [LogicalSortKey(Categorie: "D", Key: "Z")]
        [DebugInfo()]
        public string Type
        {
            get
            {
                // The three checks run in order, and an entry of none of these types gets an empty
                // string.
                if (resource is SIMULTAN.Data.Assets.LinkedResourceFileEntry) return SIMULTAN.Lang.CM_RESOURCE_LINKED;
                else if (resource is SIMULTAN.Data.Assets.ResourceDirectoryEntry) return SIMULTAN.Lang.CM_RESOURCE_FOLDER;
                else if (resource is SIMULTAN.Data.Assets.ContainedResourceFileEntry) return SIMULTAN.Lang.CM_RESOURCE_CONTAINED;
                return "";
            }
        }

        /// <summary>
        /// Creates a new instance of <see cref="ResourcePropertyVM"/>
        /// </summary>
        /// <param name="resource">The underlying <see cref="SIMULTAN.Data.Assets.ResourceEntry"/></param>
        /// <param name="project">The <see cref="HierarchicalProject"/> the resource belongs to</param>
        /// <param name="serviceProider">The service prover</param>
        public ResourcePropertyVM(SIMULTAN.Data.Assets.ResourceEntry resource, HierarchicalProject project, IServicesProvider serviceProider) : base(serviceProider)
        {
            this.resource = resource;
            this.project = project;

            // These subscriptions keep the grid in sync when the entry or its tags change
            // elsewhere; Dispose removes them again.
            this.resource.PropertyChanged += Resource_PropertyChanged;
            this.resource.Tags.CollectionChanged += Tags_CollectionChanged;
            // The clear command is enabled only while the entry has at least one tag.
            this.ClearTagsCommand = new LCommand(x => this.ClearTags(), x => this.ClearTags_CanExecute());
        }

        private void Tags_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // We need to update the underlying property separately since changes in a collection aren't reported with property change events.
            NotifyPropertyChanged("Tags");
        }

        private void ClearTags()
        {
            // Clearing raises CollectionChanged, so the Tags property is refreshed and the
            // command's enabled state can change.
            this.resource.Tags.Clear();
        }

        private bool ClearTags_CanExecute()
        {
            return this.resource.Tags.Any();
        }

        protected override void Dispose(bool disposing)
        {
            // The guard makes sure the handlers are removed only once, even if Dispose runs
            // several times; the base call happens in every case.
            if (!this.IsDisposed)
            {
                // Unregister from events
                this.resource.PropertyChanged -= Resource_PropertyChanged;
                this.resource.Tags.CollectionChanged -= Tags_CollectionChanged;
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Maps the names of the entry's own properties to the grid properties that depend on them.
        /// For example, a change to Name refreshes Name, Path and RelPath, because both paths are
        /// derived from the name. Property names missing from the table are ignored.
        /// </summary>
        static readonly Dictionary<string, List<string>> propertyTranslation = new Dictionary<string, List<string>>()
        {
            { "Name",                   new List<string>() {"Name", "Path", "RelPath" }},
            { "UserWithWritingAccess",  new List<string>() {"Owner" }},
            { "Tags",                   new List<string>() {"Tags" }},
            { "Visibility",             new List<string>() {"IsPublic" }},
        };
        private void Resource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every grid property listed for the changed entry property is notified, in list
            // order.
            if (propertyTranslation.TryGetValue(e.PropertyName, out List<string> properties))
            {
                properties.ForEach(x => this.NotifyPropertyChanged(x));
            }
        }
    }
}
