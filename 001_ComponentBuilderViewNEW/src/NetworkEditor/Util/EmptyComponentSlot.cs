namespace ComponentBuilder.ViewNEW.NetworkEditor.Util
{
    /// <summary>
    /// Only SlotDescr raises PropertyChanged. Later changes to SlotType, SlotName or IsLarge are
    /// not seen by bound views.
    /// </summary>
    public class EmptyComponentSlot : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a value of a property has changed.
        /// </summary>
        /// <param name="prop">A string containing the name of the property that
        /// changed. </param>
        private void NotifyPropertyChanged(string prop)
        {
            // A null name is dropped instead of raised, so this never signals that all properties
            // changed.
            if (prop == null)
                return;

            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }

        public int SlotType { get; set; }
        public string SlotName {get; set; }
        public string SlotDescr { get => slot_descr; set { slot_descr = value; NotifyPropertyChanged(nameof(SlotDescr)); } }
        public bool IsLarge { get; set; }

        /// <summary>
        /// Starts empty so a new slot never reports a null description.
        /// </summary>
        private string slot_descr = string.Empty;

        public EmptyComponentSlot()
        {
        }
    }
}
