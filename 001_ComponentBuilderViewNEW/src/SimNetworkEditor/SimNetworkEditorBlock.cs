/*
 * Presents one SimNetworkBlock in the network editor and turns user actions into changes on that
 * block and its component. It exposes values derived from the block, such as name, position,
 * static state and the attached component's name, for binding, and re-announces them whenever the
 * block raises a property change. It also provides commands for assigning or removing a component
 * or instance, converting the block, and deleting it. AttachedInstance keeps event subscriptions
 * on the attached component. These are moved when the block's ComponentInstance changes and
 * cleared in Dispose. Component drops and mouse presses are routed to AddComponentToBlock and to a
 * DragBlockOperation stored on the editor.
 */
using SIMULTAN.Data.SimNetworks;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ComponentBuilder.ViewNEW.SimNetworkEditor.ViewModels;
using SIMULTAN.Data.Components;
using SIMULTAN.UI.Services;
using SIMULTAN.UI.Filters;
using System.Windows.Controls;
using SIMULTAN.Data.Taxonomy;
using System.Windows.Media;
using SIMULTAN.UI.Utils;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor
{
    /// <summary>
    /// Visualized element that displays a <see cref="SimNetworkBlock"/>
    /// </summary>
    public class SimNetworkEditorBlock : BaseNetworkEditorBlockElement
    {
        /// <summary>
        /// Holds the instance whose component events are currently subscribed. It is updated from
        /// Block.ComponentInstance only in the constructor and after a ComponentInstance property
        /// change, so it can briefly lag behind the block.
        /// </summary>
        private SimComponentInstance attachedInstance;

        private SimComponentInstance AttachedInstance
        {
            get => attachedInstance;
            set
            {
                // The old component is unsubscribed before the field is replaced. Without this,
                // handlers on a previously attached component would keep firing into this element
                // and keep it reachable from that component.
                if (attachedInstance != null)
                {
                    attachedInstance.Component.Slots.CollectionChanged -= Slots_CollectionChanged;
                    attachedInstance.Component.PropertyChanged -= Component_PropertyChanged;
                }

                // Assigning null, as Dispose does, only detaches and subscribes to nothing.
                attachedInstance = value;

                if (attachedInstance != null)
                {
                    // Slot changes can alter filter results and name changes alter
                    // ComponentInstanceComponentName, so both events are watched.
                    attachedInstance.Component.Slots.CollectionChanged += Slots_CollectionChanged;
                    attachedInstance.Component.PropertyChanged += Component_PropertyChanged;
                }
            }
        }

        /// <inheritdoc/>
        public override Color Color => Block.Color.ToColor();

        /// <summary>
        /// Gets the visualized <see cref="SimNetworkBlock"/>
        /// </summary>
        public SimNetworkBlock Block
        {
            get
            {
                // The as-cast yields null if BlockElement is not a SimNetworkBlock. The
                // constructor always passes one to the base.
                return BlockElement as SimNetworkBlock;
            }
        }

        /// <summary>
        /// Human-readable string of the <see cref="SimNetworkBlock.Position"/>.
        /// </summary>
        public string PositionString => Block.Position.ToString();



        /// <summary>
        /// Gets/Sets the <see cref="SimComponentInstance"/> associated with this <see cref="SimNetworkBlock"/>
        /// </summary>
        public SimComponentInstance ComponentInstance
        {
            get
            {
                // Reads straight through to the block, so the value is null whenever the block has
                // no instance.
                if (Block.ComponentInstance != null)
                {
                    return Block.ComponentInstance;
                }

                return null;
            }
            private set
            {
                // Writes only when the block already has an instance and the new value differs. A
                // block without an instance is never given one through this setter.
                if (Block.ComponentInstance != null
                    && Block.ComponentInstance != value)
                {
                    {
                        Block.ComponentInstance = value;
                    }
                }
            }
        }

        /// <summary>
        /// Can be used to show certain properties if this instance does not have a <see cref="ComponentInstance"/>
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // True exactly when ComponentInstance is null.
                if (ComponentInstance != null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Is this instance static
        /// </summary>
        public bool IsStatic => this.Block.IsStatic;

        /// <summary>
        /// The <see cref="SimComponentInstance"/> associated with this element. If there is no associated instance, null is returned.
        /// </summary>
        public string ComponentInstanceComponentName
        {
            get
            {
                if (ComponentInstance != null)
                {
                    // Goes through ComponentInstance to its component, so it tracks the
                    // component's current name. Component_PropertyChanged re-announces it on
                    // renames.
                    return ComponentInstance.Component.Name;
                }

                return null;
            }
        }

        /// <summary>
        /// This property ist just for binding to the ComponentInstance property
        /// </summary>
        public LCommand AddComponentCommand { get; }

        /// <summary>
        /// This property is just for biding to the ComponentInstance property
        /// </summary>
        public LCommand RemoveComponentCommand { get; }

        /// <summary>
        /// This command is just for binding to the ComponentInstance property
        /// </summary>
        public LCommand AddComponentInstanceCommand { get; }

        /// <summary>
        /// This command is just for binding to the ComponentInstance property
        /// </summary>
        public LCommand ConvertToStaticCommand { get; }

        /// <summary>
        /// This command is just for binding to the ComponentInstance property
        /// </summary>
        public ICommand ConvertToSubnetworkCommand { get; }

        /// <summary>
        /// This command is for deletion of this instance
        /// </summary>
        public ICommand DeleteSimNetworkBlock { get; }

        /// <inheritdoc/>
        public ICommand CopyCommand => EditorVM.CopyCommand;

        /// <inheritdoc/>
        public ICommand CutCommand => EditorVM.CutCommand;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="editor">Will be passed to the base object</param>
        /// <param name="networkElement">Will be passed as <see cref="Block"/> to the base object</param>
        public SimNetworkEditorBlock(SimNetworkEditorWidgetVM editor, SimNetworkBlock networkElement) :
            base(networkElement, editor)
        {
            this.ZIndex = 100;

            this.HasPosition = true;

            // Each command ignores its parameter and delegates to a private handler and CanExecute
            // predicate in this class.
            this.DeleteSimNetworkBlock = new LCommand(new Action<object>((x) => this.OnDeleteSimNetworkBlock())
                , new Predicate<object>((x) => this.OnDeleteSimNetworkBlock_CanExecute()));
            this.AddComponentCommand = new LCommand(new Action<object>((x) => OnAddComponentCommand())
                , new Predicate<object>((x) => OnAddComponentCommand_CanExecute()));
            this.AddComponentInstanceCommand = new LCommand(new Action<object>((x) => OnAddComponentInstanceCommand())
                , new Predicate<object>((x) => OnAddComponentInstanceCommand_CanExecute()));
            this.ConvertToSubnetworkCommand = new LCommand(new Action<object>((x) => OnConvertToSubnetworkCommand())
                , new Predicate<object>((x) => OnConvertToSubnetworkCommand_CanExecute()));
            this.RemoveComponentCommand = new LCommand(new Action<object>((x) => OnRemoveComponentCommand())
                , new Predicate<object>((x) => OnRemoveComponentCommand_CanExecute()));
            this.ConvertToStaticCommand = new LCommand(new Action<object>((x) => OnConvertToStaticCommand())
                , new Predicate<object>((x) => OnConvertToStaticCommand_CanExecute()));

            //Set a size to the block
            if (Block.Height < 40)
            {
                // Enforces a minimum of 40 in each dimension on the data model itself, not just
                // the view. For example, a 25 by 60 block becomes 40 by 60, while a 50 by 50 block
                // is untouched.
                Block.Height = 40;
            }
            if (Block.Width < 40)
            {
                Block.Width = 40;
            }

            // Subscribes to the instance present at construction. Later swaps arrive through
            // OnNetworkElementPropertyChanged.
            AttachedInstance = Block.ComponentInstance;
        }

        /// <inheritdoc/>      
        protected override void OnPortsCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The ports have changed so we have to check if the ConvertToStaticCommand must be enabled or disabled
            this.ConvertToStaticCommand.RaiseExecuteChanged();

            // The command refresh runs before the base handling of the port change.
            base.OnPortsCollectionChanged(e);
        }

        /// <inheritdoc/>      
        protected override void OnNetworkElementPropertyChanged(PropertyChangedEventArgs e)
        {
            // Every change on the block re-announces all derived properties regardless of which
            // property changed, because they are computed on read.
            NotifyPropertyChanged(nameof(ComponentInstanceComponentName));
            NotifyPropertyChanged(nameof(PositionString));
            NotifyPropertyChanged(nameof(this.IsEmpty));
            NotifyPropertyChanged(nameof(this.IsStatic));
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Color));

            // After the base handling, all four block-dependent commands re-evaluate CanExecute,
            // since any block change may affect them.
            base.OnNetworkElementPropertyChanged(e);

            //The component instance has changed, so refresh branding of the commands
            this.RemoveComponentCommand.RaiseExecuteChanged();
            this.AddComponentCommand.RaiseExecuteChanged();
            this.AddComponentInstanceCommand.RaiseExecuteChanged();
            this.ConvertToStaticCommand.RaiseExecuteChanged();

            // Only a swap of the instance refreshes the editor filters and moves the
            // subscriptions. For example, assigning a new component unsubscribes the old one and
            // subscribes the new one.
            if (e.PropertyName == nameof(SimNetworkBlock.ComponentInstance))
            {
                EditorVM.UpdateFilters();

                AttachedInstance = Block.ComponentInstance;
            }
        }

        private void Slots_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A change in the attached component's slots can change which elements the editor
            // filters match, so the filters are re-run.
            EditorVM.UpdateFilters();
        }

        private void Component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name changes matter here. Other component property changes are ignored.
            if (e.PropertyName == nameof(SimComponent.Name))
            {
                NotifyPropertyChanged(nameof(ComponentInstanceComponentName));
            }
        }

        #region ConvertToStatic

        private void OnConvertToStaticCommand()
        {
            // Reached only when OnConvertToStaticCommand_CanExecute has allowed it, or when the
            // command is invoked directly.
            Block.ConvertToStatic();
        }

        private bool OnConvertToStaticCommand_CanExecute()
        {
            // Requires the block to have an instance and at least one port. At least one port must
            // have a component whose parameters carry all three reserved entries x, y and z, which
            // may sit on different parameters. A port whose component has only x and y does not
            // qualify.
            if (this.Block.Ports.Count > 0 && this.Block.ComponentInstance != null)
            {
                if (this.Block.Ports.Any(p =>
                        p.ComponentInstance != null &&
                        p.ComponentInstance.Component.Parameters.Any(n => n.HasReservedTaxonomyEntry("simnw_postn_x")) &&
                        p.ComponentInstance.Component.Parameters.Any(t => t.HasReservedTaxonomyEntry("simnw_postn_y")) &&
                        p.ComponentInstance.Component.Parameters.Any(k => k.HasReservedTaxonomyEntry("simnw_postn_z"))
                        ))
                    return true;
            }

            return false;
        }

        #endregion

        #region ConvertToSubnetwork

        private void OnConvertToSubnetworkCommand()
        {

            // The default name is used unless the parent already holds more than one SimNetwork.
            // The count is taken before conversion, so the new subnetwork is not included. With
            // two existing subnetworks, the collision format is filled with 2.
            string name = SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME;
            int nameCollisionCount = this.Block.ParentNetwork.ContainedElements.Where(c => c is SimNetwork).Count();

            if (nameCollisionCount > 1)
            {
                name = string.Format(SIMULTAN.Lang.SIMNW_SIMNETWORK_NAME_COLLISION, nameCollisionCount);
            }

            // The conversion itself is done by the editor's network, and the returned subnetwork
            // is renamed afterwards.
            var subnet = this.EditorVM.Network.ConvertBlockToSubnetwork(this.Block);
            subnet.Name = name;
        }

        private bool OnConvertToSubnetworkCommand_CanExecute()
        {
            return true;
        }

        #endregion

        #region AddExistingComponent

        internal void AddComponentToBlock(SimComponent comp)
        {
            // Checks the component against this single block. When a warning is needed, only an OK
            // answer continues. If no message service is registered, the null result is not OK and
            // the assignment is abandoned.
            var handlingResult = ComponentAssignmentUtilities.CompAssignmentErrorMessage(comp, new List<SimNetworkBlock>() { Block });
            // Changing to another component. Ask for show warnings
            if (handlingResult.showWarning)
            {
                var msgBox = EditorVM.ServicesProvider.GetService<IMessageService>()?.ShowMessage(
                    handlingResult.message,
                    System.Windows.MessageBoxButton.OKCancel,
                    MessageBoxResult.OK,
                    SIMULTAN.Lang.CM_WARNING,
                    SIMULTAN.UI.Services.MessageType.Warning
                );

                if (msgBox != MessageBoxResult.OK) return;
            }

            // A component with no instances is assigned with useCopy set to true. A component with
            // one or more instances is assigned with it false.
            bool useCopy = false;
            if (comp.Instances.Count < 1)
                useCopy = true;

            // Snapshots the child components before assignment so the Except below sees only
            // children added by AssignComponent. Only those that have an empty or null name
            // receive a generated port component name.
            var oldChildren = comp.Components.Select(t => t.Component)?.ToList();
            this.Block.AssignComponent(comp, useCopy);

            foreach (var child in comp.Components.Select(t => t.Component).Except(oldChildren))
            {
                if (String.IsNullOrEmpty(child.Name))
                {
                    child.Name = ComponentAssignmentUtilities.FindAvailableNameForPortComponent(child);
                }
            }
        }

        private bool OnAddComponentInstanceCommand_CanExecute()
        {
            // Always enabled. Whether a selection is made is decided inside the handler.
            return true;
        }

        private void OnAddComponentInstanceCommand()
        {
            // Preselects the current instance, hides the already associated component, and
            // restricts choices to SimulationNetworkBlock instance types. A missing selection
            // service yields null and nothing happens.
            SimComponentInstance selectedInstance = null;
            List<IFilter<SimComponent>> filters = new List<IFilter<SimComponent>>();
            if (this.Block.ComponentInstance != null)
            {
                selectedInstance = this.Block.ComponentInstance;
                //Cannot associate the block again with the component, that is already applied
                filters.Add(new ComponentNotAssociatedFilter(this.Block.ComponentInstance.Component));
            }
            // Only show comps with fitting instance type
            filters.Add(new InstanceTypeFilter(SimInstanceType.SimulationNetworkBlock));

            var componentInstance = EditorVM.ServicesProvider.GetService<IComponentInstanceSelectionService>()?.SelectComponentInstance(filters,
                selectedInstance);

            if (componentInstance != null)
            {
                // Applies the same warning and confirmation rule as AddComponentToBlock before
                // linking the chosen instance.
                var handlingResult = ComponentAssignmentUtilities.CompAssignmentErrorMessage(componentInstance.Component, new List<SimNetworkBlock>() { Block });
                // Changing to another component. Ask for show warnings
                if (handlingResult.showWarning)
                {
                    var msgBox = EditorVM.ServicesProvider.GetService<IMessageService>()?.ShowMessage(
                        handlingResult.message,
                        System.Windows.MessageBoxButton.OKCancel,
                        MessageBoxResult.OK,
                        SIMULTAN.Lang.CM_WARNING,
                        SIMULTAN.UI.Services.MessageType.Warning
                    );

                    if (msgBox != MessageBoxResult.OK) return;
                }

                // Add the placement to the component instance
                var placement = new SimInstancePlacementSimNetwork((BlockElement as SimNetworkBlock), SimInstanceType.SimulationNetworkBlock);
                // Linking is done by adding a placement that points to this block to the chosen
                // instance. No AssignComponent call is made.
                componentInstance.Placements.Add(placement);
            }
        }

        private void OnAddComponentCommand()
        {
            SimComponent selectedComponent = null;
            List<IFilter<SimComponent>> filters = new List<IFilter<SimComponent>>();
            if (this.Block.ComponentInstance != null)
            {
                // Preselects the current component while the filter excludes it from the choices,
                // so the user must pick a different one.
                selectedComponent = this.Block.ComponentInstance.Component;
                //Cannot associate the block again with the component, that is already applied
                filters.Add(new ComponentNotAssociatedFilter(this.Block.ComponentInstance.Component));
            }
            // Only show comps with fitting instance type
            filters.Add(new InstanceTypeFilter(SimInstanceType.SimulationNetworkBlock));

            var component = EditorVM.ServicesProvider.GetService<IComponentSelectionService>()?.SelectComponent(filters,
                selectedComponent);

            if (component != null)
            {
                // A chosen component goes through the shared path also used by Drop.
                this.AddComponentToBlock(component);
            }
        }

        private bool OnAddComponentCommand_CanExecute()
        {
            return true;
        }

        #endregion

        #region DeleteSimNetworkBlock

        private void OnDeleteSimNetworkBlock()
        {
            // Removes the block from its parent network's contained elements, then announces Block
            // to bindings.
            this.Block.ParentNetwork.ContainedElements.Remove(this.Block);
            this.NotifyPropertyChanged(nameof(Block));
        }

        private bool OnDeleteSimNetworkBlock_CanExecute()
        {
            return true;
        }

        #endregion

        #region RemoveComponent

        private void OnRemoveComponentCommand()
        {
            if (ComponentInstance != null)
            {
                // Acts only when an instance is attached. Without one the command does nothing,
                // which matches its CanExecute.
                this.Block.RemoveComponentInstance(true);
                return;
            }
        }

        private bool OnRemoveComponentCommand_CanExecute()
        {
            // Re-evaluated after every block property change, so it follows attaching and
            // detaching.
            if (ComponentInstance != null)
                return true;

            return false;
        }

        #endregion

        /// <inheritdoc/>  
        protected override void Dispose(bool disposing)
        {
            //We have to unsubscribe from the component instance event. Just assign an empty instance here.s
            AttachedInstance = null;

            // Detaching before the base dispose releases the component event subscriptions.
            base.Dispose(disposing);
        }

        /// <inheritdoc/>  
        public override (bool accepted, DragDropEffects effect, string tooltip) CanDrop(IDataObject data)
        {
            // Accepts only in-application data carrying a List of SimComponent, and judges it by
            // the first component's InstanceType alone. An accepted drop is offered as a link.
            if (DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimComponent>)))
            {
                var components = data.GetData(typeof(List<SimComponent>)) as List<SimComponent>;
                if (components.FirstOrDefault().InstanceType == SimInstanceType.SimulationNetworkBlock)
                    return (true, DragDropEffects.Link, "");
            }

            return (false, DragDropEffects.None, "");
        }

        /// <inheritdoc/>  
        public void Drop(IDataObject data)
        {
            if (DragDropUtils.IsFromCurrentApplication(data) && data.GetDataPresent(typeof(List<SimComponent>)))
            {
                var components = data.GetData(typeof(List<SimComponent>)) as List<SimComponent>;

                // Only the first component of the list is assigned. The rest are ignored.
                if (components.FirstOrDefault().InstanceType == SimInstanceType.SimulationNetworkBlock)
                    AddComponentToBlock(components.FirstOrDefault());
            }
        }

        internal override void UpdateVisibility(List<IFilter> filters)
        {
            // Ports get the filters first, independent of whether the block itself ends up
            // visible.
            foreach (var port in this.Ports)
            {
                port.UpdateVisibility(filters);
            }

            // Any single matching filter makes the block visible. With an empty filter list the
            // loop finds no match and the block is hidden.
            foreach (var filter in filters)
            {
                if (filter.IsMatch(BlockElement))
                {
                    IsVisible = true;
                    return;
                }
            }

            // A hidden block is also deselected.
            IsSelected = false;
            IsVisible = false;
        }

        internal override void HandleMouseDown(object sender, MouseButtonEventArgs e, Point mousePosition)
        {
            // Only a left press on a visible block selects or drags it.
            if (!IsVisible
                || e.LeftButton != MouseButtonState.Pressed) return;

            Grid rectangleGrid = null;
            // Walks up from the clicked visual to the named rectangle grid. Presses that do not
            // originate inside that grid start no drag and change no selection.
            rectangleGrid = XamlUtils.FindParentByName<Grid>(e.OriginalSource as DependencyObject, "PART_SimNetwork_Display_RectangleGrid");

            if (rectangleGrid == null) return;

            //If control or shift is pressed or if more than one element is already selected drag all selected elements
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.LeftShift) || EditorVM.SelectedElements.Count() > 1)
            {
                // Collects every element the drag will move: the selected elements plus connectors
                // that lie wholly inside the selection.
                List<BaseNetworkVisualizedElement> dragOperationSelectedElements = new List<BaseNetworkVisualizedElement>();

                // If the Element is not selected add to the selected Elements
                bool doSelection = true;
                // Adds this block to the existing selection, rather than replacing it, when it is
                // not yet selected.
                if (EditorVM.SelectedElements.Contains(this))
                    doSelection = false;


                if (doSelection)
                    this.EditorVM.SelectElement(this, true);


                // The editor's connector elements are looked up so model connectors can be mapped
                // back to their visual elements.
                var connectors = EditorVM.VisualizedElements.OfType<SimNetworkEditorConnector>();
                foreach (var selectedElem in EditorVM.SelectedElements)
                {
                    if (!dragOperationSelectedElements.Contains(selectedElem))
                        dragOperationSelectedElements.Add(selectedElem);

                    // Cascade connectors
                    BaseNetworkEditorBlockElement editorBlock = selectedElem as BaseNetworkEditorBlockElement;
                    if (editorBlock == null) continue;

                    foreach (var port in editorBlock.Ports)
                    {
                        if (!port.IsConnected) continue;
                        foreach (SimNetworkConnector connector in port.Port.Connectors)
                        {
                            // A connector is dragged only when its source port and its target port
                            // both belong to selected blocks. A connector between selected block A
                            // and unselected block B stays in place.
                            if (EditorVM.SelectedElements.Any(p => p is BaseNetworkEditorBlockElement u && u.Ports.Any(c => c.Port == connector.Source)) &&
                                EditorVM.SelectedElements.Any(t => t is BaseNetworkEditorBlockElement w && w.Ports.Any(c => c.Port == connector.Target)))
                            {
                                var editorConnector = connectors.FirstOrDefault(t => t.Connector == connector);

                                if (!dragOperationSelectedElements.Contains(editorConnector))
                                    dragOperationSelectedElements.Add(editorConnector);
                            }
                        }
                    }
                }

                // The drag starts from the current mouse position and moves every collected
                // element.
                EditorVM.DragOperation = new DragBlockOperation(dragOperationSelectedElements, mousePosition, EditorVM);
            }
            else
            {
                // A plain press drags only the element owning the grid, then selects it with
                // false, which keeps the selection from holding multiple elements.
                EditorVM.DragOperation = new DragBlockOperation(new List<BaseNetworkVisualizedElement>() { (rectangleGrid.DataContext as BaseNetworkVisualizedElement) }, mousePosition, EditorVM);


                // Prevent the selection of multiple elements
                this.EditorVM.SelectElement((rectangleGrid.DataContext as BaseNetworkVisualizedElement), false);
            }
        }

    }
}
