/*
 * Wraps one SimValueMapping and forwards its name and component index usage, raising a change
 * notification on every set, even when the value is unchanged. The wrapped mapping is fixed at
 * construction.
 */
using SIMULTAN.Data.Components;
using SIMULTAN.Data.ValueMappings;

namespace SIMULTAN.UI.Controls.ValueMappingControl
{
    public class ValueMappingVM : ViewModelBase
    {
        public SimValueMapping ValueMapping { get; }

        public string Name
        {
            get => this.ValueMapping.Name;
            set
            {
                this.ValueMapping.Name = value;
                this.NotifyPropertyChanged(nameof(Name));
            }
        }

        public SimComponentIndexUsage ComponentIndexUsage
        {
            get => this.ValueMapping.ComponentIndexUsage;
            set
            {
                this.ValueMapping.ComponentIndexUsage = value;
                this.NotifyPropertyChanged(nameof(ComponentIndexUsage));
            }
        }

        public ValueMappingVM(SimValueMapping mapping)
        {
            this.ValueMapping = mapping;
        }
    }
}
