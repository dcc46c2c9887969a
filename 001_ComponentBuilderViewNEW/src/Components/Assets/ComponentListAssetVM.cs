using ComponentBuilder.ViewNEW.Components.Components;
using ComponentBuilder.ViewNEW.Components.DeleteDialog;
using SIMULTAN.Data.Assets;
using SIMULTAN.Data.Components;
using SIMULTAN.Data.Users;
using SIMULTAN.Utils;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ComponentBuilder.ViewNEW.Components.Assets
{
    /// <summary>
    /// Entry of the component list for an <see cref="Asset"/> (a resource) referenced by a component
    /// </summary>
    public class ComponentListAssetVM : BaseComponentListVM
    {
        /// <summary>
        /// All existing asset entries by their resource, so that changes of a resource reach every entry showing it
        /// </summary>
        private static Dictionary<ResourceEntry, List<ComponentListAssetVM>> resourceLookup = new Dictionary<ResourceEntry, List<ComponentListAssetVM>>();

        private ComponentListComponentVM parentComponentVM;
        private AssetManager assetManager;

        /// <summary>
        /// The asset
        /// </summary>
        public Asset Asset { get; }

        /// <summary>
        /// The name of the resource of the asset
        /// </summary>
        public string Name => Asset.Resource?.Name;

        /// <summary>
        /// The path of the resource, relative to the project
        /// </summary>
        public string Path => Asset.Resource?.CurrentRelativePath;

        /// <summary>
        /// The id of the object inside the resource the asset points to
        /// </summary>
        public string ContainedObjectId => Asset.ContainedObjectId;

        /// <inheritdoc />
        public override object Data => Asset;

        /// <inheritdoc />
        public override BaseComponentListVM Parent => parentComponentVM;

        /// <inheritdoc />
        public override string SortKey => Name;

        /// <summary>
        /// True when the user may not change the component that references the asset
        /// </summary>
        public bool IsReadOnly => UsersManager != null && !parentComponentVM.Component.HasAccess(UsersManager.CurrentUser, SimComponentAccessPrivilege.Write);

        /// <summary>
        /// Removes the selected entries
        /// </summary>
        public ICommand DeleteCommand => ComponentListVM.DeleteCommand;

        private SimUsersManager UsersManager => parentComponentVM.Component.Factory?.ProjectData.UsersManager;

        /// <summary>
        /// Creates a new <see cref="ComponentListAssetVM"/>
        /// </summary>
        /// <param name="asset">The asset</param>
        /// <param name="parentComponentVM">The entry of the component that references the asset</param>
        /// <param name="componentListVM">The component list</param>
        /// <param name="assetManager">The resources of the project</param>
        /// <param name="serviceProvider">The service provider</param>
        public ComponentListAssetVM(Asset asset, ComponentListComponentVM parentComponentVM, ComponentListVM componentListVM,
            AssetManager assetManager, IServicesProvider serviceProvider)
            : base(componentListVM, serviceProvider)
        {
            this.Asset = asset;
            this.parentComponentVM = parentComponentVM;
            this.assetManager = assetManager;

            if (asset.Resource != null)
            {
                if (!resourceLookup.TryGetValue(asset.Resource, out var entries))
                {
                    entries = new List<ComponentListAssetVM>();
                    resourceLookup.Add(asset.Resource, entries);
                }
                entries.Add(this);
            }
        }

        /// <summary>
        /// Tells the entries of a resource that a property of the resource has changed
        /// </summary>
        /// <param name="sender">The resource</param>
        /// <param name="e">The event arguments</param>
        public static void OnResourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is ResourceEntry resource && resourceLookup.TryGetValue(resource, out var entries))
            {
                foreach (var entry in entries.ToList())
                {
                    entry.NotifyPropertyChanged(nameof(Name));
                    entry.NotifyPropertyChanged(nameof(Path));
                    entry.NotifyPropertyChanged(nameof(SortKey));
                    entry.Parent?.OnChildSortKeyChanged();
                }
            }
        }

        #region Selection

        /// <inheritdoc />
        public override void GetSelectedChildren(IList<BaseComponentListVM> resultList)
        {
            if (IsSelected)
                resultList.Add(this);
        }

        #endregion

        #region Drag Drop

        /// <inheritdoc />
        public override (object vm, DragDropEffects validModes, string location) AcceptsDrop(IDataObject data)
        {
            return parentComponentVM.AcceptsDrop(data);
        }

        /// <inheritdoc />
        public override void Drop(IDataObject data, DragDropEffects effect)
        {
        }

        #endregion

        #region Delete

        /// <inheritdoc />
        public override bool CanDelete(SimUser user)
            => parentComponentVM.Component.HasAccess(user, SimComponentAccessPrivilege.Write);

        /// <inheritdoc />
        public override void Delete(SimUser user)
        {
            if (CanDelete(user))
                parentComponentVM.Component.ReferencedAssets.Remove(Asset);
        }

        /// <inheritdoc />
        public override IEnumerable<BaseProblemVM> GetDeleteProblems(IEnumerable<BaseComponentListVM> allDeletingVMs, HashSet<object> allDeletingData)
        {
            return Enumerable.Empty<BaseProblemVM>();
        }

        #endregion

        #region Errors

        /// <inheritdoc />
        protected override void OnErrorsChanged(bool notifyParent)
        {
        }

        #endregion

        /// <inheritdoc />
        public override void OnParentAccessChanged()
        {
            base.OnParentAccessChanged();
            NotifyPropertyChanged(nameof(IsReadOnly));
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed && Asset.Resource != null && resourceLookup.TryGetValue(Asset.Resource, out var entries))
            {
                entries.Remove(this);
                if (entries.Count == 0)
                    resourceLookup.Remove(Asset.Resource);
            }
            base.Dispose(disposing);
        }
    }
}
