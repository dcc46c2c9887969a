/*
 * Keeps a property-editor list of port view models in step with a simulation network element's
 * port collection, and gives each port commands to remove it, jump to its component and select it
 * in the editor. The list view model wraps the element's existing ports when it is built, then
 * follows Add and Remove notifications of the element's Ports collection until Dispose
 * unsubscribes and disposes the port view models it holds. Each port view model picks an input or
 * output icon, turns any change on its port into a ComponentName change, and, before removing a
 * port whose element carries a component instance, counts where that component is placed in
 * networks and may ask the user to confirm.
 */
using SIMULTAN;
using SIMULTAN.UI;
using System;
using System.Collections.Generic;
using SIMULTAN.Data.SimNetworks;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using SIMULTAN.Utils;
using System.Linq;
using SIMULTAN.UI.Services;
using System.Windows;
using SIMULTAN.UI.Localize;
using SIMULTAN.Data.Components;

namespace ComponentBuilder.ViewNEW.SimNetworkEditor.PropertyEditor
{
    public class PropertyEditorPortsListVM : IDisposable
    {
        /// <summary>
        /// The network editor which contains the current block 
        /// </summary>
        public SimNetworkEditorWidgetVM NetworkEditor { get; set; }

        /// <summary>
        /// The Simulation network element whose ports are listed by this instance
        /// </summary>
        public BaseSimNetworkElement NetworkElement { get; set; }

        /// <summary>
        /// The list of ports of the current element
        /// </summary>
        public ObservableCollection<PropertyEditorPortVM> Ports { get; set; } = new ObservableCollection<PropertyEditorPortVM>();

        public PropertyEditorPortsListVM(BaseSimNetworkElement networkElement, SimNetworkEditorWidgetVM networkEditor)
        {
            // With no Factory the constructor returns at once: NetworkEditor and NetworkElement
            // stay null, Ports stays empty and no handler is attached, which is why Dispose checks
            // NetworkElement for null.
            if (networkElement.Factory == null) return;

            this.NetworkEditor = networkEditor;
            this.NetworkElement = networkElement;

            foreach (var item in networkElement.Ports)
                this.Ports.Add(new PropertyEditorPortVM(item, this.NetworkEditor));

            // This handler is detached in Dispose; it is the only way later port additions and
            // removals reach Ports.
            this.NetworkElement.Ports.CollectionChanged += Ports_CollectionChanged;
        }

        private void Ports_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored; Replace, Move and Reset notifications leave Ports
            // as it is.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        if (item is SimNetworkPort p)
                            this.Ports.Add(new PropertyEditorPortVM(p, this.NetworkEditor));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        if (item is SimNetworkPort port)
                        {
                            // If no view model wraps the removed port, FirstOrDefault yields null
                            // and Remove(null) leaves the collection unchanged.
                            this.Ports.Remove(this.Ports.FirstOrDefault(p => p.Port == port));
                        }
                    }
                    break;
            }
        }

        protected bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            // The flag turns a second Dispose call into a no-op, so the handler is not detached
            // and the port view models are not disposed twice.
            if (!IsDisposed)
            {
                if (this.NetworkElement != null && this.NetworkElement.Ports != null)
                {
                    this.NetworkElement.Ports.CollectionChanged -= Ports_CollectionChanged;
                }

                this.Ports.ForEach(x => { x.Dispose(); });

                IsDisposed = true;
            }
        }
    }

    public class PropertyEditorPortVM : ViewModelBase
    {
        /// <summary>
        /// The network editor which contains the current block 
        /// </summary>
        public SimNetworkEditorWidgetVM NetworkEditor { get; set; }

        /// <summary>
        /// The <see cref="SimNetworkPort"/> this instance belongs to
        /// </summary>
        public SimNetworkPort Port { get; set; }

        /// <summary>
        /// The Image to display next to the entry
        /// </summary>
        object image;
        public object Image
        {
            get { return image; }
            set
            {
                image = value;
                this.NotifyPropertyChanged(nameof(Image));
            }
        }

        public System.Windows.Input.ICommand RemovePortCommand { get; set; }

        public System.Windows.Input.ICommand JumpToComponentCommand { get; set; }

        public System.Windows.Input.ICommand SelectPortCommand { get; set; }

        /// <summary>
        /// Yields an empty string when the port has no component instance, so the binding never
        /// reads through a null instance.
        /// </summary>
        public string ComponentName => this.Port.ComponentInstance == null ? "" : this.Port.ComponentInstance.Component.Name;

        /// <summary>
        /// Creates an instance for a <see cref="SimNetworkPort"/>
        /// </summary>
        /// <param name="port"></param>
        /// <param name="networkEditor"></param>
        public PropertyEditorPortVM(SimNetworkPort port, SimNetworkEditorWidgetVM networkEditor)
        {
            this.NetworkEditor = networkEditor;
            this.Port = port;

            string portImgKey = "cmd_error";
            // Any port type other than Input gets the output icon.
            if (Port.PortType == PortType.Input)
            {
                portImgKey = "instancetype_simnw_portin";
            }
            else
            {
                portImgKey = "instancetype_simnw_portout";
            }
            this.Image = XamlImg.GetXamlIcon(portImgKey, new System.Windows.Size(16, 16));

            // Detached again in Dispose(bool); without that the port would keep this view model
            // alive.
            Port.PropertyChanged += Port_PropertyChanged;

            this.RemovePortCommand = new LCommand(
               (x) => { OnRemovePortCommand(); },
               (x) => { return RemovePortCommand_CanExecute(); }
               );

            this.JumpToComponentCommand = new LCommand(
               (x) => { OnJumpToComponentCommand(); },
               (x) => { return OnJumpToComponentCommand_CanExecute(); }
               );

            this.SelectPortCommand = new LCommand(
                (x) => { OnSelectPortCommand(); },
                (x) => { return OnSelectPortCommand_CanExecute(); }
                );
        }

        private void Port_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raised for every property change on the port, whatever its name, since ComponentName
            // depends on the port's ComponentInstance.
            NotifyPropertyChanged(nameof(ComponentName));
        }

        private void OnRemovePortCommand()
        {
            // The placement count and warning only apply when both the owning element and the port
            // carry a component instance; otherwise the port is removed directly below.
            if (this.Port.ParentNetworkElement is IElementWithComponent element && element.ComponentInstance != null && this.Port.ComponentInstance != null)
            {
                List<SimInstancePlacementSimNetwork> affectedPlacements = new List<SimInstancePlacementSimNetwork>();
                List<SimNetwork> networks = new List<SimNetwork>();
                List<BaseSimNetworkElement> elements = new List<BaseSimNetworkElement>();

                // Yields the full placement collections of those instances of the element's
                // component that have at least one network placement, so the inner loop still
                // filters for network placements.
                var placements = element.ComponentInstance.Component.Instances.Where(i => i.Placements.Any(p => p is SimInstancePlacementSimNetwork)).Select(t => t.Placements);
                foreach (var placement in placements)
                {
                    foreach (var p in placement)
                    {
                        if (p is SimInstancePlacementSimNetwork pl)
                        {
                            affectedPlacements.Add(pl);
                            if (pl.NetworkElement is BaseSimNetworkElement elem)
                            {
                                // Each network is kept once, while every block holding a placement
                                // is added to elements, including the port's own element.
                                if (!networks.Contains(elem.ParentNetwork))
                                {
                                    networks.Add(elem.ParentNetwork);
                                }
                                elements.Add(elem);
                            }
                        }
                    }
                }

                // Example: the component is placed on three blocks, two in this network (one being
                // the port's own element) and one in another network; this gives 1 block here, 1
                // block elsewhere and 1 other network.
                var blockCount_sameNetwork = elements.Where(b => b.ParentNetwork == this.Port.ParentNetworkElement.ParentNetwork && b != this.Port.ParentNetworkElement);
                var blockCount_otherNetwork = elements.Where(b => b.ParentNetwork != this.Port.ParentNetworkElement.ParentNetwork);
                var networkCount_inPluginNetwork = networks.Where(t => t != this.Port.ParentNetworkElement.ParentNetwork);

                string sameNetworkMSG = "";
                string plusOtherNetworkMSG = "";
                string effectedComponentsMSG = "";

                string totalMSG = "";

                if (affectedPlacements.Count > 0)
                {
                    if (blockCount_sameNetwork.Count() > 0)
                        sameNetworkMSG = String.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSINTHIS, blockCount_sameNetwork.Count());

                    // Both counts must be above zero for the other-network part; otherwise that
                    // part of the message stays empty.
                    if (blockCount_otherNetwork.Count() > 0 && networkCount_inPluginNetwork.Count() > 0)
                        plusOtherNetworkMSG = String.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_BLOCKSELSEWHERE, blockCount_otherNetwork.Count(), networkCount_inPluginNetwork.Count());
                }

                effectedComponentsMSG = String.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS_COMPEFFECTED, element.ComponentInstance.Component.Name);

                // With one placement or none the port is removed without asking; only two or more
                // placements trigger the warning.
                if (affectedPlacements.Count > 1)
                {
                    totalMSG = String.Format(Lang.SIMNW_DELETEPORT_WARNING_EFFECTS, effectedComponentsMSG, sameNetworkMSG, plusOtherNetworkMSG);

                    var result = this.NetworkEditor.ServiceProvider.GetService<IMessageService>()?.ShowMessage(
                        totalMSG, MessageBoxButton.OKCancel, MessageBoxResult.Cancel, Lang.CM_WARNING, MessageType.Warning, null);

                    // Cancel is the default button, and any result other than OK, including null
                    // when no IMessageService is registered, leaves the port in place.
                    if (result != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
            }

            // Removing the port from its parent's Ports raises the CollectionChanged event that
            // PropertyEditorPortsListVM handles to drop the matching view model.
            this.Port.ParentNetworkElement.Ports.Remove(this.Port);
        }

        private bool RemovePortCommand_CanExecute()
        {
            return true;
        }

        private void OnJumpToComponentCommand()
        {
            // The CanExecute check below keeps ComponentInstance non-null here; if no
            // IJumpToService is registered, nothing happens.
            this.NetworkEditor.ServiceProvider.GetService<IJumpToService>()?.JumpTo(this.Port.ComponentInstance.Component);
        }

        private bool OnJumpToComponentCommand_CanExecute()
        {
            if (this.Port.ComponentInstance != null)
                return true;
            return false;
        }

        private void OnSelectPortCommand()
        {
            // Searches the visualized block elements for the one showing this port. If none does,
            // element is null and nothing is selected.
            var element = this.NetworkEditor.VisualizedElements.FirstOrDefault(x => x is BaseNetworkEditorBlockElement b && b.Ports.Any(t => t.Port == this.Port)) as BaseNetworkEditorBlockElement;
            // Within the found block, picks the editor element that shows this exact port.
            var port = element?.Ports.FirstOrDefault(c => c.Port == this.Port);
            if (port != null)
            {
                // Clearing the selection first leaves the port as the only selected element.
                this.NetworkEditor.DeselectAllElements();
                this.NetworkEditor.SelectElement(port, false);
            }
        }

        private bool OnSelectPortCommand_CanExecute()
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // The disposed check stops a second call from detaching the handler again; the base
            // Dispose runs in either case.
            if (!this.IsDisposed)
            {
                if (Port != null)
                    Port.PropertyChanged -= Port_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
