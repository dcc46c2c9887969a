/*
 * Menu entry for a user component list. It shows the list's name as Header and, on AddCommand,
 * asks the parent component list VM to add components to that list. Header notifications are
 * relayed from the list's Name changes until Dispose detaches the handler.
 */
using SIMULTAN.Data.Components;
using System;
using System.ComponentModel;
using System.Windows.Input;
using SIMULTAN.UI;

namespace ComponentBuilder.ViewNEW.Components
{
    public class ContextUserComponentListVM : INotifyPropertyChanged, IDisposable
    {
        private ComponentListVM parentVM;

        public SimUserComponentList UserComponentList { get; }

        public string Header => UserComponentList.Name;

        public ICommand AddCommand { get; }

        public ContextUserComponentListVM(SimUserComponentList userComponentList, ComponentListVM parentVM)
        {
            UserComponentList = userComponentList;
            UserComponentList.PropertyChanged += UserComponentList_PropertyChanged;

            this.parentVM = parentVM;

            // The command has no CanExecute predicate. Which components are added is decided by
            // the parent VM.
            AddCommand = new LCommand(x => OnAddCommand());
        }


        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// Dispose only unsubscribes. Until it is called, the user component list's event keeps
        /// this object referenced.
        /// </summary>
        public void Dispose()
        {
            UserComponentList.PropertyChanged -= UserComponentList_PropertyChanged;
        }


        private void OnAddCommand()
        {
            parentVM.AddComponentsToUserComponentList(UserComponentList);
        }

        private void UserComponentList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(UserComponentList.Name))
                OnPropertyChanged(nameof(Header));
        }
    }
}
